/*
 * Base for objects that take hits. Each trigger entry while hp is above zero plays a hit
 * animation, sends BeDestroy to the other collider and costs one hp, and reaching exactly zero
 * calls OnHp0, which by default destroys the object after 1 second.
 */
using UnityEngine;
using DG.Tweening;


public class Weapon : MonoBehaviour
{
    protected SpriteRenderer img;
    protected Tweener anima;
    protected int hp = 30;
    // Start is called before the first frame update
    protected virtual void Start()
    {
        img = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (hp > 0)
        {
            HitAnima();
            OnGreater0(collision);
            // With the default hp of 30 the 30th hit triggers this, and later entries are ignored
            // because hp is no longer above zero.
            if (hp == 0)
            {
                OnHp0(collision);
            }
        }
    }

    protected virtual void HitAnima()
    {

    }

    protected virtual void OnHp0(Collider2D collision)
    {
        Destroy(gameObject, 1);


    }

    protected virtual void OnGreater0(Collider2D collision)
    {
        collision.SendMessage("BeDestroy", SendMessageOptions.DontRequireReceiver);
        hp--;
    }
}
