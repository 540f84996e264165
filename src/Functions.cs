/*
 * Maps between a range and the 0 to 1 scale, each method undoing the other: 5 in 0..10 gives 0.5,
 * and 0.5 maps back to 5.
 */
using UnityEngine;

public class Functions : MonoBehaviour 
{
	public static float normalizaValue(float _currentValue, float _localMinValue, float _localMaxValue)
	{
		float _localValue = (_currentValue - _localMinValue) / (_localMaxValue - _localMinValue);

		return _localValue;
	}


	public static float dNormalizeValue( float _currentValue, float _localMinValue, float _localMaxValue )
	{
		float _localValue = (_currentValue * ( _localMaxValue - _localMinValue)) + _localMinValue;
		return _localValue;
	}


}
