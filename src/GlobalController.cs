/*
 * Main menu controller that switches between mode GameControllers, opens the shop and starts the
 * selected mode. modeControllers, modeLocks and modeButtons are parallel arrays indexed by mode
 * number. A mode counts as unlocked when PlayerPrefs holds 1 under its GameController.mode name
 * plus "_Unlocked".
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalController : MonoBehaviour 
{

	public GameObject[] modeControllers;
	public GameObject[] modeLocks;
	public GameObject[] modeButtons;
	public GameObject shop;
	public GameObject mainMenu;
	public GameObject playImage;
	public GameObject touchSFX;


	void Start () 
	{
		// Burger is written as unlocked on every Start; LastMode defaults to 0 on first run.
		PlayerPrefs.SetInt("Burger_Unlocked", 1);
		if (!PlayerPrefs.HasKey ("LastMode")) 
		{
			PlayerPrefs.SetInt("LastMode", 0);
		}
		ActivateMode(PlayerPrefs.GetInt("LastMode"));

	}

	void Update () 
	{
		
		if(Input.GetMouseButtonDown(0))
		{
			touchSFX.audio.Play();
		}
		
	}


	/// <summary>
	/// Only the chosen index can be active. A locked mode shows its lock and keeps its controller
	/// off, and the chosen mode's button is disabled. Every other mode is hidden and its button is
	/// enabled.
	/// </summary>
	public void ActivateMode(int modeIndex) {
		playImage.SetActive(false);
		int i = 0;
		foreach(GameObject mode in modeControllers) {
			if(i == modeIndex) {
				if(PlayerPrefs.GetInt(modeControllers[i].GetComponent<GameController>().mode + "_Unlocked") == 1)
				{
					playImage.SetActive(true);
					modeLocks[i].SetActive(false);
					modeControllers[i].SetActive(true);
				}
				else
				{
					modeLocks[i].SetActive(true);
					modeControllers[i].SetActive(false);
				}
				modeButtons[i].GetComponent<Button>().interactable = false;
			} else {
				modeLocks[i].SetActive(false);
				modeControllers[i].SetActive(false);
				modeButtons[i].GetComponent<Button>().interactable = true;
			}
			i++;
		}
	}
	public void ShowShop()
	{
		HideAllModes();
		HideMainMenu();
		shop.SetActive(true);
	}
	public void ShowMainMenu()
	{
		ActivateMode(0);
		shop.SetActive(false);
		mainMenu.SetActive(true);

	}
	public void HideAllModes()
	{
		foreach(GameObject mode in modeControllers) {
			mode.SetActive(false);
		}
	}
	public void HideMainMenu()
	{
		mainMenu.SetActive(false);
	}
	public void StartMode()
	{
		foreach(GameObject mode in modeControllers) {
			if(mode.activeSelf)
			{
				mode.GetComponent<GameController>().StartGame();
			}
		}
	}
	/// <summary>
	/// Charges the mode's priceToUnlock from saved money: with 30000 saved and a price of 25000,
	/// 5000 remains, and the mode is stored as unlocked and shown.
	/// </summary>
	public void UnlockMode(GameObject mode) {
		int priceToUnlock = mode.GetComponent<GameController>().priceToUnlock;
		int money = PlayerPrefs.GetInt ("Money");
		if(money >= priceToUnlock) 
		{
			money -= priceToUnlock;
			PlayerPrefs.SetInt ("Money", money);
			PlayerPrefs.SetInt (mode.GetComponent<GameController>().mode + "_Unlocked", 1);
			mode.SetActive(true);
		} 
		else 
		{
			print("Need more gold!");
		}
	}
}
