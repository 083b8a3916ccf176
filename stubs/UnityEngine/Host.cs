// Stand-in for the Unity engine (UnityEngine): the player's side, which Unity itself would be.
// The host (the example, the tests) starts a play session, runs frames, feeds input and reads
// what the engine logged, played and drew. Not part of Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public static class Host {
		public const float FrameTime = 0.02f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<double, Action>> events = new List<KeyValuePair<double, Action>>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static double time;
		internal static int frame;
		internal static bool quit;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// What the game logged, what the audio device played and which icons the gizmos drew.
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Sounds = new List<string>();
		public static readonly List<string> Icons = new List<string>();

		public static bool QuitRequested { get { return quit; } }
		public static GameObject[] Objects { get { return objects.ToArray(); } }

		// A fresh play session: empty scene, time 0, seeded Random, prefs read from the file, and the
		// static fields of the game's scripts back to their defaults, as Unity's domain reload does.
		public static void NewSession(string prefsPath, int seed, Assembly scripts) {
			objects.Clear();
			destroys.Clear();
			coroutines.Clear();
			events.Clear();
			resources.Clear();
			Log.Clear();
			Sounds.Clear();
			Icons.Clear();
			time = 0;
			frame = 0;
			quit = false;
			Time.timeScale = 1;
			Input.Set(Vector3.zero, false, KeyCode.None);
			Screen.SetResolution(800, 600, false);
			Random.InitState(seed);
			PlayerPrefs.Load(prefsPath);
			foreach (Type type in scripts.GetTypes()) {
				if (type.IsDefined(typeof(CompilerGeneratedAttribute)) || type.ContainsGenericParameters) continue;
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
			}
		}

		// The application quits: prefs are written, as Unity writes them on quit.
		public static void Quit() {
			quit = true;
			PlayerPrefs.Save();
		}

		public static void AddResource(string path, Object asset) { resources[path] = asset; }

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !quit; i--) Frame();
		}

		public static void Click(float x, float y) {
			Input.Set(new Vector3(x, y, 0), true, KeyCode.None);
			Frame();
		}

		public static void Key(KeyCode key) {
			Input.Set(Input.mousePosition, false, key);
			Frame();
		}

		// The editor's scene view: every active script draws its gizmos; none is started for it.
		public static void DrawGizmos() {
			Icons.Clear();
			foreach (MonoBehaviour mb in Components<MonoBehaviour>()) {
				if (mb.live) Send(mb, "OnDrawGizmos");
			}
		}

		public static void Frame() {
			frame++;
			time += FrameTime * Time.timeScale;
			Each("Start");
			if (Time.timeScale > 0) {
				Each("FixedUpdate");
				foreach (Rigidbody body in Components<Rigidbody>()) body.Step(FrameTime);
			}
			RaycastHit hit;
			if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
				SendMessage(hit.collider.gameObject, "OnMouseDown");
			}
			Each("Update");
			Resume(false);
			foreach (KeyValuePair<double, Action> e in events.ToArray()) {
				if (e.Key > time) continue;
				events.Remove(e);
				e.Value();
			}
			Each("LateUpdate");
			Camera.current = Camera.main;
			foreach (Renderer r in Components<Renderer>()) SendMessage(r.gameObject, "OnWillRenderObject");
			Camera.current = null;
			Resume(true);
			foreach (KeyValuePair<Object, double> d in destroys.ToArray()) {
				if (d.Value > time + 1e-6) continue;
				destroys.Remove(d);
				Remove(d.Key);
			}
			Input.Set(Input.mousePosition, false, KeyCode.None);
		}

		internal static List<T> Components<T>() {
			List<T> list = new List<T>();
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					if (c is T found && c.enabled) list.Add(found);
				}
			}
			return list;
		}

		static void Each(string message) {
			foreach (MonoBehaviour mb in Components<MonoBehaviour>()) {
				if (!mb.live) continue;
				if (!mb.started) {
					mb.started = true;
					Send(mb, "Start");
				}
				if (message != "Start" && mb.live) Send(mb, message);
			}
		}

		internal static void SendMessage(GameObject go, string message) {
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && mb.live) Send(mb, message);
			}
		}

		internal static MethodInfo Method(Type type, string name) {
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			}
			return methods[key] = m;
		}

		// Unity logs what a script throws and goes on with the frame.
		static void Send(MonoBehaviour mb, string message) {
			MethodInfo m = Method(mb.GetType(), message);
			try {
				if (m != null) m.Invoke(mb, null);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}

		// Awake and OnEnable for scripts that became active in the hierarchy, OnDisable (and their
		// coroutines stopped) for those that stopped being.
		internal static void Refresh(GameObject go) {
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.live == active) continue;
				mb.live = active;
				if (active) {
					if (!mb.awoken) {
						mb.awoken = true;
						Send(mb, "Awake");
					}
					Send(mb, "OnEnable");
				} else {
					Send(mb, "OnDisable");
					coroutines.RemoveAll(co => ReferenceEquals(co.owner, mb));
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		static void Remove(Object obj) {
			GameObject go = obj as GameObject;
			if (go == null || go.destroyed) {
				obj.destroyed = true;
				return;
			}
			go.dying = true;
			Refresh(go);
			Bury(go);
			go.transform.Attach(null);
		}

		static void Bury(GameObject go) {
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) Bury(child.gameObject);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			Step(co);
			return co;
		}

		static void Step(Coroutine co) {
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
				more = false;
			}
			coroutines.Remove(co);
			if (!more || !co.owner.live) return;
			co.frame = frame;
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait != null ? time + wait.seconds : 0;
			coroutines.Add(co);
		}

		static void Resume(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!coroutines.Contains(co)) continue;
				bool atEnd = co.routine.Current is WaitForEndOfFrame;
				if (atEnd == endOfFrame && (atEnd || (co.frame < frame && time + 1e-6 >= co.resumeAt))) Step(co);
			}
		}
	}
}
