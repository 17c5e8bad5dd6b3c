/*
 * A tank whose shot switches on its own laser child for 2 seconds, while the turret eases toward
 * the target.
 */
using UnityEngine;
using DG.Tweening;

public class LaserTank : Tank
{
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
        hp = 40;
    }

	protected override void Fire(GameObject aim)
    {
		bullet.GetComponent<LaserLight>().continuTime = 2;
		bullet.gameObject.SetActive(true);
	}

	protected override void Update()
	{
		if (this.aim != null)
		{
			var rot = Comp.transform.GetLookAt2D(aim.transform);
			DOTween.To(() => Comp.transform.rotation.eulerAngles, (x) => Comp.transform.rotation = Quaternion.Euler(x), rot.eulerAngles, 0.5f);
			if (!isCDing)
			{
				isCDing = true;
				this.Fire(aim);
				// The 4 second cooldown leaves 2 seconds between the laser hiding and firing
				// again.
				StartCoroutine(CD(1*4));
			}
		}
	}
}
