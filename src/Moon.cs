/*
 * Spins at 30 degrees per second and resets hp every frame, so hits never use it up.
 */
using UnityEngine;
using DG.Tweening;

public class Moon : Weapon
{
    protected override void Start()
    {
		base.Start();
		hp = int.MaxValue;
    }

    protected override void Update()
    {
		base.Update();
		hp = int.MaxValue;
		transform.Rotate(Vector3.forward*30*Time.deltaTime);
    }
}
