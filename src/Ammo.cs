using UnityEngine;

/// <summary>
/// Trigger volume marking the reload zone; it swaps the shared indicator texture in Game and
/// refills the magazine on a middle click while the sensor is inside.
/// </summary>
public class Ammo : MonoBehaviour {
	// textures utilisees pour l'indicateur  		
	public Texture2D ammoImg;
	public Texture2D notAmmoImg;
	// capteur dans la zone, tenu par les triggers
	bool sensorInside;
	
	// Use this for initialization
	void Start () {
		Game.ammoZone = notAmmoImg;	
	}
	
	// Update is called once per frame
	void Update () {
		// clic lu a chaque image, et non au pas physique de OnTriggerStay
		if (sensorInside && Input.GetMouseButtonDown(2)) {
			// Refills to the full per-level size rather than adding, so a partial magazine is
			// simply topped up.
			Game.snowBallMagazine = Game.snowBallLvl;
		}
	}
	
	void OnTriggerEnter(Collider other) {
	
		// teste si c'est le capteur, afin d'etre insensible au sol, mur, ...
		if (other.name == "cameraSensor") {
			Debug.Log ("zone de rechargement");
			// Matching by name means only the object called "cameraSensor" switches the indicator;
			// floor, walls and snowballs are ignored.
			Game.ammoZone = ammoImg;	
		}
	}
	
	void OnTriggerExit (Collider other){
		
		if (other.name == "cameraSensor") {
			Game.ammoZone = notAmmoImg;	
			sensorInside = false;
			Debug.Log ("Sortie");
		}
	}
	
	void OnTriggerStay (Collider other){
		
		if (other.name == "cameraSensor") {
			sensorInside = true;
		}
	}
}
