// Stand-in for the Unity engine (UnityEngine), which can't be had here: the members that the scripts,
// the example and the tests call, and Engine, the part of Unity that runs the scripts a frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object obj) { return obj != null && !obj.destroyed; }

		/// <summary>
		/// Puts a copy of a prefab into the game, with copies of its components; fields that point at the
		/// original's components point at the copies.
		/// </summary>
		public static Object Instantiate (Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
			copy.components = source.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			foreach (Component component in copy.components)
			{
				component.gameObject = copy;
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					int index = source.components.IndexOf(field.GetValue(component) as Component);
					if (index >= 0)
						field.SetValue(component, copy.components[index]);
				}
			}
			return copy;
		}

		public static void Destroy (Object obj) { Engine.destroying.Add((GameObject)obj); }

		public static void DontDestroyOnLoad (GameObject target) { target.kept = true; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject (string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.game.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get { return GetComponent<Transform>(); } }

		public void SetActive (bool value) { activeSelf = value; }

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject FindGameObjectWithTag (string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.game.Where(g => g.activeSelf && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public void Invoke (string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }

		// The engine finds the scripts' messages by name, private ones included.
		internal void Call (string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class AudioSource : Component
	{
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }

		public void Pause () { isPlaying = false; }
	}

	public record struct Vector3 (float x, float y, float z);

	public record struct Color (float r, float g, float b, float a = 1)
	{
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf
	{
		public static float PingPong (float t, float length) { return length - Math.Abs(t % (2 * length) - length); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range (int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	/// <summary>
	/// Kept in memory; a missing key reads 0 or "".
	/// </summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt (string key) { return values.GetValueOrDefault(key) as int? ?? 0; }

		public static void SetInt (string key, int value) { values[key] = value; }

		public static string GetString (string key) { return values.GetValueOrDefault(key) as string ?? ""; }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		internal static string levelToLoad;

		public static void LoadLevel (string name) { levelToLoad = name; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	/// <summary>
	/// The engine's loop. The host registers sceneBuilder, which builds a level by name, and calls
	/// Frame once a frame.
	/// </summary>
	public static class Engine
	{
		public static Action<string> sceneBuilder;
		internal static List<GameObject> game = new List<GameObject>();
		internal static List<GameObject> destroying = new List<GameObject>();
		internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();

		/// <summary>
		/// A GameObject outside the running game: tag lookups don't find it and its scripts don't run.
		/// </summary>
		public static GameObject Prefab (string name)
		{
			GameObject prefab = new GameObject(name);
			game.Remove(prefab);
			return prefab;
		}

		static IEnumerable<MonoBehaviour> Behaviours (bool started)
		{
			return game.ToList().SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>()
				.Where(b => b.gameObject.activeSelf && b.started == started);
		}

		public static void Frame (float seconds)
		{
			// What a Start instantiates starts in the same frame.
			while (Behaviours(false).FirstOrDefault() is MonoBehaviour behaviour)
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			if (Time.timeScale > 0)
				foreach (MonoBehaviour behaviour in Behaviours(true))
					behaviour.Call("FixedUpdate");
			foreach (MonoBehaviour behaviour in Behaviours(true))
				behaviour.Call("Update");

			Time.time += seconds * Time.timeScale;
			Time.timeSinceLevelLoad += seconds * Time.timeScale;
			foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(invoke);
				if (!invoke.behaviour.gameObject.destroyed)
					invoke.behaviour.Call(invoke.method);
			}

			string level = Application.levelToLoad;
			Application.levelToLoad = null;
			if (level != null)
				destroying.AddRange(game.Where(g => !g.kept));
			foreach (GameObject g in destroying)
			{
				g.destroyed = true;
				game.Remove(g);
			}
			destroying.Clear();
			if (level != null)
			{
				Time.timeSinceLevelLoad = 0;
				Application.loadedLevelName = level;
				sceneBuilder(level);
			}
		}

		/// <summary>
		/// An empty game: no objects, empty PlayerPrefs, time and the add-ons as at launch.
		/// </summary>
		public static void Reset ()
		{
			game.Clear();
			invokes.Clear();
			PlayerPrefs.values.Clear();
			Time.time = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Application.loadedLevelName = Application.levelToLoad = null;
			Advertisements.Advertisement.gameId = null;
			Advertisements.Advertisement.shownCount = 0;
			Everyplay.isRecording = Everyplay.hasRecording = false;
			Everyplay.replaysPlayed = 0;
		}
	}
}
