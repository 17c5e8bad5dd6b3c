/*
 * Spawns and tunes aircraft around the current building. Awake reads a JSON table of craft entries
 * and loads effect prefabs. Start loads each entry's prefab, builds container objects and starts a
 * coroutine that keeps a capped pool of small crafts topped up. Taps add extra small crafts aimed
 * at the touch and replay an aiming reticle, while static Creat* methods, reached mostly through
 * CreatCraft, spawn skill crafts that are not counted against the cap. Upgrade levels from
 * DataManager become static cap, speed, interval, scatter and size values, and timed coroutines
 * temporarily raise speed, coin and weight rates; StartNewOne must run after
 * PlanetManager.buildingScr changes so new containers and a fresh spawn loop follow it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using LitJson;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class AirCraftManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; static methods that spawn crafts or start coroutines reach instance state
    /// through it, so they need this component to have woken first.
    /// </summary>
    public static AirCraftManager inst;
    /// <summary>
    /// Cap on small crafts alive at once; UpdataCraftData replaces this starting value from Start,
    /// e.g. numberLevel 50 gives 6 + 12 = 18.
    /// </summary>
    private static int maxLittleAirCraftNumber = 6;
    /// <summary>
    /// Seconds between automatic small-craft spawns; it shrinks with speedLevel, from 0.35 at level
    /// 0 to about 0.08 at level 100.
    /// </summary>
    private static float cd = 0.35f;
    private static float littleAircraftInitialSpeed = 1;
    /// <summary>
    /// Additive speed bonus held up by CorDoubleSpeed; it only reaches crafts created while it is
    /// raised, since speed is set once at spawn.
    /// </summary>
    private static float SpeedRate = 0;
    /// <summary>
    /// Tap scatter in pixels, 101 minus the accuracy level capped at 100, so accuracy 1 gives 100
    /// and accuracy 100 gives 1.
    /// </summary>
    private static int Accurate = 1;
    public static float littleCraftSizeAdd = 0f;
    public static int craftStandardCreatSize = 28;
    SpriteRenderer collimation;
    DG.Tweening.Tweener[] collimationAnima = new DG.Tweening.Tweener[3];
    /// <summary>
    /// Handle of the running LittleCraftFire, kept so StartNewOne can stop it; the coroutine nulls
    /// it itself when it ends.
    /// </summary>
    Coroutine littleCraft = null;
    /// <summary>
    /// Small crafts counted against the cap; entries leave only through RemoveALittleCraft, so the
    /// cap stays reached until that is called.
    /// </summary>
    private List<GameObject> littleAirCraft = new List<GameObject>();
    const string craftPrefabPath = "prefab/Craft/";

    /// <summary>
    /// Two prefabs loaded in Start and handed out, index clamped, by GetAss.
    /// </summary>
    public static GameObject[] ass = new GameObject[2];

    GameObject craftVessel;
    public static GameObject AssVessel;

    /// <summary>
    /// Spawn radius in world units, two thirds of the main camera's orthographic half-height, so
    /// crafts appear on a ring near the view edge.
    /// </summary>
    float windowsSize;
    private CraftDataStruct CraftDatas;
    /// <summary>
    /// Shape LitJson fills from the AirCraftInfo table; its Data order is the index every Creat*
    /// method uses, with Data[0] reserved for small crafts.
    /// </summary>
    private struct CraftDataStruct
    {
        public DataStruct[] Data;
        public struct DataStruct
        {
            public string name;
            public int asset;
            public string[] special;
            /// <summary>
            /// Not read from the JSON; Start fills it by loading prefab/Craft/ plus name.
            /// </summary>
            public GameObject craft;
        }
    }

    /// <summary>
    /// Raises the number level and recomputes the cap exactly as UpdataCraftData does; the min
    /// keeps levels above 100 from lifting it past 30.
    /// </summary>
    public void AddMaxLiitleCraftNum()
    {
        DataManager.AddNumberLevel();
        maxLittleAirCraftNumber = 6 + (int)(Mathf.Min(100, DataManager.numberLevel) * 0.24f);
    }
    /// <summary>
    /// Level 0 gives speed 1.3 and interval 0.35 s; level 100, the highest counted, gives about 2.9
    /// and 0.08 s.
    /// </summary>
    public void SetlittleAircraftInitialSpeed()
    {
        DataManager.AddSpeedLevel();
        littleAircraftInitialSpeed = 1.3f * Mathf.Pow(1.0080557f, Mathf.Min(100, DataManager.speedLevel));
        cd = 0.35f * Mathf.Pow(0.9853493f, Mathf.Min(100, DataManager.speedLevel));
    }
    /// <summary>
    /// Each call raises accuracy by one and narrows tap scatter by one pixel until accuracy reaches
    /// 100.
    /// </summary>
    public void SetAccurate()
    {
        DataManager.AddAccurate(1);
        Accurate = 101 - Mathf.Min(100, DataManager.Accurate);
    }
    /// <summary>
    /// Weight level adds 0.03 size per level, at most 3 at level 100; the fraction is truncated
    /// when PixelSize is computed.
    /// </summary>
    public void AddlittleCraftSize()
    {
        DataManager.AddWeightLevel();
        littleCraftSizeAdd = Mathf.Min(100, DataManager.weightLevel) * 0.03f;
    }
    /// <summary>
    /// Rebuilds every derived static from DataManager levels, overwriting values left from an
    /// earlier planet. The size base drops by half the planet level, truncated and capped at 13:
    /// planet level 10 gives 28 - 5 = 23, level 26 or more gives 15.
    /// </summary>
    private static void UpdataCraftData()
    {
        float level = DataManager.planetLevel;
        craftStandardCreatSize = 28 - (int)Mathf.Min(13, level * 0.5f);
        littleCraftSizeAdd = Mathf.Min(100, DataManager.weightLevel) * 0.03f;
        maxLittleAirCraftNumber = 6 + (int)(Mathf.Min(100, DataManager.numberLevel) * 0.24f);
        littleAircraftInitialSpeed = 1.3f * Mathf.Pow(1.0080557f, Mathf.Min(100, DataManager.speedLevel));
        cd = 0.35f * Mathf.Pow(0.9853493f, Mathf.Min(100, DataManager.speedLevel));
        Accurate = 101 - Mathf.Min(100, DataManager.Accurate);
    }

    /// <summary>
    /// Effect prefabs loaded once in Awake and shared through the static getters.
    /// </summary>
    static GameObject BuildFx, destroyFx, flashFx, sandFx; 

    public static GameObject GetBuildFx() { return BuildFx; }
    public static GameObject GetDestroyFx() { return destroyFx; }
    public static GameObject GetFlashFx() { return flashFx; }
    public static GameObject GetSandFx() { return sandFx; }

    private void Awake()
    {
        inst = this;
        string json = Resources.Load<TextAsset>("JsonConfigurationTable/AirCraftInfo").text;
        // Entries arrive without prefabs; Start fills craft before anything spawns.
        CraftDatas = JsonMapper.ToObject<CraftDataStruct>(json);
        BuildFx = Resources.Load("FX/buildFx") as GameObject;
        destroyFx = Resources.Load("FX/Effect/Prefab/BaoZha") as GameObject;
        flashFx = Resources.Load("FX/Effect/Prefab/WeiYi") as GameObject;
        sandFx = Resources.Load("FX/Effect/Prefab/YanChen") as GameObject;
    }

    void Start()
    {

        // Containers and prefabs must exist before StartCoroutine below, because the coroutine's
        // first pass runs immediately and instantiates Data[0] under craftVessel.
        SetVessel();
        for (int i = 0; i < CraftDatas.Data.Length; i++)
            CraftDatas.Data[i].craft = Resources.Load(craftPrefabPath + CraftDatas.Data[i].name) as GameObject;
        ass[0] = Resources.Load("prefab/Ass/ass1_1") as GameObject;
        ass[1] = Resources.Load("prefab/Ass/ass2_1") as GameObject;

        windowsSize = Camera.main.orthographicSize / 1.5f;
        // Turns saved levels into cap, interval, speed and size before the first spawn.
        UpdataCraftData();

        littleCraft = StartCoroutine(LittleCraftFire());
        
        collimation = (Instantiate(Resources.Load("prefab/Craft/aim")) as GameObject).GetComponent<SpriteRenderer>();
        collimation.transform.parent = transform;
        // Starts fully transparent so the reticle stays hidden until the first tap.
        collimation.color = new Color(1, 1, 1, 0);
        collimation.transform.rotation = Quaternion.Euler(0, 0, 90);
        // The tweens are built paused with auto-kill off so ShowCollimation can replay them on
        // every tap: shrink to scale 1 and rotate to zero over 0.25 s, then fade out after a 0.25
        // s delay.
        collimationAnima[0] = collimation.transform.DOScale(1, 0.25f).SetEase(Ease.Linear).SetAutoKill(false).Pause();
        collimationAnima[1] = collimation.transform.DOLocalRotate(Vector3.zero, 0.25f).SetEase(Ease.Linear).SetAutoKill(false).Pause();
        collimationAnima[2] = collimation.DOFade(0, 0.25f).SetEase(Ease.Linear).SetAutoKill(false).SetDelay(0.25f).Pause();
    }

    /// <summary>
    /// Creates fresh empty containers at the building's origin; spawned crafts are parented to
    /// craftVessel, so they follow the building's transform.
    /// </summary>
    void SetVessel()
    {
        craftVessel = new GameObject("craftVessel");
        craftVessel.transform.parent = PlanetManager.buildingScr.transform;
        craftVessel.transform.localPosition = Vector2.zero;
        AssVessel = new GameObject("assVessel");
        AssVessel.transform.parent = PlanetManager.buildingScr.transform;
        AssVessel.transform.localPosition = Vector2.zero;
    }


    void Update()
    {
        // Only the first touch is read, only on the frame it begins, and taps over UI elements are
        // ignored.
        if (Input.touchCount>0)
        {
            Touch p = Input.touches[0];
            if (p.phase == TouchPhase.Began && !EventSystem.current.IsPointerOverGameObject(0))
            {
                ShowCollimation();
                // The touch point is jittered first: onUnitSphere minus 0.5 per axis, reduced to x
                // and y and scaled by Accurate, so each axis shifts by -1.5 to 0.5 times Accurate
                // pixels.
                CreatLittleCraft(Camera.main.ScreenPointToUnit2D(p.position + (Vector2)(UnityEngine.Random.onUnitSphere - Vector3.one * 0.5f) * Accurate));
            }
        }
    }

    /// <summary>
    /// Called when a new building becomes current: recomputes levels, makes new containers under it
    /// and replaces the spawn loop. Stopping the old handle first keeps two loops from spawning at
    /// once.
    /// </summary>
    public static void StartNewOne()
    {
        UpdataCraftData();
        inst.SetVessel();
        if (inst.littleCraft!=null)
        {
            inst.StopCoroutine(inst.littleCraft);
            inst.littleCraft = null;
        }
            
        inst.littleCraft = inst.StartCoroutine(inst.LittleCraftFire());
    }

    /// <summary>
    /// Every cd seconds adds one small craft if fewer than the cap are alive, and ends once the
    /// current building is finished. cd is re-read each pass, so an upgrade applies from the next
    /// wait.
    /// </summary>
    IEnumerator LittleCraftFire()
    {
        while (true)
        {
            if (PlanetManager.buildingScr.isFinish)
            {
                // Cleared so StartNewOne will not try to stop an ended coroutine.
                littleCraft = null;
                yield break;
            }
            if (littleAirCraft.Count < maxLittleAirCraftNumber)
            {
                GameObject setObject = Instantiate(CraftDatas.Data[0].craft);
                setObject.transform.parent = craftVessel.transform;
                littleAirCraft.Add(setObject);
                if (PlanetManager.buildingScr.finalAim != Vector2.zero)//若有目标.
                {
                    // Puts the craft on the spawn ring in the target's direction from the
                    // container, then shifts it by a random offset of at most 1 unit.
                    setObject.transform.position = (PlanetManager.buildingScr.finalAim - (Vector2)craftVessel.transform.position).normalized * windowsSize
                        + (Vector2)craftVessel.transform.position + (Vector2)UnityEngine.Random.onUnitSphere;
                }
                else
                {
                    // Without a target the direction is random; localPosition is relative to
                    // craftVessel, which was set as parent above.
                    setObject.transform.localPosition = ((Vector2)UnityEngine.Random.onUnitSphere).normalized * windowsSize;
                }

                AirCraft aircraft = setObject.GetComponent<AirCraft>();
                aircraft.SetSpeed(littleAircraftInitialSpeed + SpeedRate);
                // Truncated base plus weight bonus, then weightRate: base 28, bonus 1.5 and rate 1
                // give 29 + 1 = 30.
                aircraft.PixelSize = (int)(craftStandardCreatSize + littleCraftSizeAdd) + weightRate;
            }
            yield return new WaitForSeconds(cd);
        }
    }
    public static float coinRate = 1;

    private static int weightRate = 1;
    private static int cdRate = 1;

    /// <summary>
    /// Clamps num into range: with two prefabs, 5 returns ass[1] and -3 returns ass[0].
    /// </summary>
    public static GameObject GetAss(int num)
    {
        if (num >= ass.Length)
            return ass[ass.Length-1];
        if (num < 0)
            return ass[0];
        return ass[num];
    }

    /// <summary>
    /// Frees a slot under the cap; List.Remove ignores a craft that is not in the list.
    /// </summary>
    public static void RemoveALittleCraft(GameObject craft)
    {
        inst.littleAirCraft.Remove(craft);
    }

    /// <summary>
    /// Moves the reticle to the mouse position, resets it to scale 1.5 and opaque white, then
    /// replays the three tweens from the start; Restart(true, -1) replays the fade's delay
    /// unchanged.
    /// </summary>
    public void ShowCollimation()
    {
        Vector3 mousePos = Camera.main.ScreenPointToUnit2D(Input.mousePosition);
        collimationAnima[0].Pause();
        collimationAnima[1].Pause();
        collimationAnima[2].Pause();
        collimation.transform.position = mousePos;
        collimation.transform.localScale = Vector3.one * 1.5f;
        collimation.color = Color.white;
        collimationAnima[0].Restart(true,-1);
        collimationAnima[1].Restart(true,-1);
        collimationAnima[2].Restart(true,-1);
    }

    /// <summary>
    /// Sends a skill index to its spawner. Returns false only when the building is finished; an
    /// index outside 0 to 9 spawns nothing yet returns true. Index and Data slot differ: index 0
    /// uses Data[1], index 8 Data[9], [11] and [12], index 9 Data[10].
    /// </summary>
    public static bool CreatCraft(int index)
    {
        if (PlanetManager.buildingScr.isFinish)
            return false;
        switch (index)
        {
            case 0: CreatCraft1(); break;
            case 1: CreatCraft2(); break;
            case 2: CreatCraft3(); break;
            case 3: CreatAttactSatellite(); break;
            case 4: CreatCraft5(); break;
            case 5: CreatSTCraft(); break;
            case 6: CreatFixRobot(); break;
            case 7: CreatSTRobot(); break;
            case 8: CreatFallStone1(); break;
            case 9: CreatFallStone2(); break;
        }
        return true;
    }


    /// <summary>
    /// Tap spawn under the same cap as the loop, placed on the spawn ring in the tap's direction.
    /// If Pos equals the container position the normalized vector is zero and the craft appears at
    /// the container center.
    /// </summary>
    void CreatLittleCraft(Vector2 Pos)
    {
        if (PlanetManager.buildingScr.isFinish)
            return;
        if (littleAirCraft.Count < maxLittleAirCraftNumber)
        {
            GameObject setObject = Instantiate(CraftDatas.Data[0].craft);
            setObject.transform.position = (Pos - (Vector2)craftVessel.transform.position).normalized * windowsSize
                + (Vector2)craftVessel.transform.position;
            // Setting parent after position keeps the world position just computed.
            setObject.transform.parent = craftVessel.transform;
            littleAirCraft.Add(setObject);

            AirCraft aircraft = setObject.GetComponent<AirCraft>();
            aircraft.SetSpeed(littleAircraftInitialSpeed + SpeedRate);
            aircraft.PixelSize = (int)(craftStandardCreatSize + littleCraftSizeAdd )+weightRate;
        }
    }

    /// <summary>
    /// Spawns one Data[1] craft like a single pass of CreatCraft1; it is not added to the
    /// small-craft list, so the cap does not apply.
    /// </summary>
    public static void CreatCraft1_1() //给技能用的
    {
        if (!PlanetManager.buildingScr.isFinish)
        {
            GameObject setObject = Instantiate(inst.CraftDatas.Data[1].craft);
            setObject.transform.parent = inst.craftVessel.transform;
            setObject.transform.position = UnityEngine.Random.insideUnitCircle.normalized * inst.windowsSize
                + (Vector2)(PlanetManager.buildingScr.transform.position);

            AirCraft aircraft = setObject.GetComponent<AirCraft>();
            aircraft.SetSpeed(littleAircraftInitialSpeed + SpeedRate);
            aircraft.PixelSize = (int)(craftStandardCreatSize + littleCraftSizeAdd + 6) + weightRate;

        }
    }

    /// <summary>
    /// Spawns DataManager.skill[1] crafts from Data[1]; a count of zero or less spawns none.
    /// insideUnitCircle.normalized picks a random direction on the ring around the building, and
    /// size is 6 above small crafts.
    /// </summary>
    public static void CreatCraft1()
    {
        if (!PlanetManager.buildingScr.isFinish)
            for (int i = 0; i < DataManager.skill[1]; i++)
            {
                GameObject setObject = Instantiate(inst.CraftDatas.Data[1].craft);
                setObject.transform.parent = inst.craftVessel.transform;
                setObject.transform.position = UnityEngine.Random.insideUnitCircle.normalized * inst.windowsSize
                    + (Vector2)(PlanetManager.buildingScr.transform.position);

                AirCraft aircraft = setObject.GetComponent<AirCraft>();
                aircraft.SetSpeed(littleAircraftInitialSpeed + SpeedRate);
                aircraft.PixelSize = (int)(craftStandardCreatSize + littleCraftSizeAdd + 6) + weightRate;
            }
    }


    /// <summary>
    /// Same as CreatCraft1, but the count comes from skill[2], the prefab is Data[2], speed is
    /// fixed at 5 and size is 9 above small crafts.
    /// </summary>
    public static void CreatCraft2()
    {
        if (!PlanetManager.buildingScr.isFinish)
            for (int i = 0; i < DataManager.skill[2]; i++)
            {
                GameObject setObject = Instantiate(inst.CraftDatas.Data[2].craft);
                setObject.transform.parent = inst.craftVessel.transform;
                setObject.transform.position = UnityEngine.Random.insideUnitCircle.normalized * inst.windowsSize
                    + (Vector2)(PlanetManager.buildingScr.transform.position);

                AirCraft aircraft = setObject.GetComponent<AirCraft>();
                aircraft.SetSpeed(5);
                aircraft.PixelSize = (int)(craftStandardCreatSize + littleCraftSizeAdd + 9) + weightRate;
            }
    }

    /// <summary>
    /// Spawns a formation: one leader facing the building and seven followers behind it. Leader
    /// size 50, followers 25, all one speed unit faster than small crafts.
    /// </summary>
    public static void CreatCraft3()
    {
        if (!PlanetManager.buildingScr.isFinish)
        {
            GameObject setObject = Instantiate(inst.CraftDatas.Data[3].craft);
            setObject.transform.parent = inst.craftVessel.transform;
            setObject.transform.position = UnityEngine.Random.insideUnitCircle.normalized * inst.windowsSize
                + (Vector2)(PlanetManager.buildingScr.transform.position);
            setObject.transform.LookAt2D(PlanetManager.buildingScr.transform);

            AirCraft aircraft = setObject.GetComponent<AirCraft>();
            aircraft.SetSpeed(littleAircraftInitialSpeed + SpeedRate + 1);
            aircraft.PixelSize = 50;

            for (int i = 0; i < 7; i++)
            {
                GameObject setObject1 = Instantiate(inst.CraftDatas.Data[3].craft);
                // Parenting to the leader first makes localPosition use its rotated frame: x -0.25
                // with y 0.24, 0, -0.24, then x -0.5 with y 0.36, 0.12, -0.12, -0.36.
                setObject1.transform.parent = setObject.transform;
                if (i < 3) setObject1.transform.localPosition = new Vector2(-0.25f, 0.24f - 0.24f * i);
                else
                    setObject1.transform.localPosition = new Vector2(-0.5f, 0.6f - 0.24f * (i - 2));

                // Moved back under the container with world position kept; offset stores its world
                // displacement from the leader.
                setObject1.transform.parent = inst.craftVessel.transform;
                AirCraft3 aircraft1 = setObject1.GetComponent<AirCraft3>();
                aircraft1.SetSpeed(littleAircraftInitialSpeed + SpeedRate + 1);
                aircraft1.PixelSize = 25;
                aircraft1.offset = setObject1.transform.position - setObject.transform.position;
            }

        }
    }

    /// <summary>
    /// Instantiates skill[4] Data[4] crafts under the container without setting position, speed or
    /// size, leaving those to the prefab.
    /// </summary>
    public static void CreatAttactSatellite()
    {
        if (!PlanetManager.buildingScr.isFinish)
            for (int i = 0; i < DataManager.skill[4]; i++)
            {
                GameObject setObject = Instantiate(inst.CraftDatas.Data[4].craft);
                setObject.transform.parent = inst.craftVessel.transform;

            }
    }

    /// <summary>
    /// Ten crafts evenly on the spawn ring, 36 degrees apart: i 0 sits straight above the building,
    /// i 5 straight below. Fixed size 30.
    /// </summary>
    public static void CreatCraft5()
    {
        if (!PlanetManager.buildingScr.isFinish)
            for (int i = 0; i < 10; i++)
            {
                GameObject setObject = Instantiate(inst.CraftDatas.Data[5].craft);
                setObject.transform.parent = inst.craftVessel.transform;
                setObject.transform.position = (new Vector2(Mathf.Sin(i / 5f*Mathf.PI), Mathf.Cos(i / 5f*Mathf.PI)).normalized) * inst.windowsSize
                        + (Vector2)(PlanetManager.buildingScr.transform.position);
                AirCraft aircraft = setObject.GetComponent<AirCraft>();
                aircraft.SetSpeed(littleAircraftInitialSpeed + SpeedRate);
                aircraft.PixelSize = 30;
            }
    }
    /// <summary>
    /// Count from skill[6], prefab Data[6], random ring position; speed and size come from the
    /// prefab.
    /// </summary>
    public static void CreatSTCraft()
    {
        if (!PlanetManager.buildingScr.isFinish)
            for (int i = 0; i < DataManager.skill[6]; i++)
            {
                GameObject setObject = Instantiate(inst.CraftDatas.Data[6].craft);
                setObject.transform.parent = inst.craftVessel.transform;
                setObject.transform.position = UnityEngine.Random.insideUnitCircle.normalized * inst.windowsSize
                    + (Vector2)(PlanetManager.buildingScr.transform.position);
            }
    }
    /// <summary>
    /// Count from skill[7], prefab Data[7]; position is not set here.
    /// </summary>
    public static void CreatFixRobot()
    {
        if (!PlanetManager.buildingScr.isFinish)
            for (int i = 0; i < DataManager.skill[7]; i++)
            {
                GameObject setObject = Instantiate(inst.CraftDatas.Data[7].craft);
                setObject.transform.parent = inst.craftVessel.transform;
            }
    }
    /// <summary>
    /// Count from skill[8], prefab Data[8], random ring position.
    /// </summary>
    public static void CreatSTRobot()
    {
        if (!PlanetManager.buildingScr.isFinish)
            for (int i = 0; i < DataManager.skill[8]; i++)
            {
                GameObject setObject = Instantiate(inst.CraftDatas.Data[8].craft);
                setObject.transform.parent = inst.craftVessel.transform;
                setObject.transform.position = UnityEngine.Random.insideUnitCircle.normalized * inst.windowsSize
                    + (Vector2)(PlanetManager.buildingScr.transform.position);
            }
    }

    /// <summary>
    /// Ten stones at 36 degree steps, each prefab picked at random from three entries, with radius
    /// pushed out 0.1 to 2 units so arrivals are staggered. Speed 4, size 72.
    /// </summary>
    public static void CreatFallStone1()
    {
        if (!PlanetManager.buildingScr.isFinish)
            for (int i = 0; i < 10; i++)
            {
                GameObject[] objs = { 
                    inst.CraftDatas.Data[9].craft,
                    inst.CraftDatas.Data[11].craft,
                    inst.CraftDatas.Data[12].craft
                };
                GameObject setObject = Instantiate(objs[UnityEngine.Random.Range(0,objs.Length)]);
                setObject.transform.parent = inst.craftVessel.transform;
                setObject.transform.position = 
                    (new Vector2(Mathf.Sin(i / 5f * Mathf.PI), Mathf.Cos(i / 5f * Mathf.PI)).normalized)
                    * (inst.windowsSize + UnityEngine.Random.Range(0.1f,2f)) + (Vector2)(PlanetManager.buildingScr.transform.position);
                AirCraft aircraft = setObject.GetComponent<AirCraft>();
                aircraft.SetSpeed(4);
                aircraft.PixelSize = 72;
            }
    }

    public static void CreatFallStone2()
    {
        // Two shakes at 0.8 s and 1.3 s, scheduled before the finished check, so they run even
        // when nothing spawns.
        Delay.DelayRun(0.8f, () => { FrameMusicManager.Shake(); Delay.DelayRun(0.5f, () => { FrameMusicManager.Shake(); });  });
        if (!PlanetManager.buildingScr.isFinish)
        {
            // Random starting angle of 0 to 2 radians that turns the whole ring.
            float firstrota = UnityEngine.Random.value * 2;
            for (int i = 0; i < 11; i++)
            {
                // Copy of i for the closure; the for variable is shared across iterations, so
                // capturing i would give every delayed spawn the value 11.
                int id = i;
                // Eleven stones, one every 0.5 s from 0 to 5 s, at 36 degree steps, so id 10
                // repeats id 0's angle. The finished check is not repeated when a delayed spawn
                // runs.
                Delay.DelayRun(i / 2f, () =>
                {
                    GameObject setObject = Instantiate(inst.CraftDatas.Data[10].craft);
                    setObject.transform.parent = inst.craftVessel.transform;
                    setObject.transform.position =
                        (new Vector2(Mathf.Sin(id / 5f * Mathf.PI + firstrota), Mathf.Cos(id / 5f * Mathf.PI + firstrota)).normalized)
                        * inst.windowsSize + (Vector2)(PlanetManager.buildingScr.transform.position);
                    AirCraft aircraft = setObject.GetComponent<AirCraft>();
                    aircraft.SetSpeed(5);
                    aircraft.PixelSize = 108;
                });
            }
        }
    }

    /// <summary>
    /// Adds rate to SpeedRate for time seconds, then removes it; overlapping calls stack
    /// additively.
    /// </summary>
    public static void DoubleSpeed(float rate,float time)
    {
        inst.StartCoroutine(inst.CorDoubleSpeed(rate, time));
    }
    IEnumerator CorDoubleSpeed(float rate,float time)
    {
        SpeedRate += rate;
        yield return new WaitForSeconds(time);
        SpeedRate -= rate;
    }
    /// <summary>
    /// Multiplies coinRate by rate for time seconds: rate 2 turns 1 into 2, then back to 1;
    /// overlapping calls multiply together.
    /// </summary>
    public static void DoubleCoin(int rate,float time)
    {
        inst.StartCoroutine(inst.CorDoubleCoin(rate,time));
    }
    IEnumerator CorDoubleCoin(int rate, float time)
    {
        coinRate *= rate;
        yield return new WaitForSeconds(time);
        coinRate /= rate;
    }
    /// <summary>
    /// Adds rate to weightRate, the extra PixelSize given to new crafts, for time seconds.
    /// </summary>
    public static void DoubleWeight(int rate,float time)
    {
        inst.StartCoroutine(inst.CorDoubleWeight(rate,time));
    }
    IEnumerator CorDoubleWeight(int rate, float time)
    {
        weightRate += rate;
        yield return new WaitForSeconds(time);
        weightRate -= rate;
    }
    /// <summary>
    /// Runs waves of CreatCraft1_1 spawns: numberPerTime crafts one per frame, then a one second
    /// pause.
    /// </summary>
    public static void AwaveCrafts(int numberPerTime, float waveTime)
    {
        inst.StartCoroutine(inst.CorAwaveCraft(numberPerTime, waveTime));
    }
    IEnumerator CorAwaveCraft(int numberPerTime, float waveTime)
    {

        // waveTime is used as a count: 2.5 gives waves i = 0, 1 and 2.
        for (int i = 0; i < waveTime; i++)
        {
            for (int ii = 0; ii < numberPerTime; ii++)
            {
                AirCraftManager.CreatCraft1_1();
                yield return null;
            }
            yield return new WaitForSeconds(1);
        }
    }
}
