/*
 * Test harness shared by all tests. Start points PlayerPrefs at a temporary save file, builds the
 * scene as the program does and runs 0.1 s so start-up code has run. The other members read the
 * planet, its craft vessel and crafts, convert world points to screen points for Input, capture
 * console output and drive common setups.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene built as the example builds it, on a save file of the tests' own.</summary>
static class Scene
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "planet-tests-prefs.txt");

    public static void Start(int level = 0, bool keepSave = false)
    {
        Player.Quit();
        Time.timeScale = 1;
        // keepSave keeps the file the last Start wrote, so save data can be read back.
        if (!keepSave) File.Delete(prefs);
        PlayerPrefs.path = prefs;
        // Level 0 writes nothing, leaving whatever level the save holds.
        if (level != 0) PlayerPrefs.SetInt("planetLevel", level);
        Program.BuildScene();
        Player.Run(0.1f);
    }

    public static Planet Planet => PlanetManager.buildingScr;
    public static Transform Vessel => Enumerable.Range(0, Planet.transform.childCount).Select(Planet.transform.GetChild).Last(t => t.name == "craftVessel");
    public static Transform[] Crafts => Enumerable.Range(0, Vessel.childCount).Select(Vessel.GetChild).ToArray();
    public static int Built => Planet.GetTexture().GetPixels().Count(c => c.a > 0);
    public static Vector2 At(float x, float y) => (Vector2)Planet.transform.position + new Vector2(x, y);

    /// <summary>Stops auto-fire and clears the crafts in flight.</summary>
    public static void Quiet()
    {
        // isFinish blocks new launches for 0.4 s before the crafts in flight are destroyed; the
        // last step lets the destruction take effect.
        Planet.isFinish = true;
        Player.Run(0.4f);
        Planet.isFinish = false;
        foreach (Transform craft in Crafts) UnityEngine.Object.Destroy(craft.gameObject);
        Player.Step();
    }

    /// <summary>A craft standing still where it is put.</summary>
    public static GameObject Craft(Vector2 at, string name = "c0")
    {
        GameObject craft = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("prefab/Craft/" + name));
        craft.transform.position = at;
        craft.GetComponent<AirCraft>().SetSpeed(0);
        return craft;
    }

    public static Vector2 ToScreen(Vector2 world)
    {
        float size = Camera.main.orthographicSize;
        // This inverts the camera mapping: at 1080×1920 with size 6.67, world (0, 0) gives screen
        // (540, 960).
        return new Vector2((world.x / (2 * size * Screen.width / Screen.height) + 0.5f) * Screen.width, (world.y / (2 * size) + 0.5f) * Screen.height);
    }

    public static string Log(Action action)
    {
        TextWriter old = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // Console.Out is restored even when the action throws.
        try { action(); } finally { Console.SetOut(old); }
        return log.ToString();
    }

    public static void FinishPlanet()
    {
        Planet.FillCircle(220, Planet.transform.position);
        Player.Run(12);
    }
}
