/*
 * Registers the game's two levels with the engine and builds each one as a tree of GameObjects.
 * Each object is wired to the scripts and onClick handlers that its scene would give it. Program
 * calls Register before the first LoadLevel, and Engine.LoadLevel then runs BuildSplash or
 * BuildMainScene by index. Command turns each input line into engine input, such as a plain click,
 * the escape key or a shown button's handlers, and then runs one frame so that frame sees the
 * input. Panels and parts are tagged so that look can list them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the objects of the game's two levels as their scenes would hold them, wired
/// as their inspector would wire them, and turns a player's commands into input and frames.
/// </summary>
public static class Scene {

	/// <summary>
	/// Read together by index: index i gives the mode's name, its price and its parts, and is cast
	/// to GameController.Modes. modePrices and modeParts therefore need at least as many entries as
	/// modes.
	/// </summary>
	static readonly string[] modes = {"Burger", "Desert", "Cake"};
	static readonly int[] modePrices = {0, 500, 1000};
	// In inspector order: the last unlocked part of a mode is its final part.
	static readonly string[][] modeParts = {
		new[] {"burg_part_1", "burg_part_3", "burg_part_4", "burg_part_5", "burg_part_6", "burg_part_10", "burg_part_11", "burg_part_13"},
		new[] {"desert_part_1", "desert_part_2", "desert_part_3", "desert_part_4", "desert_part_5", "desert_part_6", "desert_part_7", "desert_part_8", "desert_part_14"},
		new[] {"cake_part_1", "cake_part_2", "cake_part_3"}};
	static readonly Dictionary<string, int> shopPrices = new Dictionary<string, int> {
		{"burg_part_1", 100}, {"desert_part_1", 200}, {"cake_part_1", 300}, {"cake_part_2", 300}, {"cake_part_3", 300}};

	/// <summary>
	/// Clearing first keeps a second call from adding duplicates. The order fixes the indices:
	/// Splash is 0, which Program loads first, and MainScene is 1.
	/// </summary>
	public static void Register() {
		Engine.levels.Clear();
		Engine.levels.Add(("Splash", BuildSplash));
		Engine.levels.Add(("MainScene", BuildMainScene));
	}

	/// <summary>
	/// One command of a player: tap, esc, wait &lt;seconds&gt;, look, or a shown button's name. A frame runs
	/// after each; look runs it first and then prints what the screen shows.
	/// </summary>
	public static void Command(string line) {
		if(line == "tap") {
			// A click that is not over UI and has no handler, so only scripts that poll Input see
			// it.
			Engine.Click(false, null);
		} else if(line == "esc") {
			Engine.Key(KeyCode.Escape);
		} else if(line.StartsWith("wait ")) {
			// Parsed with the invariant culture. Run plays Math.Round(seconds / 0.02) frames, so
			// "wait 1" plays 50 frames. The return skips the extra frame at the end of Command.
			Engine.Run(float.Parse(line.Substring(5), CultureInfo.InvariantCulture));
			return;
		} else if(line == "look") {
			// Runs a frame first, so objects that were activated or created since the last frame
			// have had their OnEnable and Start before the print.
			Engine.Frame();
			Console.WriteLine("Panels: " + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy && o.tag == "Panel").Select(o => o.name)));
			foreach(Text text in Shown<Text>()) {
				Console.WriteLine(text.gameObject.name + ": " + text.text);
			}
			foreach(Image image in Shown<Image>().Where(i => i.sprite != null)) {
				Console.WriteLine(image.gameObject.name + ": [" + image.sprite.name + "]");
			}
			// Prefab parts sit under the inactive Prefabs object and are not listed. Only parts
			// active in the hierarchy, such as clones placed in play, are printed, with positions
			// to two decimals.
			Console.WriteLine("Parts: " + string.Join(", ", Engine.objects.Where(o => o.activeInHierarchy && o.tag == "goodPart").Select(o => o.name + " " + o.transform.position)));
			Console.WriteLine("Buttons: " + string.Join(", ", Shown<Button>().Select(b => b.gameObject.name + (b.interactable ? "" : " (off)"))));
			return;
		} else {
			// Matched by object name among active objects only. Names like Restart or Home exist
			// under every controller, and FirstOrDefault takes the first active one in
			// Engine.objects order.
			Button button = Shown<Button>().FirstOrDefault(b => b.gameObject.name == line);
			if(button == null) {
				Console.WriteLine("No such command or shown button: " + line);
				return;
			}
			// A button that is not interactable still gives a click over UI, which scripts can see
			// through EventSystem, but it calls no handler.
			Engine.Click(true, button.interactable ? button.onClick : null);
		}
		Engine.Frame();
	}

	static IEnumerable<T> Shown<T>() where T : Component {
		// Filters on the object being active in the hierarchy. It does not check whether the
		// component is enabled.
		return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);
	}

	static void BuildSplash() {
		GameObject splash = MakePanel("Splash", null, true);
		splash.AddComponent<Image>();
		// The splash panel is active from the start, so ImagePreview gets OnEnable and Start on
		// the first frame.
		ImagePreview preview = splash.AddComponent<ImagePreview>();
		preview.enPreview = new Sprite {name = "enPreview"};
		preview.ruPreview = new Sprite {name = "ruPreview"};
	}

	static void BuildMainScene() {
		GameObject camera = Make("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);
		// Prefabs is inactive, so its children never run scripts. A clone made by Instantiate has
		// no parent and is active if its own activeSelf is set.
		GameObject prefabs = Make("Prefabs", null, false);
		GameObject combo = Make("Combo", prefabs);
		combo.AddComponent<Text>();
		combo.AddComponent<DestroyMePlease>();
		Animator fade = combo.AddComponent<Animator>();
		// The engine adds 0.02 to played each frame while this Animator is active, and sends
		// DestroyMe to the object's scripts once played reaches 1, after about 50 frames.
		fade.eventName = "DestroyMe";
		fade.eventTime = 1;

		GlobalController global = Make("GlobalController", null).AddComponent<GlobalController>();
		global.touchSFX = Make("TouchSFX", null);
		global.touchSFX.AddComponent<AudioSource>();
		global.touchSFX.AddComponent<CheckIfCanPlay>().checkSFX = true;
		global.mainMenu = MakePanel("MainMenu", null, true);
		global.shop = MakePanel("Shop", null, false);
		// This label has no parent and is shared by every mode controller and every shop item.
		Text money = MakeLabel("Money", null, null);
		Button play = MakeButton("Play", global.mainMenu, "button_Play");
		global.playImage = play.gameObject;
		MakeButton("Shop", global.mainMenu, "button_Shop").onClick += global.ShowShop;
		foreach(bool sfx in new[] {true, false}) {
			MuteControl mute = MakeButton(sfx ? "SFX" : "Music", global.mainMenu, null).gameObject.AddComponent<MuteControl>();
			mute.gameObject.AddComponent<Image>();
			mute.SFX = sfx;
			mute.OST = !sfx;
			mute.buttonStatesImg = new[] {new Sprite {name = "sound_on"}, new Sprite {name = "sound_off"}};
			mute.GetComponent<Button>().onClick += sfx ? (Action)mute.MuteSFX : mute.MuteOST;
		}
		global.modeControllers = new GameObject[modes.Length];
		global.modeLocks = new GameObject[modes.Length];
		global.modeButtons = new GameObject[modes.Length];
		for(int i = 0; i < modes.Length; i++) {
			// A copy of the loop variable: the lambdas below would otherwise all see i after the
			// loop ends, which equals modes.Length.
			int index = i;
			GameObject controller = global.modeControllers[i] = Make(modes[i] + "Controller", null);
			controller.AddComponent<AudioSource>();
			controller.AddComponent<CheckIfCanPlay>().checkOST = true;
			GameController game = controller.AddComponent<GameController>();
			game.mode = (GameController.Modes)i;
			game.priceToUnlock = modePrices[i];
			game.poolOfObjects = modeParts[i].Select(name => MakePart(name, prefabs)).ToArray();
			game.startingPart = Make(modes[i] + "Base", controller);
			// The controller sits at the origin, so the base ends up at world position (0, -3, 0).
			game.startingPart.transform.localPosition = new Vector3(0, -3, 0);
			game.comboTextPrefab = combo;
			game.menuMain_StartButton = play.gameObject;
			game.moneyCount = money;
			game.tutorialSign = MakePanel("Tutorial", controller, false);
			game.gameInProgress_MenuContainer = MakePanel("Game", controller, false);
			game.heightCount = MakeLabel("Height", game.gameInProgress_MenuContainer, null);
			game.timerCount = MakeLabel("Timer", game.gameInProgress_MenuContainer, null);
			game.messageContainer = Make("Messages", game.gameInProgress_MenuContainer);
			game.gameEnded_MenuContainer = MakePanel("End", controller, false);
			game.topHeightText = MakeLabel("TopHeightLabel", game.gameEnded_MenuContainer, null);
			// Set once at build time, in the system language or in English where no file exists
			// for that language.
			game.topHeightText.text = Syladex.Localization.GetString("label_TopHeight");
			game.topHeightCount = MakeLabel("TopHeight", game.gameEnded_MenuContainer, null);
			MakeRestartButtons(game.gameEnded_MenuContainer);

			GameObject sign = Make("BonusSign", controller);
			sign.transform.localPosition = new Vector3(0, 2, 0);
			sign.AddComponent<Animator>();
			// A trigger with the default 1 by 1 box at (0, 2). A part's 2 by 1 box starts to
			// overlap it when the x gap is under 1.5 and the y gap is under 1. For example, a part
			// at (0, 1.2) is 0.8 away in y and gets OnTriggerEnter2D sent to the sign.
			sign.AddComponent<Collider2D>().isTrigger = true;
			sign.AddComponent<SignAnimationControl>().bonusMoney = 50;

			GameObject pauseMenu = MakePanel("PauseMenu", game.gameInProgress_MenuContainer, false);
			Button pause = MakeButton("Pause", game.gameInProgress_MenuContainer, null);
			pause.gameObject.AddComponent<Animator>();
			PauseButtonController slide = pause.gameObject.AddComponent<PauseButtonController>();
			// Handlers run in the order they are added: game.Pause, then the slide state, then the
			// pause menu shown.
			pause.onClick += game.Pause;
			pause.onClick += slide.ChangeHidenState;
			pause.onClick += () => pauseMenu.SetActive(true);
			pauseMenu.AddComponent<PauseMenuLinks>().advertisingIcons = new[] {"https://example.com/", "https://example.org/"}
				.Select((url, n) => MakeLink("Link " + (n + 1), pauseMenu, url)).ToArray();
			// On Home the pause menu and the Game panel are hidden first, then GoToMainMenu and
			// ShowMainMenu run.
			Button home = MakeButton("Home", pauseMenu, null);
			home.onClick += slide.ChangeHidenState;
			home.onClick += () => pauseMenu.SetActive(false);
			home.onClick += () => game.gameInProgress_MenuContainer.SetActive(false);
			home.onClick += game.GoToMainMenu;
			home.onClick += global.ShowMainMenu;
			MakeRestartButtons(pauseMenu);
			// This adds one handler per mode, so Play activates the Game panel under every
			// controller. Each panel shows only where its controller is active.
			play.onClick += () => game.gameInProgress_MenuContainer.SetActive(true);

			// A top-level panel that is stored both in global.modeLocks and in game.modeUnlocker.
			GameObject modeLock = global.modeLocks[i] = game.modeUnlocker = MakePanel(modes[i] + "Lock", null, false);
			ModeUnlock unlock = modeLock.AddComponent<ModeUnlock>();
			unlock.modeController = controller;
			// For example, "500$" for Desert.
			MakeLabel("Price", modeLock, null).text = modePrices[i] + "$";
			Button buy = MakeButton("Unlock", modeLock, null);
			buy.onClick += () => global.UnlockMode(controller);
			buy.onClick += () => global.ActivateMode(index);
			Button free = MakeButton("UnlockFree", modeLock, null);
			free.onClick += unlock.UnlockMode;
			free.onClick += () => global.ActivateMode(index);

			// Named after the mode, so the command "Cake" clicks this button.
			Button modeButton = MakeButton(modes[i], global.mainMenu, null);
			global.modeButtons[i] = modeButton.gameObject;
			LastPlayedMode last = modeButton.gameObject.AddComponent<LastPlayedMode>();
			modeButton.onClick += () => last.SaveMode(index);
			modeButton.onClick += () => global.ActivateMode(index);
		}
		play.onClick += global.HideMainMenu;
		play.onClick += global.StartMode;

		MakeButton("Back", global.shop, "button_Back").onClick += global.ShowMainMenu;
		foreach(KeyValuePair<string, int> sold in shopPrices) {
			// Named "Buy " plus the part's name. Its price label is a child with a separate name
			// of its own.
			BuyPart item = MakeButton("Buy " + sold.Key, global.shop, null).gameObject.AddComponent<BuyPart>();
			MakeLabel("Price", item.gameObject, null).text = sold.Value + "$";
			item.partToUnlock = Engine.Find(sold.Key);
			item.price = sold.Value;
			item.moneyCount = money;
			item.relatedPartImage = Make("Image", item.gameObject).AddComponent<Image>();
			// A dark grey tint on the part's image.
			item.relatedPartImage.color = new Color(0.3f, 0.3f, 0.3f, 1);
			Make("Lock", item.relatedPartImage.gameObject);
			item.GetComponent<Button>().onClick += item.BuyThisPart;
		}

		GameObject exitMenu = MakePanel("ExitMenu", null, false);
		ExitContainerControl exit = Make("ExitControl", null).AddComponent<ExitContainerControl>();
		exit.exitContainer = exitMenu;
		MakeLabel("ExitLabel", exitMenu, "label_Exit");
		MakeButton("Quit", exitMenu, null).onClick += exit.ExitGame;
		Button close = MakeButton("Close", exitMenu, null);
		close.onClick += close.gameObject.AddComponent<ExitContainerControl>().CloseExitContainer;
	}

	static GameObject MakePart(string name, GameObject prefabs) {
		GameObject part = Make(name, prefabs);
		part.tag = "goodPart";
		part.AddComponent<PartControl>();
		part.AddComponent<Rigidbody2D>().isKinematic = true;
		// A 2 by 1 box, which is what the bonus sign's trigger is tested against.
		part.AddComponent<Collider2D>().size = new Vector2(2, 1);
		part.AddComponent<Renderer>();
		part.AddComponent<Animator>();
		GameObject falling = Make("Falling", part);
		falling.AddComponent<Animation>();
		falling.AddComponent<FallingImitation>();
		return part;
	}

	static void MakeRestartButtons(GameObject panel) {
		Button restart = MakeButton("Restart", panel, null);
		// Built once for each panel passed in: the End panel and the pause menu of every mode.
		restart.onClick += restart.gameObject.AddComponent<ReloadLevel>().ReloadCurrentLevel;
		Button quick = MakeButton("QuickRestart", panel, null);
		quick.onClick += quick.gameObject.AddComponent<InitialiseQuickRestart>().Quicky;
	}

	static GameObject MakeLink(string name, GameObject panel, string url) {
		Button link = MakeButton(name, panel, null);
		GoToURL go = link.gameObject.AddComponent<GoToURL>();
		// The url is captured separately for each link.
		link.onClick += () => go.GoToURLMethod(url);
		return link.gameObject;
	}

	static GameObject Make(string name, GameObject parent, bool active = true) {
		// The GameObject constructor adds the object to Engine.objects, which makes it visible to
		// Find, Frame and look.
		GameObject go = new GameObject(name) {activeSelf = active};
		if(parent != null) {
			// With worldPositionStays false the local position stays zero, so the child starts at
			// its parent's position.
			go.transform.SetParent(parent.transform, false);
		}
		return go;
	}

	static GameObject MakePanel(string name, GameObject parent, bool active) {
		GameObject panel = Make(name, parent, active);
		panel.tag = "Panel";
		return panel;
	}

	static Text MakeLabel(string name, GameObject parent, string alias) {
		Text text = Make(name, parent).AddComponent<Text>();
		if(alias != null) {
			// Without an alias the label's text stays null until a script sets it.
			text.gameObject.AddComponent<GetStringByALias>().alias = alias;
		}
		return text;
	}

	static Button MakeButton(string name, GameObject parent, string alias) {
		Button button = Make(name, parent).AddComponent<Button>();
		if(alias != null) {
			// The label is a child named after the button plus "Label".
			MakeLabel(name + "Label", button.gameObject, alias);
		}
		return button;
	}
}
