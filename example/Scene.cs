/*
 * Builds every object of the game's scene under one root. The root stays inactive while components
 * are added and their public fields are wired, so Awake runs only when the root is activated at
 * the end of the constructor, with every reference in place. Objects set inactive along the way
 * wake later, when first shown. frames then advances the engine 1/60 s at a time. run turns a
 * typed command into input for the next frame, a count of frames, or a direct call of a button's
 * handler. screen and shown read back the labels that add collected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the game's scripts: builds the scene's objects under an inactive root,
/// sets their public fields, activates the root, then runs frames and a player's commands.
/// </summary>
public class Scene
{
	/// <summary>
	/// Each frame is 1/60 s before time scaling, so "wait 1.5" runs 1.5 / step = 90 frames.
	/// </summary>
	public const float step = 1f / 60;

	public GameManager gameManager;
	public Camera camera;
	/// <summary>
	/// Every Text made through add with a non-null text, in creation order; screen and shown search
	/// only these, so that order is the order screen prints.
	/// </summary>
	List<Text> texts = new List<Text>();
	/// <summary>
	/// Maps a click command's name to the object that must be on screen for the click to count, and
	/// to the handler the click calls.
	/// </summary>
	Dictionary<string, (GameObject button, Action click)> buttons;
	/// <summary>
	/// Parent of every object added without one, so its activity gates the whole scene.
	/// </summary>
	GameObject root;

	public Scene()
	{
		// Engine.frame walks every GameObject ever made, so without this reset the objects, time
		// scale, input and quit flag of an earlier Scene would keep running alongside the new one.
		Engine.reset();
		root = new GameObject("root");
		// While the root is inactive, AddComponent calls no Awake, so scripts find their fields
		// already set when they wake.
		root.SetActive(false);

		GameObject manager = add("GameManager");
		gameManager = manager.AddComponent<GameManager>();
		UIController ui = manager.AddComponent<UIController>();
		manager.AddComponent<RmsManager>();
		AchievementManager achievements = manager.AddComponent<AchievementManager>();
		manager.AddComponent<AdmobIntegration>();
		manager.AddComponent<MatchMaker>();
		manager.AddComponent<AudioSource>();
		gameManager.soundIncreaseSpeed = 2;

		GameObject cameraObj = add("Camera");
		camera = cameraObj.AddComponent<Camera>();
		camera.orthographicSize = 5;
		cameraObj.AddComponent<OrthographicCamera>().screenResolution = new Vector2(1920, 1080);

		// The ball is bowled from the right: 6 units to the bat in 0.75 s is 0.13 a frame, inside the
		// 0.1 bands of the bat and the wickets. A perfect shot crosses x 5 at a height of 2 to 3.3.
		Ball ball = add("Ball", null, null, 4, 1).AddComponent<Ball>();
		ball.gameObject.AddComponent<AudioSource>();
		ball.screenHorizontalBoundaries = new Vector2(5, -7);
		// A disabled behaviour gets neither Start nor any update until it is enabled again.
		ball.enabled = false;
		// The run boards stand at x 5 with runPosition as their height. A ball crossing at y 2 is
		// below run_4's 2.5 and above run_3's 1.5, so it scores 4; above 2.5 and below 5 it scores
		// 6.
		ball.run_1 = runBoard("run_1", -0.5f);
		ball.run_2 = runBoard("run_2", 0.5f);
		ball.run_3 = runBoard("run_3", 1.5f);
		ball.run_4 = runBoard("run_4", 2.5f);
		ball.run_6 = runBoard("run_6", 5);
		gameManager.ball = ball;
		gameManager.batsman = add("Batsman", null, null, -2, 0).AddComponent<Batsman>();
		gameManager.batsman.gameObject.AddComponent<Animator>();
		gameManager.batPosition = add("BatPosition", null, null, -2, 0);
		gameManager.pitchPointer = add("PitchPointer", null, null, 0, -1);
		gameManager.pitchPointerLimits = new Vector2(0, 2);
		gameManager.wickets = add("Wickets", null, null, -2.5f, 0);
		// The wickets' animator calls onWicketAnimationCompleted on its behaviours 1 s of scaled
		// time after its value becomes 1.
		gameManager.wickets.AddComponent<Animator>().addClipEvent(1, 1, "onWicketAnimationCompleted");
		gameManager.wickets.AddComponent<AnimationStates>();

		gameManager._flipBoards = add("Flipboards").AddComponent<Flipboards>();
		gameManager._flipBoards.flipBoards = new GameObject[6];
		string[] boards = { "1", "2", "3", "4", "6", "OUT" };
		for (int i = 0; i < boards.Length; i++)
		{
			GameObject board = add("flipboard", gameManager._flipBoards.gameObject, boards[i]);
			// A board's clip for value 0 restarts on each activation, so onAnimationCompleted
			// fires 1 s after every showing of the board.
			board.AddComponent<Animator>().addClipEvent(0, 1, "onAnimationCompleted");
			board.AddComponent<FlipBoardAnims>();
			// Boards start hidden, so their Awake and clip wait until each is first shown.
			board.SetActive(false);
			gameManager._flipBoards.flipBoards[i] = board;
		}
		gameManager._flipBoards.gameObject.SetActive(false);
		// Effect groups with one and three particle children, both hidden until shown.
		gameManager.particleEffect = particles("particleEffect", 1);
		gameManager.particleEffect2 = particles("particleEffect2", 3);

		gameManager._scoreBar = add("ScoreBar").AddComponent<Scorebar>();
		gameManager._scoreBar.scoreLabel = label("score", gameManager._scoreBar.gameObject);
		gameManager._scoreBar.targetLabel = label("target", gameManager._scoreBar.gameObject);
		gameManager._scoreBar.ballsLabel = label("balls", gameManager._scoreBar.gameObject);
		gameManager._scoreBar.gameObject.SetActive(false);

		MainMenu menu = add("MainMenu").AddComponent<MainMenu>();
		menu.startBtn = add("startBtn", menu.gameObject, "Start");
		menu.gameInfo = add("gameInfo", menu.gameObject, "Tap, or press space, as the ball reaches the bat. Tap to go on");
		menu.helpMenuObj = add("help", menu.gameObject, "Time your shot: the better the timing, the higher the ball flies");
		GameObject helpBtn = add("helpBtn", menu.gameObject, "Help");
		GameObject rateBtn = add("rateBtn", menu.gameObject, "Rate");
		ui.mainMenuObj = menu.gameObject;
		// signIn sits directly under the root rather than inside a panel, so it stays on screen
		// whichever panel is open.
		ui.gameInfo = label("signIn", null);

		HudLayer hud = add("HudLayer").AddComponent<HudLayer>();
		hud.gameObject.AddComponent<AudioSource>();
		hud.updateOffSet = 0.01f;
		hud.infoObj = add("info", hud.gameObject);
		hud.infoTextLabel = label("infoText", hud.infoObj);
		hud.opponentTeamNameLabel = label("opponentTeamName", hud.infoObj);
		hud.opponentScoreLabel = label("opponentScore", hud.infoObj);
		hud.userTeamNameLabel = label("userTeamName", hud.infoObj, "Your Team");
		hud.userTeamScoreLabel = label("userTeamScore", hud.infoObj);
		hud.userScoreLabel = label("userScore", hud.infoObj);
		hud.tapToContinue = add("tapToContinue", hud.infoObj, "Tap to continue");
		hud.timingInfo = label("timing", hud.gameObject);
		hud.needToWinInfo = label("needToWin", hud.gameObject);
		hud.needToWinInfo.gameObject.SetActive(false);
		GameObject pauseBtn = add("pauseBtn", hud.gameObject, "Pause");
		ui.hudLayer = hud.gameObject;

		AutoPlay autoPlay = add("AutoPlay").AddComponent<AutoPlay>();
		autoPlay.infoTextLabel = label("autoPlayInfo", autoPlay.gameObject);
		autoPlay.opponentScoreLabel = label("autoPlayOpponent", autoPlay.gameObject);
		autoPlay.userTeamScoreLabel = label("autoPlayTeam", autoPlay.gameObject);
		autoPlay.tapToContinue = add("autoPlayTap", autoPlay.gameObject, "Tap to continue");
		autoPlay.gameObject.SetActive(false);
		gameManager._autoPlayObj = autoPlay;

		MatchResult result = add("MatchResult").AddComponent<MatchResult>();
		result.winStatusLabel = label("won", result.gameObject, "You Won");
		result.congratsLabel = label("congrats", result.gameObject, "Congratulations");
		result.lostStatusLabel = label("lost", result.gameObject, "You Lost");
		GameObject nextBtn = add("nextBtn", result.gameObject, "Next");
		GameObject homeBtn = add("homeBtn", result.gameObject, "Home");
		GameObject leaderboardBtn = add("leaderboardBtn", result.gameObject, "Leaderboard");
		ui.matchCompletedObj = result;

		ExitConfirmation exit = add("ExitConfirmation", null, "Exit?").AddComponent<ExitConfirmation>();
		GameObject yesBtn = add("yesBtn", exit.gameObject, "Yes");
		GameObject noBtn = add("noBtn", exit.gameObject, "No");
		exit.gameObject.SetActive(false);
		ui.exitConfirmationObj = exit.gameObject;

		AchievementPopups popups = add("AchievementPopups").AddComponent<AchievementPopups>();
		popups.shortPopupObj = add("shortPopup", popups.gameObject);
		popups.shortPopupLabel = label("shortPopupText", popups.shortPopupObj);
		popups.shortPopupObj.SetActive(false);
		popups.mediumPopupObj = add("mediumPopup", popups.gameObject);
		popups.mediumPopupLabel = label("mediumPopupTitle", popups.mediumPopupObj);
		popups.mediumPopupDesc = label("mediumPopupText", popups.mediumPopupObj);
		popups.mediumPopupObj.SetActive(false);
		popups.gameObject.SetActive(false);
		achievements._popUpObj = popups;

		// A click bypasses the engine's input: it calls the paired handler directly, and only
		// while the paired object is active in the hierarchy.
		buttons = new Dictionary<string, (GameObject, Action)>
		{
			["start"] = (menu.startBtn, menu.onStartGame),
			["info"] = (menu.gameInfo, menu.onTapOnInfo),
			["help"] = (helpBtn, menu.showHelpMenu),
			["closehelp"] = (menu.helpMenuObj, menu.hideHelpMenu),
			["rate"] = (rateBtn, menu.rateIt),
			["continue"] = (hud.tapToContinue, hud.onTapInfo),
			["autoplay"] = (autoPlay.tapToContinue, autoPlay.onTapInfo),
			["next"] = (nextBtn, result.onNextBtn),
			["home"] = (homeBtn, result.onGotoHome),
			["leaderboard"] = (leaderboardBtn, result.showLeaderboards),
			["pause"] = (pauseBtn, ui.showExitConfirmation),
			["yes"] = (yesBtn, exit.onYes),
			["no"] = (noBtn, exit.onNo),
		};
		// Activation wakes components in the order they were added, parents before children,
		// skipping any object whose own flag was cleared above.
		root.SetActive(true);
	}

	/// <summary>
	/// With no parent, the object goes under the root. Any non-null text, even an empty one, adds a
	/// Text and registers it, while a null text adds none.
	/// </summary>
	GameObject add(string name, GameObject parent = null, string text = null, float x = 0, float y = 0)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent((parent ?? root).transform);
		obj.transform.position = new Vector3(x, y, 0);
		if (text != null)
		{
			Text label = obj.AddComponent<Text>();
			label.text = text;
			texts.Add(label);
		}
		return obj;
	}

	/// <summary>
	/// The default of "" still gives the object a Text, which screen skips until it holds
	/// something.
	/// </summary>
	Text label(string name, GameObject parent, string text = "") => add(name, parent, text).GetComponent<Text>();

	RunBoard runBoard(string name, float runPosition)
	{
		GameObject board = add(name, null, null, 5, runPosition);
		board.AddComponent<ParticleSystem>();
		RunBoard runBoard = board.AddComponent<RunBoard>();
		runBoard.runPosition = runPosition;
		return runBoard;
	}

	/// <summary>
	/// Children are named name0, name1 and so on, each with its own ParticleSystem; the group
	/// starts hidden.
	/// </summary>
	GameObject particles(string name, int count)
	{
		GameObject effect = add(name);
		for (int i = 0; i < count; i++) add(name + i, effect).AddComponent<ParticleSystem>();
		effect.SetActive(false);
		return effect;
	}

	public void frames(int count)
	{
		// Stops early once Application.Quit has set quitRequested, so no frame runs after
		// quitting.
		for (int i = 0; i < count && !Application.quitRequested; i++) Engine.frame(step);
	}

	/// <summary>
	/// One typed command: wait S, tap, space, escape or click NAME.
	/// </summary>
	public void run(string command)
	{
		// Extra spaces are dropped. A name is taken only from exactly two words, so "click a b"
		// gets an empty name, matches no button and falls through to the help line.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string name = words.Length == 2 ? words[1] : "";
		switch (words.Length > 0 ? words[0] : "")
		{
			// Parses with the invariant culture, so "1.5" reads the same under any locale. Zero or
			// negative seconds run no frames, and a missing or non-numeric S falls to the help
			// line.
			case "wait" when float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
				frames((int)Math.Round(seconds / step));
				break;
			case "tap":
				// Input keeps the touch only until the end of the next frame, so exactly one frame
				// runs for scripts to see it.
				Input.endTouch();
				frames(1);
				break;
			case "space":
			case "escape":
				Input.pressKey(words[0] == "space" ? KeyCode.Space : KeyCode.Escape);
				frames(1);
				break;
			// Runs no frame, so anything the handler leaves for a later update waits for the next
			// command that advances time.
			case "click" when buttons.TryGetValue(name, out var button) && button.button.activeInHierarchy:
				button.click();
				break;
			// A known button that is not shown is reported, and its handler is not called.
			case "click" when buttons.ContainsKey(name):
				Console.WriteLine("not on screen: " + name);
				break;
			default:
				Console.WriteLine("commands: wait S, tap, space, escape, click " + string.Join("|", buttons.Keys));
				break;
		}
	}

	/// <summary>
	/// The text of the label of that name that is on screen, else null.
	/// </summary>
	public string shown(string name) => texts.Find(t => t.gameObject.name == name && t.gameObject.activeInHierarchy)?.text;

	/// <summary>
	/// Lists each shown label with non-empty text as "name: text", one per line; returns an empty
	/// string when there is none.
	/// </summary>
	public string screen()
	{
		List<string> lines = new List<string>();
		foreach (Text text in texts)
			if (text.gameObject.activeInHierarchy && text.text != "") lines.Add(text.gameObject.name + ": " + text.text);
		return string.Join(Environment.NewLine, lines);
	}
}
