/*
 * Mutes this object's audio while the PlayerPrefs mute flag for a category it checks, effects or
 * music, is 1.
 */
using UnityEngine;

public class CheckIfCanPlay : MonoBehaviour {

	public bool checkSFX;
	public bool checkOST;
	
	void OnEnable () {
		if((PlayerPrefs.GetInt ("MuteSFX") == 1 && audio && checkSFX) ||( PlayerPrefs.GetInt ("MuteOST") == 1 && audio && checkOST)){
			audio.mute = true;
		}else{
			audio.mute = false;
		}
	}
	/// <summary>
	/// Rechecked each frame so flags toggled by MuteControl apply at once.
	/// </summary>
	void Update(){
		if((PlayerPrefs.GetInt ("MuteSFX") == 1 && audio && checkSFX) ||( PlayerPrefs.GetInt ("MuteOST") == 1 && audio && checkOST)){
			audio.mute = true;
		}else{
			audio.mute = false;
		}
		
	}
}
