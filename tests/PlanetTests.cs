/*
 * Tests of planet levels. Covering a planet finishes it, levels up and slides in the next one, and
 * every fifth level has no standard points and gets a space station. Dragging a finger round the
 * points draws a closed line that must contain the centre. Satellites orbit, ass values merge and
 * grow, and a small Planet3 grows and pays. Drag turns a list of point indices into touch input,
 * one step per point, and Points reads the StandardPoint children afresh each time it is used.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlanetTests
{
    [Fact]
    public void ACoveredPlanetFinishesLevelsUpAndTheNextSlidesIn()
    {
        Scene.Start();
        Planet first = Scene.Planet;
        // A fill of radius 28 placed 1.2 units right of the centre makes pixel (245, 128) opaque
        // after a step.
        first.FillCircle(28, first.transform.TransformPoint(1.2f, 0, 0));
        Player.Step();
        Assert.True(first.GetTexture().GetPixel(245, 128).a > 0);
        // A fill of radius 220 at the centre covers the whole planet, which starts the finish
        // sequence within ten seconds.
        first.FillCircle(220, first.transform.position);
        string log = Scene.Log(() => Player.Run(10));
        Assert.Contains("finish!", log);
        Assert.Contains("Handheld.Vibrate", log);
        Assert.Equal(1, PlayerPrefs.GetInt("planetLevel"));
        // The message box shows the next star's name. firstPlay is still 1 here but is saved as 0
        // two seconds later.
        Assert.Equal(PlanetManager.inst.GetStarName(1),
            UIManager.inst.transform.GetChild(0).Find("contentBox").Find("Text").GetComponent<Text>().text);
        Assert.Equal(1, DataManager.firstPlay);
        Player.Run(2);
        Assert.True(first.isFinish);
        Assert.Equal(0, PlayerPrefs.GetInt("firstPlay", 1));
        Player.Run(4);
        // Four seconds on, the old planet has moved left and shrunk; two seconds more and it is
        // destroyed. The new planet is centred at x = 0, carries a Tank and launches crafts within
        // a second.
        Assert.True(first.transform.position.x < -1 && first.transform.localScale.x < 1);
        Player.Run(2);
        Assert.True(first == null);
        Assert.Equal(0, Scene.Planet.transform.position.x, 3);
        Assert.NotNull(Scene.Planet.transform.Find("Tank(Clone)"));
        Player.Run(1);
        Assert.NotEmpty(Scene.Crafts);
    }

    [Fact]
    public void EveryFifthLevelHasNoPointsAndGetsTheStationAndTheLastPlanetWrapsToTheFirst()
    {
        // Level 4 is the fifth, counting from 0: it has no points, and finishing it adds the space
        // station and saves level 5.
        Scene.Start(level: 4);
        Assert.Empty(Points);
        Scene.FinishPlanet();
        Assert.NotNull(PlanetManager.buildingScr.transform.Find("spaceStation(Clone)"));
        Assert.Equal(5, DataManager.planetLevel);

        // Finishing the last level wraps back to 0.
        Scene.Start(level: PlanetManager.inst.GetLevelCount() - 1);
        Scene.FinishPlanet();
        Assert.Equal(0, DataManager.planetLevel);
    }

    /// <summary>
    /// Rebuilt on each use, so the indices follow the planet's current children.
    /// </summary>
    static List<StandardPoint> Points => Enumerable.Range(0, Scene.Planet.transform.childCount)
        .Select(i => Scene.Planet.transform.GetChild(i).GetComponent<StandardPoint>()).Where(p => p != null).ToList();

    static LineRenderer Line => Scene.Planet.transform.Find("Line(Clone)").GetComponent<LineRenderer>();

    /// <summary>One finger down on the first point, through the others, then lifted.</summary>
    static void Drag(params int[] ids)
    {
        foreach (int id in ids)
        {
            Vector2 at = Scene.ToScreen(Points[id].transform.position);
            // Only the first id presses, and only when no finger is down. When the path returns to
            // the first point at the end, touchCount is 1, so that visit becomes a move.
            if (id == ids[0] && Input.touchCount == 0) Input.Press(at);
            else Input.Move(at);
            Player.Step();
        }
        // Release and one more step let the game handle the lifted finger.
        Input.Release();
        Player.Step();
    }

    [Fact]
    public void DraggingRoundThePointsClosesAPolygonThatTheFinishFollows()
    {
        Scene.Start();
        int n = Points.Count;
        Assert.InRange(n, 3, 8);
        // Points 0..n-1 and then back to 0: the closed line has n + 1 positions, the last equal to
        // point 0's local position.
        Drag(Enumerable.Range(0, n).Append(0).ToArray());
        Assert.Equal(n + 1, Line.positionCount);
        Assert.Equal(Points[0].transform.localPosition, Line.GetPosition(n));

        // With the polygon drawn, a fill of radius 140 at the centre finishes the planet within 12
        // s.
        Scene.Planet.FillCircle(140, Scene.Planet.transform.position);
        Player.Run(12);
        Assert.Equal(1, DataManager.planetLevel);
    }

    [Fact]
    public void APolygonMissingTheCentreOrACrossingLineIsRefused()
    {
        // Restarts up to 20 times until the planet has at least four points.
        for (int i = 0; i < 20 && (i == 0 || Points.Count < 4); i++) Scene.Start();
        // All three points lie right of x = 0.5, so the triangle leaves the centre out and the
        // line is left with one position.
        Vector2[] away = { new Vector2(0.8f, 0.1f), new Vector2(0.8f, 0.6f), new Vector2(0.5f, 0.7f) };
        for (int i = 0; i < 3; i++) Points[i].transform.localPosition = away[i];
        Drag(0, 1, 2, 0);
        Assert.Equal(1, Line.positionCount);

        // Segment 0–1 runs along y = 0.3 and segment 2–3 along x = 0.3; they meet at (0.3, 0.3),
        // so the last segment crosses the first.
        Vector2[] crossing = { new Vector2(-0.85f, 0.3f), new Vector2(0.85f, 0.3f), new Vector2(0.3f, 0.85f), new Vector2(0.3f, -0.8f) };
        for (int i = 0; i < 4; i++) Points[i].transform.localPosition = crossing[i];
        Input.Press(Scene.ToScreen(Points[0].transform.position));
        Player.Step();
        foreach (int id in new[] { 1, 2, 3 })
        {
            Input.Move(Scene.ToScreen(Points[id].transform.position));
            Player.Step();
        }
        // While the finger is still down, the line holds all four points.
        Assert.Equal(4, Line.positionCount);
        Input.Release();
        Player.Step();
    }

    [Fact]
    public void SatelliteOrbitsItsPlanetFacingIt()
    {
        Scene.Start(level: 5);
        // Level 5 places the satellite.
        Transform satellite = Scene.Planet.transform.Find("aritificialSatellite(Clone)");
        Vector2 before = satellite.position;
        Player.Run(1);
        Vector2 centre = Scene.Planet.transform.position;
        // The orbit radius is R + 0.5. In one second the satellite moves more than 0.1, and its
        // right axis points at the centre.
        Assert.Equal(Scene.Planet.R + 0.5f, Vector2.Distance(satellite.position, centre), 3);
        Assert.True(Vector2.Distance(before, satellite.position) > 0.1f);
        Assert.True(Vector2.Distance(satellite.rotation * Vector3.right, (centre - (Vector2)satellite.position).normalized) < 0.01f);
    }

    [Fact]
    public void AssValuesAddUpGrowALevelAndTouchingOnesMerge()
    {
        Scene.Start();
        // Index -1 gives ass[0] and index 5 gives ass[1].
        Assert.Same(AirCraftManager.ass[0], AirCraftManager.GetAss(-1));
        Assert.Same(AirCraftManager.ass[1], AirCraftManager.GetAss(5));
        Transform vessel = AirCraftManager.AssVessel.transform;
        Ass a = Object.Instantiate(AirCraftManager.GetAss(0), vessel).GetComponent<Ass>();
        Ass b = Object.Instantiate(AirCraftManager.GetAss(0), vessel).GetComponent<Ass>();
        // Both pieces start at distance 1 from the vessel. Within 0.1 s they merge into b, which
        // holds 30 + 50 = 80, sits at radius R and faces away from the vessel.
        a.transform.localPosition = new Vector2(1, 0);
        b.transform.localPosition = new Vector2(0, 1);
        a.AddAssValue(30);
        b.AddAssValue(50);
        Assert.DoesNotContain("Exception", Scene.Log(() => Player.Run(0.1f)));
        Assert.True(a == null);
        Assert.Equal(80, b.GetAss());
        Assert.Equal(Scene.Planet.R, b.transform.localPosition.magnitude, 3);
        Assert.True(Vector2.Distance(b.transform.rotation * Vector3.up, (b.transform.position - vessel.position).normalized) < 0.01f);

        // 80 + 40 = 120 grows a level: b is replaced by a level-1 piece with value 120, the first
        // child of the vessel.
        b.AddAssValue(40);
        Assert.DoesNotContain("Exception", Scene.Log(Player.Step));
        Ass grown = vessel.GetChild(0).GetComponent<Ass>();
        Assert.True(b == null);
        Assert.Equal(1, grown.level);
        Assert.Equal(120, grown.GetAss());
    }

    [Fact]
    public void SmallPlanetGrowsToItsNeedPaysAndLevelsUp()
    {
        Scene.Start();
        GameObject model = Object.Instantiate(Resources.Load<GameObject>("prefab/Planet/planetModel"));
        model.transform.Find("Planet").GetComponent<SpriteRenderer>().sprite = Scene.Planet.transform.Find("Planet").GetComponent<SpriteRenderer>().sprite;
        Planet3 small = model.AddComponent<Planet3>();
        // The need is 3: adding 1 pays 1 money and grows the radius. Adding 5 more pays 1 more,
        // finishes the planet and raises the level to 1.
        small.SetAssNeed(3);
        Player.Step();
        float r = small.R;
        small.AddOwendAss(1);
        Assert.Equal(1, DataManager.money);
        Assert.True(small.R > r && !small.isFinish);
        small.AddOwendAss(5);
        Assert.Equal(2, DataManager.money);
        Assert.True(small.isFinish);
        Assert.Equal(1, DataManager.planetLevel);
    }
}
