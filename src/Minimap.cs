using UnityEngine;

public class Minimap : MonoBehaviour 
{
	public Transform _target;				//other target(ex. enemy)

	public float _zoomLevel;				//zoom in/out

	private Rect _mapRect;

	private Vector2 _xRotationVector = Vector2.right;

	private Vector2 _yRotationVector = Vector2.up;

	// Use this for initialization
	void Start () 
	{
		_mapRect = GetComponent<RectTransform>().rect;
	

	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		// Rotates the map with the target's heading; z is negated so world forward maps to the
		// map's up axis.
		_xRotationVector = new Vector2(_target.right.x , -_target.right.z);		//rotation direction
		_yRotationVector = new Vector2(-_target.forward.x , _target.forward.z);	//rotation direction
	}

	public Vector2 transformPosition(Vector3 _localPosition)
	{
		//for getting relative position matching with target
		Vector3 _localrelativePosition = _localPosition - _target.position;
		// Projects the world x/z offset onto the rotated axes; height is ignored.
		Vector2 _localTransformedPosition = _localrelativePosition.x * _xRotationVector ;
		_localTransformedPosition += _localrelativePosition.z * _yRotationVector;

		//applying zoom value
		_localTransformedPosition *= _zoomLevel;

		return _localTransformedPosition;

	}

	public Vector2 moveInside(Vector2 _point)
	{
		// Clamps both axes to the rect read in Start, so later resizes of the map are not picked
		// up.
		_point = Vector2.Max(_point, _mapRect.min);
		_point = Vector2.Min(_point, _mapRect.max);
		return _point;
	}


}
