/*
 * Splash screen: it counts game launches in PlayerPrefs and shows the Russian preview image for a
 * Russian or Ukrainian system language, or the English one otherwise. After 3.5 seconds it loads
 * MainScene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.UI;

public class ImagePreview : MonoBehaviour {

	public Sprite enPreview;
	public Sprite ruPreview;


	private TextAsset languageFile;
	
	public string DetectLanguage() 
	{
		return Application.systemLanguage.ToString();
	}
	// Use this for initialization
	void Start () {
		if(!PlayerPrefs.HasKey("GameLaunchedCount"))
		{
			// The first launch also sets ReviveButtonPressed to 0; later launches only add one to
			// the count.
			PlayerPrefs.SetInt("GameLaunchedCount", 1);
			PlayerPrefs.SetInt("ReviveButtonPressed", 0);
		}
		else
		{
			PlayerPrefs.SetInt("GameLaunchedCount", PlayerPrefs.GetInt("GameLaunchedCount") + 1);
		}
		languageFile = (TextAsset)Resources.Load("Localization/" + DetectLanguage() + ".xml");
		// systemLanguage.ToString gives the enum value's name, such as "Russian", which these
		// comparisons match.
		if( DetectLanguage() == "Russian" || DetectLanguage() == "Ukrainian" ) 
		{
			gameObject.GetComponent<Image>().sprite = ruPreview;
		}
		else
		{
			gameObject.GetComponent<Image>().sprite = enPreview;
		}
		StartCoroutine(showPreview());
	}
	
	// Update is called once per frame
	void Update () {
	}
	IEnumerator showPreview()
	{
		yield return new WaitForSeconds(3.5f);
		Application.LoadLevel("MainScene");
	}
}
