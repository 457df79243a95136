using UnityEngine;

public class ScoreManager : MonoBehaviour {

	public int player1Score;
	public int player2Score;

	// Use this for initialization
	void Start () {

		// Scores carry from round to round, so this object survives the reloads of the match scene.
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// First to 3 wins.
	/// </summary>
	public bool CheckWinConditions()
	{
		return player1Score >= 3 || player2Score >= 3;
	}
}
