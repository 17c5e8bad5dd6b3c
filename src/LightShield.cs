/*
 * A shield that takes 100 hits, flashes fully opaque on each hit and then eases back to 80% alpha,
 * and vanishes at once when its hits run out.
 */
using UnityEngine;
using DG.Tweening;

public class LightShield : Weapon
{
	protected override void HitAnima()
    {
		img.DOColor(new Color(1, 1, 1, 1), 0.2f)
            .SetEase(Ease.OutBounce)
			.onComplete = () =>
			{
				img.DOColor(new Color(1, 1, 1, 0.8f), 0.2f)
				.SetEase(Ease.InOutBounce);
			};
    }

	protected override void Start()
    {
		base.Start();
		hp = 100;
    }

    protected override void OnHp0(Collider2D collision)
    {
		Destroy(this.gameObject);
    }

}
