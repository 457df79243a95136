/*
 * Shows at most one weather effect: each method sets both rain and snow, so whatever was showing
 * before is replaced.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour {

	public GameObject rain;
	public GameObject snow;

	public void SetRaining()
	{
		rain.SetActive(true);
		snow.SetActive(false);
	}

	public void SetSnowing()
	{
		rain.SetActive(false);
		snow.SetActive(true);
	}

	public void SetDry()
	{
		rain.SetActive(false);
		snow.SetActive(false);
	}
}
