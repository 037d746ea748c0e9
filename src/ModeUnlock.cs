/*
 * Marks its controller's mode as unlocked under the key GlobalController checks, without charging
 * money, and activates that controller.
 */
using UnityEngine;

public class ModeUnlock : MonoBehaviour {

	public GameObject modeController;
	public void UnlockMode() {
		PlayerPrefs.SetInt(modeController.GetComponent<GameController>().mode + "_Unlocked", 1);
		modeController.SetActive(true);
	}
}
