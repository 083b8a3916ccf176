// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, transforms,
// MonoBehaviour and the attributes the game's scripts use. Not Unity's code; it follows Unity's
// rules as the scripts rely on them (destroyed objects equal null, deferred Destroy, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b) { return Same(a, b); }
		public static bool operator !=(Object a, Object b) { return !Same(a, b); }
		public static implicit operator bool(Object o) { return !Same(o, null); }
		public override bool Equals(object other) { return (other == null || other is Object) && Same(this, other as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }

		static bool Same(Object a, Object b) {
			if (a is null) return b is null || b.destroyed;
			if (b is null) return a.destroyed;
			return ReferenceEquals(a, b);
		}

		public static void Destroy(Object obj, float t = 0.0f) {
			if (!(obj is null)) Host.destroys.Add(new KeyValuePair<Object, double>(obj, Host.time + t));
		}

		public static T Instantiate<T>(T original) where T : Object {
			GameObject go = original as GameObject;
			// A component passed here is copied on its own through Activator, with no game object
			// around it; Unity instead clones the component's whole game object and returns the
			// matching component of the copy.
			return go != null ? (T)(Object)Clone(go, go.transform.position, go.transform.rotation) : (T)Clone(original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			// Only a GameObject works here: any other original casts to null and the clone throws
			// a NullReferenceException, whereas Unity clones a component's game object and returns
			// that copy's component.
			return (T)(Object)Clone(original as GameObject, position, rotation);
		}

		// Clones a hierarchy or an asset; fields Unity serializes are copied and references into
		// the original's hierarchy are pointed at the clone's parts. A cloned hierarchy is placed
		// and woken once its fields are set, as Unity does.
		static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = original.CloneTree(map);
			Copy(original, copy, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Host.Refresh(copy);
			return copy;
		}

		static Object Clone(Object original) {
			Object copy = (Object)Activator.CreateInstance(original.GetType());
			Copy(original, copy, new Dictionary<Object, Object> { { original, copy } });
			return copy;
		}

		static void Copy(Object original, Object copy, Dictionary<Object, Object> map) {
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (!(pair.Key is Transform || pair.Key is GameObject)) CopyFields(pair.Key, pair.Value, map);
			}
			copy.name = original.name + "(Clone)";
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
						f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object copy;
			if (value is Object o && map.TryGetValue(o, out copy)) return copy;
			// Values that are neither engine objects nor arrays, such as lists or instances of
			// serializable classes, are shared by reference between original and clone, while
			// Unity serializes them and gives the clone its own copy.
			if (!(value is Array a)) return value;
			a = (Array)a.Clone();
			for (int i = 0; i < a.Length; i++) {
				if (a.GetValue(i) is Object) a.SetValue(Remap(a.GetValue(i), map), i);
			}
			return a;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool dying;
		bool active = true;

		/// <summary>
		/// This stub accepts any string as a tag, and CompareTag only compares strings; Unity
		/// throws when a tag that is not defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { owner = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !dying && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			Host.Refresh(this);
		}

		public bool CompareTag(string value) { return tag == value; }

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default(T);
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (found != null) break;
				if (child.gameObject.activeInHierarchy) found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type needed in new[] { r.m_Type0, r.m_Type1 }) {
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
				}
			}
			Component c = (Component)Activator.CreateInstance(type);
			c.owner = this;
			components.Add(c);
			Host.Refresh(this);
			return c;
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			for (int i = 1; i < components.Count; i++) {
				Component c = (Component)Activator.CreateInstance(components[i].GetType());
				c.owner = copy;
				copy.components.Add(c);
				map[components[i]] = c;
			}
			foreach (Transform child in transform.children) {
				GameObject part = child.gameObject.CloneTree(map);
				part.transform.Attach(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		internal GameObject owner;

		public bool enabled = true;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public bool CompareTag(string value) { return owner.CompareTag(value); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
				Host.Refresh(gameObject);
			}
		}

		internal void Attach(Transform value) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public void Translate(Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, live, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int frame;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TooltipAttribute : Attribute {
		/// <summary>
		/// The tooltip text is dropped here; Unity's attribute keeps it in its tooltip field.
		/// </summary>
		public TooltipAttribute(string tooltip) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0, m_Type1;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	public class ExecuteInEditMode : Attribute {
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}
}
