/*
 * At Start, sets this object's UI Text, or failing that its TextMesh, to the localized string for
 * alias; if it has neither, it logs an error.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetStringByALias : MonoBehaviour {
	public string alias;

	void Start () {
		if(GetComponent<Text>())
		{
			GetComponent<Text>().text = Syladex.Localization.GetString(alias);
		}
		else if(GetComponent<TextMesh>())
		{
			GetComponent<TextMesh>().text = Syladex.Localization.GetString(alias);
		}
		else
		{
			Debug.LogError("Object does not have text component, but you are trying to access it.");
		}

	}
}
