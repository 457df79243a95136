/*
 * Runs one soccer match scene. Start copies settings from the persistent options object, sets up
 * the HUD, finds or creates the ScoreManager, makes the second team CPU for one player, applies
 * speed, gravity, weather and team size, then writes the intro and scoreboard texts. During play,
 * FixedUpdate counts down matchTime and calls GameDraw at zero. PlayerScored and PlayerDeath move
 * currentState from Playing to Scored or GameOver. Reset, Rematch and LoadTitleMenu reload scenes;
 * only Rematch and LoadTitleMenu zero the scores first.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class JetballRulesManager : MonoBehaviour {

	public GameObject ballPrefab;

	public enum GameType
	{
		Soccer,
		Football,
		Fighting
	}

	public enum GameState
	{
		Intro,
		Playing,
		Scored,
		Draw,
		GameOver
	}
	
	/// <summary>
	/// Member order fixes the ints saved in PlayerPrefs and the range SetupGravity picks from, so
	/// Ran must stay last.
	/// </summary>
	public enum Gravity
	{
		Normal,
		Low,
		High,
		Ran
	}


	/// <summary>
	/// Ran is last, so the range in SetupWeather covers Dry, Rain and Snow.
	/// </summary>
	public enum Weather
	{
		Dry,
		Rain,
		Snow,
		Ran
	}


	/// <summary>
	/// Slow sits after Turbo, so Random.Range up to Ran in SetupGameSpeed picks from all four real
	/// speeds and never Ran.
	/// </summary>
	public enum GameSpeed
	{
		Normal,
		Fast,
		Turbo,
		Slow,
		Ran
	}

	public GameType currentGameType;
	public int numberOfPlayers;
	public GameState currentState;
	public bool proMode;



	public Gravity currentGravity;
	public Weather currentWeather;
	public GameSpeed currentGameSpeed;
	/// <summary>
	/// Holds 1 or 2, copied from the options manager's ballSpawnSide.
	/// </summary>
	public int currentPlayerPossesion;
	
	public int maxBalls;
	public int currentBalls;

	/// <summary>
	/// Counts seconds of level time; the value 99999 switches off the countdown in FixedUpdate.
	/// </summary>
	public int matchTime;
	
	public GameObject[] player1SpawnPoints;
	public GameObject[] player2SpawnPoints;
	public GameObject[] player1Players;
	public GameObject[] player2Players;
	public GameObject player2SimpleModeButton;
	public string player1Name;
	public string player2Name;

	private GameObject[] tempSpawnPoints;
	public GameObject[] ballPrefabs;

	public Scoreboard scoreBoard;
	public WeatherManager weatherManager;
	public ScoreManager scoreManager;
	public GameObject scoreManagerPrefab;
	public GameObject fireworkPrefab;

	public JetballUserInterfaceController interfaceController;

	public string conditionString;
	public TeamManagerScript teamManager;
	public JetballGameOptionsManager gameOptionsManager;

	public GameObject scoreboardGameObject;

	/// <summary>
	/// These counts cover the current scene only; reaching exactly 4 gives the other side a goal.
	/// </summary>
	public int player1Deaths;
	public int player2Deaths;
	public int teamSize;
	public GameObject btnReplay;
	public GameObject btnReplay2;

	public GameObject outOfBoundsPanel;

	public Text lblRedScore;
	public Text lblBlueScore;

	public bool hasUpgraded;
	public ColorManagerScript colorManager;

	// Use this for initialization
	void Start () {

		// Any nonzero Has Upgraded value counts as upgraded, which skips ads here and after a win.
		if (PlayerPrefs.GetInt("Has Upgraded") == 0)
		{
			hasUpgraded = false;
		}
		else
		{
			hasUpgraded = true;
		}

		if(!hasUpgraded)
			Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false); // Add your gameID from Unity Monetization here

		// The replay buttons appear only when recording is supported. Recording starts with the
		// scene and is stopped by the Invoke calls on goals, draws and out of bounds.
		if (Everyplay.IsRecordingSupported())
		{
			btnReplay.SetActive(true);
			btnReplay2.SetActive(true);
			Everyplay.StartRecording();
		}

		Application.targetFrameRate = 60;
		
		// Without the options object, the inspector values of these fields are used unchanged.
		GameObject goManager = GameObject.FindGameObjectWithTag("Game Options Manager");
		if(goManager)
		{
			gameOptionsManager = goManager.GetComponent<JetballGameOptionsManager>();
			numberOfPlayers = gameOptionsManager.numberOfPlayers;
			currentPlayerPossesion = gameOptionsManager.ballSpawnSide;
			proMode = gameOptionsManager.isProMode;
			currentGravity = gameOptionsManager.currentGravity;
			currentGameSpeed = gameOptionsManager.currentGameSpeed;
			currentWeather = gameOptionsManager.currentWeather;
			teamSize = gameOptionsManager.teamSize;
			scoreboardGameObject.SetActive(gameOptionsManager.isScoreboardOn);
		}

		// The controller's fields must be set before SetupHUD, which reads them.
		interfaceController.ProMode = proMode;
		interfaceController.NumberOfPlayers = numberOfPlayers;
		interfaceController.SetupHUD();
		currentState = GameState.Playing;

		// A tagged ScoreManager is reused when one exists, so the scores read below can come from
		// earlier rounds.
		GameObject tempScoreManager = GameObject.FindGameObjectWithTag("Score Manager");
		if(tempScoreManager == null)
		{
			tempScoreManager = (GameObject) Instantiate(scoreManagerPrefab);
		}

		scoreManager = tempScoreManager.GetComponent<ScoreManager>();

		RefreshScoreboard();

		// With one player, every second-team character becomes a CPU; outside pro mode the second
		// team's button is hidden too.
		if (numberOfPlayers == 1)
		{
			player2Name = "CPU";

			if(!proMode)
			{
				player2SimpleModeButton.SetActive(false);
			}

			//Make CPU
			foreach(GameObject p in player2Players)
			{
				p.GetComponent<JetpackMainCharacter2D>().isCPU = true;
			}
		}
		else
		{
			player2Name = "Player 2";
		}

		player1Name = "Player 1";

		// These four write the scoreboard labels that conditionString reads next, so they must run
		// first.
		SetupGameSpeed();
		SetupGravity();
		SetupWeather();
		SetupTeamSize();

		conditionString = scoreBoard.lblWeather.text + " - " + scoreBoard.lblGravity.text + " - " + scoreBoard.lblSpeed.text;
		interfaceController.lblConditions.text = conditionString;

		int firstScore = scoreManager.player1Score;
		int secondScore = scoreManager.player2Score;

		// The intro uses the provisional names, so scores of 0 and 3 in a one-player game give
		// "CPU is thrashing Player 1!". Equal nonzero scores hit the second branch before any lead
		// check.
		if (firstScore == 0 && secondScore == 0)
		{
			interfaceController.lblStartTitle.text = "First to 3 wins!";
		}
		else if (firstScore == secondScore)
		{
			interfaceController.lblStartTitle.text = "Both teams are even!";
		}
		else if (firstScore == 0 && secondScore > 2)
		{
			interfaceController.lblStartTitle.text = player2Name + " is thrashing " + player1Name + "!";
		}
		else if (secondScore == 0 && firstScore > 2)
		{
			interfaceController.lblStartTitle.text = player1Name + " is thrashing " + player2Name + "!";
		}
		else if (firstScore > secondScore)
		{
			interfaceController.lblStartTitle.text = player1Name + " is in the lead!";
		}
		else if (secondScore > firstScore)
		{
			interfaceController.lblStartTitle.text = player2Name + " is in the lead!";
		}

		// The names are then replaced by stored team names, falling back to Team 01 and Team 02;
		// the win message in PlayerScored uses these.
		player1Name = PlayerPrefs.GetString("Team 01 Name");
		if (player1Name == string.Empty)
			player1Name = "Team 01";
		
		player2Name = PlayerPrefs.GetString("Team 02 Name");
		if(player2Name == string.Empty)
			player2Name = "Team 02";

		scoreBoard.lblPlayer1.text = player1Name;
		scoreBoard.lblPlayer2.text = player2Name;

	}

	/// <summary>
	/// Slot i is active when i is less than teamSize, so teamSize 2 activates slots 0 and 1 on both
	/// sides. player2Players must be at least as long as player1Players.
	/// </summary>
	public void SetupTeamSize()
	{
		for (int i = 0; i < player1Players.Length; i++)
		{
			player1Players[i].SetActive(i < teamSize);
			player2Players[i].SetActive(i < teamSize);
		}
	}

	public void SetupWeather()
	{
		if(currentWeather == Weather.Ran)
		{
			// The upper bound is exclusive, giving Dry, Rain or Snow.
			currentWeather = (Weather)UnityEngine.Random.Range(0,(int)Weather.Ran);
			
		}

		if(currentWeather == Weather.Rain)
		{
			weatherManager.SetRaining();
			scoreBoard.lblWeather.text = "Raining";
		}
		else if (currentWeather == Weather.Snow)
		{
			weatherManager.SetSnowing();
			scoreBoard.lblWeather.text = "Snowing";
		}
		else if (currentWeather == Weather.Dry)
		{
			weatherManager.SetDry();
			scoreBoard.lblWeather.text = "Dry";
		}
	}

	public void SetupGameSpeed()
	{

		if(currentGameSpeed == GameSpeed.Ran)
		{
			// The result overwrites currentGameSpeed, so the scoreboard shows the speed actually
			// used.
			currentGameSpeed = (GameSpeed)UnityEngine.Random.Range(0,(int)GameSpeed.Ran);
		}
		
		// The time scale is 1.25 for Normal, 0.75 for Slow, 1.75 for Fast and 2.25 for Turbo.
		// Time.timeSinceLevelLoad is scaled too, so the countdown runs faster at higher speeds.
		if (currentGameSpeed == GameSpeed.Normal)
		{ 
			Time.timeScale = 1.25f;
			scoreBoard.lblSpeed.text = "Normal Speed";
		}
		else if(currentGameSpeed == GameSpeed.Slow)
		{
			Time.timeScale = .75f;
			scoreBoard.lblSpeed.text = "Low Speed";
		}
		else if(currentGameSpeed == GameSpeed.Fast)
		{
			Time.timeScale = 1.75f;
			scoreBoard.lblSpeed.text= "High Speed";
		}
		else if(currentGameSpeed == GameSpeed.Turbo)
		{
			Time.timeScale = 2.25f;
			scoreBoard.lblSpeed.text = "Turbo Speed";
		}
	}

	public void SetupGravity()
	{
		// Range(0, 3) yields Normal, Low or High, and the pick replaces Ran.
		if(currentGravity == Gravity.Ran)
		{
			currentGravity = (Gravity)UnityEngine.Random.Range(0,(int)Gravity.Ran);
		}

		if (currentGravity == Gravity.Normal)
		{
			Physics.gravity = new Vector3(0, -9.81f, 0);
			scoreBoard.lblGravity.text = "Normal Gravity";
		}

		else if(currentGravity == Gravity.Low)
		{
			Physics.gravity = new Vector3(0, -3.81f, 0);
			scoreBoard.lblGravity.text = "Low Gravity";
		}
		else if(currentGravity == Gravity.High)
		{
			Physics.gravity = new Vector3(0, -13.81f, 0);
			scoreBoard.lblGravity.text = "High Gravity";
		}


	}

	void FixedUpdate()
	{
		// While Playing, this shows the remaining whole seconds, so matchTime 60 after 15.4
		// seconds shows 00:45. At zero it calls GameDraw, which leaves Playing, so the draw fires
		// once.
		if (matchTime != 99999)
		{
			if (currentState == GameState.Playing)
			{
				int timeLeft = matchTime - (int) Time.timeSinceLevelLoad;
				if (timeLeft > 0)
					scoreBoard.lblTimeLeft.text = "00:" + timeLeft;
				else
					GameDraw();
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
		// Each GameOver frame has a 5 in 100 chance to spawn a firework, capped at five live ones.
		// The integer Range gives x from -18 to 17 and y from 0 to 8.
		if(currentState == GameState.GameOver)
		{
			int randomNumber = UnityEngine.Random.Range(0,100);
			if (randomNumber < 5)
			{
				GameObject[] fireworks = GameObject.FindGameObjectsWithTag("Firework");
				if (fireworks.Length < 5)
				{
					GameObject newFirework = (GameObject) Instantiate(fireworkPrefab);
					newFirework.transform.position = new Vector3(UnityEngine.Random.Range(-18,18), UnityEngine.Random.Range(0,9), -10);
				} 
			}
		}

		// The time scale is forced to 0.5 every frame while Scored, overriding the speed setting
		// until the scene reloads.
		if (currentState == GameState.Scored)
		{
			Time.timeScale = .5f;
		}
	}

	/// <summary>
	/// Reloads the match scene without touching the scores; OutOfBounds calls it by name through
	/// Invoke.
	/// </summary>
	public void Reset()
	{
		interfaceController.loadingPanel.SetActive(true);
		Application.LoadLevel("Jetball Main Soccer");
	}

	/// <summary>
	/// Zeroing the scores before the reload makes the next Start show "First to 3 wins!".
	/// </summary>
	public void Rematch()
	{
		interfaceController.loadingPanel.SetActive(true);
		scoreManager.player1Score = 0;
		scoreManager.player2Score = 0;
		GameObject musicManager = GameObject.FindGameObjectWithTag("Music Manager");
		if(musicManager)
		{
			if (gameOptionsManager.musicOn)
			{
				musicManager.GetComponent<MusicManager>().PlayMainMusic();
			}

		}
		Application.LoadLevel("Jetball Main Soccer");
	}

	public void ViewReplay()
	{
		Everyplay.PlayLastRecording();
	}

	/// <summary>
	/// Sets the time scale back to 1.25 because Scored or pause can leave it changed. It also
	/// destroys the options object so it does not carry into the title scene.
	/// </summary>
	public void LoadTitleMenu()
	{
		interfaceController.loadingPanel.SetActive(true);
		Time.timeScale = 1.25f;
		scoreManager.player1Score = 0;
		scoreManager.player2Score = 0;
		if(gameOptionsManager)
			Destroy(gameOptionsManager.gameObject);
		GameObject musicManager = GameObject.FindGameObjectWithTag("Music Manager");
		if(musicManager)
		{
			if (gameOptionsManager.musicOn)
			{
				musicManager.GetComponent<MusicManager>().PlayMainMusic();
			}

		}
		Application.LoadLevel("Jetball Title Soccer");
	}

	/// <summary>
	/// Leaving Playing stops FixedUpdate from calling this again and makes PlayerScored ignore
	/// goals. The options manager rerolls ballSpawnSide for the next load.
	/// </summary>
	public void GameDraw()
	{
		Invoke("StopRecording", 1.5f);
		currentState = GameState.Draw;
		if(gameOptionsManager)
			gameOptionsManager.ChooseRandomBallPossesion();
		interfaceController.goalBanner.GetComponent<UnityEngine.UI.Image>().color = Color.white;
		interfaceController.lblGoal.text = "Draw";
		interfaceController.goalPanel.SetActive(true);
	}

	public void StopRecording()
	{
		Everyplay.StopRecording();
	}

	/// <summary>
	/// The recording stop is scheduled even outside Playing. The rest runs only from Playing, so a
	/// second goal during the Scored pause is ignored.
	/// </summary>
	public void PlayerScored(GameObject ball, int scorer)
	{
		//Stop replay recording
		Invoke("StopRecording", 1.5f);
		if(currentState == GameState.Playing)
		{
			currentState = GameState.Scored;
			// A scorer of 1 credits player1; any other value credits player2.
			if(scorer == 1)
			{

				//Update Banner Colours
				interfaceController.goalBanner.GetComponent<UnityEngine.UI.Image>().color = colorManager.cpuOutiftColours[24];
				interfaceController.gameOverBanner.GetComponent<UnityEngine.UI.Image>().color = colorManager.cpuOutiftColours[24];
				scoreManager.player1Score++;
			}
			else 
			{
				//Update Banner Colours
				interfaceController.goalBanner.GetComponent<UnityEngine.UI.Image>().color = colorManager.cpuOutiftColours[25];
				interfaceController.gameOverBanner.GetComponent<UnityEngine.UI.Image>().color = colorManager.cpuOutiftColours[25];
				scoreManager.player2Score++;
			}
			
			//Check win conditions
			if(scoreManager.CheckWinConditions())
			{
				//Stop recording
				StopRecording();
				if (hasUpgraded == false)
				{
					if (Advertisement.IsReady())
					{
						Advertisement.Show();
					}
				}

				// Entering GameOver starts the firework spawning in Update.
				currentState = GameState.GameOver;
				interfaceController.gameOverPanel.SetActive(true);
				GameObject musicManager = GameObject.FindGameObjectWithTag("Music Manager");
				if(musicManager)
				{
					musicManager.GetComponent<MusicManager>().PlayWinMusic();
				}

				// A tie here picks player2Name.
				if (scoreManager.player1Score > scoreManager.player2Score)
				{
					interfaceController.lblGameOver.text = player1Name + " wins!!!";
				}
				else 
				{
					interfaceController.lblGameOver.text = player2Name + " wins!!!";
				}
			}
			else
			{
				
				interfaceController.goalPanel.SetActive(true);
				
			}

			this.GetComponent<AudioSource>().Play();
			RefreshScoreboard();
		}
	}

	/// <summary>
	/// Deaths are checked with ==, so only the fourth death triggers a goal, and player 1 is
	/// checked first.
	/// </summary>
	public void PlayerDeath(int playerNumber, GameObject player)
	{
		if(playerNumber == 1)
		{
			player1Deaths++;
		}
		else
		{
			player2Deaths++;
		}

		if(player1Deaths == 4)
		{
			PlayerScored(player, 2);
		}
		else if (player2Deaths == 4)
		{
			PlayerScored(player, 1);
		}
	}

	public void RefreshScoreboard()
	{
		lblRedScore.text = scoreManager.player1Score.ToString();
		lblBlueScore.text = scoreManager.player2Score.ToString();
		scoreBoard.lblPlayer1Score.text = scoreManager.player1Score.ToString();
		scoreBoard.lblPlayer2Score.text = scoreManager.player2Score.ToString();
	}

	/// <summary>
	/// Stops recording after 1.5 seconds and reloads the scene 0.5 seconds later, keeping the
	/// scores.
	/// </summary>
	public void OutOfBounds()
	{

		Invoke("StopRecording", 1.5f);
		Invoke ("Reset", 2.0f);
		outOfBoundsPanel.SetActive(true);
	}
}
