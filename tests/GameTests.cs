/*
 * Plays the game scene headlessly and checks what the player would see. Each test calls Load,
 * which pins the UI culture, redirects console output into a buffer, clears PlayerPrefs, sets the
 * prefs given, registers the scene, loads a level and runs its first frame. Tests then drive the
 * scene with text commands through Do, such as button names, "wait" with seconds, "tap", "esc" and
 * "look". Between commands they read component state, PlayerPrefs and the captured log. Mode,
 * Shown, TapNew and Respawn wrap common lookups and frame loops.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test plays the scene that example/ builds, from cleared PlayerPrefs.</summary>
public class GameTests {

	/// <summary>
	/// xUnit builds a new class instance for every test, so this buffer starts empty each time.
	/// Load sends Console output here, which lets tests search for log lines such as "Need more
	/// gold!".
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>Loads a level with cleared PlayerPrefs; the prefs given are set before its first frame.</summary>
	void Load(int level, params (string key, int value)[] prefs) {
		// Fixing en-US gives the same splash preview and strings on every machine. A test that
		// needs another language changes the culture after Load.
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		Console.SetOut(output);
		// Clearing comes before the SetInt calls, so only the prefs passed in exist when the level
		// starts.
		PlayerPrefs.DeleteAll();
		foreach((string key, int value) in prefs) {
			PlayerPrefs.SetInt(key, value);
		}
		// The quit flag is static and the escape test sets it, so it has to be reset for each
		// load.
		Engine.quit = false;
		Scene.Register();
		Engine.LoadLevel(level);
		Engine.Frame();
	}

	/// <summary>Burger's spawn pool holds only the starter parts given, and its final part.</summary>
	(string, int)[] Only(params string[] parts) {
		// Every listed burger part gets a "_Unlocked" pref: 1 if it is named, otherwise 0. For
		// example, Only("burg_part_3") sets burg_part_3_Unlocked to 1 and the other five to 0.
		return new[] {"burg_part_3", "burg_part_4", "burg_part_5", "burg_part_6", "burg_part_10", "burg_part_11"}
			.Select(p => (p + "_Unlocked", parts.Contains(p) ? 1 : 0)).ToArray();
	}

	static void Do(params string[] commands) {
		foreach(string command in commands) {
			Scene.Command(command);
		}
	}

	static GameController Mode(string mode) { return Engine.Find(mode + "Controller").GetComponent<GameController>(); }
	/// <summary>
	/// The check uses activeInHierarchy, so an active object under an inactive parent counts as
	/// hidden.
	/// </summary>
	static bool Shown(string name) { return Engine.objects.Any(o => o.name == name && o.activeInHierarchy); }

	/// <summary>Taps once the sliding part is not a repeat of the last layer.</summary>
	static void TapNew(GameController game) {
		// The loop advances frames until a part is sliding and its name differs from the last
		// layer. A tap on a repeat ends the round, as the repeat test shows.
		while(game.focusedGameObject == null || game.focusedGameObject.name == game.lastGameObject.name) {
			Engine.Frame();
		}
		Do("tap");
	}

	/// <summary>Destroys the sliding part, so the next one spawns.</summary>
	static void Respawn(GameController game) {
		// Unity's Destroy takes effect at the end of the frame, so frames have to run before the
		// replacement part can be read.
		UnityEngine.Object.Destroy(game.focusedGameObject);
		Engine.Frame();
		Engine.Frame();
	}

	[Fact]
	public void SplashCountsLaunchesShowsThePreviewOfTheLanguageThenLoadsMainScene() {
		Load(0);
		Assert.Equal("enPreview", Engine.Find("Splash").GetComponent<Image>().sprite.name);
		// The main scene loads between 3.4 and 3.6 seconds after the splash starts.
		Do("wait 3.4");
		Assert.Equal(0, Application.loadedLevel);
		Do("wait 0.2");
		Assert.Equal(1, Application.loadedLevel);
		// Ukrainian maps to the ru preview. PlayerPrefs are not cleared before this second load,
		// so the launch count reaches 2.
		CultureInfo.CurrentUICulture = new CultureInfo("uk-UA");
		Engine.LoadLevel(0);
		Engine.Frame();
		Assert.Equal("ruPreview", Engine.Find("Splash").GetComponent<Image>().sprite.name);
		Assert.Equal(2, PlayerPrefs.GetInt("GameLaunchedCount"));
	}

	[Fact]
	public void TheLastModeIsSelectedAndALockedModeShowsItsLock() {
		Load(1, ("LastMode", 1), ("Desert_Unlocked", 1));
		Assert.True(Shown("DesertController") && Shown("Play") && !Shown("BurgerController"));
		// The selected mode's own button is not interactable.
		Assert.False(Engine.Find("Desert").GetComponent<Button>().interactable);
		Do("Cake");
		Assert.True(Shown("CakeLock") && !Shown("Play") && !Shown("CakeController"));
		// Selecting a locked mode still stores it as the last mode.
		Assert.Equal(2, PlayerPrefs.GetInt("LastMode"));
	}

	[Fact]
	public void AModeUnlocksForItsPriceOrForFree() {
		// 499 gold is refused, while 600 leaves 100, so the unlock costs 500.
		Load(1, ("Money", 499));
		Do("Desert", "Unlock");
		Assert.Contains("Need more gold!", output.ToString());
		Assert.Equal(0, PlayerPrefs.GetInt("Desert_Unlocked"));
		PlayerPrefs.SetInt("Money", 600);
		Do("Unlock");
		Assert.Equal(1, PlayerPrefs.GetInt("Desert_Unlocked"));
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
		Assert.True(Shown("Play") && Shown("DesertController") && !Shown("DesertLock"));
		// UnlockFree opens the mode without touching the money.
		Do("Cake", "UnlockFree");
		Assert.Equal(1, PlayerPrefs.GetInt("Cake_Unlocked"));
		Assert.Equal(100, PlayerPrefs.GetInt("Money"));
	}

	[Fact]
	public void TheShopSellsAPartOnceAndABoughtPartJoinsItsModesPool() {
		Load(1, ("Money", 650));
		// 650 falls to 50, so the two distinct parts cost 600 in total and the repeated purchase
		// is not charged.
		Do("Shop", "Buy cake_part_1", "Buy cake_part_1", "Buy cake_part_2");
		Assert.Equal(50, PlayerPrefs.GetInt("Money"));
		Assert.Contains("Part already unlocked", output.ToString());
		Assert.Equal("Unlocked", Engine.Find("Buy cake_part_1").GetComponentInChildren<Text>().text);
		Assert.False(Engine.Find("Buy cake_part_1").GetComponent<BuyPart>().relatedPartImage.transform.Cast<Transform>().Single().gameObject.activeSelf);
		// A part of a locked mode cannot be bought: neither the pref nor the money changes.
		Do("Buy desert_part_1");
		Assert.Equal(0, PlayerPrefs.GetInt("desert_part_1_Unlocked"));
		Assert.Equal(50, PlayerPrefs.GetInt("Money"));
		Do("Back", "Cake", "UnlockFree", "wait 0.1");
		Assert.True(Shown("MainMenu") && !Engine.Find("Shop").activeSelf);
		// Once Cake is unlocked, its sliding part comes from the bought cake_part_1.
		Assert.Equal("cake_part_1(Clone)", Mode("Cake").focusedGameObject.name);
	}

	[Fact]
	public void ARoundStacksPartsAndTheTimerIsRefilledUpToItsCap() {
		Load(1, Only("burg_part_3", "burg_part_4"));
		GameController game = Mode("Burger");
		Do("wait 0.1", "Play");
		Assert.Equal(GameController.GameStates.GameInProgress, game.currentGameState);
		// The timer shows 1.9 after 0.1 seconds of play.
		Assert.Equal("1.9", game.timerCount.text);
		TapNew(game);
		// One tap on a new part makes the height 2 and adds 20.
		Assert.Equal("2", game.heightCount.text);
		Assert.Equal("20$", game.moneyCount.text);
		Assert.Contains("Combo meter x1", game.messageContainer.GetComponentInChildren<Text>().text);
		Do("wait 0.5");
		Assert.True(Camera.main.transform.position.y > 0);
		// At height 25 the next part spawns with speed 9.
		game.height = 25;
		Respawn(game);
		Assert.Equal(9, game.focusedGameObject.GetComponent<PartControl>().partSpeed);
	}

	[Fact]
	public void ARepeatThatSlidesOffGivesTimeButNoCoinsAndADroppedRepeatEndsTheRound() {
		Load(1, Only("burg_part_3"));
		GameController game = Mode("Burger");
		// With a single starter part every spawn is a repeat, and the timer reads 0.8 after 1.1
		// seconds.
		Do("wait 0.1", "Play", "wait 1.1");
		Assert.Equal("0.8", game.timerCount.text);
		Do("wait 0.1");
		// The text uses '.' as its separator, so it is parsed with the invariant culture.
		Assert.InRange(float.Parse(game.timerCount.text, CultureInfo.InvariantCulture), 1.6f, 1.8f);
		Assert.Equal("10$", game.moneyCount.text);
		// Tapping a repeat shows "No repeat!". The end screen appears between 0.9 and 1.1 seconds
		// later.
		Do("wait 0.1", "tap");
		Assert.Equal("No repeat!", game.timerCount.text);
		Do("wait 0.9");
		Assert.False(Shown("End"));
		Do("wait 0.2");
		Assert.True(Shown("End"));
		// The first finished round always sets a record, here at height 2.
		Assert.Equal("New record!", game.topHeightText.text);
		Assert.Equal("2", game.topHeightCount.text);
		float y = Camera.main.transform.position.y;
		Do("wait 0.5");
		Assert.True(Camera.main.transform.position.y < y);
		// After Restart the same height of 2 counts as the top height, not a new record.
		Do("Restart", "wait 0.1", "Play", "wait 0.1", "tap", "wait 1.1");
		Assert.Equal("Top height", Mode("Burger").topHeightText.text);
		Assert.Equal("2", Mode("Burger").topHeightCount.text);
	}

	[Fact]
	public void TimeUpWaitsForTheSlidingPart() {
		Load(1, Only("burg_part_3"));
		GameController game = Mode("Burger");
		Do("wait 0.1", "Play");
		game.lastGameObject = game.startingPart;
		// The timer reaches 0, but the round stays in progress until the sliding part is resolved
		// about 0.4 seconds later.
		Do("wait 2");
		Assert.Equal("0", game.timerCount.text);
		Assert.Equal(GameController.GameStates.GameInProgress, game.currentGameState);
		Do("wait 0.4");
		Assert.Equal("Time up!", game.timerCount.text);
	}

	[Fact]
	public void PauseStopsTheRoundAndShowsOneLinkThatOpensItsAddress() {
		Load(1);
		GameController game = Mode("Burger");
		Do("wait 0.1", "Play", "Pause");
		Vector3 sliding = game.focusedGameObject.transform.position;
		// While paused, the sliding part does not move.
		Do("wait 0.5");
		Assert.Equal(sliding, game.focusedGameObject.transform.position);
		Assert.True(Engine.Find("Pause").GetComponent<Animator>().GetBool("Hiden"));
		string[] links = {"Link 1", "Link 2"};
		// Exactly one of the two links is visible.
		Assert.Single(links, Shown);
		Do(links.Single(Shown));
		Assert.Contains("OpenURL: https://example.", output.ToString());
		Do("Home");
		Assert.Equal(GameController.GameStates.inMainMenu, game.currentGameState);
		Assert.True(Shown("MainMenu") && !Shown("PauseMenu"));
	}

	[Fact]
	public void RestartGoesToTheMenuAndQuickRestartStartsARound() {
		Load(1);
		// QuickRestart goes straight back into a round, while Restart returns to the main menu.
		Do("wait 0.1", "Play", "Pause", "QuickRestart", "wait 0.1");
		Assert.Equal(GameController.GameStates.GameInProgress, Mode("Burger").currentGameState);
		Assert.True(Shown("Game") && !Shown("MainMenu"));
		Do("Pause", "Restart", "wait 0.1");
		Assert.Equal(GameController.GameStates.inMainMenu, Mode("Burger").currentGameState);
		Assert.True(Shown("MainMenu") && !Shown("Game"));
	}

	[Fact]
	public void SoundButtonsToggleMuteAndTheirImage() {
		Load(1);
		AudioSource touch = Engine.Find("TouchSFX").GetComponent<AudioSource>();
		AudioSource music = Mode("Burger").GetComponent<AudioSource>();
		Do("SFX", "Music", "look");
		// Muting does not stop playback: the touch sound still plays while muted.
		Assert.True(touch.mute && music.mute && touch.isPlaying);
		Assert.Equal("sound_off", Engine.Find("SFX").GetComponent<Image>().sprite.name);
		Do("SFX", "Play", "look");
		Assert.True(!touch.mute && music.mute && music.isPlaying);
		Assert.Equal("sound_on", Engine.Find("SFX").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void EscapeOpensAndShutsTheExitMenuWhoseButtonsCloseItOrQuit() {
		Load(1);
		// Esc toggles the exit menu, and Close hides it without quitting.
		Do("esc");
		Assert.True(Shown("ExitMenu"));
		Do("esc");
		Assert.False(Shown("ExitMenu"));
		Do("esc", "Close");
		Assert.False(Shown("ExitMenu") || Engine.quit);
		Do("esc", "Quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void GetStringByALiasFillsATextOrATextMeshAndLogsAnErrorWithNeither() {
		Load(1);
		// There is one object with Text, one with TextMesh and one with neither, so all three
		// branches run.
		GameObject text = new GameObject("text"), mesh = new GameObject("mesh"), neither = new GameObject("neither");
		text.AddComponent<Text>();
		mesh.AddComponent<TextMesh>();
		foreach(GameObject go in new[] {text, mesh, neither}) {
			go.AddComponent<GetStringByALias>().alias = "button_Play";
		}
		// One frame runs so the new components can fill their text.
		Engine.Frame();
		Assert.Equal("Play", text.GetComponent<Text>().text);
		Assert.Equal("Play", mesh.GetComponent<TextMesh>().text);
		Assert.Contains("Error: Object does not have text component", output.ToString());
	}

	[Fact]
	public void PartsFallOnceDrawAboveOlderLayersAndTheSignPaysOnce() {
		Load(1, Only("burg_part_3", "burg_part_4"));
		GameController game = Mode("Burger");
		Do("wait 0.1", "Play");
		GameObject first = game.lastGameObject;
		Assert.True(first.GetComponentInChildren<Animation>().isPlaying);
		Do("wait 0.1");
		Assert.False(game.focusedGameObject.GetComponentInChildren<Animation>().isPlaying);
		TapNew(game);
		Assert.True(game.lastGameObject.renderer.sortingOrder > first.renderer.sortingOrder);
		Do("wait 1");
		// The combo message is removed within a second.
		Assert.Null(game.messageContainer.GetComponentInChildren<Text>());
		TapNew(game);
		Assert.True(Engine.Find("BonusSign").GetComponent<Animator>().GetBool("Appear"));
		// The bonus sign appears on the third layer and the money reaches 80.
		Assert.Equal(80, PlayerPrefs.GetInt("Money"));
		GameObject third = game.lastGameObject;
		// Moving the third part away for a frame and back again checks that this does not trigger
		// the sign a second time. The next tap then adds only 10.
		third.transform.position = new Vector3(5, 5, 0);
		Engine.Frame();
		third.transform.position = new Vector3(0, 2, 0);
		TapNew(game);
		Assert.Equal(90, PlayerPrefs.GetInt("Money"));
	}
}
