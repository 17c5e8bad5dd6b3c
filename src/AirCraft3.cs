using UnityEngine;

/// <summary>
/// 编队飞船: 朝星球中心加上offset飞行, 保持队形
/// </summary>
public class AirCraft3 : AirCraft
{
    public Vector2 offset;

    protected override Vector2 GetAim()
    {
        return base.GetAim() + offset;
    }
}
