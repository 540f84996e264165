using UnityEngine;

/// <summary>
/// On each player helicopter: the damage the player's weapons deal, and the player's own health
/// against enemy fire.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
	public static float _playerBulletDemage = 5f;
	public static float _playerSmallMissileDemage = 25f;
	public static float _playerMissileDemage = 50f;

	[SerializeField]
	private float _health = 100f;

	[SerializeField]
	private float _enemyFireDemage = 10f;

	private bool _lossSent = false;

	void OnParticleCollision(GameObject _other)
	{
		if(_other.tag == "Enemy Bullet" && (_lossSent == false))
		{
			_health -= _enemyFireDemage;

			// The loss goes out once, when the health is gone.
			if(_health <= 0)
			{
				_lossSent = true;
				Gamemanager.Instance.SendMessage("GameCondition", Gamemanager.GameStatus.Lose);
			}
		}
	}
}
