/*
 * Runs one gameplay level: Start reads the saved level and helicopter, spawns the level prefab,
 * shows its objective and freezes time until the player starts. Win, lose, pause and start either
 * show their dialog directly or, when an interstitial is loaded, show the ad and set a static flag
 * or saved setting instead. Dialogs switch the audio mixer to the dialog snapshot and set the time
 * scale to 0; starting and resuming switch back to the gameplay snapshot and set it to 1. Update
 * refreshes the kill counter from CentralMind.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;


public class Gamemanager : MonoBehaviour
{
	public enum GameStatus
	{
		Win,
		Lose
	}

	[SerializeField]
	private AudioClip _clickSound;

	[SerializeField]
	private AudioMixerSnapshot _dialogSnapShot;
	[SerializeField]
	private AudioMixerSnapshot _gameplaySnapShot;

	[SerializeField]
	private GameObject _objectiveDialog;										//for dialog set active 


	[SerializeField]
	private string[] _objectives;

	[SerializeField]
	private Text _gameObjectives;

	[SerializeField]
	private GameObject[] _levels;

	[SerializeField]
	public int[] _smallMissiles;												//refers: how many small missile per level

	[SerializeField]
	public int[] _bigMissiles;													//refers: how many big missiles per level

	[SerializeField]
	private int[] _coinsToAdd;													//coins to add for each level after complition

	[SerializeField]
	private GameObject[] _activateHelicopter;

	[SerializeField]
	private GameObject _winDialog;

	[SerializeField]
	private GameObject _loseDialog;

	[SerializeField]
	private GameObject _pauseDialog;

	[SerializeField]
	private GameObject _next;                                          

	//Local Variable-------------------------

	private AudioSource _localInterfaceAudio;                  //audio (for interface only)

	/// <summary>
	/// Latches after the first win or lose outcome so that later calls cannot show a second result.
	/// </summary>
	private bool _gameDecision = false;

	/// <summary>
	/// These static flags are cleared in Start so that values left from a previous scene load do
	/// not carry over.
	/// </summary>
	public static bool afterWin = false;                       //game play win bool	

	public static bool iswin = false;
	public static bool ispaused = false;
	public static bool isfailed = false;



	public Text enemycount;
	public static float totalenemytargettobekilled;


	/// <summary>
	/// Starts at -1, which differs from the reset kill count of 0, so the first Update always
	/// writes the counter text.
	/// </summary>
	public static int oldenemycount = -1;	//Optimised UI

	private static Gamemanager instance;

	public static Gamemanager Instance
	{
		get { return instance; }

	}

	void Awake()
	{
		// Set in Awake so other scripts can reach this manager through Instance during their own
		// Start.
		instance = this;
	}

	void Start () {
		AdsManager.Instance.HideBannerAtBottomRight();
		afterWin = false;
		iswin = false;
		ispaused = false;
		isfailed = false;
		_localInterfaceAudio = gameObject.AddComponent<AudioSource>();

		loadGameData();

	}

    void Update()
    {
        UpdateEnemyCount();
    }



    private void loadGameData()
	{
		_objectiveDialog.SetActive(true );

		// Levels are saved one-based, so level 3 shows objective index 2; the same offset picks
		// the level prefab below.
		_gameObjectives.text = _objectives[PlayerPrefs.GetInt("Level") -1];					//load per level objective (-1 because it starts from 0)

		// HelicopterNo is used directly as a zero-based index into the helicopter objects.
		_activateHelicopter[PlayerPrefs.GetInt("HelicopterNo")].SetActive(true);

		Instantiate(_levels[PlayerPrefs.GetInt("Level") -1 ], Vector3.zero, Quaternion.identity);	//for instantiate level by level basically loads level each time. (-1 because it starts from 0), identity means its default rotation from where it placed.

		// The Next button is hidden from level 10 upward, so 10 is treated as the last level.
		_next.SetActive(PlayerPrefs.GetInt("Level") >= 10 ? false : true);								//if level is 10 or greater then it wont load next level.


		// Resetting the kill count and the cached value restarts the counter, and a time scale of
		// 0 holds the level still until OnStartGame runs.
		CentralMind._localCount = 0;
		oldenemycount = -1;
		Time.timeScale = 0f;
	}


	private void GameCondition(GameStatus _localStatus)
	{
		// Only the first outcome is handled, since the latch below is set after either branch.
		if(!_gameDecision)
		{
			if(_localStatus == GameStatus.Win)
			{
				OnWinDialog();
			}
			else
			{
				OnLoseDialog();
			}

			_gameDecision = true;
		}
	}

	public void OnWinDialogShow()													//WinDialog display
	{
		// Only clearing the highest unlocked level unlocks the next one and pays coins: with Level
		// 4 and UnlockedLevels 4 it becomes 5 and Cash gains _coinsToAdd[3], while replaying level
		// 2 adds nothing.
		if( PlayerPrefs.GetInt("Level") == PlayerPrefs.GetInt("UnlockedLevels"))
		{
			PlayerPrefs.SetInt("UnlockedLevels", PlayerPrefs.GetInt("UnlockedLevels")+1 );

			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + _coinsToAdd[(PlayerPrefs.GetInt("Level") -1)]);
		}

		_winDialog.SetActive(true);
		AdsManager.Instance.ShowBannerAtBottomLeft();
		_dialogSnapShot.TransitionTo(0f);
		Time.timeScale = 0f;
	}
	
	private void OnWinDialog()														//winDialog
	{

		// With neither interstitial loaded the dialog opens at once; otherwise the first ad source
		// takes priority over the second.
		if ((!AdsManager.Instance.isInterstitialLoaded() && !AdsManager.Instance.isInterstitialLoaded_2nd())){
			OnWinDialogShow();
		}
		else
		{
			
			if(AdsManager.Instance.isInterstitialLoaded())
			{
				iswin = true;
				AdsManager.Instance.ShowInterstitial();
			}
			else {
				if(AdsManager.Instance.isInterstitialLoaded_2nd())
				{
					iswin = true;
					AdsManager.Instance.ShowInterstitial_2nd();
				}
				else {
					AdsManager.Instance.RequestInterstitial_2nd();
				}
				// Requests the first interstitial whenever it was not loaded, so it may be ready
				// for the next check.
				AdsManager.Instance.RequestInterstitial();
			}

		}
	}

	public void OnPauseDialogShow()													//pauseDialog
	{
		_pauseDialog.SetActive(true);

		_localInterfaceAudio.PlayOneShot(_clickSound);

		_dialogSnapShot.TransitionTo(0f);
		AdsManager.Instance.ShowBannerAtBottomLeft();
		//snap shot = audio dialog // determines pause dialog sound
		Time.timeScale = 0f;
	}

	public void OnPause()
	{

		if ((!AdsManager.Instance.isInterstitialLoaded() && !AdsManager.Instance.isInterstitialLoaded_2nd())){
			OnPauseDialogShow();
		}
		else
		{
			if(AdsManager.Instance.isInterstitialLoaded())
			{
				ispaused = true;
				AdsManager.Instance.ShowInterstitial();
			}
			else {
				if(AdsManager.Instance.isInterstitialLoaded_2nd())
				{
					ispaused = true;
					AdsManager.Instance.ShowInterstitial_2nd();
				}
				else {
					AdsManager.Instance.RequestInterstitial_2nd();
				}
				AdsManager.Instance.RequestInterstitial();
			
			}

		}
	}

	
	public void OnLoseDialogShow()													//loseDialog
	{
		_loseDialog.SetActive(true);

		_dialogSnapShot.TransitionTo(0f);
		AdsManager.Instance.ShowBannerAtBottomLeft();
		Time.timeScale = 0f;
	}
	private void OnLoseDialog()														//loseDialog
	{
	
		// The result dialog opens directly only when no ad source, including the third-party one,
		// has anything available.
		if ((!AdsManager.Instance.isInterstitialLoaded() && !AdsManager.Instance.isInterstitialLoaded_2nd() && !Heyzap.HZInterstitialAd.IsAvailable()))
			OnLoseDialogShow();


		
		else
		{
			if (Heyzap.HZInterstitialAd.IsAvailable()){ Heyzap.HZIncentivizedAd.Show();   Heyzap.HZInterstitialAd.IsAvailable(); } 

			else { if(AdsManager.Instance.isInterstitialLoaded())
			{
				isfailed = true;
				AdsManager.Instance.ShowInterstitial();
			}
			else {
				if(AdsManager.Instance.isInterstitialLoaded_2nd())
				{
					isfailed = true;
					AdsManager.Instance.ShowInterstitial_2nd();
				}
				else {
					AdsManager.Instance.RequestInterstitial_2nd();
				}
				AdsManager.Instance.RequestInterstitial();
				
				}
			}
			
		}
	}

	/// <summary>
	/// Undoes the freeze from loadGameData: gameplay audio, hidden banner, closed objective dialog
	/// and normal time.
	/// </summary>
	public void OriginalOnStartGame()
	{
		_gameplaySnapShot.TransitionTo(0f);
		AdsManager.Instance.HideBannerAtBottomLeft();
		_objectiveDialog.SetActive(false);
		Time.timeScale = 1f;
	}
	public void OnStartGame()														//start the game
	{
		_localInterfaceAudio.PlayOneShot(_clickSound);
		if ((!AdsManager.Instance.isInterstitialLoaded() && !AdsManager.Instance.isInterstitialLoaded_2nd())){
			OriginalOnStartGame();
		}
		else
		{
			if(AdsManager.Instance.isInterstitialLoaded())
			{
				// Records which action the ad interrupted, saved under the AdsSetting key.
				PlayerPrefs.SetString("AdsSetting","OnStartGame");
				AdsManager.Instance.ShowInterstitial();
			}
			else {
				if(AdsManager.Instance.isInterstitialLoaded_2nd())
				{
					PlayerPrefs.SetString("AdsSetting","OnStartGame");
					AdsManager.Instance.ShowInterstitial_2nd();
				}
				else {
					AdsManager.Instance.RequestInterstitial_2nd();
				}
				AdsManager.Instance.RequestInterstitial();
			}

		}
	}

	/// <summary>
	/// Reverses OnPauseDialogShow step for step, bringing back gameplay audio and normal time.
	/// </summary>
	public void OnResume()
	{
		_localInterfaceAudio.PlayOneShot(_clickSound);

		_gameplaySnapShot.TransitionTo(0f);
		Time.timeScale = 1f;
		AdsManager.Instance.HideBannerAtBottomLeft();
		_pauseDialog.SetActive(false);
	}

	public void OnMainMenu()														//main menu load
	{
		_localInterfaceAudio.PlayOneShot(_clickSound);
		Time.timeScale = 1f;
		SceneManager.LoadScene("Splash");
	}

	public void OnNext()														//main menu load
	{
		
		// Loads the main menu with afterWin set to true.
		afterWin = true;
		_localInterfaceAudio.PlayOneShot(_clickSound);
		SceneManager.LoadScene("MainMenu");
	}

	public void OnRestart()														//restart level
	{
		_localInterfaceAudio.PlayOneShot(_clickSound);
		Time.timeScale = 1f;
		SceneManager.LoadScene("Gameplay");
	}


    void UpdateEnemyCount()																											//Update Kill Count
    {
        // The cast drops any fraction of the float target, so 12.9 shows as 12.
        int killcount = (int)(totalenemytargettobekilled);

        // The text is rebuilt only when the kill count changes, not on every frame.
        if (CentralMind._localCount != oldenemycount)
        {
            enemycount.text = "Kill : " + CentralMind._localCount.ToString() + " / " + killcount.ToString();
            oldenemycount = CentralMind._localCount;
        }

    }
}
