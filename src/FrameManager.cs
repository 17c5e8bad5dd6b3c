/* 
 * 初始化管理器
 * 可以获取CS脚本中的常用管理器,提前进行配置
 * 并用作实现与CS文件编辑无关的时间管理器
 * 
 * 
 */
using UnityEngine;

public class FrameManager : MonoBehaviour {


    /// <summary>
    /// 控制延迟时间管理器
    /// </summary>
    public bool delayRun;

    /// <summary>
    /// 控制开启音乐管理器
    /// </summary>
    public bool Music;

    private static FrameManager inst;
    private bool quit;

    /// <summary>
    /// 运行时将自身转化为单例,如不是唯一管理器delete掉自己,如没有任何组件delete自己
    /// </summary>
    void Awake() {
        // The first instance becomes the persistent one. A later one destroys only this component
        // if its GameObject holds other scripts, otherwise the whole GameObject.
        if (inst == null) {
            inst = this;
            DontDestroyOnLoad(gameObject);
            return;
        } else {
            var s = GetComponents<MonoBehaviour>();
            if (s.Length > 1)
                Destroy(this);
            else
                Destroy(gameObject);
        }
    }


    /// <summary>
    /// 运行时生成管理器
    /// </summary>
    void Start() {
        AddComponents(this.gameObject);
    }

    /// <summary>
    /// 当自身删除时将自动创建一个新的管理器组合
    /// </summary>
    private void OnDestroy() {
        // Unless the application is quitting, destroying the registered manager spawns a replacement
        // named Frame and clears inst so that the replacement's Awake claims the slot.
        if (!quit && inst == this) {
            var go = new GameObject("Frame");
            inst = null;
            var s = go.AddComponent<FrameManager>();
            // Copying the switches after AddComponent still works because the replacement reads
            // them in Start, which runs after its Awake.
            s.delayRun = this.delayRun;
            s.Music = this.Music;
        }
    }


    /// <summary>
    /// 增添新的管理器
    /// </summary>
    void AddComponents(GameObject go) {
        if (delayRun) {
            Delay.inst = null;
            go.AddComponent<Delay>();
        }

        if (Music) {
            // Dropping the old registration first keeps SingleModel in the new component's Awake
            // from destroying it as a duplicate.
            FrameBaseManager.RemoveComponent<FrameMusicManager>();
            go.AddComponent<FrameMusicManager>();
        }
    }

    /// <summary>
    /// 退出程序时标记退出
    /// 避免删除时重新创建管理器
    /// </summary>
    void OnApplicationQuit() {

        // Unity calls this before destroying objects on exit, so OnDestroy sees quit set.
        quit = true;
    }
}
