/*
 * Chooses a water splash or ground sparks on particle impact by setting one system's particle cap
 * to 1000 and the other to 0.
 */
using UnityEngine;

public class ParticleCollisionHandler : MonoBehaviour 
{
	[SerializeField]
	private ParticleSystem _waterSplash;

	[SerializeField]
	private ParticleSystem _groundSparks;

	[SerializeField]
	private AudioClip _groundExplosionSound;

	private AudioSource _localAudioSource;

	// Use this for initialization
	void Start () 
	{
		_localAudioSource = gameObject.AddComponent<AudioSource>();
	}
	
	void OnParticleCollision(GameObject _other)									//collision with terrain
	{
		if(_other.gameObject.tag == "Water")
		{
			_waterSplash.maxParticles = 1000;
			_groundSparks.maxParticles = 0;
		}
		else
		{
			_waterSplash.maxParticles = 0;
			_groundSparks.maxParticles = 1000;

			// Only non-bullet projectiles play the ground explosion sound when they hit.
			if(gameObject.tag != "Bullet")
			{																	//no sound for bullets
				_localAudioSource.PlayOneShot(_groundExplosionSound);
			}

		}

	}

}
