/*
 * Holds the scoreboard's text fields, which the scene wires up and the match scripts fill in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scoreboard : MonoBehaviour {

	public Text lblWeather;
	public Text lblGravity;
	public Text lblSpeed;
	public Text lblPlayer1;
	public Text lblPlayer2;
	public Text lblPlayer1Score;
	public Text lblPlayer2Score;
	public Text lblTimeLeft;
}
