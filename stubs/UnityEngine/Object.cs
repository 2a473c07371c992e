// Stand-in for the game engine's scene graph (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): objects, components, Find, Instantiate, Destroy, SendMessage and
// coroutines, run by the frame loop in engineHost.cs. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = string.Empty;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if(an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object o) { if(o != null) engineHost.destroyLater(o); }
		public static void Destroy(Object o, float t) { if(o != null) engineHost.destroyAfter(o, t); }

		public static Object Instantiate(Object o) { return engineHost.instantiate(o); }
		public static Object Instantiate(Object o, Vector3 position, Quaternion rotation)
		{
			Object c = engineHost.instantiate(o);
			Transform t = c is GameObject ? ((GameObject)c).transform : ((Component)c).transform;
			t.position = position;
			t.rotation = rotation;
			return c;
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// A plain field in this stub, so any string is accepted. In Unity, setting or searching
		/// for a tag that is not defined throws.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal bool scene;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject() : this("New Game Object") {}
		public GameObject(string n)
		{
			name = n;
			scene = !engineHost.building;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if(scene) engineHost.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return transform.root.gameObject.scene && !destroyed; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public void SetActive(bool v)
		{
			if(active == v) return;
			active = v;
			if(!inScene) return;
			if(v) engineHost.awaken(this);
			else foreach(MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>(true)) m.StopAllCoroutines();
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type t)
		{
			foreach(Component c in components)
				if(t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return transform.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool inactive) where T : class { return transform.GetComponentsInChildren<T>(inactive); }

		public T AddComponent<T>() where T : Component { return AddComponent(typeof(T)) as T; }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if(inScene && activeInHierarchy && !engineHost.building) engineHost.awake(c);
			return c;
		}

		public void SendMessage(string method) { SendMessage(method, null); }
		/// <summary>
		/// A method that no component has is skipped silently here. Unity's default SendMessage
		/// logs an error when nothing receives it.
		/// </summary>
		public void SendMessage(string method, object arg)
		{
			foreach(Component c in components.ToArray())
				if(c is MonoBehaviour && !c.destroyed) ((MonoBehaviour)c).invoke(method, arg);
		}

		public static GameObject Find(string path) { return engineHost.find(path); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach(GameObject g in engineHost.sceneObjects()) if(g.tag == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public new string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool inactive) where T : class { return go.GetComponentsInChildren<T>(inactive); }
		public void SendMessage(string method) { go.SendMessage(method, null); }
		public void SendMessage(string method, object arg) { go.SendMessage(method, arg); }
		public override string ToString() { return go != null ? go.name : string.Empty; }
	}

	public class Transform : Component, IEnumerable
	{
		Transform p;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return p; }
			// localPosition is kept as it is, so the world position moves with the new parent.
			// Unity's parent setter keeps the world position, rotation and scale instead.
			set
			{
				if(p != null) p.children.Remove(this);
				else engineHost.roots.Remove(gameObject);
				bool was = gameObject.inScene && gameObject.activeInHierarchy;
				p = value;
				if(p != null) p.children.Add(this);
				else if(gameObject.scene) engineHost.roots.Add(gameObject);
				if(!was && gameObject.inScene && gameObject.activeInHierarchy && !engineHost.building) engineHost.awaken(gameObject);
			}
		}
		public Transform root { get { return p == null ? this : p.root; } }
		public Vector3 lossyScale { get { return p == null ? localScale : Vector3.Scale(p.lossyScale, localScale); } }
		public Vector3 position
		{
			// Only the parent's position and scale are combined here. Unity also turns the offset
			// by the parent's rotation, and its rotation is derived from the parents, not stored
			// as a plain field.
			get { return p == null ? localPosition : p.position + Vector3.Scale(p.lossyScale, localPosition); }
			set
			{
				if(p == null) { localPosition = value; return; }
				Vector3 s = p.lossyScale, d = value - p.position;
				localPosition = new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
			}
		}
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach(string part in path.Split('/'))
			{
				Transform n = null;
				foreach(Transform c in t.children) if(c.name == part && !c.destroyed) { n = c; break; }
				if(n == null) return null;
				t = n;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public new T[] GetComponentsInChildren<T>(bool inactive) where T : class
		{
			List<T> r = new List<T>();
			collect(r, inactive);
			return r.ToArray();
		}
		void collect<T>(List<T> r, bool inactive) where T : class
		{
			if(!inactive && !gameObject.activeInHierarchy) return;
			foreach(Component c in gameObject.components) if(c is T && !c.destroyed) r.Add(c as T);
			foreach(Transform c in children.ToArray()) c.collect(r, inactive);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so changing it calls no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class YieldInstruction {}
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal bool done;
	}
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float s) { seconds = s; }
	}
	public class WaitForEndOfFrame : YieldInstruction {}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Coroutine> routines = new List<Coroutine>();

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal MethodInfo method(string n)
		{
			string key = GetType().FullName + ":" + n;
			MethodInfo r;
			if(methods.TryGetValue(key, out r)) return r;
			for(Type t = GetType(); r == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(m.Name == n) { r = m; break; }
			return methods[key] = r;
		}

		internal bool invoke(string n, object arg)
		{
			MethodInfo m = method(n);
			if(m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new object[]{ arg };
			object r = m.Invoke(this, args);
			if(r is IEnumerator) StartCoroutine((IEnumerator)r);
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return engineHost.start(this, routine, null); }
		public Coroutine StartCoroutine(string n) { return StartCoroutine(n, null); }
		public Coroutine StartCoroutine(string n, object arg)
		{
			MethodInfo m = method(n);
			if(m == null || m.GetParameters().Length != (arg == null ? 0 : 1))
			{
				Debug.LogError("Coroutine '" + n + "' couldn't be started!");
				return null;
			}
			return engineHost.start(this, (IEnumerator)m.Invoke(this, arg == null ? null : new object[]{ arg }), n);
		}
		public void StopCoroutine(string n) { foreach(Coroutine c in routines.ToArray()) if(c.method == n) c.done = true; routines.RemoveAll(c => c.done); }
		public void StopAllCoroutines() { foreach(Coroutine c in routines) c.done = true; routines.Clear(); }

		public void InvokeRepeating(string n, float t, float r) { StartCoroutine(repeat(n, t, r)).method = "(invoke)"; }
		public void CancelInvoke() { foreach(Coroutine c in routines.ToArray()) if(c.method == "(invoke)") c.done = true; routines.RemoveAll(c => c.done); }
		IEnumerator repeat(string n, float t, float r)
		{
			yield return new WaitForSeconds(t);
			while(true)
			{
				invoke(n, null);
				yield return new WaitForSeconds(r);
			}
		}
	}
}
