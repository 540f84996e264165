/*
 * Runs the main-menu scene by switching among three panels (main, helicopter selection, level
 * selection), letting the player browse and buy helicopters with a cash balance kept in
 * PlayerPrefs, and loading gameplay once a level is picked. Several button handlers come in pairs.
 * The public on... handler plays the click sound, and if AdsManager reports a loaded interstitial
 * it writes a tag to "AdsSetting" and shows the ad instead of navigating. Otherwise it calls the
 * matching Original... method, which does the panel switch. The two back actions are completed
 * later in Update, when AdsManager raises its static flags. Awake seeds default PlayerPrefs keys
 * before Start reads them.
 */
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField]
    private AudioMixerSnapshot _heliSelection;
    [SerializeField]
    private AudioMixerSnapshot _otherSounds;
    [SerializeField]
    private AudioClip _onClickSound;
    [SerializeField]
    private Sprite[] _soundSprites;
    [SerializeField]
    private Image _soundButton;
    [SerializeField]
    private GameObject _mainScene;
    [SerializeField]
    private GameObject _levelSelectionScene, _heliSelectionScene;
    [SerializeField]
    private GameObject _nextButton, _previousButton, _lockedIcon;
    [SerializeField]
    private Text _helicopterPriceText, _currentCashText;
    [SerializeField]
    private int[] _helicopterPrices;
    [SerializeField]
    private Transform _helicopterContainer;
    [SerializeField]
    private GameObject _purchaseButton;
    [SerializeField]
    private Image _levelSelectionBackground;
    [SerializeField]
    private Sprite[] _levelsBackgroundSprite;
    [SerializeField]
    private GameObject _levelSelectionContainer, _levelSelectionNext, _levelSelectionBack;
    [SerializeField]
    private Button _battle;
    [SerializeField]
    private GameObject _loading;
    [SerializeField]
    private GameObject _quitGame;
    /// <summary>
    /// Plays the click sound for every button handler through PlayOneShot, so overlapping clicks
    /// don't cut each other off.
    /// </summary>
    public AudioSource _localAudioSource;
    /// <summary>
    /// _localSelectionNumber indexes the children of _helicopterContainer and is capped at 2.
    /// _locallevelSelectionNumber is not read in this class.
    /// </summary>
    private int _localSelectionNumber, _locallevelSelectionNumber;
    public GameObject Miscellenoussound;
    /// <summary>
    /// Static, so the chosen level number outlives this scene's objects and can be read after the
    /// "Gameplay" scene loads.
    /// </summary>
    public static int levelselected = 0;
    public static bool isquite;

    private static MainMenuManager instance;
    /// <summary>
    /// Assigned in Start, not Awake, so other scripts that read it during their own Awake get null.
    /// </summary>
    public static MainMenuManager Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// Seeds first-run defaults: one unlocked level and sound on. getLockedLevels and
    /// setSoundDefaults in Start depend on these keys existing.
    /// </summary>
    void Awake()
    {
        if (!PlayerPrefs.HasKey("UnlockedLevels"))
            PlayerPrefs.SetInt("UnlockedLevels", 1);
        if (!PlayerPrefs.HasKey("Sound"))
            PlayerPrefs.SetInt("Sound", 1);
    }
    // Use this for initialization
    void Start()
    {
        // Sets the time scale back to 1, so the menu runs at normal speed even if the previous
        // scene left time paused or scaled.
        Time.timeScale = 1f;
        instance = this;
        isquite = false;
        // After a win, the menu opens straight onto level selection with the bottom-left banner.
        // Otherwise it opens on the main panel and hides the bottom-right banner.
        if (Gamemanager.afterWin)
        {
            _levelSelectionScene.SetActive(true);
            _mainScene.SetActive(false);
            _heliSelectionScene.SetActive(false);
            AdsManager.Instance.ShowBannerAtBottomLeft();
        }
        else
        {
            AdsManager.Instance.HideBannerAtBottomRight();
            _mainScene.SetActive(true);
            _levelSelectionScene.SetActive(false);
            _heliSelectionScene.SetActive(false);
        }


        // The saved helicopter must be activated before showHelicopterINFO reads HelicopterIndex
        // to fill in the price and lock state.
        HelicopterSelectOnStart();
        showHelicopterINFO();
        setDefaultVariables();
        setSoundDefaults();
        getLockedLevels();
    }

    /// <summary>
    /// Index into HelicopterObjs of the helicopter on display. showHelicopterINFO only knows
    /// indices 0 to 2.
    /// </summary>
    private int HelicopterIndex;
    [SerializeField]
    public GameObject[] HelicopterObjs;

    /// <summary>
    /// Advances with wrap-around. With three helicopters, index 2 becomes 3, which is greater than
    /// Length - 1 = 2, so it resets to 0. Every object is then deactivated and only the new one is
    /// activated.
    /// </summary>
    public void NextHelicopter()
    {

        HelicopterIndex++;
        if (HelicopterIndex > HelicopterObjs.Length - 1)
        {
            HelicopterIndex = 0;
        }


        for (int i = 0; i <= HelicopterObjs.Length - 1; i++)
        {
            HelicopterObjs[i].SetActive(false);
        }

        HelicopterObjs[HelicopterIndex].SetActive(true);
        showHelicopterINFO();
        _localAudioSource.PlayOneShot(_onClickSound);
    }
    public void showNextHelicopter()
    {
        NextHelicopter();
    }
    /// <summary>
    /// Mirror of NextHelicopter. Stepping below 0 wraps to the last element, e.g. 0 becomes 2 with
    /// three helicopters.
    /// </summary>
    public void PreviousHelicopter()
    {
        HelicopterIndex--;
        if (HelicopterIndex < 0)
        {
            HelicopterIndex = HelicopterObjs.Length - 1;
        }

        for (int i = 0; i <= HelicopterObjs.Length - 1; i++)
        {
            HelicopterObjs[i].SetActive(false);
        }

        HelicopterObjs[HelicopterIndex].SetActive(true);
        showHelicopterINFO();
        _localAudioSource.PlayOneShot(_onClickSound);
    }
    public void showPreviousHelicopter()
    {
        PreviousHelicopter();
    }
    /// <summary>
    /// Updates the price label, the purchase button, the lock icon and whether Battle is clickable
    /// for the current index. "HelicopterNo" is saved only when the helicopter is free or already
    /// bought, so browsing onto a locked one keeps the last owned choice stored. An index outside 0
    /// to 2 leaves the UI unchanged.
    /// </summary>
    private void showHelicopterINFO()
    {
        switch (HelicopterIndex)
        {
            case 0:
                _helicopterPriceText.text = "FREE";
                _battle.GetComponent<Button>().interactable = true;
                _purchaseButton.SetActive(false);
                _lockedIcon.SetActive(false);
                PlayerPrefs.SetInt("HelicopterNo", HelicopterIndex);
                break;
            case 1: _helicopterPriceText.text = "3000";
                if (PlayerPrefs.GetInt("isHelicopterNo1Purchased") == 1)
                {
                    _battle.GetComponent<Button>().interactable = true;
                    _purchaseButton.SetActive(false);
                    _lockedIcon.SetActive(false);
                    PlayerPrefs.SetInt("HelicopterNo", HelicopterIndex);
                }
                else
                {
                    _purchaseButton.SetActive(true);
                    _lockedIcon.SetActive(true);
                    _battle.GetComponent<Button>().interactable = false;
                }
                break;
            case 2: _helicopterPriceText.text = "5000";
                if (PlayerPrefs.GetInt("isHelicopterNo2Purchased") == 1)
                {
                    _battle.GetComponent<Button>().interactable = true;
                    _purchaseButton.SetActive(false);
                    _lockedIcon.SetActive(false);
                    PlayerPrefs.SetInt("HelicopterNo", HelicopterIndex);
                }
                else
                {
                    _purchaseButton.SetActive(true);
                    _lockedIcon.SetActive(true);
                    _battle.GetComponent<Button>().interactable = false;
                }
                break;
        }
    }
    private void HelicopterSelectOnStart()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on first run the free helicopter is
        // shown. The stored value must be a valid index into HelicopterObjs.
        HelicopterIndex = PlayerPrefs.GetInt("HelicopterNo");


        for (int i = 0; i <= HelicopterObjs.Length - 1; i++)
        {
            HelicopterObjs[i].SetActive(false);
        }


        HelicopterObjs[HelicopterIndex].SetActive(true);
    }
    /// <summary>
    /// Deducts the hard-coded price, matching the label set in showHelicopterINFO, only when cash
    /// is enough. For example, 3500 cash buying helicopter 1 leaves 500, and the cash label is
    /// refreshed through setDefaultVariables. With too little cash, or on index 0, nothing changes.
    /// </summary>
    public void purchaseHelicopter()
    {
        switch (HelicopterIndex)
        {
            case 1:
                if (PlayerPrefs.GetInt("Cash") >= 3000)
                {
                    int cash = PlayerPrefs.GetInt("Cash");
                    cash -= 3000;
                    PlayerPrefs.SetInt("Cash", cash);
                    _purchaseButton.SetActive(false);
                    _lockedIcon.SetActive(false);
                    PlayerPrefs.SetInt("isHelicopterNo1Purchased", 1);
                    PlayerPrefs.SetInt("HelicopterNo", HelicopterIndex);
                    _battle.GetComponent<Button>().interactable = true;
                    setDefaultVariables();
                }
                break;
            case 2:
                if (PlayerPrefs.GetInt("Cash") >= 5000)
                {
                    int cash = PlayerPrefs.GetInt("Cash");
                    cash -= 5000;
                    PlayerPrefs.SetInt("Cash", cash);
                    _purchaseButton.SetActive(false);
                    _lockedIcon.SetActive(false);
                    PlayerPrefs.SetInt("isHelicopterNo2Purchased", 1);
                    PlayerPrefs.SetInt("HelicopterNo", HelicopterIndex);
                    _battle.GetComponent<Button>().interactable = true;
                    setDefaultVariables();
                }
                break;
        }

    }
    /// <summary>
    /// "Sound" is 0 or 1. It is used directly as the global volume (mute or full) and as the index
    /// into _soundSprites, which therefore needs at least two sprites.
    /// </summary>
    private void setSoundDefaults()
    {
        AudioListener.volume = PlayerPrefs.GetInt("Sound");
        _soundButton.sprite = _soundSprites[PlayerPrefs.GetInt("Sound")];
    }
    public void QuitePanel()
    {
        _quitGame.SetActive(true);
    }

    void Update()
    {
        // Escape on the main panel offers the quit panel. If an interstitial is loaded, it shows
        // the first ad, or else the second, tagged "Quite", instead of opening the panel.
        if (Input.GetKeyDown(KeyCode.Escape) && !_levelSelectionScene.activeSelf && !_heliSelectionScene.activeSelf && !_quitGame.activeSelf)
        {
            if (!AdsManager.Instance.isInterstitialLoaded() && !AdsManager.Instance.isInterstitialLoaded_2nd())
            {
                QuitePanel();
            }
            else
            {
                if (AdsManager.Instance.isInterstitialLoaded())
                {
                    PlayerPrefs.SetString("AdsSetting", "Quite");
                    AdsManager.Instance.ShowInterstitial();
                }
                else
                {
                    if (AdsManager.Instance.isInterstitialLoaded_2nd())
                    {
                        PlayerPrefs.SetString("AdsSetting", "Quite");
                        AdsManager.Instance.ShowInterstitial_2nd();
                    }
                    else
                    {
                        AdsManager.Instance.RequestInterstitial_2nd();
                    }
                    AdsManager.Instance.RequestInterstitial();
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape) && !_levelSelectionScene.activeSelf && !_heliSelectionScene.activeSelf && _quitGame.activeSelf)
        {
            _quitGame.SetActive(false);
        }

        // These flags are polled every frame. When one is set, the back navigation that was put
        // off for an ad is finished, and the flag is cleared so the action runs only once.
        if (AdsManager.isheliselectionback)
        {
            OriginalOnHeliSelectionBack();
            AdsManager.isheliselectionback = false;
        }

        if (AdsManager.islevelselectionback)
        {
            OriginalonLevelSelectionBack();
            AdsManager.islevelselectionback = false;
        }


    }

    private void setDefaultVariables()
    {
        // Shows the stored cash with a dollar sign, e.g. 500 becomes "$500".
        _currentCashText.text = "$" + PlayerPrefs.GetInt("Cash");
    }

    /// <summary>
    /// Leaves the main panel for helicopter selection. It turns on the extra sound object and
    /// blends the mixer to the helicopter-selection snapshot over 0.1 seconds.
    /// </summary>
    public void OriginalStart()
    {
        _mainScene.SetActive(false);
        _heliSelectionScene.SetActive(true);
        Miscellenoussound.SetActive(true);
        _heliSelection.TransitionTo(0.1f);
        PlayerPrefs.SetInt("ActivateHelicopter", _localSelectionNumber);
    }
    /// <summary>
    /// Hides the bottom-left banner before deciding. When an ad is shown, the tag "Play" is stored
    /// and OriginalStart is not called here.
    /// </summary>
    public void onStart()
    {
        _localAudioSource.PlayOneShot(_onClickSound);
        AdsManager.Instance.HideBannerAtBottomLeft();
        if (AdsManager.Instance.isInterstitialLoaded() || AdsManager.Instance.isInterstitialLoaded_2nd())
        {
            if (AdsManager.Instance.isInterstitialLoaded())
            {
                PlayerPrefs.SetString("AdsSetting", "Play");
                AdsManager.Instance.ShowInterstitial();
            }
            else
            {
                if (AdsManager.Instance.isInterstitialLoaded_2nd())
                {
                    PlayerPrefs.SetString("AdsSetting", "Play");
                    AdsManager.Instance.ShowInterstitial_2nd();
                }
                else
                {
                    AdsManager.Instance.RequestInterstitial_2nd();
                }
                AdsManager.Instance.RequestInterstitial();
            }
        }
        else
        {
            OriginalStart();
        }
    }
    public void onMoreGames(string _localUrl)
    {
        _localAudioSource.PlayOneShot(_onClickSound);
        Application.OpenURL(_localUrl);
    }
    /// <summary>
    /// Toggles "Sound" between 1 and 0 and then reapplies the volume and button sprite.
    /// </summary>
    public void OriginalSound()
    {
        PlayerPrefs.SetInt("Sound", (PlayerPrefs.GetInt("Sound") == 1 ? 0 : 1));
        setSoundDefaults();
    }
    public void onSound()
    {
        _localAudioSource.PlayOneShot(_onClickSound);

        OriginalSound();
    }
    /// <summary>
    /// Steps through the first three children of _helicopterContainer, hiding the current one and
    /// showing the next. At index 2 the increment is skipped and the next button is hidden, so 0,
    /// 1, 2 is the full range.
    /// </summary>
    public void OrigianlOnNextHeliCopter()
    {
        if (_localSelectionNumber < 2)
        {
            _helicopterContainer.transform.GetChild(_localSelectionNumber).gameObject.SetActive(false);
            _localSelectionNumber++;
            _helicopterContainer.transform.GetChild(_localSelectionNumber).gameObject.SetActive(true);
        }
        _nextButton.SetActive(_localSelectionNumber >= 2 ? false : true);
    }
    public void OnNextHeliCopter()
    {
        _localAudioSource.PlayOneShot(_onClickSound);

        OrigianlOnNextHeliCopter();
    }
    /// <summary>
    /// Saves _localSelectionNumber under "ActiveHelicopter", moves to level selection and restores
    /// the general mixer snapshot.
    /// </summary>
    public void OriginalOnBattle()
    {
        _heliSelectionScene.SetActive(false);
        PlayerPrefs.SetInt("ActiveHelicopter", _localSelectionNumber);
        _levelSelectionScene.SetActive(true);
        _otherSounds.TransitionTo(0.1f);
    }
    /// <summary>
    /// Shows the bottom-left banner first, then either goes straight to level selection or shows an
    /// interstitial tagged "OnBattle".
    /// </summary>
    public void OnBattle()
    {
        _localAudioSource.PlayOneShot(_onClickSound);
        AdsManager.Instance.ShowBannerAtBottomLeft();
        if (!AdsManager.Instance.isInterstitialLoaded() && !AdsManager.Instance.isInterstitialLoaded_2nd())
        {
            OriginalOnBattle();
        }
        else
        {
            if (AdsManager.Instance.isInterstitialLoaded())
            {
                PlayerPrefs.SetString("AdsSetting", "OnBattle");
                AdsManager.Instance.ShowInterstitial();
            }
            else
            {
                if (AdsManager.Instance.isInterstitialLoaded_2nd())
                {
                    PlayerPrefs.SetString("AdsSetting", "OnBattle");
                    AdsManager.Instance.ShowInterstitial_2nd();
                }
                else
                {
                    AdsManager.Instance.RequestInterstitial_2nd();
                }
                AdsManager.Instance.RequestInterstitial();
            }
        }
    }
    /// <summary>
    /// Returns from helicopter selection to the main panel. Update also calls it when
    /// AdsManager.isheliselectionback is set.
    /// </summary>
    public void OriginalOnHeliSelectionBack()
    {
        Miscellenoussound.SetActive(false);
        _otherSounds.TransitionTo(0.1f);
        _heliSelectionScene.SetActive(false);
        _mainScene.SetActive(true);
    }
    public void OnHeliSelectionBack()
    {
        _localAudioSource.PlayOneShot(_onClickSound);

        if (AdsManager.Instance.isInterstitialLoaded() || AdsManager.Instance.isInterstitialLoaded_2nd())
        {
            if (AdsManager.Instance.isInterstitialLoaded())
            {
                PlayerPrefs.SetString("AdsSetting", "HeliSelectionBack");
                AdsManager.Instance.ShowInterstitial();
            }
            else
            {
                if (AdsManager.Instance.isInterstitialLoaded_2nd())
                {
                    PlayerPrefs.SetString("AdsSetting", "HeliSelectionBack");
                    AdsManager.Instance.ShowInterstitial_2nd();
                }
                else
                {
                    AdsManager.Instance.RequestInterstitial_2nd();
                }
                AdsManager.Instance.RequestInterstitial();
            }
        }
        else
        {
            OriginalOnHeliSelectionBack();
        }

    }
    /// <summary>
    /// Hides the bottom-left banner and goes back from level selection to helicopter selection with
    /// its snapshot. Update also calls it when AdsManager.islevelselectionback is set.
    /// </summary>
    public void OriginalonLevelSelectionBack()
    {
        AdsManager.Instance.HideBannerAtBottomLeft();
        Miscellenoussound.SetActive(true);
        _heliSelectionScene.SetActive(true);
        _levelSelectionScene.SetActive(false);
        _heliSelection.TransitionTo(0.1f);
    }
    public void onLevelSelectionBack()
    {
        _localAudioSource.PlayOneShot(_onClickSound);

        if (AdsManager.Instance.isInterstitialLoaded() || AdsManager.Instance.isInterstitialLoaded_2nd())
        {
            if (AdsManager.Instance.isInterstitialLoaded())
            {
                PlayerPrefs.SetString("AdsSetting", "LevelSelectionBack");
                AdsManager.Instance.ShowInterstitial();
            }
            else
            {
                if (AdsManager.Instance.isInterstitialLoaded_2nd())
                {
                    PlayerPrefs.SetString("AdsSetting", "LevelSelectionBack");
                    AdsManager.Instance.ShowInterstitial_2nd();
                }
                else
                {
                    AdsManager.Instance.RequestInterstitial_2nd();
                }
                AdsManager.Instance.RequestInterstitial();
            }
        }
        else
        {
            OriginalonLevelSelectionBack();
        }

    }

    /// <summary>
    /// Enables the first N level buttons, where N is "UnlockedLevels". For example, 3 makes
    /// children 0, 1 and 2 clickable. The container must have at least N children. Buttons past N
    /// keep whatever interactable state the scene gave them.
    /// </summary>
    private void getLockedLevels()
    {
        for (int i = 0; i < PlayerPrefs.GetInt("UnlockedLevels"); i++)
        {
            _levelSelectionContainer.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Stores the chosen level both in the static field and in the "Level" key. It shows the
    /// loading panel and the bottom-right banner, and attempts an interstitial without writing an
    /// "AdsSetting" tag. Scene loading is put off by 3 seconds through Invoke, so the ad and
    /// loading screen run whether or not an ad was shown.
    /// </summary>
    public void OnLevelSelection(int _level)
    {
        MainMenuManager.levelselected = _level;
        _loading.SetActive(true);
        AdsManager.Instance.ShowBannerAtBottomRight();
        if (AdsManager.Instance.isInterstitialLoaded())
        {
            AdsManager.Instance.ShowInterstitial();
        }
        else
        {
            if (AdsManager.Instance.isInterstitialLoaded_2nd())
            {
                AdsManager.Instance.ShowInterstitial_2nd();
            }
            else
            {
                AdsManager.Instance.RequestInterstitial_2nd();
            }
            AdsManager.Instance.RequestInterstitial();
        }
        _localAudioSource.PlayOneShot(_onClickSound);
        PlayerPrefs.SetInt("Level", MainMenuManager.levelselected);
        Invoke("LoadNextScene", 3f);
    }

    /// <summary>
    /// Called only by name through Invoke, so renaming it would silently stop the scene change.
    /// "Gameplay" must be in the build settings.
    /// </summary>
    private void LoadNextScene()
    {
        SceneManager.LoadScene("Gameplay");
    }
    /// <summary>
    /// Application.Quit closes a built player but does nothing in the editor.
    /// </summary>
    public void OnYes()
    {
        _localAudioSource.PlayOneShot(_onClickSound);

        Application.Quit();
    }
    public void OnNo()
    {
        _localAudioSource.PlayOneShot(_onClickSound);

        _quitGame.SetActive(false);
    }
}
