/*
 * A turret that takes the first target reported by a FindCircle on its comp child, turns comp to
 * face it each frame and fires one cloned bullet per second. Start finds children by name, so
 * comp, comp/Cannon and Cannon/bullet must exist.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tank : Weapon
{
    protected GameObject aim;
    protected GameObject Comp;
    GameObject Cannon;
    protected GameObject bullet;
    Vector3 firstBulletLocalPostion;
    protected bool isCDing = false;

    protected override void Start()
    {
        base.Start();
        hp = 30;
        Comp = transform.Find("comp").gameObject;
        Comp.AddComponent<FindCircle>().cb = (Collider2D collision) => {
            FindAim(collision.gameObject);
        };
        Cannon = Comp.transform.Find("Cannon").gameObject;
        bullet = Cannon.transform.Find("bullet").gameObject;
        // The bullet child serves as a template, and its starting local position is kept so each
        // clone spawns at that spot on the cannon.
        firstBulletLocalPostion = bullet.transform.localPosition;
    }

    protected override void Update()
    {
        base.Update();
        if (this.aim != null)
        {
            this.Comp.transform.LookAt2D(this.aim.transform);
            if (!isCDing)
            {
                isCDing = true;
                this.Fire(this.aim);
                StartCoroutine(CD(1));
            }
        }

    }

    public void FindAim(GameObject aim)
    {
        // A later target is taken only after the current one is gone, since a destroyed Unity
        // object compares equal to null.
        if (this.aim == null)
        {
            this.aim = aim;
        }
    }

    protected IEnumerator CD(float time)
    {
        yield return new WaitForSeconds(time);
        isCDing = false;
    }

    protected virtual void Fire(GameObject aim)
    {
        var bullet = GameObject.Instantiate(this.bullet);
        bullet.SetActive(true);
        bullet.transform.position = this.Cannon.transform.TransformPoint(firstBulletLocalPostion);
        var bulletComp = bullet.GetComponent<Bullet>();
        bulletComp.Aim = aim;
    }



}
