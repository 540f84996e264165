/*
 * Makes a level button clickable only when its object name, parsed as a level number, is not above
 * UnlockedLevels.
 */
using UnityEngine;
using UnityEngine.UI;
public class MenuStars : MonoBehaviour {

	string objectname;
	int LevelNumber;

	void Start () {
		
		objectname = gameObject.name;
		LevelNumber = int.Parse (objectname);
		if(PlayerPrefs.GetInt("UnlockedLevels") <LevelNumber)
		{
			gameObject.GetComponent<Button>().interactable = false;

		}
		else
		{
		 gameObject.GetComponent<Button>().interactable = true;

		}

	}
}
