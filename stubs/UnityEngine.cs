// A plain stand-in for the Unity engine's API, for building and running the scripts outside the
// engine: only the members that the scripts and play/ call. It renders, plays and simulates nothing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 point) { return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height; }
	}

	public class Transform
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public class GameObject
	{
		/// <summary>The loaded scene's objects, in the order they were made.</summary>
		public static List<GameObject> scene = new List<GameObject>();

		public string name;
		public Transform transform = new Transform();
		public List<Component> components = new List<Component>();
		bool is_active = true;

		public GameObject(string name) { this.name = name; scene.Add(this); }

		/// <summary>Turning from inactive to active calls OnEnable on the object's scripts.</summary>
		public bool active
		{
			get { return is_active; }
			set
			{
				bool turned_on = value && !is_active;
				is_active = value;
				if (turned_on)
					SendMessage("OnEnable");
			}
		}

		public void SetActive(bool value) { active = value; }

		/// <summary>Like the engine's, finds active objects only.</summary>
		public static GameObject Find(string name) { return scene.Find(o => o.active && o.name == name); }

		public void SendMessage(string method, object value = null)
		{
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c.GetType().GetMethod(method);
				if (m != null)
					m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }
	}

	public class Component
	{
		public GameObject gameObject;
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { }
	public class Collider : Component { }
	public class GUIText : Behaviour { public string text; }

	public class GUITexture : Behaviour
	{
		public Texture2D texture;
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class Texture2D { }
	public class AudioClip { }

	/// <summary>There is no sound device here: playing only sets isPlaying.</summary>
	public class AudioSource : Component
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class AudioListener { public static float volume = 1; }

	/// <summary>Kept in memory for the run; a missing key reads 0.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) { int v; return ints.TryGetValue(key, out v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public enum TouchPhase { Began, Ended }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The engine (play/) sets this frame's button and touches.</summary>
	public static class Input
	{
		public static int button_down = -1;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool GetMouseButtonDown(int button) { return button == button_down; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>LoadLevel only asks: the engine (play/) loads the scene asked for after the frame.</summary>
	public static class Application
	{
		public static int loadedLevel;
		public static object requested;
		public static void LoadLevel(int index) { requested = index; }
		public static void LoadLevel(string name) { requested = name; }
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }
}
