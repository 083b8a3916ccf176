// Stand-in for the Unity engine (UnityEngine): cameras, screen, lights, renderers, particles,
// meshes, gizmos, the animator, audio, time, input, logging, prefs, resources and the
// application. Not Unity's code; each does the plain work the game's scripts ask of it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera current { get; internal set; }

		/// <summary>
		/// This stub returns the first camera tagged MainCamera even when it is disabled, while
		/// Unity's Camera.main takes only enabled cameras.
		/// </summary>
		public static Camera main {
			get {
				foreach (Camera c in Host.Components<Camera>()) {
					if (c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		float halfHeight(float depth) {
			return orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = halfHeight(p.z);
			return new Vector3(p.x / (2 * h * aspect) + 0.5f, p.y / (2 * h) + 0.5f, p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float h = halfHeight(position.z);
			Vector3 p = new Vector3((position.x - 0.5f) * 2 * h * aspect, (position.y - 0.5f) * 2 * h, position.z);
			return transform.position + transform.rotation * p;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position) {
			return new Vector3((rect.x + position.x * rect.width) * Screen.width, (rect.y + position.y * rect.height) * Screen.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 v = ScreenToViewportPoint(position);
			v.z = orthographic ? nearClipPlane : 1;
			Vector3 point = ViewportToWorldPoint(v);
			return orthographic ? new Ray(point, transform.forward) : new Ray(transform.position, point - transform.position);
		}
	}

	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public class Light : Behaviour {
		public float spotAngle = 30;
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public Material material = new Material();
		public Bounds bounds;
	}

	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
	}

	public class ParticleSystemRenderer : Renderer {
		public Mesh mesh;
	}

	// Plays on its own from the moment it is created, for its duration.
	public class ParticleSystem : Component {
		public float duration = 1;
		double start = Host.time;

		/// <summary>
		/// This stub ignores withChildren, while Unity also counts child particle systems when it
		/// is true.
		/// </summary>
		public bool IsAlive(bool withChildren) { return Host.time < start + duration; }
	}

	public static class Gizmos {
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) {
			Host.Icons.Add(name + " at " + center);
		}
	}

	// Keeps the parameters it is given; a trigger tied to an event sends that method to the
	// object's scripts once the clip reaches the event's time.
	public class Animator : Behaviour {
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[SerializeField] Dictionary<string, KeyValuePair<float, string>> events = new Dictionary<string, KeyValuePair<float, string>>();

		public void AddEvent(string trigger, float time, string function) {
			events[trigger] = new KeyValuePair<float, string>(time, function);
		}

		/// <summary>
		/// This stub never resets a trigger, while Unity resets a trigger once a transition
		/// consumes it.
		/// </summary>
		public void SetTrigger(string name) {
			parameters[name] = true;
			KeyValuePair<float, string> e;
			if (!events.TryGetValue(name, out e)) return;
			Host.events.Add(new KeyValuePair<double, Action>(Host.time + e.Key, () => {
				if (gameObject.activeInHierarchy) Host.SendMessage(gameObject, e.Value);
			}));
		}

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0; }
	}

	public class AudioClip : Object {
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	// The audio device is Host.Sounds: what played, in order.
	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void PlayOneShot(AudioClip clip) { Host.Sounds.Add(clip.name); }
		public void Play() { if (clip != null) Host.Sounds.Add(clip.name + " (playing)"); }
		public void Stop() { if (clip != null) Host.Sounds.Add(clip.name + " (stopped)"); }
	}

	public class AudioListener : Behaviour {
	}

	public class Time {
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.FrameTime * timeScale; } }
		public static float timeScale { get; set; }
	}

	public class Debug {
		/// <summary>
		/// This stub sends log lines to Host.Log instead of Unity's console.
		/// </summary>
		public static void Log(object message) { Host.Log.Add("log: " + message); }
		public static void LogError(object message) { Host.Log.Add("error: " + message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
	}

	/// <summary>
	/// This stub defines only these two keys, unlike Unity's full KeyCode list.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27 }

	public class Input {
		static bool mouseDown;
		static KeyCode key;

		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// Only the left button (0) can report a press in this stub, while Unity also reports
		/// buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == Input.key; }

		internal static void Set(Vector3 position, bool down, KeyCode pressed) {
			mousePosition = position;
			mouseDown = down;
			key = pressed;
		}
	}

	public class Application {
		public static void Quit() { Host.Quit(); }
	}

	public class Resources {
		public static Object Load(string path, Type systemTypeInstance) {
			Object asset;
			return Host.resources.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	// Prefs live in a plain text file, one "key=value" a line, read at the session's start and
	// written on Save and when the application quits.
	public class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		internal static void Load(string file) {
			path = file;
			values.Clear();
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file)) {
				int i = line.IndexOf('=');
				if (i > 0) values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
		}

		public static void Save() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(path, lines);
		}

		public static int GetInt(string key, int defaultValue = 0) {
			string s;
			int v;
			return values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0) {
			string s;
			float v;
			return values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
	}
}
