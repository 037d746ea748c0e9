/*
 * Passes the given URL to Application.OpenURL when GoToURLMethod is called.
 */
using UnityEngine;

public class GoToURL : MonoBehaviour {
	
	public void GoToURLMethod (string targetUrl) {
		Application.OpenURL(targetUrl);
	}
}
