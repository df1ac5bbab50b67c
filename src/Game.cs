using UnityEngine;
using System.Collections;

/// <summary>
/// Single string state machine: Update runs the logic states ("init", "GamePart", "quit") and OnGUI
/// draws the screen states; a state name typo matches no case and freezes the game silently.
/// </summary>
public class Game : MonoBehaviour {

	private string state = "menu"; //etat du jeu
	
	// variables du jeu
	private int lvl; //numero du niveau
	public static int hitDetected;
	private int hitToReach;
	private float timerDelay;
	private float timerDelayLvl; //duree du chrono dans le niveau
	private float timer; // chrono pour jouer a un niveau
	private float startTime; // enregistre le moment ou on joue
	private float playTime;
	public static int snowBallLvl; // quantite de snowball dans un chargeur
	public static int snowBallMagazine; // nombre de snowball restantes dans n chargeur 
	public static Texture2D ammoZone;
	/// <summary>
	/// A start value of 31 stays above the 20 s level timer, so no record is shown on the level
	/// screen until a level is actually won.
	/// </summary>
	private float[] record = {31f, 31f}; // temps record pour les 2 niveaux, Valeur par default = 31
	
	//textures GUI
	public Texture2D reloadImg;
	public Texture2D btn;
	public Texture2D titre;
	public Texture2D textAide1;
	public Texture2D textAide2;
	public Texture2D textAide3;
	
	// instantiations
	public GameObject[] posBdN; 
	public GameObject[] posObstLvl2;
	public GameObject[] obstLvl2;
	public GameObject cible; //cible  
	public GameObject snowBall; //boule de neige
	
	GameObject fire;
	private ArrayList listOfInstanciedObjects = new ArrayList(); // liste des instanciations pour les detruire
	
	//gestion deplacements du lanceur
	private float posIni;
	
	//fonctionnement de l'aide
	int page = 1;
	
	//mise en page pour record
	bool rec;
	
	// clignotement reload zone
	float clignStart;

	// Use this for initialization
	void Start () {
		// Remembered so the thrower's sideways range stays within 50 units of this z and can be
		// restored after each level.
		posIni =  gameObject.transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
		switch (state){
		case "init":
			UpdateInit();
			break;
		case "GamePart":
			UpdateGamePart();
			break;
		case "quit":
			UpdateQuit();
			break;
		}
	}
	
	// interface utilisateur
	void OnGUI()
	{
		switch(state){		
				
		case "menu":
			OnGUIMenu();
			break;
		case "level":
			OnGUILevel();
			break;
		case "help":
			OnGUIHelp();
			break;
		case "GamePart":
			OnGUIGamePart();
			break;
		case "win":
			OnGUIWin();
			break;
		case "lose":
			OnGUILose();
			break;
		}
	}
	
	
	// menu principal.
	void OnGUIMenu()
	{
		// gui de texte, titre, boutons
		GUI.contentColor	= Color.black;
		GUI.DrawTexture(new Rect(Screen.width /2 -160, 40, 320, 100), titre);
		GUI.DrawTexture(new Rect(Screen.width /2 -200, Screen.height/2 - 25, 100, 50), btn);
		GUI.DrawTexture(new Rect(Screen.width /2 -50, Screen.height/2 - 25, 100, 50), btn);
		GUI.DrawTexture(new Rect(Screen.width /2 +100, Screen.height/2 - 25, 100, 50), btn);
		
		if (GUI.Button (new Rect (Screen.width /2 -200, Screen.height/2 - 25, 100, 50), "Jouer")){
			state = "level"; // choix du niveau
		}

		if (GUI.Button (new Rect (Screen.width /2 -50, Screen.height/2 - 25, 100, 50), "Aide")){
			state = "help"; // affiche l'aide
		}
		
		if (GUI.Button (new Rect (Screen.width /2 +100, Screen.height/2 - 25, 100, 50), "Quitter")){
			state = "quit"; // fin du jeu
		}
	}
	
	// fenetre d'aide sur les commandes
	void OnGUIHelp(){
		GUI.contentColor	= Color.black;
		
		// affichage du bouton retour, taille commune a toutes les pages
		GUI.DrawTexture(new Rect(Screen.width-200, Screen.height-75, 150, 50), btn);
		
		// premiere page d'aide
		if (page == 1) {
									
			GUI.DrawTexture(new Rect(Screen.width /2 -350, Screen.height/2 - 300, 700, 560), textAide1);
			
			//bouton suivant
			GUI.DrawTexture(new Rect(Screen.width /2 +10, Screen.height-75, 100, 50), btn);
			
			if (GUI.Button (new Rect (Screen.width /2 +10, Screen.height-75, 100, 50), "Suivant")){
				page = 2; 
			}
		}
		
		// deuxieme page d'aide
		if (page == 2) {
			
			GUI.DrawTexture(new Rect(Screen.width /2 -350, Screen.height/2 - 300, 700, 560), textAide2);
			
			//Boutons precedent et suivant
			GUI.DrawTexture(new Rect(Screen.width /2 -110, Screen.height-75, 100, 50), btn);
			GUI.DrawTexture(new Rect(Screen.width /2 +10, Screen.height-75, 100, 50), btn);
			
			if (GUI.Button (new Rect (Screen.width /2 -110, Screen.height-75, 100, 50), "Precedent")){
				page = 1; 
			}
			
			if (GUI.Button (new Rect (Screen.width /2 +10, Screen.height-75, 100, 50), "Suivant")){
				page = 3; 
			}
		}
		
		// derniere page d'aide.
		if (page == 3) {
			GUI.DrawTexture(new Rect(Screen.width /2 -350, Screen.height/2 - 300, 700, 560), textAide3);
			//bouton precedent
			GUI.DrawTexture(new Rect(Screen.width /2 -110, Screen.height-75, 100, 50), btn);
			
			if (GUI.Button (new Rect (Screen.width /2 -110, Screen.height-75, 100, 50), "Precedent")){
				page = 2; 
			}
		}
			
		// bouton retour
		if (GUI.Button (new Rect (Screen.width-200, Screen.height-75, 150, 50), "Retour au menu")){
			state = "menu"; 
		}	
	}
	
	//fin du jeu
	void UpdateQuit(){
		Application.Quit();
	}
	
	// fenetre de selection des niveaux
	void OnGUILevel(){
		GUI.contentColor	= Color.black;
		
		//Boutons pour choisir les niveaux
		GUI.DrawTexture(new Rect(Screen.width /2 -200, Screen.height/2 - 100, 100, 50), btn);
		GUI.DrawTexture(new Rect(Screen.width /2 -50, Screen.height/2 - 100, 100, 50), btn);
		GUI.DrawTexture(new Rect(Screen.width /2 -75, Screen.height/2 + 50, 150, 50), btn);

		if (GUI.Button (new Rect (Screen.width /2 -200, Screen.height/2 - 100, 100, 50), "Niveau 1")){
			lvl = 1;
			state = "init"; 
		}
		if (GUI.Button (new Rect (Screen.width /2 -50, Screen.height/2 - 100, 100, 50), "Niveau 2")){
			lvl = 2;
			state = "init"; 
		}
		
		// affiche record si <= 20 sec
		if (record[0] <= 20) {
			GUI.DrawTexture(new Rect(Screen.width /2 -205, Screen.height/2 - 25, 115, 25), btn);
			GUI.Label(new Rect(Screen.width /2 -200, Screen.height/2 - 25, 100, 25), "Record = " + record[0].ToString("#0.00") + " s");
		}
		
		if (record[1] <= 20) {
			GUI.DrawTexture(new Rect(Screen.width /2 -55, Screen.height/2 - 25, 115, 25), btn);
			GUI.Label(new Rect(Screen.width /2 -50, Screen.height/2 - 25, 100, 25), "Record = " + record[1].ToString("#0.00") + " s");
		}
		
		if (GUI.Button (new Rect (Screen.width /2 -75, Screen.height/2 + 50, 150, 50), "Retour au menu")){
			state = "menu"; 
		}
		
	}
	
	// initialisation des variables dans un niveau
	void UpdateInit(){
		// Reset before the level builders, which recount it from the list of spawned objects.
		hitToReach = 0;
		
		switch (lvl){
		case 1:
			InstLvl1 ();
		break;
		case 2: 
			InstLvl2 ();
		break;
		}
		// Cleared after spawning because targets from the previous run were already destroyed; the
		// win test needs it to start at zero.
		hitDetected = 0;
		// munitions et temps pour commencer le niveau			
		snowBallMagazine = snowBallLvl;
		timerDelay = timerDelayLvl;
		
		timer = Time.time + timerDelay;
		startTime = Time.time;
		
		state = "GamePart"; 
	}
	
	// instanciations lvl 1 : variation avec le niveau 2
	void InstLvl1 (){
		// parcours les position pour creer les cibles
		for (int i = 0; i < posBdN.Length; i++) { 
				GameObject trans = posBdN [i];
				GameObject obj = (GameObject)Instantiate (cible, trans.transform.position, trans.transform.rotation);
				listOfInstanciedObjects.Add (obj);
				// Takes the list count, which equals the target count only because DestroyAll is
				// followed by Clear before every new init.
				hitToReach = listOfInstanciedObjects.Count;
			
				snowBallLvl = 3;
				timerDelayLvl = 20f;
	}	
	}
	
	// instanciation du niveau 2
	void InstLvl2() {
				// parcours les position pour creer les cibles
			for (int i = 0; i < posBdN.Length; i++) { 
					GameObject trans = posBdN [i];
					GameObject obj = (GameObject)Instantiate (cible, trans.transform.position, trans.transform.rotation);
					listOfInstanciedObjects.Add (obj);
					// Set before obstacles are added to the same list, so obstacles are not
					// counted as targets.
					hitToReach = listOfInstanciedObjects.Count;
				}
		
				// parcours les position pour creer les obstacles
				for (int i = 0; i < posObstLvl2.Length; i++) { 
					GameObject trans = posObstLvl2 [i];
					// Obstacle prefab i goes to position i, so obstLvl2 must be at least as long
					// as posObstLvl2.
					GameObject sujet = obstLvl2[i];
					GameObject obj = (GameObject)Instantiate (sujet, trans.transform.position, trans.transform.rotation);
					listOfInstanciedObjects.Add (obj);
				}
		
				snowBallLvl = 3;
				timerDelayLvl = 20f;
	}
	
	// deroulement d'un niveau
	void UpdateGamePart (){
		
		// tire la boule de neige
		if ((Input.GetMouseButtonDown(0)) && (snowBallMagazine > 0)) {
			
				// We create a ray starting at the center of the current camera and going through the current mouse position in world space.
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			
				// instancie la boule de neige a la position du lanceur et la pousse dans la direction du rayon
				fire = (GameObject)Instantiate (snowBall, transform.position, transform.rotation);
				// Force along the camera ray from the mouse, though the ball spawns at the
				// thrower, not the camera.
				fire.rigidbody.AddForce (ray.direction * 5000);
			
				snowBallMagazine--;
				// le dernier tir qui vide le chargeur fixe le debut du clignotement
				clignStart = Time.time;
			
			}

		//deplacement du lanceur
			if (Input.GetKey(KeyCode.LeftArrow)){
				Vector3 currentPos = gameObject.transform.position;
				// Left/right moves one unit per frame, allowed only while z stays within 50 of
				// posIni.
				if (currentPos.z > posIni - 50) {
					transform.Translate(Vector3.left);
				}
			}
			if (Input.GetKey(KeyCode.RightArrow)){
				Vector3 currentPos = gameObject.transform.position;
				if (currentPos.z < posIni + 50) {
					transform.Translate(Vector3.right);
				}
			}
		
		// si le temps est ecoule, reinitialise les position, detruit les instanciations et perd
		if (Time.time > timer) {		
			DestroyAll();
			listOfInstanciedObjects.Clear();
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, posIni);
			state = "lose";
		} else {
			// si toutes les cibles sont detectees, reinitialise les position, detruit les instanciations et gagne
			if (hitDetected == hitToReach) {
				DestroyAll();
				listOfInstanciedObjects.Clear();
				// Measured from startTime, so with a 20 s limit a win time is at most about 20 s.
				playTime = Time.time - startTime;
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, posIni);
				state = "win";
			}
		}
	}
	
	// affichage pendant le jeu
	void OnGUIGamePart(){
		GUI.contentColor	= Color.black;
		
		//bouton compteurs
		GUI.DrawTexture(new Rect(10, 20, 100, 25), btn);
		GUI.DrawTexture(new Rect(10, 80, 130, 25), btn);
		GUI.DrawTexture(new Rect(Screen.width-200, 250, 100, 25), btn);
		
		// nombre de cibles a toucher.
		GUI.Label(new Rect(10, 20, 100, 25), "Cibles : " + hitDetected + " / " +hitToReach + "");
		
		// chrono
		GUI.Label(new Rect(10, 80, 130, 25), "Temps restant : " + (int)(timer - Time.time +1) + " s");
		
		// zone de rechargement
		GUI.DrawTexture(new Rect(Screen.width - 250, 25, 200, 200), ammoZone);
		
		//chargeur
		GUI.Label(new Rect(Screen.width-200, 250, 100, 25), "Chargeur : " + snowBallMagazine + " / " + snowBallLvl + "");
		
		// clignotement pour reload
		if (snowBallMagazine == 0) {
			// Blinks for 10 s from the throw that emptied the magazine. Time*3 % 2 < 1 shows the
			// image for 1/3 s out of every 2/3 s.
			if ((Time.time < clignStart + 10) && (Time.time*3%2<1)) {
				GUI.DrawTexture (new Rect (Screen.width / 2 - 75, Screen.height / 2 - 75, 150, 150), reloadImg);
			}
		}
	}
	// fenetre de victoire
	void OnGUIWin(){
		Debug.Log (record[lvl-1]);
		Debug.Log ("playTime" + playTime);
		GUI.contentColor	= Color.black;
		//affichage du texte
		GUI.DrawTexture(new Rect(Screen.width /2 -50, 50, 100, 25), btn);
		GUI.Label(new Rect(Screen.width /2 -25, 50, 50, 25), "Gagné");
		
		//test si nouveau record et stockage => texte different affiche
		if (playTime <= record[lvl-1]){
			record [lvl-1] = playTime;
			rec = true;
		}
		else{
			rec = false;	
		}
		
		GUI.DrawTexture(new Rect(Screen.width /2 -55, Screen.height/2 - 50, 110, 25), btn);
		GUI.DrawTexture(new Rect(Screen.width /2 -30, Screen.height/2, 60, 25), btn);
		if (rec) {
			GUI.Label(new Rect(Screen.width /2 -55, Screen.height/2 - 50, 110, 25), "Nouveau Record !");
			GUI.Label(new Rect(Screen.width /2 -25, Screen.height/2, 50, 25), ""+ record[lvl-1].ToString("#0.00") + " s");
		}
		else{
			GUI.Label(new Rect(Screen.width /2 -45, Screen.height/2 - 50, 80, 25), "Votre temps :");
			GUI.Label(new Rect(Screen.width /2 -25, Screen.height/2, 50, 25), ""+ playTime.ToString("#0.00") + " s");
		}
		
		//Boutons : rejouer, suivant, choix
		GUI.DrawTexture(new Rect(Screen.width /2 -200, Screen.height/2 + 50, 100, 50), btn);
		GUI.DrawTexture(new Rect(Screen.width /2 -50, Screen.height/2 + 50, 100, 50), btn);
		GUI.DrawTexture(new Rect(Screen.width /2 +100, Screen.height/2 + 50, 100, 50), btn);
		
		if (GUI.Button (new Rect (Screen.width /2 -200, Screen.height/2 + 50, 100, 50), "Rejouer")){
			state = "init"; 
		}
		
		if (GUI.Button (new Rect (Screen.width /2 -50, Screen.height/2 + 50, 100, 50), "Niveau Suivant")){
			// Stops at the last level; on the last level "Niveau Suivant" replays that same level.
			if (lvl < record.Length) {
				lvl = lvl + 1;
			}
			state = "init"; 
		}
		
		if (GUI.Button (new Rect (Screen.width /2 +100, Screen.height/2 + 50, 100, 50), "Choix Niveau")){
			state = "level"; 
		}
	}
	
	// fenetre de defaite
	void OnGUILose(){
		GUI.contentColor	= Color.black;
		
		//affichage du texte
		GUI.DrawTexture(new Rect(Screen.width /2 -25, 50, 50, 25), btn);
		GUI.Label(new Rect(Screen.width /2 -25, 50, 50, 50), "Perdu");
		
		//Boutons : rejouer, choix des niveaux
		GUI.DrawTexture(new Rect(Screen.width /2 -175, Screen.height/2 + 50, 100, 50), btn);
		GUI.DrawTexture(new Rect(Screen.width /2 -25, Screen.height/2 + 50, 200, 50), btn);
		
		if (GUI.Button (new Rect (Screen.width /2 -175, Screen.height/2 + 50, 100, 50), "Reessayer")){
			state = "init"; 
		}
		
		if (GUI.Button (new Rect (Screen.width /2 -25, Screen.height/2 + 50, 200, 50), "Retour au choix des niveaux")){
			state = "level"; 
		}
	}
	
	
	// detruit toutes les instanciations 
	void DestroyAll() {
		// Only destroys; the caller must Clear the list or hitToReach would include stale entries
		// next time.
		for (int i = 0; i<listOfInstanciedObjects.Count; i++) {
			Destroy((GameObject)listOfInstanciedObjects[i]);
		}
	}	
}
