/*
 * A laser beam that on each enable tweens a shader value from zero up to its set level, turns its
 * collider on only when that tween ends, and after continuTime seconds fades out and deactivates
 * itself. Disabling it turns the collider off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class LaserLight : Weapon
{
    SpriteRenderer sr;
    Material mat;
    BoxCollider2D bc2d;
    public float continuTime;
    public float fireTime = 0.3f;
    Coroutine laserDisable;

    void Awake () {
        this.sr = GetComponent<SpriteRenderer>();
        this.mat = sr.material;
        // Working on a copy keeps the shader tween from changing every renderer that shares the
        // material.
        this.mat = Instantiate(mat);
    }

    protected override void Start () {
        base.Start();
        hp = int.MaxValue;
        GetComponent<SpriteRenderer>().material = mat;
        bc2d = GetComponent<BoxCollider2D>();
    }
	
    void OnEnable () {
        Show();
        StartCoroutine(this.AutoHide());
    }

    private void OnDisable()
    {
        Hide();
    }

    private void Show()
    {
        float target = mat.GetFloat("_Value");
        float now = 0;
        mat.SetFloat("_Value", now);
        Tweener tween = DOTween.To(() => now, (x) => now = x, target, fireTime)
        .SetEase(Ease.OutQuint);
        tween.onUpdate = () => { mat.SetFloat("_Value", now); };
        
        tween.OnComplete(() => {
            if (bc2d != null)
            {
				bc2d.enabled = true;
			}
		});
	}
	

	void Hide()
    {
        if (bc2d != null)
        {
            bc2d.enabled = false;
        }
	}


    IEnumerator AutoHide ()
    {
        // With continuTime 2 this waits 1 second and fades for 1 second, for 2 seconds in all.
        // Resetting to opaque white lets the next enable start visible.
        yield return new WaitForSeconds(continuTime - 1);
        DOTween.To(() => sr.color, (x) => sr.color = x, new Color(1, 1, 1, 0), 1)
        .onComplete = () =>
        {
			gameObject.SetActive(false);
			sr.color = Vector4.one;
		};
	}
	
}
