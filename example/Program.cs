// The host's part: builds the game's scene, then runs frames, tapping the screen every half second
// and printing a status line every five seconds.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public static void BuildScene()
    {
        Screen.SetResolution(1080, 1920, true);
        // The camera sits ten units back on z, facing the scene at z zero.
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = Vector3.back * 10;
        new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("Canvas");
        FrameManager frame = new GameObject("Frame").AddComponent<FrameManager>();
        frame.delayRun = true;
        frame.Music = true;
        new GameObject("Background").AddComponent<AutoBG>();
        new GameObject("GameManager").AddComponent<GameManager>();
    }

    static void Main(string[] args)
    {
        // The run length comes from the first argument, parsed with the invariant culture so "2.5"
        // reads the same under any locale.
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 150;
        BuildScene();
        // The loop runs thirty frames per second of run length, so the default 150 seconds gives
        // 4500 frames.
        for (int frame = 1; frame <= seconds * 30; frame++)
        {
            // Presses land on frames 1, 16, 31 and so on, each released on the next frame.
            if (frame % 15 == 1)
                Input.Press(new Vector2(UnityEngine.Random.Range(0, Screen.width), UnityEngine.Random.Range(0, Screen.height)));
            else if (frame % 15 == 2)
                Input.Release();
            Player.Step();
            if (frame % 150 == 0)
            {
                // craftVessel is looked up among the building planet's children, and a planet
                // without it reports 0 crafts.
                Transform vessel = PlanetManager.buildingScr.transform.Find("craftVessel");
                Console.WriteLine($"[{Time.time:F0}s] level {DataManager.planetLevel}, coins {DataManager.money}, crafts in flight {(vessel == null ? 0 : vessel.childCount)}");
            }
        }
        Player.Quit();
    }
}
