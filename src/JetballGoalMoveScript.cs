/*
 * Moves its object up and down between heights 0 and 3 over Time.time while shouldMove is set.
 */
using UnityEngine;

public class JetballGoalMoveScript : MonoBehaviour {

	public bool shouldMove;

	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate()
	{

		if (shouldMove)
		transform.position = new Vector3(transform.position.x, Mathf.PingPong(Time.time, 3), transform.position.z);
	}
	
}
