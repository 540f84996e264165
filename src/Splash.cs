using UnityEngine;

public class Splash : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
        // Screen.sleepTimeout is global, so the screen stays awake in every later scene too.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

    }

    public void OnLoadMainMenu()
    {
        // The scene is loaded by name; "MainMenu" must be in the build settings.
        Application.LoadLevel("MainMenu");
    }
}
