/*
 * Bootstraps the game. Awake sizes the camera, publishes the singleton and starts the Facebook SDK
 * and ad loading. Start builds the scene root and creates the planet, aircraft, UI and data
 * managers. It also advances and wraps the planet level. It wraps Google Mobile Ads: banner,
 * interstitial and rewarded video are preloaded and reloaded after each close or load failure.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Facebook.Unity;

public class GameManager : MonoBehaviour
{
    public static GameManager inst;

    /// <summary>
    /// Wraps at the level count. With 5 planets, level 4 becomes 5 and is reset to 0, so
    /// LevelFinish then builds the first planet again.
    /// </summary>
    public void LevelUp()
    {
        DataManager.AddPlanetLevel();
        if (DataManager.planetLevel>=PlanetManager.inst.GetLevelCount())
        {
            DataManager.ClearPlanetLevel();
        }
        PlanetManager.LevelFinish();
        UIManager.NewPlanet();

    }
    public int GetLevel()
    {
        return DataManager.planetLevel;
    }

    public static GameObject scenceRoot;

    PlanetManager planetManager;
    AirCraftManager am;
    void Awake()
    {
        // The camera scales with aspect ratio, like AutoBG; a 16:9 screen gives a size of 6.67.
        Camera.main.orthographicSize = 0.5625f / ((float)Screen.width / Screen.height) * 6.67f;
        // Set in Awake so other components can reach it through inst from their own Start.
        inst = this;
        FacebookInit();

        InitialeAd();
    }


void Start()
    {
        InitialeTalkingData();
        scenceRoot = new GameObject("Scence");

        GameObject manager = new GameObject("planetManager");
        manager.transform.parent = transform;
        // AddComponent runs the new component's Awake at once, so PlanetManager has loaded its
        // config and set inst before the next line.
        planetManager = manager.AddComponent<PlanetManager>();
        planetManager.SetScenceRoot(scenceRoot);
        am = new GameObject("AirCraftManager").AddComponent<AirCraftManager>();
        am.transform.parent = transform;
        GameObject.Find("Canvas").AddComponent<UIManager>();
        gameObject.AddComponent<DataManager>();

    }

    void Update()
    {

    }

    private void FacebookInit()
    {
		if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }
        print("FB success!!!!!!!!!!!!!!!!!");
    }
    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Game time is frozen while the SDK hides the game and restored when it returns.
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
	}
    #region 广告
    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;

    public static bool IsVideoLoaded()
    {
        return inst.rewardBasedVideo.IsLoaded ();
    }
    private void RequestRewardBasedVideo()
    {
        string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.LoadAd(GetRequest(), adUnitId);
    }

    System.EventHandler<Reward> reward;
    System.EventHandler<System.EventArgs> close;
    System.EventHandler<System.EventArgs> adStart;
    /// <summary>
    /// If no video is loaded, a message box is shown and no handlers change. Otherwise the
    /// previously stored handler of each kind is unsubscribed before the new one is added, so a
    /// show fires only the latest callbacks.
    /// </summary>
    public static void PlayAd(System.EventHandler<Reward> Reward, System.EventHandler<System.EventArgs> start, System.EventHandler<System.EventArgs> Close)
    {
        if(!IsVideoLoaded())
        {
            MsgBox.newMsgBox(UIManager.inst.transform, "Sorry, You just showed the AD.So the AD pool is empty", null, null);
            return;
        }
        if (inst.reward != null)
        {
            inst.rewardBasedVideo.OnAdRewarded -= inst.reward;
        }
        inst.reward = Reward;
        inst.rewardBasedVideo.OnAdRewarded += inst.reward;

        if (inst.adStart != null)
        {
            inst.rewardBasedVideo.OnAdStarted -= inst.adStart;
        }
        inst.adStart = start;
        inst.rewardBasedVideo.OnAdStarted += inst.adStart;

        if (inst.close != null)
        {
            inst.rewardBasedVideo.OnAdClosed -= inst.close;
        }
        inst.close = Close;
        inst.rewardBasedVideo.OnAdClosed += inst.close;
        inst.rewardBasedVideo.Show();
    }
    public void InitialeAd()
    {
        string appId = "YOUR_ADMOB_APP_ID";
        MobileAds.Initialize(appId);

        //提前加载广告
        RequestBanner();
        RequestInterstitial();
        RequestRewardBasedVideo();
        // These reload handlers are attached only here, not in RequestRewardBasedVideo, so
        // repeated reloads don't add more of them.
        rewardBasedVideo.OnAdClosed += (s, s2) =>
        {
            RequestRewardBasedVideo();
        };
        rewardBasedVideo.OnAdFailedToLoad += (s, s2) =>
        {
            RequestRewardBasedVideo();
		};
    }
    public AdRequest GetRequest()
    {
        return new AdRequest.Builder().Build();
    }

    private void RequestBanner()
    {
        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
        //Bannerview层级在相机之上
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(GetRequest());
        bannerView.OnAdLoaded += (s, s2) =>
        {
            bannerView.Show();
        };
    }
    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        interstitial.LoadAd(GetRequest());
        // An interstitial object is used once: on close or failed load it is destroyed and a fresh
        // one is requested with its own handlers.
        interstitial.OnAdClosed += (s, s2) =>
        {
            interstitial.Destroy();
            RequestInterstitial();
        };
        interstitial.OnAdFailedToLoad += (s, s2) =>
        {
            interstitial.Destroy();
            RequestInterstitial();
        };
    }
    public static void PlayInterstitial()
    {
        // If none is loaded, the call does nothing.
        if (inst.interstitial.IsLoaded())
        {
            inst.interstitial.Show();
        }
    }

    #endregion

    public void InitialeTalkingData()
    {
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "googlePlay");
        // The analytics account is keyed on the device id.
        TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
    }
}
