using UnityEngine;

public class Ladder : MonoBehaviour
{
	public GameObject ladderBottom;
	public GameObject ladderTop;
	
	// Cached climb direction
	private Vector3 climbDirection = Vector3.zero;
	
	void Start ()
	{
		// Cache the climb direction
		climbDirection = ladderTop.transform.position - ladderBottom.transform.position;
	}

	public Vector3 ClimbDirection ()
	{
		return climbDirection;
	}
	
	void OnTriggerEnter (Collider other)
	{
		// When the player enters the ladder trigger zone...
		if (other.transform.root.tag == "Player") {
			LadderPlayer ladderPlayer = other.transform.root.GetComponent<LadderPlayer>();
			ladderPlayer.LatchLadder(this);
		}
	}
}
