// The example host: it plays the engine's part for the game's scripts. It builds in code the scene
// that they expect (art is blank named textures) and plays one frame per typed line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Host {
	/// <summary>The time one frame takes, in seconds.</summary>
	public const float Step = 0.02f;
	public readonly GameObject thrower;
	readonly HashSet<GameObject> started = new HashSet<GameObject>();
	readonly List<(GameObject a, GameObject b)> touching = new List<(GameObject, GameObject)>();

	public Host() {
		GameObject.scene.Clear();
		Time.time = 0;
		Application.quitCalled = false;
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);

		thrower = new GameObject("lanceur");
		// Turned so that its local x, along which the arrows move it, runs along world z.
		thrower.transform.rotation = Quaternion.AngleAxis(-90, Vector3.up);
		thrower.AddComponent<Camera>();
		var game = thrower.AddComponent<Game>();
		game.reloadImg = Image("reloadImg");
		game.btn = Image("btn");
		game.titre = Image("titre");
		game.textAide1 = Image("textAide1");
		game.textAide2 = Image("textAide2");
		game.textAide3 = Image("textAide3");
		game.posBdN = new[] { Mark(-30, -10), Mark(-30, 0), Mark(-30, 10) };
		game.posObstLvl2 = new[] { Mark(-20, -5), Mark(-20, 5) };
		game.obstLvl2 = new[] { Prefab("obstacle1"), Prefab("obstacle2") };
		game.cible = Prefab("cible");
		game.cible.AddComponent<DetectCollision>();
		game.snowBall = Prefab("snowBall");
		game.snowBall.AddComponent<Rigidbody>();
		game.snowBall.AddComponent<SnowBallCollision>().explose = Prefab("explose");

		new GameObject("cameraSensor").AddComponent<Collider>();
		var zone = new GameObject("zoneRecharge");
		zone.AddComponent<Collider>();
		var ammo = zone.AddComponent<Ammo>();
		ammo.ammoImg = Image("ammoImg");
		ammo.notAmmoImg = Image("notAmmoImg");
	}

	static Texture2D Image(string name) => new Texture2D { name = name };

	static GameObject Mark(float x, float z) {
		var mark = new GameObject("marque");
		mark.transform.position = new Vector3(x, 0, z);
		return mark;
	}

	/// <summary>An object with a Collider that only Instantiate brings into the scene.</summary>
	static GameObject Prefab(string name) {
		var prefab = new GameObject(name);
		prefab.AddComponent<Collider>();
		GameObject.scene.Remove(prefab);
		return prefab;
	}

	/// <summary>Plays one frame for a typed line and returns what it drew, the plain button background left out.</summary>
	public string Frame(string line) {
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Input.buttonDown = -1;
		Input.keyHeld = KeyCode.None;
		GUI.click = null;
		switch (words.FirstOrDefault()) {
		case "click":
			GUI.click = line.Trim().Substring(5).Trim();
			break;
		case "mouse":
			Input.buttonDown = int.Parse(words[1]);
			if (words.Length > 3) Input.mousePosition = new Vector3(float.Parse(words[2]), float.Parse(words[3]), 0);
			break;
		case "key":
			Input.keyHeld = Enum.Parse<KeyCode>(words[1]);
			break;
		case "wait":
			Time.time += float.Parse(words[1]);
			break;
		case "enter":
		case "exit":
			var pair = (GameObject.Find(words[1]), GameObject.Find(words[2]));
			// As in the engine, only objects in the scene with a Collider touch.
			if (pair.Item1?.GetComponent<Collider>() == null || pair.Item2?.GetComponent<Collider>() == null) break;
			bool enter = words[0] == "enter";
			if (enter) touching.Add(pair);
			else touching.Remove(pair);
			Trigger(enter ? "OnTriggerEnter" : "OnTriggerExit", pair);
			break;
		}
		touching.RemoveAll(p => !GameObject.scene.Contains(p.a) || !GameObject.scene.Contains(p.b));
		foreach (var pair in touching) Trigger("OnTriggerStay", pair);
		foreach (var g in GameObject.scene.ToArray())
			if (started.Add(g)) g.SendMessage("Start");
		Send("Update");
		GUI.drawn.Clear();
		Send("OnGUI");
		Time.time += Step;
		return string.Join(" | ", GUI.drawn.Where(d => d != "btn"));
	}

	static void Trigger(string message, (GameObject a, GameObject b) pair) {
		pair.a.SendMessage(message, pair.b.GetComponent<Collider>());
		pair.b.SendMessage(message, pair.a.GetComponent<Collider>());
	}

	static void Send(string message) {
		foreach (var g in GameObject.scene.ToArray()) g.SendMessage(message);
	}

	static void Main() {
		var host = new Host();
		string line;
		while (!Application.quitCalled && (line = Console.ReadLine()) != null)
			Console.WriteLine(host.Frame(line));
	}
}
