/*
 * Drives the player's weapons from UI callbacks: a looping gun sound with gun-muzzle particles,
 * and a limited stock of small missiles fired from alternating turrets. Start must run first,
 * because it finds the tagged muzzle, bullet and missile objects in the scene, caches their
 * particle systems, and reads this level's missile stock from the Gamemanager on the same object.
 * OnShooting and OnStopShooting start and stop the sound and muzzle effects together.
 * OnShootMissile spends one missile per call and updates the counter text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlManager : MonoBehaviour
{
	[SerializeField]
	private AudioClip _shootingClip;	


	[SerializeField]
	private AudioClip _smallFireSoundClip;										//smallFireSoundClip access

	[SerializeField]
	private float _shootingInvoke;

	[SerializeField]
	private float _shootingRepeat;

	[SerializeField]
	private Text _smallMissileCountUI;

	//LocalVariables --------------------------------------

	private AudioSource _localWeaponsSounds;

	private bool _shootingStatus;

	private ParticleSystem[] _guns;

	private ParticleSystem[] _bullets;

	private ParticleSystem[] _smallMissile;

	private ParticleSystem[] _smallSmoke;

	private int _smallMissileTurret;

	private Gamemanager _localGameManager;

	private int _smallMissileCount;														//reference: current missil count




	void Start () {
			
		_localWeaponsSounds = gameObject.AddComponent<AudioSource>();

		_localGameManager = GetComponent<Gamemanager>();

		// The saved level is one-based and the per-level array is zero-based, so level 1 reads
		// index 0; with no saved level the default of 1 also gives index 0.
		_smallMissileCount = _localGameManager._smallMissiles[(PlayerPrefs.GetInt("Level", 1) - 1)];			//reference: adding in playerprefs
																												//-1:(correction) because it starts with 0 but our level starts with 1, default 1 is number of level
		_smallMissileCountUI.text = _smallMissileCount.ToString();

		getGuns();

		getBullets();

		getSimpleMissileTurrets();	
		
		_localWeaponsSounds.clip = _shootingClip;
				
		// Looping keeps the gun sound running from Play in OnShooting until Stop in
		// OnStopShooting.
		_localWeaponsSounds.loop = true;

	}

	public void OnShooting()															//shooting gun
	{
		_localWeaponsSounds.Play();  

		gunShooting(true);

	}

	public void OnStopShooting()														//stop shooting
	{
		_localWeaponsSounds.Stop();  

		gunShooting(false);

	}

	public void OnShootMissile()
	{

		// At zero missiles the call does nothing, so the count never drops below zero and the UI
		// text is left unchanged.
		if( _smallMissileCount > 0)												
		{
			simpleMissileShooting();

			_localWeaponsSounds.PlayOneShot(_smallFireSoundClip);

			_smallMissileCount--;

			_smallMissileCountUI.text = _smallMissileCount.ToString();
				
		}

	}

	//Local Function ------------------------------------------

	private void getGuns()
	{
		GameObject[] _localGunMuzzles = GameObject.FindGameObjectsWithTag("Gun Muzzle");									

		_guns = new ParticleSystem[_localGunMuzzles.Length];

		int _localCount = 0;

		foreach(var _localGunMuzzle in _localGunMuzzles)
		{
			// The array slot is filled by a running counter in the order FindGameObjectsWithTag
			// returned, so slot i always matches muzzle i.
			_guns[_localCount] = _localGunMuzzles[_localCount].GetComponent<ParticleSystem>();
			_localCount++;
		}

	}

	private void getBullets()
	{
		GameObject[] _localBullets = GameObject.FindGameObjectsWithTag("Bullet");

		_bullets = new ParticleSystem[_localBullets.Length];

		int _localCount = 0;

		foreach(var _localBullet in _localBullets)
		{
			_bullets[_localCount] = _localBullets[_localCount].GetComponent<ParticleSystem>();
			_localCount++;
		}

	}

	private void getSimpleMissileTurrets()
	{
		GameObject[] _smallMissileTurrets = GameObject.FindGameObjectsWithTag("Small Missile");
		_smallMissile = new ParticleSystem[_smallMissileTurrets.Length];
		_smallSmoke = new ParticleSystem[_smallMissileTurrets.Length];
		int _localCount = 0;

		foreach(var _localMissileTurrets in _smallMissileTurrets)
		{
			_smallMissile[_localCount] = _smallMissileTurrets[_localCount].GetComponent<ParticleSystem>();
			// The smoke effect is taken from the turret's first child, so each missile turret
			// needs that child to carry a ParticleSystem.
			_smallSmoke[_localCount] = _smallMissileTurrets[_localCount].transform.GetChild(0).GetComponent<ParticleSystem>();
			_localCount++;
		}


	}
		
	private void gunShooting(bool _localStatus)
	{
		if(_localStatus)
		{
			foreach(var _gun in _guns)
			{
				// Clearing every muzzle before playing restarts each effect from an empty state
				// instead of adding to particles left from the last burst.
				_gun.Clear(true);
			}

			foreach(var _gun in _guns)
			{
				_gun.Play(_localStatus);
			}

		}
		else
		{
			foreach(var _gun in _guns)
			{
				_gun.Stop(true);
			}
		}
	}

	private void simpleMissileShooting()
	{
		_smallMissile[_smallMissileTurret].Emit(1);
		_smallSmoke[_smallMissileTurret].Emit(1);

		// Switches between turrets 0 and 1: after 0 the next shot uses 1, and after 1 it uses 0.
		_smallMissileTurret = _smallMissileTurret == 1 ? 0 : 1;

	}

	private void simpleBulletShooting()
	{
		foreach(var _localBullet in _bullets)
		{
			_localBullet.Emit(1);
		}
	}
}
