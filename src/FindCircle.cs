/*
 * Hands every collider that stays inside this trigger to cb on each physics step, when cb is set.
 */
using System;
using UnityEngine;

/// <summary>
/// 索敌范围, 范围内的碰撞体交给cb
/// </summary>
public class FindCircle : MonoBehaviour
{
    public Action<Collider2D> cb;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (cb != null)
        {
            cb(collision);
        }
    }
}
