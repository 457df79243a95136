/*
 * Holds the menu's match settings: it loads them from PlayerPrefs at start, saves each change
 * back, and stays alive across scene loads so that JetballRulesManager can read them in its own
 * Start. Start writes defaults once, restores the saved values, finds or creates the music object,
 * then syncs the toggles and labels. Each Change handler is driven by label text. It reads the
 * button's current label, moves it one step through a fixed cycle, updates the matching field and
 * saves it, so the label strings and the Update*Labels texts must stay identical. Start1Player and
 * Start2Player set the player count before BeginGame loads the match scene.
 */
using UnityEngine;
using System;

public class JetballGameOptionsManager : MonoBehaviour {

	public enum GameType
	{
		Soccer,
		Fighting, 
		Football, 
		Jetmania
	}

	/// <summary>
	/// JetballRulesManager.Start copies this value, and a value of 1 turns every second-team
	/// character into a CPU.
	/// </summary>
	public int numberOfPlayers;
	/// <summary>
	/// ChooseRandomBallPossesion sets this to 1 or 2, and the match reads it as
	/// currentPlayerPossesion.
	/// </summary>
	public int ballSpawnSide;
	public bool isProMode;
	/// <summary>
	/// JetballRulesManager reads this in Rematch and LoadTitleMenu to decide whether the main music
	/// restarts.
	/// </summary>
	public bool musicOn;
	public GameObject musicManagerPrefab;
	public GameObject musicManager;
	public UIToggle musicToggle;
	public UIToggle proModeToggle;
	public GameObject loadingScreen;
	public GameObject adManager;
	public JetmaniaAdManager adManagerScript;
	public GameObject adManagerPrefab;
	public GameType currentGameType;

	public bool isScoreboardOn;

	/// <summary>
	/// ChangeTeamSize keeps this between 1 and 5, and the match activates this many characters on
	/// each side.
	/// </summary>
	public int teamSize;

	public JetballRulesManager.Gravity currentGravity;
	public JetballRulesManager.GameSpeed currentGameSpeed;
	public JetballRulesManager.Weather currentWeather;

	public UILabel lblGravity;
	public UILabel lblGameSpeed;
	public UILabel lblWeather;
	public UILabel lblTeamSize;
	public UILabel lblScoreboard;

	// Use this for initialization
	void Start () {

		// Defaults are written whenever the stored marker is not 6. An unset key reads 0, so a
		// fresh store gets Normal gravity, Normal speed, random weather and two per team.
		if (PlayerPrefs.GetInt("First Load") != 6)
		{
			PlayerPrefs.SetInt("Gravity", (int) JetballRulesManager.Gravity.Normal);
			PlayerPrefs.SetInt("Game Speed", (int) JetballRulesManager.GameSpeed.Normal);
			PlayerPrefs.SetInt("Weather", (int) JetballRulesManager.Weather.Ran);
			PlayerPrefs.SetInt("Team Size", 2);
			PlayerPrefs.SetInt("First Load", 6);
		}
		// Stored ints are cast straight to the enums, so saved values depend on the member order
		// in JetballRulesManager's enums; reordering those members changes what existing saves
		// mean.
		currentGravity = (JetballRulesManager.Gravity)PlayerPrefs.GetInt("Gravity");
		currentGameSpeed = (JetballRulesManager.GameSpeed)PlayerPrefs.GetInt("Game Speed");
		currentWeather = (JetballRulesManager.Weather)PlayerPrefs.GetInt("Weather");
		teamSize = PlayerPrefs.GetInt("Team Size");
		// ScoreboardOn has no default here, and an unset key reads 0, so the scoreboard starts
		// off.
		if (PlayerPrefs.GetInt("ScoreboardOn") == 1)
		{
			isScoreboardOn = true;
			lblScoreboard.text = "ON";
		}
		else
		{
			isScoreboardOn = false;
			lblScoreboard.text = "OFF";
		}

		// This object is kept across LoadLevel so the match scene can find it and copy its
		// settings.
		DontDestroyOnLoad(this.gameObject);
		// An existing music object from an earlier visit is reused; otherwise one is created and
		// kept alive. ToggleMusic below needs musicManager to be set first.
		musicManager = GameObject.FindGameObjectWithTag("Music Manager");
		if (musicManager == null)
		{
			musicManager = (GameObject)Instantiate(musicManagerPrefab);
			DontDestroyOnLoad(musicManager);
		}

		// Music Off stores 0 for on, so an unset key leaves the music on.
		if (PlayerPrefs.GetInt("Music Off") == 0)
		{
			ToggleMusic(true);
			musicToggle.value = true;
		}
		else
		{
			ToggleMusic(false);
			musicToggle.value = false;
		}

		// Pro Mode On also stores 0 for on and 1 for off, matching ToggleProMode. Only the
		// toggle's value is set here; isProMode is assigned in ToggleProMode.
		if (PlayerPrefs.GetInt("Pro Mode On") == 0)
		{
			proModeToggle.value = true;
		}
		else
		{
			proModeToggle.value = false;
		}

		UpdateGravityLabels();
		UpdateSizeLabels();
		UpdateSpeedLabels();
		UpdateWeatherLabels();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Start1Player()
	{
		numberOfPlayers = 1;
		BeginGame();
	}

	public void Start2Player()
	{
		numberOfPlayers = 2;
		BeginGame();
	}

	/// <summary>
	/// The loading screen is shown first. Only Soccer and Fighting load a scene, and Soccer also
	/// picks which side gets the ball.
	/// </summary>
	public void BeginGame()
	{
		loadingScreen.SetActive(true);
		if (currentGameType == GameType.Soccer)
		{
			ChooseRandomBallPossesion();
			Application.LoadLevel("Jetball Main Soccer");
		}
		else if (currentGameType == GameType.Fighting)
		{
			Application.LoadLevel("Tiny Fighters Main");
		}
	}

	public void ChooseRandomBallPossesion()
	{
		// The integer Range excludes its upper bound, so the result is 1 or 2.
		// JetballRulesManager.GameDraw calls this again so the next load gets a fresh side.
		ballSpawnSide = UnityEngine.Random.Range(1,3);
	}

	/// <summary>
	/// The flag is saved inverted (0 on, 1 off). The track is paused rather than stopped, so
	/// turning music back on resumes it.
	/// </summary>
	public void ToggleMusic(bool state)
	{
		musicOn = state;
		if(musicOn)
		{
			PlayerPrefs.SetInt("Music Off", 0);
			musicManager.GetComponent<MusicManager>().mainMusic.Play();
		}
		else
		{
			PlayerPrefs.SetInt("Music Off", 1);
			musicManager.GetComponent<MusicManager>().mainMusic.Pause();
		}
	}

	public void ToggleProMode(bool state)
	{
		isProMode = state;
		if(isProMode)
		{
			PlayerPrefs.SetInt("Pro Mode On", 0);
		}
		else
		{
			PlayerPrefs.SetInt("Pro Mode On", 1);
		}
	}

	/// <summary>
	/// The cycle runs Random, Low, Normal, High, then back to Random. Text that matches none of
	/// these leaves currentGravity unchanged and saves it again.
	/// </summary>
	public void ChangeGravity(UILabel sender)
	{
		if (sender.text.Equals("Random"))
		{
			sender.text = "Low";
			currentGravity = JetballRulesManager.Gravity.Low;
		}
		else if (sender.text.Equals("Low"))
		{
			sender.text = "Normal";
			currentGravity = JetballRulesManager.Gravity.Normal;
		}
		else if (sender.text.Equals("Normal"))
		{
			sender.text = "High";
			currentGravity = JetballRulesManager.Gravity.High;
		}
		else if (sender.text.Equals("High"))
		{
			sender.text = "Random";
			currentGravity = JetballRulesManager.Gravity.Ran;
		}

		// The enum's integer is saved, so High is stored as 2.
		PlayerPrefs.SetInt("Gravity", (int) currentGravity);

	}

	/// <summary>
	/// These texts must equal the ones ChangeGravity compares against, or the next click will not
	/// advance.
	/// </summary>
	public void UpdateGravityLabels()
	{
		if (currentGravity == JetballRulesManager.Gravity.Ran)
		{
			lblGravity.text = "Random";
		}
		else if (currentGravity == JetballRulesManager.Gravity.Low)
		{
			lblGravity.text = "Low";
		}
		else if (currentGravity == JetballRulesManager.Gravity.Normal)
		{
			lblGravity.text = "Normal";
		}
		else if (currentGravity == JetballRulesManager.Gravity.High)
		{
			lblGravity.text = "High";
		}


	}

	/// <summary>
	/// The cycle runs Random, Slow, Normal, Fast, Turbo, then back to Random. The stored int
	/// follows enum order, so Slow saves as 3.
	/// </summary>
	public void ChangeGameSpeed(UILabel sender)
	{
		if (sender.text.Equals("Random"))
		{
			sender.text = "Slow";
			currentGameSpeed = JetballRulesManager.GameSpeed.Slow;
		}
		else if (sender.text.Equals("Slow"))
		{
			sender.text = "Normal";
			currentGameSpeed = JetballRulesManager.GameSpeed.Normal;
		}
		else if (sender.text.Equals("Normal"))
		{
			sender.text = "Fast";
			currentGameSpeed = JetballRulesManager.GameSpeed.Fast;
		}
		else if (sender.text.Equals("Fast"))
		{
			sender.text = "Turbo";
			currentGameSpeed = JetballRulesManager.GameSpeed.Turbo;
		}
		else if (sender.text.Equals("Turbo"))
		{
			sender.text = "Random";
			currentGameSpeed = JetballRulesManager.GameSpeed.Ran;
		}
		
		PlayerPrefs.SetInt("Game Speed", (int) currentGameSpeed);
		
	}

	public void UpdateSpeedLabels()
	{
		if (currentGameSpeed == JetballRulesManager.GameSpeed.Ran)
		{
			lblGameSpeed.text = "Random";
		}
		else if (currentGameSpeed == JetballRulesManager.GameSpeed.Slow)
		{
			lblGameSpeed.text = "Slow";
		}
		else if (currentGameSpeed == JetballRulesManager.GameSpeed.Normal)
		{
			lblGameSpeed.text = "Normal";
		}
		else if (currentGameSpeed == JetballRulesManager.GameSpeed.Fast)
		{
			lblGameSpeed.text = "Fast";
		}
		else if (currentGameSpeed == JetballRulesManager.GameSpeed.Turbo)
		{
			lblGameSpeed.text = "Turbo";
		}
	}

	/// <summary>
	/// The labels say Raining and Snowing while the enum members are Rain and Snow;
	/// UpdateWeatherLabels writes the same words.
	/// </summary>
	public void ChangeWeather(UILabel sender)
	{
		if (sender.text.Equals("Random"))
		{
			sender.text = "Dry";
			currentWeather = JetballRulesManager.Weather.Dry;
		}
		else if (sender.text.Equals("Dry"))
		{
			sender.text = "Raining";
			currentWeather = JetballRulesManager.Weather.Rain;
		}
		else if (sender.text.Equals("Raining"))
		{
			sender.text = "Snowing";
			currentWeather = JetballRulesManager.Weather.Snow;
		}
		else if (sender.text.Equals("Snowing"))
		{
			sender.text = "Random";
			currentWeather = JetballRulesManager.Weather.Ran;
		}

		PlayerPrefs.SetInt("Weather", (int) currentWeather);
	}

	public void UpdateWeatherLabels()
	{
		if (currentWeather == JetballRulesManager.Weather.Ran)
		{
			lblWeather.text = "Random";
		}
		else if (currentWeather == JetballRulesManager.Weather.Dry)
		{
			lblWeather.text = "Dry";
		}
		else if (currentWeather == JetballRulesManager.Weather.Rain)
		{
			lblWeather.text = "Raining";
		}
		else if (currentWeather == JetballRulesManager.Weather.Snow)
		{
			lblWeather.text = "Snowing";
		}

	}

	/// <summary>
	/// The size cycles from 1 to 5 and wraps to 1, so a label reading 5 becomes 1 and saves
	/// teamSize 1.
	/// </summary>
	public void ChangeTeamSize(UILabel sender)
	{
		if (sender.text.Equals("1"))
		{
			sender.text = "2";
			teamSize = 2;
		}
		else if (sender.text.Equals("2"))
		{
			sender.text = "3";
			teamSize = 3;
		}
		else if (sender.text.Equals("3"))
		{
			sender.text = "4";
			teamSize = 4;
		}
		else if (sender.text.Equals("4"))
		{
			sender.text = "5";
			teamSize = 5;
		}
		else if (sender.text.Equals("5"))
		{
			sender.text = "1";
			teamSize = 1;
		}

		PlayerPrefs.SetInt("Team Size", teamSize);
	}

	/// <summary>
	/// A teamSize outside 1 to 5 leaves the label unchanged.
	/// </summary>
	public void UpdateSizeLabels()
	{
		if (teamSize == 1)
		{
			lblTeamSize.text = "1";
		}
		else if (teamSize == 2)
		{
			lblTeamSize.text = "2";
		}
		else if (teamSize == 3)
		{
			lblTeamSize.text = "3";
		}
		else if (teamSize == 4)
		{
			lblTeamSize.text = "4";
		}
		else if (teamSize == 5)
		{
			lblTeamSize.text = "5";
		}
		
	}

	/// <summary>
	/// The label text is the toggle state: any text other than ON switches it to ON and saves 1.
	/// </summary>
	public void ChangeScoreboard()
	{
		if (lblScoreboard.text.Equals("ON"))
		{
			isScoreboardOn = false;
			lblScoreboard.text = "OFF";
			PlayerPrefs.SetInt("ScoreboardOn", 0);
		}
		else 
		{
			isScoreboardOn = true;
			lblScoreboard.text = "ON";
			PlayerPrefs.SetInt("ScoreboardOn", 1);
		}

	}

}
