using UnityEngine;

public class JetmaniaPlayerManager : MonoBehaviour {

	public int numberofPlayers;
	public int teamSize;

	public GameObject adManager;
	public GameObject adManagerPrefab;

	// Use this for initialization
	void Start () {
	
		adManager = GameObject.FindGameObjectWithTag("Ad Manager");
		if(adManager == null)
		{
			adManager = (GameObject) Instantiate(adManagerPrefab);
		}
		// Called even on an existing manager so it always survives scene loads; the tag lookup
		// stops duplicates.
		DontDestroyOnLoad(adManager);

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
