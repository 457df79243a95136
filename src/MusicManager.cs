using UnityEngine;

/// <summary>
/// Switches between the main track and the win track.
/// </summary>
public class MusicManager : MonoBehaviour {

	public AudioSource mainMusic;
	public AudioSource winMusic;

	public void PlayMainMusic()
	{
		winMusic.Pause();
		mainMusic.Play();
	}

	public void PlayWinMusic()
	{
		mainMusic.Pause();
		winMusic.Play();
	}
}
