/* 音乐管理器
 * 手动或通过FrameManager开关
 * 增添和删除由FrameManager管理
 * 切换场景时建议增加效果自动删除再创建
 */

using UnityEngine;

public class FrameMusicManager : FrameBaseManager {
    void Start() {
        // The static members and all setters and getters go through self, so calls made before
        // Start throw, and values land on whichever instance ran Start last.
        self = this;
    }

    float bgmValue, fxValue;
    const string BgmPath = "Music/bgm";
    const string FxPath = "Music/fx";
    static FrameMusicManager self;
    bool shake = true;
    public static void SetShake(bool isopen) {
        self.shake = isopen;
    }
    public static void Shake() {
        if (self.shake) {
            Handheld.Vibrate();
        }
    }
    public void SetBgmValue(float value) {
        // Only the upper bound is clamped: 1.5 becomes 1, while -0.2 is stored as it is.
        value = value > 1 ? 1 : value;
        self.bgmValue = value;
    }
    public float GetBgmValue() {
        return self.bgmValue;
    }
    public void SetFxValue(float value) {
        value = value > 1 ? 1 : value;
        self.fxValue = value;
    }
    public float GetFxValue() {
        return self.fxValue;
    }
}
