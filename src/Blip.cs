using UnityEngine;
using UnityEngine.UI;

public class Blip : MonoBehaviour
{
	public Transform _target;

	[SerializeField]
	private Minimap _localMap;

	private RectTransform _localRectTransform;
	// Use this for initialization
	void Start () 
	{
		_localMap = GetComponentInParent<Minimap>();
		_localRectTransform = GetComponent<RectTransform>();

		_localRectTransform.localScale = new Vector3(1f,1f,1f);				//reference for more soft control
		

	}

	void LateUpdate () 
	{
		// Converts the world position into the map frame, then pins it to the map edge so distant
		// targets stay visible on the border.
		Vector2 _localPostion = _localMap.transformPosition(_target.position);

		_localPostion = _localMap.moveInside(_localPostion);

		_localRectTransform.localPosition = _localPostion;			//assign position if target
	}
}
