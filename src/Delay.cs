/*
 * 延迟管理器
 * 由FrameManager添加, 延迟一段游戏时间后运行
 */
using System;
using System.Collections;
using UnityEngine;

public class Delay : MonoBehaviour
{
    public static Delay inst;

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// 延迟seconds秒(游戏时间)后运行action
    /// </summary>
    public static void DelayRun(float seconds, Action action)
    {
        // Each delay runs as a coroutine on inst, so a Delay must have run Awake before the first
        // call. WaitForSeconds counts scaled game time.
        inst.StartCoroutine(inst.Run(seconds, action));
    }

    IEnumerator Run(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
