// Stand-in for Unity's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform, and Player, which plays the engine's part: it keeps the scene and
// runs frames, calling the scripts' messages by name as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public enum HideFlags { None = 0, HideAndDontSave = 61 }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	public class ExecuteInEditMode : Attribute { }
	public class HideInInspector : Attribute { }
	/// <summary>
	/// The min and max arguments are dropped, while Unity's RangeAttribute keeps them in its min
	/// and max fields.
	/// </summary>
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public class Object {
		internal bool destroyed;
		public string name;
		public HideFlags hideFlags;

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) {
			if (!Alive(a) || !Alive(b)) return Alive(a) == Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) {
			if (Alive(obj)) Player.pendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj) {
			if (Alive(obj)) obj.OnDestroyed();
		}
		internal virtual void OnDestroyed() { destroyed = true; }
		public override string ToString() { return name; }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;
		/// <summary>
		/// A plain field takes any string, while Unity's tag setter throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public bool isStatic;
		bool active = true;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			Player.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
			foreach (Type t in components) AddComponent(t);
		}
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes here, while Unity also sends OnEnable or OnDisable to the enabled
		/// behaviours below the object when its activeInHierarchy changes.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		/// <summary>Adds the [RequireComponent] types that are missing first, then the component, then calls its Awake.</summary>
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			// Awake and OnEnable are sent even when the object is inactive, while Unity holds them
			// back until the object becomes active.
			Player.Send(c, "Awake");
			if (c is Behaviour && ((Behaviour)c).enabled) Player.Send(c, "OnEnable");
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (c && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) {
			foreach (Component c in components) if (c && c.GetType().Name == type) return c;
			return null;
		}
		/// <summary>
		/// Components on inactive children are included here, while Unity's GetComponentsInChildren
		/// without arguments leaves them out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() {
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found) {
			foreach (Component c in t.gameObject.components) if (c && c is T) found.Add((T)(object)c);
			foreach (Transform child in t.children) Collect(child, found);
		}
		internal override void OnDestroyed() {
			foreach (Transform child in transform.children.ToArray()) child.gameObject.OnDestroyed();
			foreach (Component c in components.ToArray()) if (c) c.OnDestroyed();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Player.objects.Remove(this);
			base.OnDestroyed();
		}
	}

	public class Component : Object {
		GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		internal override void OnDestroyed() {
			if (this is Behaviour && ((Behaviour)this).enabled) Player.Send(this, "OnDisable");
			Player.Send(this, "OnDestroy");
			owner.components.Remove(this);
			base.OnDestroyed();
		}
	}

	public class Behaviour : Component {
		bool on = true;
		/// <summary>Turning a behaviour off calls its OnDisable, turning it on its OnEnable.</summary>
		public bool enabled {
			get { return on; }
			// OnEnable or OnDisable is sent even on an inactive object, while Unity sends them
			// only while the object is active in the hierarchy.
			set { if (on == value) return; on = value; Player.Send(this, value ? "OnEnable" : "OnDisable"); }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Quaternion localRot = Quaternion.identity;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		public Vector3 position {
			get { return parentT != null ? parentT.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation {
			get { return parentT != null ? parentT.rotation * localRot : localRot; }
			set { localRotation = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
		}
		public Vector3 lossyScale { get { return parentT != null ? Vector3.Scale(parentT.lossyScale, localScale) : localScale; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 local = localRot * Vector3.Scale(localScale, p) + localPosition;
			return parentT != null ? parentT.TransformPoint(local) : local;
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if (parentT != null) p = parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRot) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public void Rotate(float x, float y, float z, Space relativeTo) {
			if (relativeTo == Space.Self) localRotation = localRot * Quaternion.Euler(x, y, z);
			else rotation = Quaternion.Euler(x, y, z) * rotation;
		}
		/// <summary>
		/// Only a direct child's own name matches here, while Unity's FindChild, like
		/// Transform.Find, also takes a slash-separated path to a deeper child.
		/// </summary>
		public Transform FindChild(string name) {
			foreach (Transform c in children) if (c.gameObject.name == name) return c;
			return null;
		}
	}

	/// <summary>
	/// The engine's part (host side): the scene's objects, and frames that call Start once before a
	/// behaviour's first Update, then Update, LateUpdate and OnGUI on every enabled behaviour of every
	/// active object, run coroutines and destroy what Destroy marked.
	/// </summary>
	public static class Player {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Empties the scene and gives the host settings their defaults.</summary>
		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) Object.DestroyImmediate(g);
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			Screen.Reset();
			Application.Reset();
			Input.Reset();
			Display.Reset();
			Time.frameCount = 0;
			RenderSettings.ambientLight = new Color(.2f, .2f, .2f, 1);
		}

		/// <summary>Calls a message (a method of the behaviour's own, private or public) by name; false when it has none.</summary>
		public static bool Send(Component c, string message, params object[] args) {
			string key = c.GetType().AssemblyQualifiedName + "." + message + "/" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == message && mi.GetParameters().Length == args.Length) { m = mi; break; }
				methods[key] = m;
			}
			if (m == null) return false;
			object r;
			try { r = m.Invoke(c, args); } catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (r is IEnumerator) {
				IEnumerator e = (IEnumerator)r;
				if (e.MoveNext()) coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>((MonoBehaviour)c, e));
			}
			return true;
		}

		/// <summary>Sends a message to every component of the object that has it (OnMouseDown, OnApplicationFocus, ...).</summary>
		public static void SendMessage(GameObject g, string message, params object[] args) {
			foreach (Component c in g.components.ToArray()) if (c) Send(c, message, args);
		}

		/// <summary>Sends a message to every behaviour in the scene (OnApplicationQuit, ...).</summary>
		public static void Broadcast(string message, params object[] args) {
			foreach (GameObject g in objects.ToArray()) SendMessage(g, message, args);
		}

		static List<MonoBehaviour> Live() {
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour && c && ((MonoBehaviour)c).enabled) live.Add((MonoBehaviour)c);
			return live;
		}

		public static void RunFrame() {
			Time.frameCount++;
			// Each frame adds a fixed 1/60 s, while Unity's Time.time follows the real length of
			// each frame.
			Time.time += 1 / 60f;
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live)
				if (b && b.enabled && !b.started) { b.started = true; Send(b, "Start"); }
			// OnGUI is sent once per frame here, while Unity sends it for each GUI event, at least
			// once for layout and once for repaint.
			foreach (string message in new[] { "Update", "LateUpdate", "OnGUI" }) {
				foreach (MonoBehaviour b in live) if (b && b.enabled && b.gameObject.activeInHierarchy) Send(b, message);
				if (message == "Update")
					foreach (KeyValuePair<MonoBehaviour, IEnumerator> co in coroutines.ToArray())
						if (!co.Key || !co.Value.MoveNext()) coroutines.Remove(co);
			}
			foreach (Object o in pendingDestroy.ToArray()) Object.DestroyImmediate(o);
			pendingDestroy.Clear();
			Input.EndFrame();
		}

		public static void RunFrames(int n) { for (int i = 0; i < n; i++) RunFrame(); }
	}
}
