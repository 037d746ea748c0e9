/*
 * Escape toggles the exit prompt when one is assigned; the public methods quit the application or
 * hide the prompt.
 */
using UnityEngine;

public class ExitContainerControl : MonoBehaviour {
	public GameObject exitContainer;

	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape) && exitContainer != null)
		{
			if(exitContainer.activeSelf)
			{
				exitContainer.SetActive(false);
			}
			else
			{
				exitContainer.SetActive(true);
			}
		}

	}

	public void ExitGame()
	{
		Application.Quit();
	}
	public void CloseExitContainer()
	{
		// Hides this object's parent, so the button must sit directly inside the container it
		// closes.
		transform.parent.gameObject.SetActive(false);
	}
}
