/*
 * Resets the DoQuickStart preference to 0 and restarts the current scene.
 */
using UnityEngine;

public class ReloadLevel:MonoBehaviour {

	
	public void ReloadCurrentLevel () {
		PlayerPrefs.SetInt("DoQuickStart", 0);
		Application.LoadLevel (Application.loadedLevel);
	}
}
