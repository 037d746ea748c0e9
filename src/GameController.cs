/*
 * Runs one play mode of a stacking game: it spawns parts that sweep sideways, scores each part
 * that PartControl drops, and ends the round. Parts come from poolOfUnlockedObjects, which is
 * rebuilt from PlayerPrefs unlock flags at Start; its last entry is spawned as the final part.
 * currentGameState drives Update: inMainMenu and GameInProgress keep one focused part alive,
 * FinalPart and GameEnding are advanced by calls from PartControl, and GameEnded pans the camera
 * over the finished stack. Money, best height and last mode are saved to PlayerPrefs as they
 * change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Syladex;


public class GameController : MonoBehaviour {

	public enum Modes {Burger, Desert, Cake}
	public Modes mode;
	public enum GameStates {inMainMenu, Paused, GameInProgress, WaitingToSpawnFinalPart, FinalPart, GameEnding, GameEnded};
	public GameStates currentGameState;
	/// <summary>
	/// Names of recently dropped parts; each combo check first trims the list to five, so it holds
	/// at most six names.
	/// </summary>
	public List<string> comboList = new List<string>();
	GameObject mainCamera;
	public GameObject[] poolOfObjects;
	/// <summary>
	/// The entries of poolOfObjects whose unlock flag is 1, kept in the same order;
	/// FillPoolOfObjects fills it.
	/// </summary>
	GameObject[] poolOfUnlockedObjects;
	public GameObject startingPart;
	public Vector2 spawnPos;
	Vector3 cameraPos;
	public GameObject timerBonusSpawnPrefab;
	public GameObject messageContainer;
	public GameObject comboTextPrefab;
	public GameObject menuMain_StartButton;
	public GameObject gameInProgress_MenuContainer;
	public GameObject gameEnded_MenuContainer;
	/// <summary>
	/// The part that is sweeping and waiting to be dropped; null tells Update to spawn the next
	/// one.
	/// </summary>
	public GameObject focusedGameObject;
	/// <summary>
	/// The most recently dropped part, which starts as startingPart; new parts compare their names
	/// with it to catch repeats.
	/// </summary>
	public GameObject lastGameObject;
	public int height;
	/// <summary>
	/// Seconds left before time runs out; IncreaseScore refills it up to a cap of 1.9.
	/// </summary>
	float timer = 1.9f;
	float tmpTimer = 1.9f;
	int money;
	public Text moneyCount;
	public Text heightCount;
	public Text timerCount;
	public int priceToUnlock = 25000;
	Vector3 bottomPos;
	public GameObject modeUnlocker;
	public Text topHeightText;
	public Text topHeightCount;
	public GameObject tutorialSign;
	public Transform background;
	// Use this for initialization
	void Start () {

		modeUnlocker.SetActive(false);
		currentGameState = GameStates.inMainMenu;
		if (!PlayerPrefs.HasKey ("TopHeight")) {
			PlayerPrefs.SetInt("TopHeight", 0);
		}

		
		if (!PlayerPrefs.HasKey ("Money")) {
			PlayerPrefs.SetInt("Money", 0);
		}
		else
		{
			UpdateMoney();
		}

		lastGameObject = startingPart;
		mainCamera = Camera.main.gameObject;
		// The first part spawns 4 units to the side and 2 above the starting part, and the camera
		// sits 1 below that height.
		spawnPos = new Vector2(4,startingPart.transform.position.y + 2);
		cameraPos = new Vector3(0,spawnPos.y - 1,-10);

		FillPoolOfObjects();
		// A quick restart starts the round at once, as the menu's start button would.
		if(PlayerPrefs.GetInt("DoQuickStart") == 1)
		{
			menuMain_StartButton.GetComponent<Button>().onClick.Invoke();
		}

	}
	/// <summary>
	/// Gives the current mode its base parts on first run, then builds the unlocked pool in two
	/// passes: it counts matches to size the array, then copies them in their original order.
	/// Because of the HasKey checks, a value that is already stored is kept.
	/// </summary>
	void FillPoolOfObjects()
	{


		//Unlock base burger ingredients
		if(mode == Modes.Burger)
		{
			if (!PlayerPrefs.HasKey ("burg_part_3_Unlocked")) {
				PlayerPrefs.SetInt("burg_part_3_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("burg_part_4_Unlocked")) {
				PlayerPrefs.SetInt("burg_part_4_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("burg_part_5_Unlocked")) {
				PlayerPrefs.SetInt("burg_part_5_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("burg_part_6_Unlocked")) {
				PlayerPrefs.SetInt("burg_part_6_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("burg_part_11_Unlocked")) {
				PlayerPrefs.SetInt("burg_part_11_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("burg_part_10_Unlocked")) {
				PlayerPrefs.SetInt("burg_part_10_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("burg_part_13_Unlocked")) {
				PlayerPrefs.SetInt("burg_part_13_Unlocked", 1);
			}

		}
		if(mode == Modes.Desert)
		{
			if (!PlayerPrefs.HasKey ("desert_part_2_Unlocked")) {
				PlayerPrefs.SetInt("desert_part_2_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("desert_part_3_Unlocked")) {
				PlayerPrefs.SetInt("desert_part_3_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("desert_part_4_Unlocked")) {
				PlayerPrefs.SetInt("desert_part_4_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("desert_part_5_Unlocked")) {
				PlayerPrefs.SetInt("desert_part_5_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("desert_part_6_Unlocked")) {
				PlayerPrefs.SetInt("desert_part_6_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("desert_part_7_Unlocked")) {
				PlayerPrefs.SetInt("desert_part_7_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("desert_part_8_Unlocked")) {
				PlayerPrefs.SetInt("desert_part_8_Unlocked", 1);
			}
			if (!PlayerPrefs.HasKey ("desert_part_14_Unlocked")) {
				PlayerPrefs.SetInt("desert_part_14_Unlocked", 1);
			}
			PlayerPrefs.SetInt("desert_part_14_Unlocked", 1);
		}

		//Calculation all parts which unlocked
		int count = 0;
		foreach(GameObject obj in poolOfObjects)
		{
			if(PlayerPrefs.GetInt(obj.name + "_Unlocked") == 1)
			{
				count++;
			}
		}
		poolOfUnlockedObjects = new GameObject[count];
		count = 0;
		foreach(GameObject obj in poolOfObjects)
		{
			if(PlayerPrefs.GetInt(obj.name + "_Unlocked") == 1)
			{
				poolOfUnlockedObjects[count] = obj;
				count++;
			}
		}

	}


	// Update is called once per frame
	void Update () {
	
		// Parts also sweep in the main menu; a new one spawns whenever none is focused.
		if(currentGameState == GameStates.inMainMenu && focusedGameObject == null)
		{
			SpawnNewPart();
		}
		if(currentGameState == GameStates.WaitingToSpawnFinalPart)
		{
			WaitingToFinalPart();
		}
		if (currentGameState == GameStates.GameInProgress) {
			// Restarts the AudioSource whenever it exists, is enabled and has stopped, so its clip
			// repeats for the whole round.
			if(GetComponent<AudioSource>() && GetComponent<AudioSource>().enabled && GetComponent<AudioSource>().isPlaying == false)
			{
				GetComponent<AudioSource>().Play();
			}
			if(timer > 0)
			{
				timer -= Time.deltaTime;
				// Shown to one decimal place: 1.27 becomes 12.7, rounds to 13 and displays as 1.3.
				timerCount.text = (Mathf.Round(timer * 10)  / 10).ToString();
			}
			else
			{
				timerCount.text = "0";
			}
			if(timer <= 0)
			{
				// Time is up only once no part is focused; while one still sweeps, the rest of
				// this frame is skipped so it can still be dropped.
				if(focusedGameObject == null)
				{
					FinalPart(Localization.GetString("message_TimeUp"));
				}
				else
				{
					return;
				}
			}
			// Eases the camera toward 1 unit above spawnPos at 3 units per second as the stack
			// grows.
			if (mainCamera.transform.position.y != spawnPos.y - 1) {
				cameraPos.y = spawnPos.y + 1;
				mainCamera.transform.position = Vector3.MoveTowards (mainCamera.transform.position, cameraPos, Time.deltaTime * 3);
			}


			if (focusedGameObject == null) {
				SpawnNewPart();
			}
		}

		if(currentGameState == GameStates.GameEnded)
		{

			// After the round, the camera moves toward the starting part while that part is below
			// 20% of the view height, and it zooms out while the last part is above 60%.
			bottomPos = Camera.main.WorldToViewportPoint(startingPart.transform.localPosition);
			if(bottomPos.y < 0.2)
			{
				mainCamera.transform.position = Vector3.MoveTowards (mainCamera.transform.position, startingPart.transform.localPosition, Time.deltaTime * 3);
				Vector3 lastPart = Camera.main.WorldToViewportPoint(lastGameObject.transform.localPosition);
				if(lastPart.y > 0.6f)
				{
					mainCamera.camera.orthographicSize += Time.deltaTime*3;
				}
			}
		}

	}
	/// <summary>
	/// Spawns the closing part from the last unlocked entry, 7 units above the next spawn height.
	/// It is marked isLastPart, so PartControl gives it no score and freezes it after 4 seconds
	/// instead of 2.
	/// </summary>
	void SpawnFinalPart()
	{
		spawnPos.y += 7;
		GameObject go = Instantiate(poolOfUnlockedObjects[poolOfUnlockedObjects.Length - 1], spawnPos, transform.rotation) as GameObject;
		go.transform.SetParent (gameObject.transform, false);
		// Random.Range(0,10) yields 0 to 9, so values above 5 give a 4 in 10 chance to mirror the
		// part.
		if(Random.Range(0,10) > 5){
			if(go.GetComponent<Animator>()){
				go.GetComponent<Animator>().SetBool("Mirror",true);
			}
		}
		if(go.renderer)
		{
			go.renderer.sortingOrder = height + 3;
		}
		go.GetComponent<PartControl>().gameContr = this;
		go.GetComponent<PartControl>().isLastPart = true;
		focusedGameObject = go;

	}
	public void SpawnNewPart()
	{
		if(Random.Range(0,10) > 5)
		{
			// The same 4 in 10 chance flips the side the part starts from.
			spawnPos.x *= -1;
		}
		// Integer Random.Range excludes its upper bound, so when two or more parts are unlocked,
		// the last one, kept for SpawnFinalPart, never appears here.
		GameObject go = Instantiate(poolOfUnlockedObjects[Random.Range(0,poolOfUnlockedObjects.Length - 1)], spawnPos, transform.localRotation) as GameObject;
		go.transform.SetParent (gameObject.transform, false);
		if(Random.Range(0,10) > 5){
			if(go.GetComponent<Animator>()){
				go.GetComponent<Animator>().SetBool("Mirror",true);
			}
		}
		// Speed grows by 1 for every 10 height: with integer division, height 25 gives 7 + 2 = 9.
		go.GetComponent<PartControl>().partSpeed = 7 + height / 10;
		go.GetComponent<PartControl>().gameContr = this;
		focusedGameObject = go;
	}
	/// <summary>
	/// After trimming, the meter equals the number of stored names when this part's name is absent
	/// from the list, and 0 when it is present. For example, three stored names with none matching
	/// shows "Combo meter x3". The name is then stored for later checks.
	/// </summary>
	void ComboCalculator(GameObject part)
	{
		if(comboList.Count > 5)
		{
			comboList.RemoveAt(0);
		}
		int comboMeter = 0;
		foreach(string str in comboList)
		{
			if(!comboList.Contains(part.name))
			{
				comboMeter++;
			}
		}

		if(comboMeter > 0)
		{
			GameObject go = Instantiate(comboTextPrefab, comboTextPrefab.transform.position, comboTextPrefab.transform.rotation) as GameObject;
			go.transform.SetParent (messageContainer.transform,false);
			go.GetComponent<Text>().text = "Combo meter x" + comboMeter;
		}
		comboList.Add(part.name);
	}
	/// <summary>
	/// Every call adds currMoney coins and saves them immediately.
	/// </summary>
	public void IncreaseScore(int currHeight, int currMoney, float timeBoost,GameObject part, bool checkForCombo)
	{
		// Adds timeBoost but never goes above 1.9: 1.2 plus 1 would be 2.2, so the timer is set to
		// 1.9.
		if(timer + timeBoost > 1.9f)
		{
			timer = 1.9f;
		}
		else
		{
			timer += timeBoost;
		}
		height += currHeight;
		// Money is reread from PlayerPrefs before adding, so amounts saved by other scripts are
		// kept.
		money = PlayerPrefs.GetInt("Money");
		money += currMoney;
		PlayerPrefs.SetInt("Money",money);
		if(checkForCombo)
		{
           ComboCalculator(part);
		}
		heightCount.text = height.ToString();
		moneyCount.text = money.ToString() + "$";
	}
	/// <summary>
	/// Moves to GameInProgress and saves the mode index that GlobalController restores in its Start
	/// (Burger 0, Desert 1, Cake 2). It also drops any part still sweeping from the menu.
	/// </summary>
	public void StartGame()
	{
		currentGameState = GameStates.GameInProgress;
		if(mode == Modes.Burger)
		{
			PlayerPrefs.SetInt("LastMode", 0);
			tutorialSign.SetActive(true);
		}
		if(mode == Modes.Desert)
		{
			PlayerPrefs.SetInt("LastMode", 1);
		}
		if(mode == Modes.Cake)
		{
			PlayerPrefs.SetInt("LastMode", 2);
		}
		if(focusedGameObject != null)
		{
			focusedGameObject.GetComponent<PartControl> ().DropMe ();
		}
	}

	public void Pause () {
		currentGameState = GameStates.Paused;
	}

	public void GoToMainMenu()
	{
		currentGameState = GameStates.inMainMenu;
	}

	/// <summary>
	/// Once no part is focused, spawns the final part and shows ":(" in the timer text.
	/// </summary>
	public void WaitingToFinalPart()
	{
		if(focusedGameObject == null)
		{
			FinalPart(":(");
		}
	}
	/// <summary>
	/// Switches to FinalPart before spawning, so the new part's PartControl sees that state and
	/// drops itself; the message replaces the timer text.
	/// </summary>
	public void FinalPart(string message)
	{
		currentGameState = GameStates.FinalPart;
		SpawnFinalPart();
		timerCount.text = message;
	}
	/// <summary>
	/// PartControl calls this for the final part; the game then waits one second in GameEnding
	/// through WaitFor before EndGame shows the results.
	/// </summary>
	public void EndingGame()
	{
		if(mode == Modes.Burger)
		{
			tutorialSign.SetActive(false);
		}
		currentGameState = GameStates.GameEnding;
		StartCoroutine(WaitFor(1));
	}
	public void EndGame() {
		// The record is saved at game end, so a new one shows its message.
		if(PlayerPrefs.GetInt("TopHeight") < height)
		{
			topHeightText.text = Localization.GetString("message_NewRecord");
			PlayerPrefs.SetInt("TopHeight",height);
		}
		// Shows the saved best, which by now already includes any new record.
		topHeightCount.text = PlayerPrefs.GetInt("TopHeight").ToString();
		topHeightCount.gameObject.SetActive(true);
		topHeightText.gameObject.SetActive(true);
		currentGameState = GameStates.GameEnded;
		gameEnded_MenuContainer.SetActive (true);
	}
	void UpdateMoney()
	{
		moneyCount.text = PlayerPrefs.GetInt("Money").ToString() + "$";
	}
	IEnumerator WaitFor(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		EndGame();
	}
}
