using UnityEngine;

public class ColorManagerScript : MonoBehaviour {

	// Entries 24 and 25 colour the goal and game over banners for sides 1 and 2.
	public Color[] cpuOutiftColours;
}
