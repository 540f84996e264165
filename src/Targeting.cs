using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of the targets a camera renders, kept by EnemyStacks as they come into and out of view.
/// </summary>
public class Targeting : MonoBehaviour
{
	public static Dictionary<GameObject, Transform> _renderedTargets = new Dictionary<GameObject, Transform>();

	public static void _globalAddRenderedTargetScheme(GameObject _target, Transform _targetTransform)
	{
		if(!_renderedTargets.ContainsKey(_target))
		{
			_renderedTargets.Add(_target, _targetTransform);
		}
	}

	public static void _globalRemoveRenderedTargetScheme(GameObject _target, Transform _targetTransform)
	{
		_renderedTargets.Remove(_target);
	}
}
