/*
 * Rotates the object named "Camera Rotation Point" from swipe input, easing toward a target yaw
 * and pitch kept in _x and _y. While no drag is active, Update slowly adds to the yaw until it
 * reaches its limit. The drag callbacks toggle that auto-turn and add pointer deltas to the
 * angles, and every frame the pivot is slerped toward the clamped target.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainCameraSwipe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
	[SerializeField]
	private float _defaultRotationSpeed;

	[SerializeField]
	private float _draggedRotationSpeed;

	[SerializeField]
	private float _rotationSmoothingFactor;

	[SerializeField]
	private float _minYRotation;

	[SerializeField]
	private float _maxYRoation;

	[SerializeField]
	private float _minXRotation;

	[SerializeField]
	private float _maxXRotation;


	private Transform _cameraRotationPoint;

	private Quaternion _localRoation;

	private float _x;

	private float _y;

	private bool _draggingStatus;


	// Use this for initialization
	void Start () 
	{
		_cameraRotationPoint = GameObject.Find("Camera Rotation Point").transform;
	}

	// Update is called once per frame
	void Update () 
	{

		if(!_draggingStatus)
		{
			defaultDragging();	
		}

		cameraRotation();

	}

	private void defaultDragging()
	{
		// The yaw grows by speed times frame time and then stops at the upper limit, so the idle
		// turn does not keep going around.
		_x +=  1 * _defaultRotationSpeed * Time.deltaTime;
		_x = clampRotation(_x, _minYRotation, _maxYRoation);
	}

	private void cameraRotation()
	{
		_localRoation = Quaternion.Euler(_y, _x, 0);

		if(_cameraRotationPoint != null)
		{
			// Covering a fraction of the remaining angle each frame, deltaTime times the smoothing
			// factor, makes the motion slow down as it nears the target.
			_cameraRotationPoint.rotation = Quaternion.Slerp(_cameraRotationPoint.rotation, 
														 _localRoation, 
														 Time.deltaTime * _rotationSmoothingFactor); 
		}
	}
	
	public void OnBeginDrag(PointerEventData _localData)
	{
		_draggingStatus = true;
	}


	public void OnDrag (PointerEventData _localData)
	{

		_x += _localData.delta.x * Time.deltaTime * _draggedRotationSpeed;
		_y += _localData.delta.y * Time.deltaTime * _draggedRotationSpeed;  

		_x = clampRotation(_x, _minYRotation, _maxYRoation);					//clamping
		_y = clampRotation(_y, _minXRotation, _maxXRotation);	

	}

	public void OnEndDrag (PointerEventData _localData)
	{
		_draggingStatus = false;
	}

	public float clampRotation(float _currentAngle, float _minValue, float _maxValue)
	{
		// Unwraps by one full turn before clamping, so 370 becomes 10 and then lies inside the
		// limits.
		if(_currentAngle>360f)
		{
			_currentAngle -= 360f;
		}
		if(_currentAngle < -360f)
		{
			_currentAngle += 360f;
		}

		return Mathf.Clamp(_currentAngle, _minValue, _maxValue);
	}
}
