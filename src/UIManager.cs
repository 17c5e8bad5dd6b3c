/*
 * Static helpers that work through the instance set in Awake. NewPlanet shows the current level's
 * star name under it, and FinishGuiede clears the first-play flag both in memory and in
 * PlayerPrefs.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager inst;

    void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// 显示新星球的名字
    /// </summary>
    public static void NewPlanet()
    {
        MsgBox.newMsgBox(inst.transform, PlanetManager.inst.GetStarName(DataManager.planetLevel));
    }

    /// <summary>
    /// 结束新手引导
    /// </summary>
    public static void FinishGuiede()
    {
        DataManager.firstPlay = 0;
        PlayerPrefs.SetInt("firstPlay", 0);
    }
}
