using UnityEngine;

public class EnemyStacks : MonoBehaviour 
{
	public bool _visibility;

	/// <summary>
	/// Registers with targeting only while a camera renders it.
	/// </summary>
	void OnBecameVisible () 
	{
		Targeting._globalAddRenderedTargetScheme(gameObject, transform);
		_visibility = true;
	}


	void OnBecameInvisible()   		//remove enemy from target scheme
	{
		Targeting._globalRemoveRenderedTargetScheme(gameObject, transform);
		_visibility = false;
	}

	/// <summary>
	/// Also removes the entry on destroy, since a destroyed object may not get OnBecameInvisible
	/// first.
	/// </summary>
	void OnDestroy()				//if it is destroyed then remove this enemy.
	{
		Targeting._globalRemoveRenderedTargetScheme(gameObject, transform);
		_visibility = false;
	}
}
