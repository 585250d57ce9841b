// Stand-in for the Unity engine, which is not rebuilt here: only the members the game's scripts call,
// plus the host's part (scene objects, life cycle, frame step, one-frame input, animation clip events).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public class GameObject
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			all.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (activeInHierarchy) component.activated();
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value)
		{
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (!wasActive && activeInHierarchy) activated();
		}

		// Awake on first activation, a clip restart on every one, for this object and its active children.
		void activated()
		{
			foreach (Component component in components.ToArray()) component.activated();
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeInHierarchy) child.gameObject.activated();
		}

		// Calls the method by name on each behaviour of this object, as animation events do.
		internal void sendMessage(string method)
		{
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray()) behaviour.call(method);
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		internal virtual void activated() { }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Vector3 position;
		public Transform parent { get; private set; }

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}

		public Transform GetChild(int index) => children[index];
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		bool awoken, started;

		internal override void activated()
		{
			if (awoken) return;
			awoken = true;
			call("Awake");
		}

		// Start once before the first update, then the named update, while enabled and active.
		internal void run(string method)
		{
			if (!enabled || !gameObject.activeInHierarchy) return;
			if (!started)
			{
				started = true;
				call("Start");
			}
			call(method);
		}

		internal void call(string method)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
				?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	/// <summary>
	/// Each value has at most one clip, given by the host: after its seconds of scaled time the clip's
	/// method is called on the object's behaviours. The clip restarts on activation and on a new value.
	/// </summary>
	public class Animator : Component
	{
		Dictionary<int, (float seconds, string method)> clips = new Dictionary<int, (float, string)>();
		int value;
		float time;
		bool fired;

		public void SetInteger(string name, int value)
		{
			if (value == this.value) return;
			this.value = value;
			activated();
		}

		public void addClipEvent(int value, float seconds, string method) => clips[value] = (seconds, method);

		internal override void activated()
		{
			time = 0;
			fired = false;
		}

		internal void advance(float deltaTime)
		{
			time += deltaTime;
			if (fired || !clips.TryGetValue(value, out var clip) || time < clip.seconds) return;
			fired = true;
			gameObject.sendMessage(clip.method);
		}
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public void Play() { }
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class Camera : Component
	{
		public float orthographicSize;
	}

	public class Collision2D { }

	public class HideInInspector : Attribute { }

	/// <summary>
	/// The host's part: one frame of the scene, and a clean slate for a new scene.
	/// </summary>
	public static class Engine
	{
		public static void frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			Time.fixedDeltaTime = step;
			Component[] components = GameObject.all.SelectMany(o => o.components).ToArray();
			foreach (string method in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>()) behaviour.run(method);
			foreach (Animator animator in components.OfType<Animator>())
				if (animator.gameObject.activeInHierarchy) animator.advance(Time.deltaTime);
			Input.clear();
		}

		public static void reset()
		{
			GameObject.all.Clear();
			Time.timeScale = 1;
			Input.clear();
			Application.quitRequested = false;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { Space, Escape }

	public enum TouchPhase { Ended }

	public struct Touch
	{
		public TouchPhase phase;
	}

	/// <summary>
	/// What the host presses or ends counts for the next frame only.
	/// </summary>
	public static class Input
	{
		static KeyCode? keyDown;
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount => touches.Length;
		public static bool GetKeyDown(KeyCode key) => keyDown == key;
		public static void pressKey(KeyCode key) => keyDown = key;
		public static void endTouch() => touches = new[] { new Touch { phase = TouchPhase.Ended } };

		internal static void clear()
		{
			keyDown = null;
			touches = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static bool quitRequested;

		public static void OpenURL(string url) => Console.WriteLine("open URL: " + url);

		public static void Quit()
		{
			Console.WriteLine("application quit");
			quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public static float Abs(float f) => Math.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Sin(float f) => (float)Math.Sin(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		// The int range leaves out max; the float range takes it in.
		public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
		public static float Range(float min, float max) => min + (max - min) * random.Next(16777217) / 16777216f;
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
	}

	public static class Social
	{
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}
