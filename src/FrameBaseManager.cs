/*
 * Keeps one registered instance per concrete manager type in a static dictionary shared by all
 * subclasses. Subclasses register in Awake through SingleModel, where a second component of the
 * same type is destroyed. RemoveComponent only drops the entry, so a new instance can then
 * register.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 使用单例实现的所有自写管理器的标准
/// </summary>
public class FrameBaseManager : MonoBehaviour {

    private static Dictionary<System.Type, FrameBaseManager> insts = new Dictionary<Type, FrameBaseManager>();

    /// <summary>
    /// 获取管理器
    /// </summary>
    /// <typeparam name="T">继承FrameBaseManager的类型</typeparam>
    /// <param name="obj">获取的对象</param>
    /// <returns>如存在返回true不存在返回false</returns>
    public static bool GetInst<T>(out T obj) where T :FrameBaseManager {
        obj = null;
        if (insts.ContainsKey(typeof(T))) {
            obj = (insts[typeof(T)] as T);
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// 获取管理器
    /// </summary>
    public static T GetInst<T>() where T : FrameBaseManager {
        // Unlike the out overload, this throws KeyNotFoundException when no instance of T has
        // registered.
        return (insts[typeof(T)] as T);
    }

    /// <summary>
    /// 删除管理器单例存储
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static void RemoveComponent<T>() where T :FrameBaseManager {
        if (insts.ContainsKey(typeof(T))) {
            insts.Remove(typeof(T));
        }
    }



    /// <summary>
    /// 管理器单例化 在唤醒时运行
    /// </summary>
    protected void SingleModel() {
        // The key is the runtime type, so GetInst with a base type does not find a registered
        // subclass; Destroy(this) removes only the duplicate component, not its GameObject.
        if (!insts.ContainsKey(this.GetType())) {
            insts.Add(this.GetType(), this);
        } else
            Destroy(this);
    }

    /// <summary>
    /// 子类务必在重写时调用SingleModel方法
    /// </summary>
    protected virtual void Awake() {
        SingleModel();
    }

}
