/*
 * Tests each feature by typing commands through Scenes.Run and checking labels, saved PlayerPrefs,
 * panels, time, physics and add-on counters. Every test starts from an empty game at the title
 * scene, so saved options start from their defaults. Cycle steps an option through its values and
 * records each label with its saved number. Rules and UI are read through Scenes on every use
 * because a round reload builds a new rules manager.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jetball's features, played through the example's scenes and commands from an empty game. The stand-in's
/// state is static, so the tests stay in this one class, which xunit runs in sequence.
/// </summary>
public class JetballTests {

	/// <summary>
	/// xunit creates a new instance for each test, so this reset and title start run before every
	/// test.
	/// </summary>
	public JetballTests () {
		Engine.Reset();
		Scenes.Start();
	}

	/// <summary>
	/// Each command must be accepted; on failure the assertion shows Run's reason.
	/// </summary>
	static void Run (params string[] commands) {
		foreach (string command in commands)
			Assert.Null(Scenes.Run(command));
	}

	static JetballRulesManager Rules { get { return Scenes.rules; } }
	static JetballUserInterfaceController UI { get { return Scenes.rules.interfaceController; } }

	[Fact]
	public void TitleStartWritesDefaultsThenShowsSavedValuesAndKeepsOneMusicManager () {
		JetballGameOptionsManager options = Scenes.options;
		// Defaults are written at the first title start: weather Random is saved as 3.
		Assert.Equal("Normal Normal Random 2 OFF", string.Join(" ", options.lblGravity.text, options.lblGameSpeed.text, options.lblWeather.text, options.lblTeamSize.text, options.lblScoreboard.text));
		Assert.Equal(3, PlayerPrefs.GetInt("Weather"));
		Assert.True(options.musicOn && options.isProMode);

		// The second title scene reads the saved options, yet only one Music Manager is found by
		// tag.
		Run("gravity", "music", "pro", "play1", "title");
		Assert.Equal("High", Scenes.options.lblGravity.text);
		Assert.False(Scenes.options.musicOn || Scenes.options.isProMode);
		Assert.Single(GameObject.FindGameObjectsWithTag("Music Manager"));
	}

	static string Cycle (string command, string key, Func<JetballGameOptionsManager, UILabel> label) {
		string first = label(Scenes.options).text, steps = "";
		do
		{
			Run(command);
			steps += " " + label(Scenes.options).text + ":" + PlayerPrefs.GetInt(key);
		} while (label(Scenes.options).text != first && steps.Length < 100);
		return steps.Trim();
	}

	[Fact]
	public void OptionsCycleAndSaveTheEnumValues () {
		// The saved number is the enum value, not the position in the cycle: gravity runs High,
		// Random, Low, Normal but saves 2, 3, 1, 0.
		Assert.Equal("High:2 Random:3 Low:1 Normal:0", Cycle("gravity", "Gravity", o => o.lblGravity));
		Assert.Equal("Fast:1 Turbo:2 Random:4 Slow:3 Normal:0", Cycle("speed", "Game Speed", o => o.lblGameSpeed));
		Assert.Equal("Dry:0 Raining:1 Snowing:2 Random:3", Cycle("weather", "Weather", o => o.lblWeather));
		Assert.Equal("3:3 4:4 5:5 1:1 2:2", Cycle("team", "Team Size", o => o.lblTeamSize));
	}

	[Fact]
	public void MusicIsSavedInvertedAndPausesTheTrackProModeChoosesTheHud () {
		MusicManager music = GameObject.FindGameObjectWithTag("Music Manager").GetComponent<MusicManager>();
		Assert.True(music.mainMusic.isPlaying);
		Run("music");
		// Saved inverted: switching music off stores 1 under "Music Off".
		Assert.Equal(1, PlayerPrefs.GetInt("Music Off"));
		Assert.False(music.mainMusic.isPlaying);

		// Pro mode toggled off before a two-player start leaves only the simple HUD.
		Run("pro", "play2");
		Assert.Equal(1, PlayerPrefs.GetInt("Pro Mode On"));
		Assert.True(UI.simpleHUD.activeSelf);
		Assert.False(UI.proHUD1Player.activeSelf || UI.proHUD2Player.activeSelf);
	}

	[Fact]
	public void PlayingLoadsTheMatchForSoccerAndTheFightingLevelForFighting () {
		JetballGameOptionsManager options = Scenes.options;
		Run("play2");
		Assert.Equal(Scenes.Match, Application.loadedLevelName);
		Assert.Equal(2, options.numberOfPlayers);
		Assert.True(options.loadingScreen.activeSelf);
		// Fifty draws are expected to give both sides and only sides 1 and 2.
		Assert.Equal(new[] { 1, 2 }, Enumerable.Range(0, 50).Select(i => { options.ChooseRandomBallPossesion(); return options.ballSpawnSide; }).Distinct().OrderBy(side => side));

		// The fighting level has no builder, so only the level name changes.
		Run("title", "type Fighting", "play1");
		Assert.Equal("Tiny Fighters Main", Application.loadedLevelName);
		Assert.Equal(1, Scenes.options.numberOfPlayers);
	}

	[Fact]
	public void MatchStartAppliesTheOptions () {
		// One gravity step gives High, one speed step Fast, and two weather steps from Random give
		// Raining; High gravity puts -9.81 at -13.81.
		Run("gravity", "speed", "weather", "weather", "play1");
		Assert.Equal(1.75f, Time.timeScale);
		Assert.Equal(-13.81f, Physics.gravity.y);
		Assert.True(Rules.weatherManager.rain.activeSelf);
		Assert.False(Rules.weatherManager.snow.activeSelf);
		Assert.Equal("Raining - High Gravity - High Speed", UI.lblConditions.text);
		Assert.True(UI.proHUD1Player.activeSelf);
		Assert.All(Rules.player2Players, p => Assert.True(p.GetComponent<JetpackMainCharacter2D>().isCPU));
		Assert.All(Rules.player1Players, p => Assert.False(p.GetComponent<JetpackMainCharacter2D>().isCPU));
		Assert.Equal("Team 01 Team 02", Rules.scoreBoard.lblPlayer1.text + " " + Rules.scoreBoard.lblPlayer2.text);
		Assert.Equal("YOUR_UNITY_ADS_GAME_ID", Advertisement.gameId);
		Assert.True(Everyplay.isRecording && Rules.btnReplay.activeSelf);
	}

	[Fact]
	public void StartTitleFollowsTheScore () {
		Run("play1");
		// Sets the carried scores directly, then starts the next round so the start title is
		// worked out from them.
		string TitleAfter (int first, int second) {
			Rules.scoreManager.player1Score = first;
			Rules.scoreManager.player2Score = second;
			Run("next");
			return UI.lblStartTitle.text;
		}
		Assert.Equal("First to 3 wins!", TitleAfter(0, 0));
		Assert.Equal("Both teams are even!", TitleAfter(2, 2));
		Assert.Equal("CPU is thrashing Player 1!", TitleAfter(0, 3));
		Assert.Equal("Player 1 is thrashing CPU!", TitleAfter(3, 0));
		Assert.Equal("Player 1 is in the lead!", TitleAfter(2, 1));
		Assert.Equal("CPU is in the lead!", TitleAfter(1, 2));
	}

	[Fact]
	public void GoalsScoreInTheScorersColourAndTheThirdEndsTheGame () {
		Color[] colours = Rules.colorManager.cpuOutiftColours;
		// Only the first goal counts, "0 1", since a goal is already showing; the banner takes
		// entry 25, side 2's colour.
		Run("play2", "goal 2", "goal 1");
		Assert.Equal("0 1", Rules.lblRedScore.text + " " + Rules.lblBlueScore.text);
		Assert.True(UI.goalPanel.activeSelf);
		Assert.Equal(colours[25], UI.goalBanner.GetComponent<Image>().color);

		// Three side 1 goals with a round between each reach 3, which ends the game with entry 24,
		// the win track and one ad.
		Run("next", "goal 1", "next", "goal 1", "next", "goal 1");
		Assert.Equal(JetballRulesManager.GameState.GameOver, Rules.currentState);
		Assert.True(UI.gameOverPanel.activeSelf);
		Assert.False(UI.goalPanel.activeSelf);
		Assert.Equal("Team 01 wins!!!", UI.lblGameOver.text);
		Assert.Equal(colours[24], UI.gameOverBanner.GetComponent<Image>().color);
		MusicManager music = GameObject.FindGameObjectWithTag("Music Manager").GetComponent<MusicManager>();
		Assert.True(music.winMusic.isPlaying && !music.mainMusic.isPlaying);
		Assert.Equal(1, Advertisement.shownCount);

		Run("wait 30");
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Firework").Length);
	}

	[Fact]
	public void TheFourthDeathOfASideScoresForTheOther () {
		// Three deaths of side 1 leave play going; the fourth scores for side 2.
		Run("play2", "death 1", "death 1", "death 1");
		Assert.Equal(JetballRulesManager.GameState.Playing, Rules.currentState);
		Run("death 1");
		Assert.Equal("0 1", Rules.lblRedScore.text + " " + Rules.lblBlueScore.text);
	}

	[Fact]
	public void TheClockCountsScaledTimeAndDrawsUnlessTheMatchIsUntimed () {
		Run("play2", "wait 8.5");
		Assert.Equal("00:80", Rules.scoreBoard.lblTimeLeft.text);
		Run("wait 64");
		Assert.Equal(JetballRulesManager.GameState.Draw, Rules.currentState);
		Assert.Equal("Draw", UI.lblGoal.text);
		Assert.True(UI.goalPanel.activeSelf);

		Run("next");
		// Set on the new round's rules after next, so 80 seconds stay short of the end.
		Rules.matchTime = 99999;
		Run("wait 80");
		Assert.Equal(JetballRulesManager.GameState.Playing, Rules.currentState);
	}

	[Fact]
	public void OutOfBoundsShowsThePanelThenReloadsTheRound () {
		// The first round's goal survives the reload of the out of bounds round, shown by red
		// reading "1" on the new rules.
		Run("play2", "goal 1", "next", "out");
		JetballRulesManager round = Rules;
		Assert.True(round.outOfBoundsPanel.activeSelf);
		Run("wait 2");
		Assert.NotSame(round, Rules);
		Assert.False(Rules.outOfBoundsPanel.activeSelf);
		Assert.Equal("1", Rules.lblRedScore.text);
	}

	[Fact]
	public void RematchAndTitleResetTheScoresAndTitleGoesBack () {
		Run("play2", "goal 1", "rematch");
		Assert.Equal("0", Rules.lblRedScore.text);
		Run("goal 2", "title");
		Assert.Equal(Scenes.Title, Application.loadedLevelName);
		Assert.Equal(0, GameObject.FindGameObjectWithTag("Score Manager").GetComponent<ScoreManager>().player2Score);
		Assert.Single(GameObject.FindGameObjectsWithTag("Game Options Manager"));
	}

	[Fact]
	public void PauseFreezesTimeAndHidesTheHudResumeGivesThemBack () {
		Run("play1", "pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(UI.pauseMenu.activeSelf);
		Assert.False(UI.simpleHUD.activeSelf || UI.proHUD1Player.activeSelf || UI.proHUD2Player.activeSelf);
		float height = Scenes.goal.transform.position.y;
		// With timeScale at 0 the frames skip FixedUpdate and game time stands still, so the goal
		// can't move.
		Run("wait 5");
		Assert.Equal(height, Scenes.goal.transform.position.y);

		Run("resume");
		Assert.Equal(1.25f, Time.timeScale);
		Assert.False(UI.pauseMenu.activeSelf);
		Assert.True(UI.proHUD1Player.activeSelf);
	}

	[Fact]
	public void ReplayPlaysTheRecordingStoppedAfterAGoal () {
		Run("play2", "goal 1");
		Assert.True(Everyplay.isRecording);
		Run("wait 4", "replay");
		Assert.False(Everyplay.isRecording);
		Assert.Equal(1, Everyplay.replaysPlayed);
	}

	[Fact]
	public void TheGoalSwingsBetweenZeroAndThreeWithScaledTime () {
		Run("play2");
		float start = Scenes.goal.transform.position.y;
		Run("wait 1");
		// One second at the normal timeScale of 1.25 moves the goal up 1.25.
		Assert.Equal(start + 1.25f, Scenes.goal.transform.position.y, 2);
		Run("wait 2");
		// After 3.75 scaled seconds it has turned back at 3: start plus 3.75 reflects to 6 minus
		// that, which is 2.25 minus start.
		Assert.Equal(2.25f - start, Scenes.goal.transform.position.y, 2);
	}

	[Fact]
	public void OneAdManagerIsKeptAndUsesTheAndroidGameId () {
		// The title scene's ad manager initialises ads with the Android ID; after a match and
		// back, one ad manager is found.
		Assert.Equal("YOUR_UNITY_ADS_ANDROID_GAME_ID", Advertisement.gameId);
		Run("play1", "title");
		Assert.Single(GameObject.FindGameObjectsWithTag("Ad Manager"));
	}

	[Fact]
	public void TeamSizeAndScoreboardOptionReachTheMatch () {
		// One team step gives size 3, so 3 of each side's 5 players stay active; one scoreboard
		// step turns it ON.
		Run("team", "scoreboard", "play2");
		Assert.Equal(3, Rules.player1Players.Count(p => p.activeSelf));
		Assert.Equal(3, Rules.player2Players.Count(p => p.activeSelf));
		Assert.True(Rules.scoreboardGameObject.activeSelf);

		Run("title");
		Assert.Equal("ON", Scenes.options.lblScoreboard.text);
		// The saved ON carried back to the title, so one more step turns it off and the next match
		// hides the board.
		Run("scoreboard", "play1");
		Assert.False(Rules.scoreboardGameObject.activeSelf);
	}
}
