/*
 * Tests of craft launching run on the simulated scene. Each one begins with Scene.Start for a
 * fresh save, drives frames with Player.Step or Player.Run, and reads the crafts from the planet's
 * craft vessel. Tests that count the crafts of one skill call Scene.Quiet first, so auto-fire
 * crafts don't mix in. HashSets of Transforms collect every craft seen across frames, so a craft
 * that lives many frames counts once, and one already destroyed still counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CraftTests
{
    /// <summary>
    /// The last child of the vessel, taken as the craft launched most recently.
    /// </summary>
    static AirCraft Newest => Scene.Crafts.Last().GetComponent<AirCraft>();

    /// <summary>Every craft seen in flight during the given time.</summary>
    static HashSet<Transform> Watch(float seconds)
    {
        var seen = new HashSet<Transform>();
        // Thirty steps per second of the argument, so Watch(2.5f) runs 75 steps.
        for (int i = 0; i < seconds * 30; i++)
        {
            Player.Step();
            seen.UnionWith(Scene.Crafts);
        }
        return seen;
    }

    [Fact]
    public void AutoFireKeepsUpToTheLimitFlyingAndLandingsBuildAndPay()
    {
        Scene.Start();
        int built = Scene.Built;
        var seen = new HashSet<Transform>();
        int most = 0;
        // 360 steps, which is twelve seconds at the thirty steps per second Watch also uses.
        for (int i = 0; i < 360; i++)
        {
            Player.Step();
            seen.UnionWith(Scene.Crafts);
            most = System.Math.Max(most, Scene.Crafts.Length);
        }
        // Six crafts at once is the most that auto-fire keeps flying on a fresh save. More than
        // twelve distinct crafts shows that landed crafts are being replaced.
        Assert.Equal(6, most);
        Assert.True(seen.Count > 12);
        Assert.True(Scene.Built > built);
        // Up to six crafts may still be flying without having paid, so each of the others must
        // have paid at least one.
        Assert.True(DataManager.money >= seen.Count - 6);
    }

    [Fact]
    public void AutoFireComesFromTheFinalAimsSide()
    {
        Scene.Start();
        // The aim sits three units right of the planet centre, so every new craft must appear
        // right of the halfway mark at 1.5.
        Scene.Planet.finalAim = Scene.At(3, 0);
        HashSet<Transform> before = Scene.Crafts.ToHashSet();
        Player.Run(1.5f);
        List<Transform> fresh = Scene.Crafts.Where(c => !before.Contains(c)).ToList();
        Assert.NotEmpty(fresh);
        Assert.All(fresh, c => Assert.True(c.position.x > Scene.At(1.5f, 0).x));
    }

    [Fact]
    public void ATapShowsTheAimAndSendsACraftFromThatSide()
    {
        Scene.Start();
        SpriteRenderer aim = AirCraftManager.inst.transform.Find("aim(Clone)").GetComponent<SpriteRenderer>();
        Vector2 tap = Scene.At(-3, 0);
        // Press, one step, release: a tap that lasts a single frame.
        Input.Press(Scene.ToScreen(tap));
        Player.Step();
        Input.Release();
        // Right after the tap the aim is fully opaque at the tap's x. By 0.6 s later it has faded
        // out, with scale and rotation back at rest.
        Assert.Equal(1, aim.color.a);
        Assert.Equal(tap.x, aim.transform.position.x, 3);
        // The new craft starts beyond the tapped point, on the left side.
        Assert.True(Newest.transform.position.x < Scene.At(-3, 0).x);
        Player.Run(0.6f);
        Assert.Equal(0, aim.color.a);
        Assert.Equal(1, aim.transform.localScale.x);
        Assert.Equal(0, aim.transform.rotation.eulerAngles.z, 2);
    }

    [Fact]
    public void EachSkillSendsItsCraftsAndNoneOnAFinishedPlanet()
    {
        Scene.Start();
        Scene.Quiet();
        string log = Scene.Log(() =>
        {
            // Skills 0 to 9; each launch must be accepted.
            for (int i = 0; i < 10; i++) Assert.True(AirCraftManager.CreatCraft(i));
            Player.Step();
            // After one step prefab c3 has eight crafts, c5 has ten and the others have one each.
            Assert.Equal(new[] { 1, 1, 8, 1, 10, 1, 1, 1 }, new[] { "c1", "c2", "c3", "c4", "c5", "c6", "c7", "c8" }
                .Select(n => Scene.Crafts.Count(c => c.name == n + "(Clone)")));
            // Ten crafts are named with a c9_ prefix instead of the clone suffix.
            Assert.Equal(10, Scene.Crafts.Count(c => c.name.StartsWith("c9_")));
            // c10 crafts keep coming: eleven distinct ones are seen over six seconds.
            Assert.Equal(11, Watch(6).Count(c => c.name == "c10(Clone)"));
        });
        // Across the ten launches, exactly two Vibrate lines are logged.
        Assert.Equal(2, log.Split('\n').Count(l => l.Contains("Vibrate")));
        Scene.Planet.isFinish = true;
        // Once the planet is finished no skill launches, and CreatCraft reports false.
        Assert.False(AirCraftManager.CreatCraft(0));
    }

    [Fact]
    public void SquadronKeepsItsShape()
    {
        Scene.Start();
        Scene.Quiet();
        AirCraftManager.CreatCraft(2);
        Player.Step();
        Transform[] squadron = Scene.Crafts;
        // Each craft's offset from the first is taken right after the squadron appears. After half
        // a second every offset must still be within 0.05 of where it started.
        Vector2[] shape = squadron.Select(c => (Vector2)(c.position - squadron[0].position)).ToArray();
        Player.Run(0.5f);
        for (int i = 1; i < squadron.Length; i++)
            Assert.True(Vector2.Distance(shape[i], squadron[i].position - squadron[0].position) < 0.05f);
    }

    /// <summary>
    /// Skill 5 launches a c6 and skill 7 a c8. After 2.5 s that craft stands outside the planet's
    /// largest radius while the planet has gained opaque pixels and money. The craft is gone 12 s
    /// later.
    /// </summary>
    [Theory]
    [InlineData(5, "c6(Clone)")]
    [InlineData(7, "c8(Clone)")]
    public void BeamCraftsFlashOutsideAndTheirBeamsBuildThePlanet(int skill, string name)
    {
        Scene.Start();
        Scene.Quiet();
        int built = Scene.Built;
        AirCraftManager.CreatCraft(skill);
        Player.Run(2.5f);
        Transform craft = Scene.Crafts.Single(c => c.name == name);
        Assert.True(Vector2.Distance(craft.position, Scene.Planet.transform.position) > Scene.Planet.GetMaxR());
        Assert.True(Scene.Built > built);
        Assert.True(DataManager.money > 0);
        Player.Run(12);
        Assert.True(craft == null);
    }

    [Fact]
    public void UpgradesAreSavedAndChangeTheCrafts()
    {
        Scene.Start();
        AirCraftManager manager = AirCraftManager.inst;
        // Five craft-number levels, one speed level and 34 weight levels; the asserts below read
        // these back from PlayerPrefs.
        for (int i = 0; i < 5; i++) manager.AddMaxLiitleCraftNum();
        manager.SetlittleAircraftInitialSpeed();
        for (int i = 0; i < 34; i++) manager.AddlittleCraftSize();
        // AddAccurate(99) followed by SetAccurate leaves Accurate stored as 100, one above what
        // was added.
        DataManager.AddAccurate(99);
        manager.SetAccurate();
        Assert.Equal(5, PlayerPrefs.GetFloat("numberLevel"));
        Assert.Equal(1, PlayerPrefs.GetFloat("speedLevel"));
        Assert.Equal(34, PlayerPrefs.GetFloat("weightLevel"));
        Assert.Equal(100, PlayerPrefs.GetInt("Accurate"));

        // With the five number levels, the peak during 90 steps is seven crafts, one above the
        // fresh-save six.
        Assert.Equal(7, Enumerable.Range(0, 90).Max(i => { Player.Step(); return Scene.Crafts.Length; }));
        // One speed level multiplies the base 1.3 by 1.0080557. The 34 weight levels give a size
        // of 30, against the base 29.
        Assert.Equal(1.3f * 1.0080557f, Newest.speed, 4);
        Assert.Equal(30, Newest.PixelSize);

        Scene.Quiet();
        Vector2 tap = Scene.At(-2, 1);
        Input.Press(Scene.ToScreen(tap));
        Player.Step();
        Input.Release();
        Vector2 from = Scene.Planet.transform.position;
        // With accuracy 100, a tap sends the craft from the planet centre straight along the tap's
        // direction, within 0.01 of that unit vector.
        Assert.True(Vector2.Distance(((Vector2)Newest.transform.position - from).normalized, (tap - from).normalized) < 0.01f);
    }

    [Fact]
    public void BoostsLastTheirTimeThenGoBack()
    {
        Scene.Start();
        // The second argument acts as a duration in seconds. After 0.5 s the speed is 1.3 + 2 =
        // 3.3 and the size is 29 + 3 = 32; after 1.5 s all three boosts have run out.
        AirCraftManager.DoubleSpeed(2, 1);
        AirCraftManager.DoubleWeight(3, 1);
        AirCraftManager.DoubleCoin(2, 1);
        Assert.Equal(2, AirCraftManager.coinRate);
        Player.Run(0.5f);
        Assert.Equal(3.3f, Newest.speed, 4);
        Assert.Equal(32, Newest.PixelSize);
        Player.Run(1);
        Assert.Equal(1, AirCraftManager.coinRate);
        Scene.Quiet();
        // A craft launched after the boosts expire has the base speed 1.3 and size 29.
        AirCraftManager.StartNewOne();
        Player.Step();
        Assert.Equal(1.3f, Newest.speed, 4);
        Assert.Equal(29, Newest.PixelSize);

        Scene.Quiet();
        // The six c1 crafts counted over 2.5 s equal the two arguments multiplied, 3 × 2.
        AirCraftManager.AwaveCrafts(3, 2);
        Assert.Equal(6, Watch(2.5f).Count(c => c.name == "c1(Clone)"));
    }
}
