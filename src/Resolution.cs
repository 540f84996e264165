/*
 * Disables screen sleep, then loads the scene at build index 1.
 */
using UnityEngine;

public class Resolution : MonoBehaviour 
{

	//--------Remove Sleep--------------

	void Awake() 
	{
	    Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.LoadLevel(1);
	}
}
