// Stand-in for the Unity engine (with its UI, AI, SceneManagement and Advertisements parts): only what the
// game's scripts call, plus Engine.Frame and the scene list, through which the host plays the Unity player's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public static implicit operator bool(Object o) => o != null && !(o is Component c ? c.gameObject : o).destroyed;

		/// <summary>
		/// Destroy acts at once here and accepts only GameObjects, so a component throws
		/// InvalidCastException; Unity also destroys components and delays the destruction until
		/// after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			var go = (GameObject)obj;
			if (t > 0f) Engine.Schedule(go, t, () => Destroy(go));
			else { go.destroyed = true; Engine.objects.Remove(go); }
		}
	}

	public class GameObject : Object
	{
		public string name, tag = "Untagged";
		public bool activeSelf = true;
		public readonly List<Component> components = new();
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			if (activeSelf && !Engine.loading && c is MonoBehaviour m) m.Enable();
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive(bool on)
		{
			if (activeSelf == on) return;
			activeSelf = on;
			if (on) foreach (var m in components.OfType<MonoBehaviour>().ToList()) m.Enable();
		}

		/// <summary>
		/// A message that no script handles is silently dropped here, whereas Unity's SendMessage
		/// by default logs an error for it.
		/// </summary>
		public void SendMessage(string method, object arg)
		{
			foreach (var m in components.OfType<MonoBehaviour>().ToList()) m.Call(method, arg);
		}

		public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		bool awake;
		internal bool started;

		internal void Enable()
		{
			if (!awake) { awake = true; Call("Awake"); }
			Call("OnEnable");
		}

		// Script messages are found by name, private ones too; an exception is logged and the game goes on.
		internal void Call(string method, object arg = null)
		{
			var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try { m?.Invoke(this, m.GetParameters().Length > 0 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
		}

		public void Invoke(string method, float time) => Engine.Schedule(gameObject, time, () => Call(method));

		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext()) Engine.Schedule(gameObject, (routine.Current as WaitForSeconds)?.seconds ?? 0f, () => StartCoroutine(routine));
		}
	}

	// The Unity player's loop: the host calls Frame once for each 1/60 s of real time.
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new();
		static readonly List<(GameObject owner, int frame, float due, Action act)> timers = new();
		internal static bool loading;
		internal static int? nextScene;

		// Runs act in a later frame, once delay scaled seconds have passed, unless owner is destroyed first.
		internal static void Schedule(GameObject owner, float delay, Action act) => timers.Add((owner, Time.frameCount, Time.time + delay, act));

		public static List<GameObject> Active() => objects.Where(g => g.activeSelf).ToList();
		public static List<MonoBehaviour> Scripts() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		public static void Frame()
		{
			if (nextScene is int scene) Load(scene);
			Time.frameCount++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Each("Start", true);
			// FixedUpdate runs once per frame here; Unity calls it on its own fixed timestep,
			// which can mean zero or several calls in a frame.
			Each("FixedUpdate");
			Each("Update");
			foreach (var t in timers.ToList())
			{
				if (!t.owner.destroyed && (t.frame == Time.frameCount || Time.time < t.due)) continue;
				timers.Remove(t);
				if (!t.owner.destroyed) t.act();
			}
			Each("LateUpdate");
			Input.Clear();
		}

		static void Each(string method, bool start = false)
		{
			foreach (var m in Scripts())
				if (m.gameObject.activeSelf && !m.gameObject.destroyed && m.started != start) { m.started = true; m.Call(method); }
		}

		static void Load(int scene)
		{
			nextScene = null;
			foreach (var g in objects) g.destroyed = true;
			objects.Clear();
			timers.Clear();
			Application.loadedLevel = scene;
			loading = true;
			SceneManager.scenes[scene].build();
			loading = false;
			foreach (var m in Scripts()) m.Enable();
		}
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1f;
		public static int frameCount;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform;
		public static int loadedLevel;
		public static bool hasQuit;

		/// <summary>
		/// Only raises the flag that the host's loop checks; Unity closes the player.
		/// </summary>
		public static void Quit() => hasQuit = true;

		public static void LoadLevel(int index)
		{
			if (index >= 0 && index < SceneManager.scenes.Count) Engine.nextScene = index;
			else Debug.Log("Scene " + index + " is not in the build list");
		}

		public static void LoadLevel(string name)
		{
			int index = SceneManager.scenes.FindIndex(s => s.name == name);
			if (index < 0) Debug.Log("Scene " + name + " is not in the build list");
			else LoadLevel(index);
		}
	}

	// Kept between runs, one KEY=VALUE a line.
	public static class PlayerPrefs
	{
		const string file = "playerprefs.txt";
		static SortedDictionary<string, int> prefs;

		static SortedDictionary<string, int> Prefs => prefs ??= new SortedDictionary<string, int>(File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>(), StringComparer.Ordinal);

		public static IEnumerable<string> Lines => Prefs.Select(p => p.Key + "=" + p.Value);
		public static int GetInt(string key) => Prefs.TryGetValue(key, out int value) ? value : 0;
		/// <summary>
		/// Each SetInt rewrites the file at once, while Unity writes PlayerPrefs to disk on Save or
		/// on quit.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value; File.WriteAllLines(file, Lines); }
		public static void DeleteAll() { Prefs.Clear(); File.WriteAllLines(file, Lines); }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host for one frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		/// <summary>
		/// Only button 0 is ever down here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

		internal static void Clear()
		{
			mouseDown = mouseUp = false;
			touches = new Touch[0];
		}
	}

	public class Collider : Component { }

	public class Collision
	{
		public Transform transform;
	}

	// A box of size centred on its object's position.
	public class Collider2D : Component
	{
		public Vector2 size;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		// The scripts cast with a zero direction: the first collider that holds the point.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D
		{
			collider = Engine.Active().Select(g => g.GetComponent<Collider2D>()).FirstOrDefault(c => c != null
				&& Mathf.Abs(origin.x - c.transform.position.x) <= c.size.x / 2 && Mathf.Abs(origin.y - c.transform.position.y) <= c.size.y / 2)
		};
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0f, 0f);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		// Unity's order: z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z) => Axis(0f, 1f, 0f, y) * Axis(1f, 0f, 0f, x) * Axis(0f, 0f, 1f, z);

		static Quaternion Axis(float ax, float ay, float az, float degrees)
		{
			float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
			return new Quaternion { x = ax * s, y = ay * s, z = az * s, w = MathF.Cos(half) };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion
		{
			w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z,
			x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w
		};

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var r = q * new Quaternion { x = v.x, y = v.y, z = v.z } * new Quaternion { x = -q.x, y = -q.y, z = -q.z, w = q.w };
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = new Vector3(1f, 1f, 1f), eulerAngles;

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			eulerAngles = new Vector3(Degrees(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z))), Degrees(MathF.Atan2(d.x, d.z)), 0f);
		}

		static float Degrees(float radians) => (radians * 180f / MathF.PI + 360f) % 360f;
	}

	public class Animator : Component
	{
		public readonly SortedDictionary<string, object> parameters = new();
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
		public void SetFloat(string name, float value) => parameters[name] = value;
		public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0f;

		// Eases the stored value toward value over dampTime.
		public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, Mathf.Lerp(GetFloat(name), value, deltaTime / dampTime));
	}

	public class Animation : Component
	{
		public string playing;
		public void Play(string name) => playing = name;
		public bool IsPlaying(string name) => playing == name;
	}

	public class AudioSource : Component
	{
		public bool isPlaying;
		/// <summary>
		/// Nothing sets isPlaying back to false here, whereas Unity's turns false when the clip
		/// ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}

	public class MeshRenderer : Component
	{
		public bool enabled = true;
	}

	public class CharacterController : Component { }
	public class AudioClip : Object { }
	public class Sprite : Object { }

	public static class Screen
	{
		/// <summary>
		/// Fixed values here, where Unity reports the real screen size.
		/// </summary>
		public static int width = 800, height = 480;
	}

	public class SerializeField : Attribute { }

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
}

namespace UnityEngine.SceneManagement
{
	// The build list: index, name, and what creates the scene's objects; the host fills it.
	public static class SceneManager
	{
		public static readonly List<(string name, Action build)> scenes = new();
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text = ""; }
	public class Slider : Component { public float value; }
	public class Button : Component { }
}

namespace UnityEngine.AI
{
	// Walks straight at its destination: there is no navigation mesh here.
	public class NavMeshAgent : MonoBehaviour
	{
		public float speed;
		public Vector3? destination;
		public bool isStopped;
		public void SetDestination(Vector3 target) => destination = target;
		public void Stop() => isStopped = true;
		public void Resume() => isStopped = false;

		void Update()
		{
			if (isStopped || destination is not Vector3 d) return;
			var gap = d - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = gap.magnitude <= step ? d : transform.position + gap * (step / gap.magnitude);
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>
		/// Always ready here; Unity reports true only once an ad has loaded.
		/// </summary>
		public static bool IsReady() => true;
		public static void Show() => Debug.Log("Unity ad shown");
	}
}
