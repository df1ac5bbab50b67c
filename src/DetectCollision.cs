using UnityEngine;

/// <summary>
/// Placed on each target; a snowball entering it counts one hit and removes the target so it cannot
/// be counted twice.
/// </summary>
public class DetectCollision : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
	
	void OnTriggerEnter(Collider other) {
		
		// exclu les collisions avec le sol
		if (other.name == "snowBall(Clone)") {
			// Game wins when this counter equals hitToReach, so each target must increment it
			// exactly once.
			Game.hitDetected++;
			Destroy(gameObject);
		}
	}
}
