/*
 * Saves a mode index as LastMode, which GlobalController.Start passes to ActivateMode.
 */
using UnityEngine;

public class LastPlayedMode : MonoBehaviour {

	public void SaveMode(int modeIndex)
	{
		PlayerPrefs.SetInt("LastMode", modeIndex);
	}
	
}
