/*
 * A rotating shield that can't be worn down and cycles on and off. It is hidden for its first 5
 * seconds, then shown and hidden for 15 seconds each in turn, with the child sprite and polygon
 * collider toggled together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LightShield2 : LightShield
{
	protected SpriteRenderer sr;
	protected PolygonCollider2D pc2d;
	protected override void Start()
	{
		base.Start();
		sr = transform.GetChild(0).GetComponent<SpriteRenderer>();
		pc2d = transform.GetComponent<PolygonCollider2D>();
		hp = int.MaxValue;
		StartCoroutine(HideAndShow());
	}

	protected override void HitAnima()
	{
		// Three yoyo loops end on the dimmed color, so the completion handler restores white.
		sr.DOColor(Vector4.one*0.8f, 0.1f)
			.SetLoops(3, LoopType.Yoyo)
			.onComplete = () =>
		{
			sr.color = Color.white;
		};
	}

	protected virtual IEnumerator HideAndShow()
    {
		pc2d.enabled = false;
		transform.GetChild(0).gameObject.SetActive(false);
		yield return new WaitForSeconds(5);
		while (true)
		{
			transform.GetChild(0).gameObject.SetActive(true);
			pc2d.enabled = true;
			yield return new WaitForSeconds(15);
			pc2d.enabled = false;
			transform.GetChild(0).gameObject.SetActive(false);
			yield return new WaitForSeconds(15);
		}
    }

    protected override void Update()
    {
		base.Update();
 
		transform.Rotate(Vector3.forward*30*Time.deltaTime);
    }
}
