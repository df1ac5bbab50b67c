using UnityEngine;

public class SnowBallCollision : MonoBehaviour {

	public GameObject explose;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Parameterless trigger handler, so any trigger contact spawns the effect and destroys the
	/// ball, whatever it hits.
	/// </summary>
	void OnTriggerEnter	(){
		// cree l'effet avant la destruction
		Instantiate(explose, gameObject.transform.position, gameObject.transform.rotation);
		Destroy(gameObject);
	}
}
