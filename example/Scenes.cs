/*
 * Builds the title and match levels when the engine loads them, keeps references to their key
 * scripts for the example and the tests, and turns commands into calls on those scripts. Start
 * registers Build as the scene builder and requests the title level. Build runs inside
 * Engine.Frame after a load, setting the loaded flag so that Play runs one more frame in which the
 * new scene's Start methods run. Each static reference is set only when its own level is built, so
 * during a match options still holds the last title scene's manager. Run checks the loaded level
 * before each call, then plays that command's frames.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the two levels that the scripts load, as their scene files would, plays
/// frames, and turns typed commands into the clicks and events that the scene would send.
/// </summary>
public static class Scenes {

	/// <summary>
	/// Build compares the requested level against these two names; any other name, such as the
	/// fighting level, builds nothing.
	/// </summary>
	public const string Title = "Jetball Title Soccer";
	public const string Match = "Jetball Main Soccer";
	/// <summary>
	/// Each frame advances 1/60 s before time scaling; wait converts seconds to frames with this.
	/// </summary>
	const int FramesPerSecond = 60;

	public static JetballGameOptionsManager options;
	public static JetballRulesManager rules;
	public static JetballGoalMoveScript goal;
	/// <summary>
	/// Set by Build during a frame and cleared by Play, so only a load in the frame just played
	/// adds another frame.
	/// </summary>
	static bool loaded;

	/// <summary>
	/// Registers the scene builder and opens the title scene.
	/// </summary>
	public static void Start () {
		// Must be set before the load is applied, since LoadLevel only records the request and
		// Frame calls this builder when it acts on it.
		Engine.sceneBuilder = Build;
		Application.LoadLevel(Title);
		Play(1);
	}

	/// <summary>
	/// Plays the frames, and one more after a level load so that the new scene's scripts start.
	/// </summary>
	static void Play (int frames) {
		// Trace of Play(1): the first frame applies the load and sets loaded; 1 < 1 is false but
		// loaded keeps the loop going; the second frame starts the scripts and leaves loaded
		// false, so the loop stops after two frames.
		for (int i = 0; i < frames || loaded; i++)
		{
			loaded = false;
			Engine.Frame(1f / FramesPerSecond);
		}
	}

	static void Build (string level) {
		loaded = true;
		if (level == Title)
			BuildTitle();
		else if (level == Match)
			BuildMatch();
	}

	/// <summary>
	/// The new object joins the running game, so its scripts get Start in the next frame.
	/// </summary>
	static T Add<T> (string name) where T : Component, new() {
		return new GameObject(name).AddComponent<T>();
	}

	/// <summary>
	/// An empty object whose active flag stands for a panel or button being shown; active sets its
	/// starting state.
	/// </summary>
	static GameObject Panel (string name, bool active) {
		GameObject panel = new GameObject(name);
		panel.SetActive(active);
		return panel;
	}

	/// <summary>
	/// Kept out of the running game; the tag is its name because Instantiate copies the tag,
	/// letting copies be found by tag, as the tests do for "Music Manager" and "Firework".
	/// </summary>
	static GameObject Prefab (string name) {
		GameObject prefab = Engine.Prefab(name);
		prefab.tag = name;
		return prefab;
	}

	static void BuildTitle () {
		GameObject musicManagerPrefab = Prefab("Music Manager");
		// Both AudioSources sit on the prefab itself, so Instantiate points these fields at the
		// copy's own sources.
		MusicManager music = musicManagerPrefab.AddComponent<MusicManager>();
		music.mainMusic = musicManagerPrefab.AddComponent<AudioSource>();
		music.winMusic = musicManagerPrefab.AddComponent<AudioSource>();
		GameObject adManagerPrefab = Prefab("Ad Manager");
		adManagerPrefab.AddComponent<JetmaniaAdManager>();

		options = Add<JetballGameOptionsManager>("Game Options Manager");
		// Tagged so that tag lookups find it; the tests expect exactly one after returning to the
		// title.
		options.gameObject.tag = "Game Options Manager";
		options.currentGameType = JetballGameOptionsManager.GameType.Soccer;
		options.musicManagerPrefab = musicManagerPrefab;
		options.loadingScreen = Panel("Loading Screen", false);
		options.lblGravity = Add<UILabel>("Gravity");
		options.lblGameSpeed = Add<UILabel>("Game Speed");
		options.lblWeather = Add<UILabel>("Weather");
		options.lblTeamSize = Add<UILabel>("Team Size");
		options.lblScoreboard = Add<UILabel>("Scoreboard");
		options.musicToggle = Add<UIToggle>("Music");
		// Assigning the toggle's value in Run calls this handler, but only when the value actually
		// changes.
		options.musicToggle.onChange = options.ToggleMusic;
		options.proModeToggle = Add<UIToggle>("Pro Mode");
		options.proModeToggle.onChange = options.ToggleProMode;

		Add<JetmaniaPlayerManager>("Player Manager").adManagerPrefab = adManagerPrefab;
	}

	static void BuildMatch () {
		JetballUserInterfaceController ui = Add<JetballUserInterfaceController>("User Interface");
		ui.simpleHUD = Panel("Simple HUD", true);
		ui.proHUD1Player = Panel("Pro HUD 1 Player", true);
		ui.proHUD2Player = Panel("Pro HUD 2 Player", true);
		ui.introHUD = Panel("Intro HUD", true);
		ui.lblConditions = Add<Text>("Conditions");
		ui.lblStartTitle = Add<Text>("Start Title");
		ui.goalPanel = Panel("Goal Panel", false);
		ui.goalBanner = Add<Image>("Goal Banner").gameObject;
		ui.lblGoal = Add<Text>("Goal");
		// Starts as "GOAL!"; the tests see it replaced by "Draw" when time runs out.
		ui.lblGoal.text = "GOAL!";
		ui.gameOverPanel = Panel("Game Over Panel", false);
		ui.gameOverBanner = Add<Image>("Game Over Banner").gameObject;
		ui.lblGameOver = Add<Text>("Game Over");
		ui.pauseMenu = Panel("Pause Menu", false);
		ui.loadingPanel = Panel("Loading Panel", false);

		Scoreboard scoreboard = Add<Scoreboard>("Scoreboard");
		scoreboard.lblWeather = Add<Text>("Weather");
		scoreboard.lblGravity = Add<Text>("Gravity");
		scoreboard.lblSpeed = Add<Text>("Speed");
		scoreboard.lblPlayer1 = Add<Text>("Player 1");
		scoreboard.lblPlayer2 = Add<Text>("Player 2");
		scoreboard.lblPlayer1Score = Add<Text>("Player 1 Score");
		scoreboard.lblPlayer2Score = Add<Text>("Player 2 Score");
		scoreboard.lblTimeLeft = Add<Text>("Time Left");

		WeatherManager weather = Add<WeatherManager>("Weather Manager");
		weather.rain = Panel("Rain", false);
		weather.snow = Panel("Snow", false);

		ColorManagerScript colorManager = Add<ColorManagerScript>("Color Manager");
		// Sized 26 so that entries 24 and 25 exist; all others keep their default colour.
		colorManager.cpuOutiftColours = new Color[26];
		colorManager.cpuOutiftColours[24] = new Color(1, 0, 0);
		colorManager.cpuOutiftColours[25] = new Color(0, 0, 1);

		goal = Add<JetballGoalMoveScript>("Goal");
		goal.shouldMove = true;

		rules = Add<JetballRulesManager>("Rules Manager");
		rules.gameObject.AddComponent<AudioSource>();
		rules.matchTime = 90;
		// Its ScoreManager marks each copy to survive loads, so scores carry across reloads of
		// this level.
		rules.scoreManagerPrefab = Prefab("Score Manager");
		rules.scoreManagerPrefab.AddComponent<ScoreManager>();
		rules.fireworkPrefab = Prefab("Firework");
		rules.colorManager = colorManager;
		rules.interfaceController = ui;
		rules.scoreBoard = scoreboard;
		rules.weatherManager = weather;
		// Five players per side; the team size option decides how many remain active.
		rules.player1Players = Players(1);
		rules.player2Players = Players(2);
		rules.btnReplay = Panel("Replay", false);
		rules.btnReplay2 = Panel("Replay 2", false);
		rules.player2SimpleModeButton = Panel("Player 2 Simple Mode Button", true);
		rules.outOfBoundsPanel = Panel("Out Of Bounds Panel", false);
		rules.lblRedScore = Add<Text>("Red Score");
		rules.lblBlueScore = Add<Text>("Blue Score");
		// The scoreboard's own object, so the scoreboard option shows or hides the whole board.
		rules.scoreboardGameObject = scoreboard.gameObject;
	}

	/// <summary>
	/// Named "Player 1.1" to "Player 1.5" and so on, each with the JetpackMainCharacter2D that
	/// Program reads.
	/// </summary>
	static GameObject[] Players (int side) {
		return Enumerable.Range(1, 5).Select(i => Add<JetpackMainCharacter2D>("Player " + side + "." + i).gameObject).ToArray();
	}

	/// <summary>
	/// Does what one typed command stands for, then plays its frames; returns what was wrong with a command
	/// that can't be done, else null.
	/// </summary>
	public static string Run (string line) {
		// Empty entries are dropped, so extra spaces are harmless; an empty line gives no words, a
		// null command and the default branch.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.FirstOrDefault();
		// An argument counts only with exactly two words, so "goal 1 x" has none, side 0, and is
		// rejected.
		string argument = words.Length == 2 ? words[1] : null;
		int side = argument == "1" ? 1 : argument == "2" ? 2 : 0;
		// Read before the command runs, so a command that loads a level is judged by the scene it
		// was typed in.
		bool onTitle = Application.loadedLevelName == Title;
		bool inMatch = Application.loadedLevelName == Match;
		int frames = 1;
		// The when guards make a known command in the wrong scene, or with a bad argument, fall
		// through to the error.
		switch (command)
		{
			case "gravity" when onTitle: options.ChangeGravity(options.lblGravity); break;
			case "speed" when onTitle: options.ChangeGameSpeed(options.lblGameSpeed); break;
			case "weather" when onTitle: options.ChangeWeather(options.lblWeather); break;
			case "team" when onTitle: options.ChangeTeamSize(options.lblTeamSize); break;
			case "scoreboard" when onTitle: options.ChangeScoreboard(); break;
			case "music" when onTitle: options.musicToggle.value = !options.musicToggle.value; break;
			case "pro" when onTitle: options.proModeToggle.value = !options.proModeToggle.value; break;
			case "type" when onTitle && (argument == "Soccer" || argument == "Fighting"):
				options.currentGameType = Enum.Parse<JetballGameOptionsManager.GameType>(argument);
				break;
			case "play1" when onTitle: options.Start1Player(); break;
			case "play2" when onTitle: options.Start2Player(); break;
			case "goal" when inMatch && side > 0: rules.PlayerScored(null, side); break;
			case "death" when inMatch && side > 0: rules.PlayerDeath(side, null); break;
			case "out" when inMatch: rules.OutOfBounds(); break;
			case "pause" when inMatch: rules.interfaceController.LoadPauseMenu(); break;
			case "resume" when inMatch: rules.interfaceController.UnpauseMenu(); break;
			case "next" when inMatch: rules.Reset(); break;
			case "rematch" when inMatch: rules.Rematch(); break;
			case "title" when inMatch: rules.LoadTitleMenu(); break;
			case "replay" when inMatch: rules.ViewReplay(); break;
			// Rejects a missing or unparsable argument, negatives and NaN, since NaN >= 0 is
			// false.
			case "wait" when float.TryParse(argument, out float seconds) && seconds >= 0:
				// Example: "wait 8.5" is 510 frames; "wait 0" and "wait 0.001" round to 0 and
				// become 1 frame. Frames are unscaled; game time moves by timeScale per frame.
				frames = Math.Max(1, (int)Math.Round(seconds * FramesPerSecond));
				break;
			default:
				return "can't do \"" + line.Trim() + "\" in " + Application.loadedLevelName + ": unknown command, wrong argument or wrong scene";
		}
		// A load that the command requested is applied in the first of these frames, and Play adds
		// the frame that starts the new scene.
		Play(frames);
		return null;
	}
}
