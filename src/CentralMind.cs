using UnityEngine;

/// <summary>
/// The level's "AI Mind": its units report each kill here, and the first alerted unit makes the
/// level's enemy weapons open fire.
/// </summary>
public class CentralMind : MonoBehaviour
{
	public static int _localCount;
	public static bool _globalEnemyDetection;

	[SerializeField]
	private int _targetsToKill;

	[SerializeField]
	private ParticleSystem[] _enemyWeapons;

	void Start()
	{
		_globalEnemyDetection = false;
		Gamemanager.totalenemytargettobekilled = _targetsToKill;
	}

	public void alertOtherUnits()
	{
		foreach(var _enemyWeapon in _enemyWeapons)
		{
			_enemyWeapon.Play();
		}
	}

	/// <summary>
	/// Counts one kill; the kill that reaches the level's total wins it.
	/// </summary>
	public void independentUnitMessaging()
	{
		_localCount++;

		if(_localCount == _targetsToKill)
		{
			// GameCondition is private, so it is reached by message.
			Gamemanager.Instance.SendMessage("GameCondition", Gamemanager.GameStatus.Win);
		}
	}
}
