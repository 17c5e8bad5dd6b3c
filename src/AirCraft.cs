/*
 * Moves a craft straight toward an aim point each frame, by default the position of
 * PlanetManager.buildingScr, turning it to face that point. BeDestroy, which Bullet invokes by
 * message, and BuildPlanet each spawn an effect at the craft and destroy it, and OnDestroy then
 * asks AirCraftManager to remove the craft.
 */
using UnityEngine;

/// <summary>
/// 飞船: 朝着正在建造的星球中心飞行
/// </summary>
public class AirCraft : MonoBehaviour
{
    public int PixelSize = 30;
    public float speed = 1;
    bool isSpeedDown;

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    /// <summary>
    /// 减速一半, 只一次
    /// </summary>
    public void SpeedDown()
    {
        if (!isSpeedDown)
        {
            isSpeedDown = true;
            speed /= 2;
        }
    }

    protected virtual Vector2 GetAim()
    {
        return PlanetManager.buildingScr.transform.position;
    }

    void Update()
    {
        Vector2 aim = GetAim();
        transform.LookAt2D(aim);
        Vector3 way = aim - (Vector2)transform.position;
        // The step is the smaller of one frame's travel and the distance left, so the craft stops
        // exactly on the aim: at speed 1 with 0.5 units left, a one-second frame moves 0.5, not 1.
        transform.position += way.normalized * Mathf.Min(speed * Time.deltaTime, way.magnitude);
    }

    void BuildPlanet()
    {
        ShowFx(AirCraftManager.GetBuildFx(), transform.position);
        Destroy(gameObject);
    }

    void BeDestroy()
    {
        ShowFx(AirCraftManager.GetDestroyFx(), transform.position);
        Destroy(gameObject);
    }

    /// <summary>
    /// 特效, 一秒后删除
    /// </summary>
    public static void ShowFx(GameObject fx, Vector3 position)
    {
        GameObject go = Instantiate(fx);
        go.transform.position = position;
        Destroy(go, 1);
    }

    void OnDestroy()
    {
        AirCraftManager.RemoveALittleCraft(gameObject);
    }
}
