/*
 * Holds player progress in static fields that any script reads, loads them from PlayerPrefs on
 * Awake, and has helpers that change a value and write it back at once. Spending succeeds only
 * when the balance covers the cost.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{

    //第一次游戏
    public static int firstPlay;
    //特殊卫星技能
    public static int[] skill = new int[11];

    //建造卫星总次数
    public static string[] BuildTime;
    //命中率
    public static int Accurate;
    //消耗品 比如技能书
    public static int CostUnload;
    //金币
    public static float money = 0;
    //钻石
    public static int diamond = 0;
    //元件属性
    public static float weightLevel = 0f, speedLevel = 0f, numberLevel = 0f;

    //星球等级
    public static int planetLevel = 0;
    void Awake()
    {
        // Every key has a default, so a first launch starts from 1 for firstPlay and 0 for the
        // rest.
        firstPlay = PlayerPrefs.GetInt("firstPlay", 1);
        money = PlayerPrefs.GetFloat("money", 0);
        diamond= PlayerPrefs.GetInt("diamond", 0);
        weightLevel = PlayerPrefs.GetFloat("weightLevel", 0);
        speedLevel = PlayerPrefs.GetFloat("speedLevel", 0);
        numberLevel = PlayerPrefs.GetFloat("numberLevel", 0);
        planetLevel = PlayerPrefs.GetInt("planetLevel", 0);
        // Any stored level above 99 is reset to 0, both in memory and in PlayerPrefs.
        if (planetLevel > 99)
        {
            PlayerPrefs.SetInt("planetLevel", 0);
            planetLevel = 0;
        }

        CostUnload = PlayerPrefs.GetInt("CostUnload", 0);
        Accurate = PlayerPrefs.GetInt("Accurate", 0);

        // Only slots 0 to 9 are loaded, each defaulting to level 1.
        for (int i = 0; i < 10; i++)
        {
            skill[i] = PlayerPrefs.GetInt("skill" + i, 1);
        }
        // An empty string splits into one empty element. Once AddBuildTimes("a") has run, the
        // stored ",a" splits into "" and "a".
        BuildTime = PlayerPrefs.GetString("buildTimes", "").Split(',');
    }

    public static int SkillLevelUp(int id)
    {
        // Level is capped at 3: 2 becomes 3, and 3 stays 3.
        skill[id] = skill[id] >= 3 ? 3 : ++skill[id];

        PlayerPrefs.SetInt("skill" + id, skill[id]);
        return skill[id];
	}
    public static float AddAccurate(int num)
    {
        Accurate += num;
        PlayerPrefs.SetInt("Accurate", Accurate);
        return Accurate;
    }
    public static void SetCostUnload(int value)
    {
        // Bits are OR-ed in and never cleared here. Example: 1 with value 4 gives 5.
        CostUnload |= value;
        PlayerPrefs.SetInt("CostUnload", CostUnload);
    }
    public static void AddBuildTimes(string newTime)
    {
        // The new entry is always appended after a comma, and the array is rebuilt from the stored
        // string.
        PlayerPrefs.SetString("buildTimes", PlayerPrefs.GetString("buildTimes", "") + "," + newTime);
        BuildTime = PlayerPrefs.GetString("buildTimes", "").Split(',');
    }
    public static float AddMoney(float num)
    {
        money += num;
        PlayerPrefs.SetFloat("money", money);
        return money;
    }
    public static float AddWeightLevel()
    {
        // The increment happens inside the call, so the saved value and the returned value are the
        // same.
        PlayerPrefs.SetFloat("weightLevel", weightLevel += 1);
        return weightLevel;
    }
    public static float AddSpeedLevel()
    {
        PlayerPrefs.SetFloat("speedLevel", speedLevel += 1);
        return speedLevel;
    }
    public static float AddNumberLevel()
    {
        PlayerPrefs.SetFloat("numberLevel", numberLevel += 1);
        return numberLevel;
    }
    public static float AddPlanetLevel()
    {
        PlayerPrefs.SetInt("planetLevel", planetLevel += 1);
        return planetLevel;
    }
    public static void ClearPlanetLevel()
    {
        PlayerPrefs.SetInt("planetLevel", planetLevel = 0);
    }

    /// <summary>
    /// Only memory is reset. Nothing is written to PlayerPrefs, and skill, CostUnload and firstPlay
    /// keep their values.
    /// </summary>
    public static void Clean()
    {
        DataManager.money = 0;
        DataManager.diamond = 0;
        DataManager.weightLevel = 0;
        DataManager.speedLevel = 0;
        DataManager.numberLevel = 0;
        DataManager.planetLevel = 0;
        DataManager.Accurate = 0;
    }
    /// <summary>
    /// With money 50, Cost(60) returns false and leaves money unchanged.
    /// </summary>
    public static bool Cost(int value)
    {
        if (DataManager.money>=value)
        {
            DataManager.money -= value;
            PlayerPrefs.SetFloat("money", DataManager.money);
            return true;
        }
        return false;
    }
    public static bool CostDiamond(int value)
    {
        if (DataManager.diamond >= value)
        {
            DataManager.diamond -= value;
            PlayerPrefs.SetInt("diamond", DataManager.diamond);
            return true;
        }
        return false;
    }
    public static void AddDiamond(int value)
    {
        diamond += value;
        PlayerPrefs.SetInt("diamond", diamond);
    }
}
