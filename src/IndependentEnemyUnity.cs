/*
 * Tracks an enemy's health, which drops on player bullet and small-missile particle hits and on
 * missile collisions, and scales a health bar to match. Any hit, or an object with the player tag
 * entering its trigger, can raise the shared detection flag and ask the CentralMind to alert other
 * units. Start finds the manager, camera, AI mind and minimap by tag, so those objects must exist
 * first. At zero health it blackens, explodes, removes its blip, may notify the mind once, and
 * deactivates three seconds later.
 */
using UnityEngine;

public class IndependentEnemyUnity : MonoBehaviour 
{
	[SerializeField] private Enemy_Position _enemyPositioning = 0;
	[SerializeField] private string _playerTag;

	public enum Enemy_Position {Static = 0, Moving};

	[SerializeField] private ParticleSystem _explosionParticles = null;
	[SerializeField] private float _maxHealth = 100;
	[SerializeField] private RectTransform _healthBar = null;
	[SerializeField] private RectTransform _healthBarTransfrom = null;
	[SerializeField] private EnemyStacks _localEnemyStack = null;
	[SerializeField] private AudioClip _explosionSound = null;

	[SerializeField] private GameObject _enemyBlip = null;
	
	AudioSource _localAudioSource = null;
	Transform _mainCamera = null;
	float _localHealthCalculation = 0.0f;
	bool _death = false;
	CentralMind _parentAIMind = null;
	bool _inTriggerZone = false;
	bool _inExtremeZone = false;
	bool _localAlertStatus = false;
	bool _localStop = false;

	GameObject _localBlip = null;
	[SerializeField] bool _mapRequied = false;

	[SerializeField] bool _sendDestructionMessage = false;
	/// <summary>
	/// Keeps the destruction message to the mind from being sent more than once.
	/// </summary>
	bool _messageSendStatus = false;

	public Gamemanager localmangaer = null;
	
	public Enemy_Position getEnemyType
	{
		get { return _enemyPositioning; }
	}
	void Start()
	{
		localmangaer = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();
		_localAudioSource = gameObject.AddComponent<AudioSource>();
		_mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		_parentAIMind = GameObject.FindGameObjectWithTag("AI Mind").GetComponent<CentralMind>();
		_localHealthCalculation = _maxHealth;

		if(_mapRequied)
		{
			_localBlip = Instantiate(_enemyBlip, Vector3.zero, Quaternion.identity);
			_localBlip.GetComponent<Blip>()._target = transform;
			_localBlip.transform.parent = GameObject.FindGameObjectWithTag("Minimap").transform;
		}

		MainMenuManager.levelselected = 7;
	}


	void Update()
	{
		// The health bar turns toward the camera only while the enemy stack reports itself
		// visible.
		if(_localEnemyStack._visibility)
			healthBarLookAt();
	}


	void OnParticleCollision(GameObject _other)
	{
		// The death check stops hits after death from lowering health again or re-running the
		// death sequence.
		if(_other.gameObject.tag == "Bullet" && (_death == false))
		{
			_localHealthCalculation -= PlayerHealth._playerBulletDemage;
			healthManager(_localHealthCalculation);
			alertFellows();
		}

		else if(_other.gameObject.tag == "Small Missile" && (_death == false))
		{
			_localHealthCalculation -= PlayerHealth._playerSmallMissileDemage;
			healthManager(_localHealthCalculation);
			alertFellows();
		}							
	}


	void OnCollisionEnter(Collision _other)
	{
		if(_other.gameObject.tag == "Missile" && (_death == false))
		{
			_localHealthCalculation -= PlayerHealth._playerMissileDemage;
			healthManager(_localHealthCalculation);
			alertFellows();
		}
	}

	void OnDisable()
	{

	}

	void OnDestroy()
	{

	}

	void healthManager(float _decrementedHealth)
	{
		// Health above zero stays alive; zero or below triggers death.
		if(_decrementedHealth > 0)
		{
			// The bar's X scale is the fraction of health left: for example, 40 of 100 health
			// gives 0.4.
			_healthBar.localScale = new Vector3(_decrementedHealth / _maxHealth, 1, 1);	
		}

		else
		{
			// At zero or below the ratio would be zero or negative, so the bar is set to exactly
			// zero.
			_healthBar.localScale = new Vector3(0, 1, 1);	
			enemyDeath();
		}
	}

	void enemyDeath()
	{
		_death = true;
		_explosionParticles.Play(true);
		gameObject.GetComponent<Renderer>().material.color = Color.black;
		_localAudioSource.PlayOneShot(_explosionSound);
		Destroy(_localBlip);
		// Cancels any pending Invoke calls on this behaviour before the delayed disable is
		// scheduled below.
		CancelInvoke();
		
		if(_sendDestructionMessage && (_messageSendStatus == false))
		{
			_parentAIMind.independentUnitMessaging();
			_messageSendStatus = true;
		}
		Invoke("localDisableObject", 3.0f);
	}

	public void localDisableObject()
	{
		gameObject.SetActive(false);
	}

	void healthBarLookAt()
	{
		_healthBarTransfrom.LookAt(_mainCamera, Vector3.up);
	}

	void OnTriggerEnter(Collider _other)
	{
		if(_other.gameObject.tag == _playerTag)
		{
			alertFellows();
		}
	}

	void alertFellows()
	{ 
		// The flag is static and shared by every unit. While it stays true, later calls skip
		// alertOtherUnits.
		if(CentralMind._globalEnemyDetection == false)
		{
			CentralMind._globalEnemyDetection = true;
			_parentAIMind.alertOtherUnits();
		}
	}
}
