// Starts Jetball in the title scene and reads one command a line from standard input; after each it
// prints the state that the scripts computed.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Builds the title level and plays until its scripts have started, so the first state printed
// already shows the saved option labels.
Scenes.Start();
Console.WriteLine(State());
for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
{
	Console.WriteLine("> " + line);
	// Run returns null when the command was done, so the new state is printed only then; a
	// rejected command prints just its reason.
	Console.WriteLine(Scenes.Run(line) ?? State());
}

// The title reports option labels and flags and the match reports score, panels, sides and add-on
// counters; any other level, such as the fighting level, gives only its name.
static string State () {
	string state = "level: " + Application.loadedLevelName;
	if (Application.loadedLevelName == Scenes.Title)
	{
		JetballGameOptionsManager options = Scenes.options;
		return state + "\ngravity " + options.lblGravity.text + " | speed " + options.lblGameSpeed.text + " | weather " + options.lblWeather.text
			+ " | team size " + options.lblTeamSize.text + " | scoreboard " + options.lblScoreboard.text
			+ "\nmusic on " + options.musicOn + " | pro mode on " + options.isProMode
			+ " | players " + options.numberOfPlayers + " | possession side " + options.ballSpawnSide;
	}
	if (Application.loadedLevelName != Scenes.Match)
		return state;
	JetballRulesManager rules = Scenes.rules;
	JetballUserInterfaceController ui = rules.interfaceController;
	// Checked in this order, so if several HUDs are active only the first is named; "none" when
	// all are hidden, as while paused.
	string hud = ui.simpleHUD.activeSelf ? "simple" : ui.proHUD1Player.activeSelf ? "pro 1 player" : ui.proHUD2Player.activeSelf ? "pro 2 player" : "none";
	return state + "\nconditions: " + ui.lblConditions.text + " | start title: " + ui.lblStartTitle.text
		+ "\nscore " + rules.lblRedScore.text + " - " + rules.lblBlueScore.text + " | state " + rules.currentState
		+ " | time scale " + Time.timeScale + " | gravity " + Physics.gravity.y + " | time left " + rules.scoreBoard.lblTimeLeft.text
		+ "\ngoal panel " + Shown(ui.goalPanel) + " " + ui.lblGoal.text + " " + ui.goalBanner.GetComponent<Image>().color
		+ " | game over panel " + Shown(ui.gameOverPanel) + " " + ui.lblGameOver.text
		+ " | out of bounds panel " + Shown(rules.outOfBoundsPanel) + " | pause panel " + Shown(ui.pauseMenu)
		+ "\nHUD " + hud + " | side 1: " + Side(rules.player1Players) + " | side 2: " + Side(rules.player2Players)
		+ " | scoreboard " + Shown(rules.scoreboardGameObject) + " | goal height " + Scenes.goal.transform.position.y
		+ "\nads: game ID " + Advertisement.gameId + ", shown " + Advertisement.shownCount
		+ " | recording " + Everyplay.isRecording + ", a recording to play " + Everyplay.hasRecording + ", replays played " + Everyplay.replaysPlayed;
}

static string Shown (GameObject panel) {
	return panel.activeSelf ? "shown" : "hidden";
}

static string Side (GameObject[] players) {
	// The CPU count covers every player of the side, hidden ones included, while the first count
	// is only the active ones; each player needs a JetpackMainCharacter2D or this lookup fails.
	int cpu = players.Count(p => p.GetComponent<JetpackMainCharacter2D>().isCPU);
	return players.Count(p => p.activeSelf) + " active, " + cpu + " CPU";
}
