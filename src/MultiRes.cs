/*
 * Scales the object on x by the set ratio and on y by that ratio times the screen aspect, with z
 * at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiRes : MonoBehaviour 
{
	[SerializeField]
    private Vector2 _scaleRation;

	private float _widthToHeightRation;

	void Start()
	{
		setScale();
	}



	private void setScale()
	{
		
		// For a 1920 by 1080 screen this gives about 1.778, which multiplies the y scale.
		_widthToHeightRation = (float)Screen.width / Screen.height;

		transform.localScale = new Vector3(_scaleRation.x,
                                           _scaleRation.y*_widthToHeightRation,
                                           0f);

	}

}
