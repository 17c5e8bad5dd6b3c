/*
 * A plain weapon that absorbs 80 hits before the base class destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class LineStone : Weapon
{
    protected override void Start()
    {
		base.Start();
		hp = 80;
    }
}
