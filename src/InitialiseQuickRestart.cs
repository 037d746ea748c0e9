/*
 * Flags a quick start and reloads the current scene, where GameController.Start reads the flag and
 * starts play.
 */
using UnityEngine;


public class InitialiseQuickRestart : MonoBehaviour {

	public void Quicky () {
		PlayerPrefs.SetInt("DoQuickStart",1);
		Application.LoadLevel(Application.loadedLevel);
	}

}
