/*
 * Switches the match HUD between the simple and pro layouts and pauses by zeroing the time scale.
 * JetballRulesManager sets ProMode and NumberOfPlayers before SetupHUD, and pro mode shows the
 * one- or two-player pro HUD. LoadPauseMenu saves the current time scale and UnpauseMenu restores
 * it, so the two must alternate.
 */
using UnityEngine;
using UnityEngine.UI;

public class JetballUserInterfaceController : MonoBehaviour {
	public bool ProMode;

	public GameObject simpleHUD;
	public GameObject proHUD1Player;
	public GameObject proHUD2Player;
	public GameObject introHUD;
	public Text lblConditions;
	public Text lblStartTitle;

	public GameObject goalPanel;
	public GameObject goalBanner;
	public Text lblGoal;

	public GameObject gameOverPanel;
	public GameObject gameOverBanner;
	public Text lblGameOver;

	public GameObject pauseMenu;
	/// <summary>
	/// Holds the scale in force when pause opened, such as 1.25 at Normal speed or 0.5 during a
	/// goal.
	/// </summary>
	public float currentTimeScale;

	public GameObject loadingPanel;

	public int NumberOfPlayers;

	// Use this for initialization
	void Start () {

	}

	public void SetupHUD()
	{
		if (ProMode)
		{
			simpleHUD.SetActive(false);
			if(NumberOfPlayers == 1)
			{
				proHUD1Player.SetActive(true);
				proHUD2Player.SetActive(false);
			}
			else
			{
				proHUD1Player.SetActive(false);
				proHUD2Player.SetActive(true);
			}
		}
		else
		{
			simpleHUD.SetActive(true);
			proHUD1Player.SetActive(false);
			proHUD2Player.SetActive(false);
		}

	}

	public void HideHUD()
	{
		simpleHUD.SetActive(false);
		proHUD1Player.SetActive(false);
		proHUD2Player.SetActive(false);
	}

	public void LoadPauseMenu()
	{
		currentTimeScale = Time.timeScale;
		Time.timeScale = 0;
		HideHUD();
		pauseMenu.SetActive(true);

	}

	public void UnpauseMenu()
	{
		pauseMenu.SetActive(false);
		SetupHUD();
		Time.timeScale = currentTimeScale;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
