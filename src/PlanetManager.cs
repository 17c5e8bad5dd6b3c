/*
 * Manages the planets. Awake parses the planet table from JSON and loads the shared prefabs. Start
 * creates the planet for the saved level. LevelFinish builds the next planet to one side, then
 * after a delay slides the old one away and the new one in. When the old planet's move finishes,
 * it swaps buildingScr, which other scripts read for the current radius.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;
/*
 * 星球管理器
 */
public class PlanetManager : MonoBehaviour
{
    GameObject scenceRoot;
    GameObject planetModel;
    GameObject buildingPlanet;
    public static Planet buildingScr;
    PlanetDataStruct planetDatas;
    public static PlanetManager inst;
    static GameObject spaceStation;
    static GameObject tipsPoint;
    static GameObject standardPoint;
    static GameObject line;
    /// <summary>
    /// Field names must match the JSON keys for LitJson to fill them.
    /// </summary>
    struct PlanetDataStruct
    {
        public DataStruct[] Data;
        public struct DataStruct
        {
            public string name;
            public int maxR;
            public string[] special;
        }
    }
    private const string PlanetPicturePath = "Image/Planet/";

    public void SetScenceRoot(GameObject root)
    {
        scenceRoot = root;
    }
    public static GameObject GetSpaceStation()
    {
        return spaceStation;
    }
    public static GameObject GetTipsPoint()
    {
        return tipsPoint;
    }
    public static GameObject GetStandardPoint()
    {
        return standardPoint;
    }
    public static GameObject GetLine()
    {
        return line;
    }
    void Awake()
    {
        inst = this;
        // A config asset that can't be loaded stops Awake here, before any prefab is loaded.
        string sInputValue = Resources.Load<TextAsset>("JsonConfigurationTable/planetInfo").text;
        planetDatas = JsonMapper.ToObject<PlanetDataStruct>(sInputValue);
        spaceStation = Resources.Load("Animation/spaceStation") as GameObject;
        tipsPoint = Resources.Load("prefab/Fx/TipsPoint") as GameObject;
        standardPoint = Resources.Load("prefab/Planet/standardPoint") as GameObject;
        line = Resources.Load("prefab/Planet/Line") as GameObject;
    }
    void Start()
    {
        planetModel = Resources.Load("prefab/Planet/planetModel") as GameObject;
        // Runs after GameManager.Awake has set inst, and the level it reads comes from
        // DataManager.
        buildingPlanet = CreatPlanet(GameManager.inst.GetLevel(), true);
    }

    void Update()
    {

    }
    public string GetStarName(int index)
    {
        return planetDatas.Data[index].name;
    }
    /// <summary>
    /// The id indexes the table directly, so it must be below GetLevelCount.
    /// </summary>
    GameObject CreatPlanet(int id, bool IsChangeBuildingPlanet)
    {
        GameObject _planet = Instantiate(planetModel);
        // The planet sits two fifths of the camera's half-height above the centre, about 2.67 when
        // the size is 6.67.
        _planet.transform.position = Vector3.up * Camera.main.orthographicSize * 2.0f / 5.0f;
        _planet.transform.SetParent(scenceRoot.transform);
        // The texture is found by the planet's name. The sprite has a centred pivot and 100 pixels
        // per unit.
        Texture2D texture = Resources.Load(PlanetPicturePath + planetDatas.Data[id].name) as Texture2D;
        Sprite mSprite = Sprite.Create(texture, new Rect(Vector2.zero, new Vector2(texture.width, texture.height)), Vector2.one * 0.5f, 100);
        Transform planetImage = _planet.transform.Find("Planet");
        planetImage.gameObject.GetComponent<SpriteRenderer>().sprite = mSprite;
        Planet P = _planet.AddComponent<Planet>();

        if (IsChangeBuildingPlanet)
        {
            buildingScr = P;
        }
        else
        {
            // A planet that is not being built waits at x 10, where LevelFinish later slides it in
            // from.
            _planet.transform.position = new Vector2(10f, 2.0f);
        }
        P.SetMaxR(planetDatas.Data[id].maxR);

        // Each name in special spawns a weapon prefab as a child at the planet's centre.
        foreach (string weaponName in planetDatas.Data[id].special)
        {
            var weapon = Instantiate(Resources.Load("prefab/Weapon/" + weaponName)) as GameObject;
            weapon.transform.parent = _planet.transform;
            weapon.transform.localPosition = Vector2.zero;
        }

        return _planet;
    }


    public static void LevelFinish()
    {
        GameObject newPlanet = inst.CreatPlanet(GameManager.inst.GetLevel(), false);
        // The old planet is captured now, because buildingScr is reassigned inside the tween
        // callback.
        GameObject lastPlanet = buildingScr.gameObject;
        Delay.DelayRun(5, () =>
        {
            //旧的星球掉落
            buildingScr.transform.DOMoveX(-10, 2.0f).SetEase(Ease.InOutBack).onComplete = () =>
            {
                Destroy(lastPlanet);
                buildingScr = newPlanet.GetComponent<Planet>();
                AirCraftManager.StartNewOne();
            };
            buildingScr.transform.DOScale(0.1f, 2.0f).SetEase(Ease.OutExpo);

            //新的星球
            newPlanet.transform.DOMoveX(0, 2).SetEase(Ease.OutQuint);
        });
    }
    public int GetLevelCount()
    {
        // GameManager.LevelUp uses this count to wrap the level.
        return planetDatas.Data.Length;
    }

}
