/*
 * Wraps the ad library behind a scene-independent singleton, so any script can request rewarded
 * videos, plain videos or interstitials through AdManager.instance. Start initialises the library,
 * prefetches the rewarded ad under the "default" tag and registers one listener that routes every
 * display event to AdCallbackhandler. That handler grants the reward and then moves the current
 * scene on to its game-over screen. Interstitials are skipped once the RemoveAds preference is
 * set, which InAppPurchase does.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {

    /// <summary>
    /// Set by the first AdManager whose Start runs; later instances leave it unchanged.
    /// </summary>
    public static AdManager instance;

    /// <summary>
    /// Static, so it survives scene loads; it is reset only when an interstitial is actually shown.
    /// </summary>
    public static int playerDeathCounter;
    void Start()
    {
        if (instance == null) instance = this;

        Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
        Heyzap.HZIncentivizedAd.Fetch("default");
        // Every ad event arrives here as a state string plus a tag, and is forwarded unchanged to
        // AdCallbackhandler.
        Heyzap.HZIncentivizedAd.SetDisplayListener(delegate(string adState, string adTag)
        {
            AdCallbackhandler(adState, adTag);
        });
    }
    public bool isVideoAdAvailable()
    {
        return Heyzap.HZIncentivizedAd.IsAvailable("default");
    }
    #region Reward Button
    /// <summary>
    /// Delays the show by 0.3 seconds through Invoke, which looks the method up by name, so
    /// renaming ShowRewardUnityAds breaks this call without a compile error.
    /// </summary>
    public void ShowRewardVideoAd()
    {
        Invoke("ShowRewardUnityAds", .3f);
    }
    void ShowRewardUnityAds()
    {
        Heyzap.HZIncentivizedShowOptions options = new Heyzap.HZIncentivizedShowOptions();
        options.Tag = "default";
        // Show an ad
        Heyzap.HZIncentivizedAd.ShowWithOptions(options);
    }

    /// <summary>
    /// Acts only on the two rewarded-result states; any other state string is ignored. Both
    /// outcomes end the run the same way, and only a completed view adds 20 coins.
    /// </summary>
    void AdCallbackhandler(string adState, string adTag)
    {
        if (adState.Equals("incentivized_result_complete"))
        {
            CoinsEarned.instance.ActivateObject(20);
            // Zen mode has its own manager type, so the GameManager object is queried for
            // GameManager_Zen here and for Game_Manager in the other non-menu scenes.
            if (Application.loadedLevelName == "ZenMode")
            {
                GameManager_Zen _gameManager = GameObject.Find("GameManager").GetComponent<GameManager_Zen>();
                _gameManager.ShowGameOver();
            }
            else if (Application.loadedLevelName != "Menu")
            {
                GameObject PowerUpSelection = GameObject.Find("PowerUpSelection");
                // If a PowerUpSelection object exists in the scene, no game-over popup is opened.
                if (!PowerUpSelection)
                {
                    Game_Manager _gameManager = GameObject.Find("GameManager").GetComponent<Game_Manager>();
                    _gameManager.ShowGameOverPopUp();
                }
            }
        }
        if (adState.Equals("incentivized_result_incomplete"))
        {
            if (Application.loadedLevelName == "ZenMode")
            {
                GameManager_Zen _gameManager = GameObject.Find("GameManager").GetComponent<GameManager_Zen>();
                _gameManager.ShowGameOver();
            }
            else if (Application.loadedLevelName != "Menu")
            {
                GameObject PowerUpSelection = GameObject.Find("PowerUpSelection");
                if (!PowerUpSelection)
                {
                    Game_Manager _gameManager = GameObject.Find("GameManager").GetComponent<Game_Manager>();
                    _gameManager.ShowGameOverPopUp();
                }
            }
        }
    }
    #endregion

    #region Normal Ad
    public void ShowNormalVideoAd()
    {
        ShowNormalUnityAd();
    }

    void ShowNormalUnityAd()
    {
        Heyzap.HZShowOptions options  = new Heyzap.HZShowOptions();
        options.Tag = "default";
        // Show an ad
        if (Heyzap.HZInterstitialAd.IsAvailable("default"))
            Heyzap.HZVideoAd.ShowWithOptions(options);
    }
    #endregion

    #region Interstitial Ad
    public void ShowInterstitial()
    {
        // GetInt returns 0 for an unset key, so ads show until a purchase stores 1.
        if (PlayerPrefs.GetInt("RemoveAds") == 0) ShowInterstitialAd();
    }

    void ShowInterstitialAd()
    {
        Heyzap.HZShowOptions options = new Heyzap.HZShowOptions();
        options.Tag = "default";
        // Show an ad
        if (Heyzap.HZInterstitialAd.IsAvailable("default"))
        {
            // The counter is cleared only when an ad is available and about to be shown; otherwise
            // it keeps its value.
            playerDeathCounter = 0;
            Heyzap.HZInterstitialAd.ShowWithOptions(options);
        }
    }
    #endregion
}
