/*
 * Toggles the effect and music mute flags in PlayerPrefs that CheckIfCanPlay reads, and keeps the
 * button sprite matching the current flag.
 */
using UnityEngine;
using UnityEngine.UI; 

public class MuteControl : MonoBehaviour {

	public Sprite[] buttonStatesImg;
	public bool SFX;
	public bool OST;
	public Image buttonImage;
	
	void Update () {
	
		if(buttonImage == null){
			buttonImage = GetComponent<Image>();
		}
		if(SFX){
			// The flag, 0 or 1, indexes the sprite array directly, so it needs two entries; a
			// missing key reads as 0.
			buttonImage.sprite = buttonStatesImg[PlayerPrefs.GetInt ("MuteSFX")];
		}
		if(OST){
			buttonImage.sprite = buttonStatesImg[PlayerPrefs.GetInt ("MuteOST")];
		}
	
	}public void MuteSFX(){
		// A missing key counts as unmuted, so the first toggle mutes.
		if(!PlayerPrefs.HasKey("MuteSFX")){
			PlayerPrefs.SetInt("MuteSFX", 1);
		}else if(PlayerPrefs.GetInt ("MuteSFX") == 1){
			PlayerPrefs.SetInt("MuteSFX", 0);
		}else{
			PlayerPrefs.SetInt("MuteSFX", 1);
		}
	}
	public void MuteOST(){
		if(!PlayerPrefs.HasKey("MuteOST")){
			PlayerPrefs.SetInt("MuteOST", 1);
		}else if(PlayerPrefs.GetInt ("MuteOST") == 1){
			PlayerPrefs.SetInt("MuteOST", 0);
		}else{
			PlayerPrefs.SetInt("MuteOST", 1);
		}
	}
}
