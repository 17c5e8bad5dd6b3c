/*
 * While a collider stays inside, it clears circles of the cloud texture at the positions
 * CheckBombCenter gives and slows the AirCraft when a clear returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpeedDown : WeaponCloud
{
	protected override void OnTriggerStay2D(Collider2D collision)
	{
		List<Vector2> bombPos;
		bool isCleanOne = false;
		CheckBombCenter(out bombPos, collision.gameObject, 3);
		foreach (var pos in bombPos)
        {
			// isCleanOne is overwritten on each pass, so only the last position's result counts.
			isCleanOne = HideCirclePx(texture, pos, 15, true);
		}
        if (isCleanOne)
        {
			collision.gameObject.GetComponent<AirCraft>().SpeedDown();
		}
	}

    protected override void DrawCenter()
    { 
    }
}
