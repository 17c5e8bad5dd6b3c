/*
 * Tests of game start-up and shared services: the camera, Facebook, analytics and ads at start;
 * save data written through DataManager and read back on the next start; message boxes; rewarded
 * and interstitial ads; the persistent Frame object and its managers; and the screen, facing and
 * collider helpers. Scene.Start deletes the save file unless keepSave is set, so values seen after
 * the second start in the save test come only from what the first run wrote.
 */
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    [Fact]
    public void StartSetsUpServicesSaveDataAndTheSavedLevelsPlanet()
    {
        // Level 2 is written to the save before the scene is built, so the planet starts with a
        // LaserTank.
        string log = Scene.Log(() => Scene.Start(level: 2));
        Assert.Equal(6.67f, Camera.main.orthographicSize, 3);
        Assert.True(FB.IsInitialized);
        Assert.Contains("[Facebook] app activated", log);
        Assert.Contains("account " + TalkingDataGA.GetDeviceId(), log);
        Assert.True(GameManager.IsVideoLoaded());
        Assert.Equal(2, DataManager.planetLevel);
        Assert.NotNull(Scene.Planet.transform.Find("LaserTank(Clone)"));
        Assert.NotNull(Scene.Vessel);
        Assert.NotNull(GameObject.Find("Canvas").GetComponent<UIManager>());
    }

    [Fact]
    public void SaveDataIsKeptAndReadBackAtTheNextStart()
    {
        Scene.Start();
        // Money starts at 10: spending 11 is refused and changes nothing, and spending 4 leaves 6.
        // Diamonds 5 - 2 leave 3 in the same way.
        DataManager.AddMoney(10);
        Assert.False(DataManager.Cost(11));
        Assert.True(DataManager.Cost(4));
        DataManager.AddDiamond(5);
        Assert.False(DataManager.CostDiamond(6));
        Assert.True(DataManager.CostDiamond(2));
        // Four level-ups of skill 3 are read back as 3.
        for (int i = 0; i < 4; i++) DataManager.SkillLevelUp(3);
        // Unload costs add up: 1 + 4 is read back as 5.
        DataManager.SetCostUnload(1);
        DataManager.SetCostUnload(4);
        // The build-time list is read back as an empty first entry followed by the added name.
        DataManager.AddBuildTimes("monday");
        DataManager.AddAccurate(2);
        DataManager.AddPlanetLevel();

        Scene.Start(keepSave: true);
        Assert.Equal(6, DataManager.money);
        Assert.Equal(3, DataManager.diamond);
        Assert.Equal(3, DataManager.skill[3]);
        Assert.Equal(5, DataManager.CostUnload);
        Assert.Equal(new[] { "", "monday" }, DataManager.BuildTime);
        Assert.Equal(2, DataManager.Accurate);
        Assert.Equal(1, DataManager.planetLevel);

        DataManager.Clean();
        Assert.Equal(0, DataManager.money + DataManager.diamond + DataManager.planetLevel + DataManager.Accurate);
    }

    [Fact]
    public void ALevelOver99StartsAgainAtZero()
    {
        // A saved level of 120 is past 99, so start resets it to 0 and writes the 0 back.
        Scene.Start(level: 120);
        Assert.Equal(0, DataManager.planetLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("planetLevel", -1));
    }

    [Fact]
    public void MessageBoxButtonsCallTheirCallbacksAndClose()
    {
        Scene.Start();
        Transform canvas = UIManager.inst.transform;
        var calls = new List<string>();
        // Each box is added as the canvas's last child, which is what Box returns.
        Transform Box(callback ok, callback cancel)
        {
            MsgBox.newMsgBox(canvas, "hello", ok, cancel);
            return canvas.GetChild(canvas.childCount - 1);
        }
        Button Button(Transform box, string name) => box.Find(name).GetComponent<Button>();

        Transform both = Box(() => calls.Add("ok"), () => calls.Add("cancel"));
        Assert.Equal("hello", both.Find("contentBox").Find("Text").GetComponent<Text>().text);
        // The quit button on a box with both callbacks calls cancel only; ok on the second box
        // calls ok.
        Button(both, "quit").onClick.Invoke();
        Transform withOk = Box(() => calls.Add("ok"), null);
        Button(withOk, "ok").onClick.Invoke();
        // With no callbacks, the cancel button is hidden and ok moves to x = 0; quit then calls
        // nothing.
        Transform none = Box(null, null);
        Assert.False(none.Find("cancel").gameObject.activeSelf);
        Assert.Equal(0, none.Find("ok").GetComponent<RectTransform>().anchoredPosition.x);
        Button(none, "quit").onClick.Invoke();
        // One step lets the closed boxes be destroyed, so all three compare equal to null.
        Player.Step();

        Assert.Equal(new[] { "cancel", "ok" }, calls);
        Assert.True(both == null && withOk == null && none == null);
    }

    [Fact]
    public void RewardedVideoPlaysOnceThenThePoolIsEmptyUntilItReloads()
    {
        Scene.Start();
        var calls = new List<string>();
        string log = Scene.Log(() =>
        {
            // The first play calls start, reward and close, in that order. The second, right
            // after, finds the pool empty and shows a message box instead, calling none of its
            // callbacks.
            GameManager.PlayAd((s, r) => calls.Add("reward"), (s, e) => calls.Add("start"), (s, e) => calls.Add("close"));
            GameManager.PlayAd((s, r) => calls.Add("reward"), null, null);
            // Of two interstitials in a row, only the first is shown.
            GameManager.PlayInterstitial();
            GameManager.PlayInterstitial();
        });
        Assert.Equal(new[] { "start", "reward", "close" }, calls);
        Assert.Equal("Sorry, You just showed the AD.So the AD pool is empty",
            UIManager.inst.transform.GetChild(0).Find("contentBox").Find("Text").GetComponent<Text>().text);
        Assert.Single(log.Split('\n'), l => l.Contains("interstitial shown"));
        // After one step the video has reloaded and an interstitial shows again.
        Player.Step();
        Assert.True(GameManager.IsVideoLoaded());
        Assert.Contains("interstitial shown", Scene.Log(GameManager.PlayInterstitial));
    }

    [Fact]
    public void FrameIsPersistentAndReplacedWithItsManagersWhenDestroyed()
    {
        Scene.Start();
        GameObject frame = GameObject.Find("Frame");
        Assert.Same(frame.GetComponent<FrameMusicManager>(), FrameBaseManager.GetInst<FrameMusicManager>());
        // A second FrameMusicManager is destroyed within a step, leaving the Frame's one as the
        // instance.
        FrameMusicManager second = new GameObject("second").AddComponent<FrameMusicManager>();
        Player.Step();
        Assert.True(second == null);

        FrameMusicManager music = FrameBaseManager.GetInst<FrameMusicManager>();
        // Background music volume is capped at 1, so 1.5 reads back as 1; the effects volume of
        // 0.25 is kept.
        music.SetBgmValue(1.5f);
        music.SetFxValue(0.25f);
        Assert.Equal(1, music.GetBgmValue());
        Assert.Equal(0.25f, music.GetFxValue());
        // Shake logs a Vibrate only while shaking is switched on.
        FrameMusicManager.SetShake(false);
        Assert.DoesNotContain("Vibrate", Scene.Log(FrameMusicManager.Shake));
        FrameMusicManager.SetShake(true);
        Assert.Contains("Vibrate", Scene.Log(FrameMusicManager.Shake));

        bool ran = false;
        // A one-second delay has not run at 0.9 s and has run by 1.1 s.
        Delay.DelayRun(1, () => ran = true);
        Player.Run(0.9f);
        Assert.False(ran);
        Player.Run(0.2f);
        Assert.True(ran);

        // A second object named Frame with a FrameManager is destroyed. Destroying the real Frame
        // brings a new one within 0.1 s, whose Delay and FrameMusicManager become the instances.
        GameObject duplicate = new GameObject("Frame");
        duplicate.AddComponent<FrameManager>();
        Player.Step();
        Assert.True(duplicate == null);
        Object.Destroy(frame);
        Player.Run(0.1f);
        GameObject again = GameObject.Find("Frame");
        Assert.True(frame == null && again != null);
        Assert.Same(again.GetComponent<Delay>(), Delay.inst);
        Assert.Same(again.GetComponent<FrameMusicManager>(), FrameBaseManager.GetInst<FrameMusicManager>());
    }

    [Fact]
    public void HelpersMapTheScreenFaceAPointAndSweepTheCollider()
    {
        Scene.Start();
        // The screen is 1080×1920 and the orthographic size 6.67. So the centre maps to zero and
        // the corner to (-6.67 × 1080 / 1920, -6.67) = (-3.752, -6.67).
        Assert.Equal(Vector2.zero, Camera.main.ScreenPointToUnit2D(new Vector2(540, 960)));
        Vector2 corner = Camera.main.ScreenPointToUnit2D(Vector2.zero);
        Assert.Equal(-3.752f, corner.x, 3);
        Assert.Equal(-6.67f, corner.y, 3);

        Transform t = new GameObject("t").transform;
        t.position = new Vector3(1, 1, 0);
        // From (1, 1), facing (1, 3) is straight up, which is 90°; GetLookAt2D toward (-2, 1) is
        // straight left, which is 180°.
        t.LookAt2D(new Vector2(1, 3));
        Assert.Equal(90, t.rotation.eulerAngles.z, 3);
        Assert.Equal(180, t.GetLookAt2D(new Vector2(-2, 1)).eulerAngles.z, 1);

        Scene.Quiet();
        // The craft starts four units above the planet centre at speed 3. Its sweep points all lie
        // on the planet's x, so it flies straight down.
        GameObject craft = Scene.Craft(Scene.At(0, 4));
        craft.GetComponent<AirCraft>().SetSpeed(3);
        Player.Run(0.1f);
        ColliderObj sweep = craft.transform.Find("ColliderObj").GetComponent<ColliderObj>();
        // A second UpdateInfo right after the first, with no step between, gives about half as
        // many centre points.
        sweep.UpdateInfo();
        Assert.InRange(sweep.GetCenterPostions(100).Count, 20, 21);
        sweep.UpdateInfo();
        List<Vector2> points = sweep.GetCenterPostions(100);
        Assert.InRange(points.Count, 10, 11);
        Assert.All(points, p => Assert.Equal(Scene.At(0, 0).x, p.x, 2));
        Assert.InRange(sweep.GetPostions(100).Count, 100, 132);
    }

    [Fact]
    public void BackgroundIsScaledToTheScreensShape()
    {
        Scene.Start();
        Assert.Equal(Vector3.one, GameObject.Find("Background").transform.localScale);
        // At 1080×2160 a new AutoBG stretches y by 2160 / 1920 = 1.125. The resolution is put back
        // before the assert, so later tests see the usual screen.
        Screen.SetResolution(1080, 2160, true);
        AutoBG bg = new GameObject("bg").AddComponent<AutoBG>();
        Player.Step();
        Screen.SetResolution(1080, 1920, true);
        Assert.Equal(1.125f, bg.transform.localScale.y, 4);
    }
}
