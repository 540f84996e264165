/*
 * Keeps every ad unit for the game in one persistent singleton: static ID fields set by another
 * script, four corner banners and two independent interstitial slots built on the Google Mobile
 * Ads API, plus a Heyzap interstitial. Each Show or Request method destroys the previous ad in its
 * slot, builds a new one, wires its events and starts a load with a freshly built request. Load
 * events raise a per-slot ready flag that callers check before showing. Closing an interstitial
 * resumes a pending action named by the AdsSetting player preference, then requests a fresh ad for
 * that slot.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
//Admob Libraries
using GoogleMobileAds.Api;
using System;


public class AdsManager : MonoBehaviour
{
    //Ini Kuch flage
    private bool isInterstitialReady;
    /// <summary>
    /// One ready flag per interstitial slot: set true only by the slot's loaded handler, and
    /// cleared on failure, opening, closing, leaving the app and every Show call.
    /// </summary>
    private bool isInterstitialReady_2nd;


    // For Banner
    BannerView bannerViewAtTopLeft;
    /// <summary>
    /// One view per screen corner; each Show method destroys the old view before assigning a new
    /// one, so a corner never holds two live banners.
    /// </summary>
    BannerView bannerViewAtTopRight;
    BannerView bannerViewAtBottomLeft;
    BannerView bannerViewAtBottomRight;
    InterstitialAd interstitial;
    InterstitialAd interstitial_2nd;
    /// <summary>
    /// Static so another script can assign them through the class without an instance; the Show and
    /// Request methods read them at call time, so they must be set before those run.
    /// </summary>
    public static string InterstitialId;
    public static string InterstitialId_2nd;

    public static string BannerIdAtTopLeft;
    public static string BannerIdAtTopRight;
    public static string BannerIdAtBottomLeft;
    public static string BannerIdAtBottomRight;
    /// <summary>
    /// Set true only by the interstitial close handlers and reset to false in Start; nothing in
    /// this class reads them.
    /// </summary>
    public static bool isheliselectionback;
    public static bool islevelselectionback;

    private static AdsManager _instance = null;
    /// <summary>
    /// Lazy accessor: if no Awake has registered an instance yet, it searches the loaded scenes for
    /// an AdsManager and marks it to survive scene loads.
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    /// <summary>
    /// The first instance to wake claims the singleton and persists; any later copy, such as one in
    /// a scene that is loaded again, destroys its whole GameObject so one manager owns all the ad
    /// objects.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Runs once on the surviving instance, since Start is not called again when a persisted object
    /// crosses scene loads.
    /// </summary>
    void Start()
    {
        isInterstitialReady = false;
        isInterstitialReady_2nd = false;
        isheliselectionback = false;
        islevelselectionback = false;
    }

    /// <summary>
    /// Every banner and interstitial load gets its own newly built request carrying test devices, a
    /// keyword, targeting data, child-directed tagging set off and an extra background color
    /// parameter.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder()
              .AddTestDevice(AdRequest.TestDeviceSimulator)
              .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
              .AddKeyword("game")
              .SetGender(Gender.Male)
              .SetBirthday(new DateTime(1985, 1, 1))
              .TagForChildDirectedTreatment(false)
              .AddExtra("color_bg", "9B30FF")
              .Build();
    }


    /// <summary>
    /// AdInitialization calls this before any load. The pause setting makes the app pause on iOS
    /// while a full-screen ad is showing.
    /// </summary>
    public void InitAppId(string appId)
    {
        MobileAds.SetiOSAppPauseOnBackground(true);
        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(appId);
    }

    /// <summary>
    /// Rebuilds rather than reveals: each call destroys the old top-left view, creates a standard
    /// Banner-size view from the current static ID and starts a new load. The banner handlers wired
    /// here do nothing, so load results change no state.
    /// </summary>
    public void ShowBannerAtTopLeft()
    {
        // Clean up banner ad before creating a new one.
        string adUnitId = BannerIdAtTopLeft;
        if (bannerViewAtTopLeft != null)
        {
            bannerViewAtTopLeft.Destroy();
        }

        // Create a 320x50 banner at the top of the screen.
        bannerViewAtTopLeft = new BannerView(adUnitId, AdSize.Banner, AdPosition.TopLeft);

        // Register for ad events.
        bannerViewAtTopLeft.OnAdLoaded += HandleAdLoaded;
        bannerViewAtTopLeft.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerViewAtTopLeft.OnAdOpening += HandleAdOpened;
        bannerViewAtTopLeft.OnAdClosed += HandleAdClosed;
        bannerViewAtTopLeft.OnAdLeavingApplication += HandleAdLeftApplication;
        // Load a banner ad.
        bannerViewAtTopLeft.LoadAd(CreateAdRequest());
    }
    /// <summary>
    /// Destroys the view instead of hiding it, so showing it again goes through ShowBannerAtTopLeft
    /// and a fresh ad request.
    /// </summary>
    public void HideBannerAtTopLeft()
    {
        bannerViewAtTopLeft.Destroy();
    }
    /// <summary>
    /// Same rebuild-and-load flow as the top-left banner, anchored TopRight.
    /// </summary>
    public void ShowBannerAtTopRight()
    {
        // Clean up banner ad before creating a new one.
        string adUnitId = BannerIdAtTopRight;
        if (bannerViewAtTopRight != null)
        {
            bannerViewAtTopRight.Destroy();
        }

        // Create a 320x50 banner at the top of the screen.
        bannerViewAtTopRight = new BannerView(adUnitId, AdSize.Banner, AdPosition.TopRight);

        // Register for ad events.
        bannerViewAtTopRight.OnAdLoaded += HandleAdLoaded;
        bannerViewAtTopRight.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerViewAtTopRight.OnAdOpening += HandleAdOpened;
        bannerViewAtTopRight.OnAdClosed += HandleAdClosed;
        bannerViewAtTopRight.OnAdLeavingApplication += HandleAdLeftApplication;
        // Load a banner ad.
        bannerViewAtTopRight.LoadAd(CreateAdRequest());
    }
    public void HideBannerAtTopRight()
    {
        bannerViewAtTopRight.Destroy();
    }
    /// <summary>
    /// Same flow as the top banners but with the larger rectangle size, so the bottom corners carry
    /// bigger ads than the top ones.
    /// </summary>
    public void ShowBannerAtBottomLeft()
    {
        // Clean up banner ad before creating a new one.
        string adUnitId = BannerIdAtBottomLeft;
        if (bannerViewAtBottomLeft != null)
        {
            bannerViewAtBottomLeft.Destroy();
        }

        // Create a medium rectangle banner at the bottom of the screen.
        bannerViewAtBottomLeft = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.BottomLeft);

        // Register for ad events.
        bannerViewAtBottomLeft.OnAdLoaded += HandleAdLoaded;
        bannerViewAtBottomLeft.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerViewAtBottomLeft.OnAdOpening += HandleAdOpened;
        bannerViewAtBottomLeft.OnAdClosed += HandleAdClosed;
        bannerViewAtBottomLeft.OnAdLeavingApplication += HandleAdLeftApplication;
        // Load a banner ad.
        bannerViewAtBottomLeft.LoadAd(CreateAdRequest());
    }
    public void HideBannerAtBottomLeft()
    {
        bannerViewAtBottomLeft.Destroy();
    }
    /// <summary>
    /// Same rectangle-size flow as the bottom-left banner, anchored BottomRight.
    /// </summary>
    public void ShowBannerAtBottomRight()
    {
        // Clean up banner ad before creating a new one.
        string adUnitId = BannerIdAtBottomRight;
        if (bannerViewAtBottomRight != null)
        {
            bannerViewAtBottomRight.Destroy();
        }

        // Create a medium rectangle banner at the bottom of the screen.
        bannerViewAtBottomRight = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.BottomRight);

        // Register for ad events.
        bannerViewAtBottomRight.OnAdLoaded += HandleAdLoaded;
        bannerViewAtBottomRight.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerViewAtBottomRight.OnAdOpening += HandleAdOpened;
        bannerViewAtBottomRight.OnAdClosed += HandleAdClosed;
        bannerViewAtBottomRight.OnAdLeavingApplication += HandleAdLeftApplication;
        // Load a banner ad.
        bannerViewAtBottomRight.LoadAd(CreateAdRequest());
    }
    public void HideBannerAtBottomRight()
    {
        bannerViewAtBottomRight.Destroy();
    }

    /// <summary>
    /// isInterstitialLoaded_2nd reads the flag through this property, while the handlers and
    /// ShowInterstitial_2nd write the field directly.
    /// </summary>
    private bool IsInterstitialReady_2nd
    {
        get { return isInterstitialReady_2nd; }
        set { isInterstitialReady_2nd = value; }
    }
    /// <summary>
    /// True only between the second slot's loaded event and its next show, open, close, failure or
    /// leave; AdInitialization checks it before ShowInterstitial_2nd.
    /// </summary>
    public bool isInterstitialLoaded_2nd()
    {
        if (IsInterstitialReady_2nd == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsInterstitialReady
    {
        get { return isInterstitialReady; }
        set { isInterstitialReady = value; }
    }

    /// <summary>
    /// Same check for the first slot; AdShow tests it before calling ShowInterstitial.
    /// </summary>
    public bool isInterstitialLoaded()
    {
        if (IsInterstitialReady == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Each InterstitialAd object loads and shows one ad, so every request builds a new one and
    /// destroys the old one first. The ready flag is left unchanged here and only moves when the
    /// load event or a failure arrives. The handlers wired here drive the first slot's flag and its
    /// close logic.
    /// </summary>
    public void RequestInterstitial()
    {
        string adUnitId = InterstitialId;
        // Clean up interstitial ad before creating a new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        // Load an interstitial ad.
        interstitial.LoadAd(CreateAdRequest());
    }
    /// <summary>
    /// Mirror of RequestInterstitial for the second slot, wired to the _2nd handlers so the two
    /// slots' flags and reloads stay independent.
    /// </summary>
    public void RequestInterstitial_2nd()
    {
        string adUnitId = InterstitialId_2nd;
        // Clean up interstitial ad before creating a new one.
        if (interstitial_2nd != null)
        {
            interstitial_2nd.Destroy();
        }

        // Create an interstitial.
        interstitial_2nd = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial_2nd.OnAdLoaded += HandleInterstitialLoaded_2nd;
        interstitial_2nd.OnAdFailedToLoad += HandleInterstitialFailedToLoad_2nd;
        interstitial_2nd.OnAdOpening += HandleInterstitialOpened_2nd;
        interstitial_2nd.OnAdClosed += HandleInterstitialClosed_2nd;
        interstitial_2nd.OnAdLeavingApplication += HandleInterstitialLeftApplication_2nd;
        // Load an interstitial ad.
        interstitial_2nd.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// Clears the flag at once, so a second ready check made before the ad's own events arrive sees
    /// the ad as spent. The replacement load comes from the close handler.
    /// </summary>
    public void ShowInterstitial()
    {
        interstitial.Show();
        isInterstitialReady = false;
    }
    /// <summary>
    /// Same as ShowInterstitial for the second slot.
    /// </summary>
    public void ShowInterstitial_2nd()
    {
        interstitial_2nd.Show();
        isInterstitialReady_2nd = false;
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

    #region Interstitial callback handlers

    /// <summary>
    /// The only place the first slot becomes ready.
    /// </summary>
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        isInterstitialReady = true;
    }
    public void HandleInterstitialLoaded_2nd(object sender, EventArgs args)
    {
        isInterstitialReady_2nd = true;
    }

    /// <summary>
    /// A failed load leaves the slot not ready and starts no new request; the next load comes only
    /// from another RequestInterstitial call.
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        isInterstitialReady = false;
    }
    public void HandleInterstitialFailedToLoad_2nd(object sender, AdFailedToLoadEventArgs args)
    {
        isInterstitialReady_2nd = false;
    }

    /// <summary>
    /// Opening also clears the flag, covering a show that was not started through ShowInterstitial.
    /// </summary>
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        isInterstitialReady = false;
    }
    public void HandleInterstitialOpened_2nd(object sender, EventArgs args)
    {
        isInterstitialReady_2nd = false;
    }

    /// <summary>
    /// Resumes whatever the first interstitial interrupted. The else-if chain runs at most one
    /// pending action taken from the AdsSetting preference and resets the key to None, so the
    /// action runs once. Pending pause and lose dialogs are handled after the chain, then the slot
    /// reloads.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            // LoadScene completes on the next frame, so the branches below still run against the
            // current scene's objects.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }

        // Example: with AdsSetting equal to Quite, QuitePanel runs and the key becomes None, so a
        // later close finds None and falls through to the iswin check.
        if (PlayerPrefs.GetString("AdsSetting") == "Play")
        {
            MainMenuManager.Instance.OriginalStart();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "Quite")
        {
            MainMenuManager.Instance.QuitePanel();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "Sound")
        {
            MainMenuManager.Instance.OriginalSound();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "HeliSelectionBack")
        {
            isheliselectionback = true;
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "LevelSelectionBack")
        {
            islevelselectionback = true;
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "OnBattle")
        {
            MainMenuManager.Instance.OriginalOnBattle();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "PreviousHelicopter")
        {
            MainMenuManager.Instance.PreviousHelicopter();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "NextHeliCopter")
        {
            MainMenuManager.Instance.NextHelicopter();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "OnStartGame")
        {
            Gamemanager.Instance.OriginalOnStartGame();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (Gamemanager.iswin == true)
        {
            Gamemanager.Instance.OnWinDialogShow();
            Gamemanager.iswin = false;
        }
        // Outside the else-if chain: the pause and lose checks run after whichever branch ran
        // above, and each static flag is cleared once its dialog is shown.
        if (Gamemanager.ispaused == true)
        {
            Gamemanager.Instance.OnPauseDialogShow();
            Gamemanager.ispaused = false;
        }
        if (Gamemanager.isfailed == true)
        {
            Gamemanager.Instance.OnLoseDialogShow();
            Gamemanager.isfailed = false;
        }


        // The closed ad cannot be shown again, so the slot is reset and a new load starts
        // immediately for the next show.
        isInterstitialReady = false;
        RequestInterstitial();
    }
    /// <summary>
    /// Same resume logic as HandleInterstitialClosed, so any change to the AdsSetting actions has
    /// to be made in both; only the reload at the end targets the second slot.
    /// </summary>
    public void HandleInterstitialClosed_2nd(object sender, EventArgs args)
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }

        if (PlayerPrefs.GetString("AdsSetting") == "Play")
        {
            MainMenuManager.Instance.OriginalStart();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "Quite")
        {
            MainMenuManager.Instance.QuitePanel();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "Sound")
        {
            MainMenuManager.Instance.OriginalSound();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "HeliSelectionBack")
        {
            isheliselectionback = true;
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "LevelSelectionBack")
        {
            islevelselectionback = true;
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "OnBattle")
        {
            MainMenuManager.Instance.OriginalOnBattle();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "PreviousHelicopter")
        {
            MainMenuManager.Instance.PreviousHelicopter();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "NextHeliCopter")
        {
            MainMenuManager.Instance.NextHelicopter();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (PlayerPrefs.GetString("AdsSetting") == "OnStartGame")
        {
            Gamemanager.Instance.OriginalOnStartGame();
            PlayerPrefs.SetString("AdsSetting", "None");
        }
        else if (Gamemanager.iswin == true)
        {
            Gamemanager.Instance.OnWinDialogShow();
            Gamemanager.iswin = false;
        }
        if (Gamemanager.ispaused == true)
        {
            Gamemanager.Instance.OnPauseDialogShow();
            Gamemanager.ispaused = false;
        }
        if (Gamemanager.isfailed == true)
        {
            Gamemanager.Instance.OnLoseDialogShow();
            Gamemanager.isfailed = false;
        }

        // Resets and reloads only the second slot; the first slot's flag and ad object are
        // untouched.
        isInterstitialReady_2nd = false;
        RequestInterstitial_2nd();
    }

    /// <summary>
    /// Leaving the app from the ad clears the flag; the slot is reloaded when the close handler
    /// runs.
    /// </summary>
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        isInterstitialReady = false;
    }
    public void HandleInterstitialLeftApplication_2nd(object sender, EventArgs args)
    {
        isInterstitialReady_2nd = false;
    }
    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
    #endregion

   
    //Heyzap
    public void InitHeyzapAds(string _id)
    {
        // Starts the Heyzap SDK with the given ID and FLAG_NO_OPTIONS, separately from the Google
        // Mobile Ads setup and flags above.
        Heyzap.HeyzapAds.Start(_id, Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
    }
    public void ShowHeyzapAds()
    {
        // Shown with no ready check, and none of the close handlers above are wired to it, so no
        // AdsSetting action or reload follows when it closes.
        Heyzap.HZInterstitialAd.Show();
    }
}
