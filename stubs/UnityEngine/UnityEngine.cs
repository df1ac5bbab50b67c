// A plain stand-in for the Unity engine, which is not rebuilt here and which no registry serves.
// It holds only the members that the game's scripts in src/ and the example host call, each doing what
// those callers need: a scene of GameObjects, their components, the immediate-mode GUI as a list of what
// was drawn, and the input, time and quit flag that the host sets and reads in place of the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public virtual string name { get; set; }

	/// <summary>Puts a copy of the GameObject in the scene, named as the engine names it, with copies of its components.</summary>
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var from = (GameObject)original;
		var copy = new GameObject(from.name + "(Clone)");
		copy.transform.position = position;
		copy.transform.rotation = rotation;
		foreach (var component in from.components) copy.Add(component.Copy());
		return copy;
	}

	/// <summary>Takes the GameObject out of the scene, so it gets no more messages.</summary>
	public static void Destroy(Object obj) {
		GameObject.scene.Remove((GameObject)obj);
	}
}

public class GameObject : Object {
	/// <summary>The objects in the scene, in the order they came; the host sends them the engine's messages.</summary>
	public static readonly List<GameObject> scene = new List<GameObject>();
	internal readonly List<Component> components = new List<Component>();
	public Transform transform { get; } = new Transform();
	public Rigidbody rigidbody => GetComponent<Rigidbody>();

	public GameObject(string name) {
		this.name = name;
		scene.Add(this);
	}

	public T AddComponent<T>() where T : Component, new() => Add(new T());

	internal T Add<T>(T component) where T : Component {
		component.gameObject = this;
		components.Add(component);
		return component;
	}

	public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

	public static GameObject Find(string name) => scene.Find(g => g.name == name);

	/// <summary>Calls the method of that name on each component, passing the value only where the method takes one.</summary>
	public void SendMessage(string methodName, object value = null) {
		foreach (var component in components.ToArray()) {
			var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	public override string name { get => gameObject.name; set => gameObject.name = value; }
	internal Component Copy() => (Component)MemberwiseClone();
}

public class MonoBehaviour : Component { }

public class Collider : Component { }

public class Rigidbody : Component {
	/// <summary>The sum of the forces added to the body.</summary>
	public Vector3 force;
	public void AddForce(Vector3 force) => this.force = this.force + force;
}

public class Camera : Component {
	public static Camera main => GameObject.scene.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

	/// <summary>A ray from the camera through the screen point, turned as the camera is.</summary>
	public Ray ScreenPointToRay(Vector3 position) {
		var through = new Vector3((position.x - Screen.width / 2f) / Screen.height, (position.y - Screen.height / 2f) / Screen.height, 1);
		return new Ray(transform.position, transform.rotation * through.normalized);
	}
}

public class Transform {
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;

	/// <summary>Moves along the object's own turned axes.</summary>
	public void Translate(Vector3 translation) => position = position + rotation * translation;
}

public class Texture2D : Object { }

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 left => new Vector3(-1, 0, 0);
	public static Vector3 right => new Vector3(1, 0, 0);
	public static Vector3 up => new Vector3(0, 1, 0);
	public Vector3 normalized => this * (1 / MathF.Sqrt(x * x + y * y + z * z));

	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion(float x, float y, float z, float w) {
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static Quaternion identity => new Quaternion(0, 0, 0, 1);

	public static Quaternion AngleAxis(float angle, Vector3 axis) {
		var a = axis.normalized;
		float half = angle * MathF.PI / 360, sin = MathF.Sin(half);
		return new Quaternion(a.x * sin, a.y * sin, a.z * sin, MathF.Cos(half));
	}

	/// <summary>Turns the vector, worked out in double and divided by the quaternion's length, so that a quarter
	/// turn moves whole units.</summary>
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		double x = q.x, y = q.y, z = q.z, w = q.w, axisSquared = x * x + y * y + z * z;
		double squaredLength = axisSquared + w * w, scale = w * w - axisSquared, dot = 2 * (x * v.x + y * v.y + z * v.z);
		double cx = 2 * w * (y * v.z - z * v.y), cy = 2 * w * (z * v.x - x * v.z), cz = 2 * w * (x * v.y - y * v.x);
		return new Vector3((float)((scale * v.x + dot * x + cx) / squaredLength), (float)((scale * v.y + dot * y + cy) / squaredLength), (float)((scale * v.z + dot * z + cz) / squaredLength));
	}
}

public struct Ray {
	public Vector3 origin, direction;

	public Ray(Vector3 origin, Vector3 direction) {
		this.origin = origin;
		this.direction = direction;
	}
}

public struct Rect {
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
}

public struct Color {
	public float r, g, b, a;
	public static Color black => new Color { a = 1 };
}

public static class Screen {
	public const int width = 1024, height = 768;
}

public static class Time {
	/// <summary>Set by the host: the seconds since the game started.</summary>
	public static float time;
}

public enum KeyCode { None, LeftArrow, RightArrow }

public static class Input {
	/// <summary>Set by the host for one frame: the mouse button pressed (-1 for none), the key held, the pointer.</summary>
	public static int buttonDown = -1;
	public static KeyCode keyHeld;
	public static Vector3 mousePosition;

	public static bool GetMouseButtonDown(int button) => button == buttonDown;
	public static bool GetKey(KeyCode key) => key == keyHeld;
}

public static class GUI {
	public static Color contentColor;
	/// <summary>Set by the host: the text of the button clicked this frame; the first button that takes it uses it up.</summary>
	public static string click;
	/// <summary>What this frame drew, in order: image names, labels, and button texts in brackets.</summary>
	public static readonly List<string> drawn = new List<string>();

	public static void DrawTexture(Rect position, Texture2D image) => drawn.Add(image.name);
	public static void Label(Rect position, string text) => drawn.Add(text);

	public static bool Button(Rect position, string text) {
		drawn.Add("[" + text + "]");
		if (text != click) return false;
		click = null;
		return true;
	}
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
}

public static class Application {
	/// <summary>Read by the host, which ends once it is set.</summary>
	public static bool quitCalled;
	public static void Quit() => quitCalled = true;
}

}
