// Stand-in for the game engine's player loop and the editor/device host: scenes and prefabs that the
// host registers, the lifecycle order (Awake, Start, FixedUpdate, Update, coroutines, LateUpdate,
// deferred Destroy, LoadLevel), a simulated clock, and Instantiate's hierarchy copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class engineHost
	{
		public static float step = 0.02f;
		public static Action<string> output = Console.WriteLine;
		public static List<string> errors = new List<string>();

		internal static bool building, loading;
		internal static List<GameObject> roots = new List<GameObject>();
		static List<Coroutine> routines = new List<Coroutine>();
		static List<Object> doomed = new List<Object>();
		static List<KeyValuePair<Object, float>> timed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		internal static string pendingLevel;

		public static void scene(string n, Action build) { scenes[n] = build; }
		public static void prefab(string path, Func<GameObject> build) { prefabs[path] = build; assets.Remove(path); }

		public static void reset()
		{
			roots.Clear(); routines.Clear(); doomed.Clear(); timed.Clear();
			assets.Clear(); errors.Clear();
			pendingLevel = null;
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1f;
			Input.reset();
			Application.reset();
		}

		internal static GameObject asset(string path)
		{
			if(!assets.ContainsKey(path))
			{
				if(!prefabs.ContainsKey(path)) return null;
				building = true;
				try { assets[path] = prefabs[path](); }
				finally { building = false; }
			}
			return assets[path];
		}

		public static void load(string n)
		{
			pendingLevel = null;
			foreach(GameObject g in roots.ToArray()) destroyNow(g);
			roots.Clear();
			foreach(Coroutine c in routines) c.done = true;
			routines.Clear();
			timed.Clear();
			Application.loadedLevelName = n;
			output("scene: " + n);
			if(!scenes.ContainsKey(n)) { Debug.LogError("Level '" + n + "' couldn't be loaded"); return; }
			loading = true;
			try { scenes[n](); }
			finally { loading = false; }
			foreach(GameObject g in roots.ToArray()) awaken(g);
		}

		public static void run(float seconds)
		{
			for(float t = 0; t < seconds - step / 2; t += step) frame();
		}

		public static void frame()
		{
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> list = behaviours();
			foreach(MonoBehaviour m in list)
				if(live(m) && !m.started)
				{
					m.started = true;
					call(m, "Start");
				}
			// FixedUpdate runs exactly once per frame while timeScale is above zero, unlike Unity,
			// which runs it as many times as its fixed timestep fits into the elapsed time,
			// possibly zero or several.
			if(Time.timeScale > 0) foreach(MonoBehaviour m in list) if(live(m)) call(m, "FixedUpdate");
			foreach(MonoBehaviour m in list) if(live(m)) call(m, "Update");
			resume(false);
			foreach(MonoBehaviour m in list) if(live(m)) call(m, "LateUpdate");
			resume(true);
			foreach(KeyValuePair<Object, float> d in timed.ToArray())
				if(Time.time >= d.Value) { timed.Remove(d); destroyLater(d.Key); }
			while(doomed.Count > 0)
			{
				Object o = doomed[0];
				doomed.RemoveAt(0);
				destroyNow(o);
			}
			if(pendingLevel != null) load(pendingLevel);
		}

		static bool live(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy && m.gameObject.inScene; }

		static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach(GameObject g in roots.ToArray())
				foreach(MonoBehaviour m in g.GetComponentsInChildren<MonoBehaviour>())
					if(m.awoken) r.Add(m);
			return r;
		}

		internal static void call(MonoBehaviour m, string n)
		{
			MethodInfo mi = m.method(n);
			if(mi == null || mi.GetParameters().Length > 0) return;
			try
			{
				object r = mi.Invoke(m, null);
				if(r is IEnumerator) m.StartCoroutine((IEnumerator)r);
			}
			catch(TargetInvocationException e) { fault(m, n, e.InnerException); }
		}

		internal static void fault(MonoBehaviour m, string n, Exception e)
		{
			string s = m.GetType().Name + "." + n + ": " + e.GetType().Name + ": " + e.Message;
			errors.Add(s + "\n" + e.StackTrace);
			Debug.LogError(s);
		}

		internal static void awaken(GameObject g)
		{
			if(loading || building) return;
			foreach(MonoBehaviour m in g.GetComponentsInChildren<MonoBehaviour>()) awake(m);
		}

		internal static void awake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if(m == null || m.awoken || loading || building) return;
			m.awoken = true;
			call(m, "Awake");
		}

		// coroutines

		internal static Coroutine start(MonoBehaviour m, IEnumerator e, string n)
		{
			Coroutine c = new Coroutine();
			c.owner = m;
			c.method = n;
			c.stack.Push(e);
			m.routines.Add(c);
			routines.Add(c);
			advance(c);
			return c;
		}

		static void advance(Coroutine c)
		{
			c.wait = null;
			while(!c.done)
			{
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch(Exception x) { fault(c.owner, c.method ?? "coroutine", x); more = false; c.stack.Clear(); c.stack.Push(e); }
				if(c.done) return;
				if(!more)
				{
					c.stack.Pop();
					if(c.stack.Count == 0) { finish(c); return; }
					continue;
				}
				object y = e.Current;
				if(y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if(y is WaitForSeconds) c.until = Time.time + ((WaitForSeconds)y).seconds;
				c.wait = y;
				return;
			}
		}

		static void finish(Coroutine c)
		{
			c.done = true;
			c.owner.routines.Remove(c);
		}

		static void resume(bool endOfFrame)
		{
			foreach(Coroutine c in routines.ToArray())
			{
				// A coroutine whose object is inactive is skipped but kept, and it goes on once
				// the object is active again; Unity stops an object's coroutines when the object
				// is deactivated.
				if(c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
				if((c.wait is WaitForEndOfFrame) != endOfFrame) continue;
				object w = c.wait;
				bool ready = w == null || w is WaitForEndOfFrame
					|| (w is WaitForSeconds && Time.time >= c.until - 0.00001f)
					|| (w is WWW && ((WWW)w).isDone)
					|| (w is Coroutine && ((Coroutine)w).done);
				if(ready) advance(c);
			}
			routines.RemoveAll(c => c.done);
		}

		// destroy

		internal static void destroyLater(Object o) { if(!doomed.Contains(o)) doomed.Add(o); }
		internal static void destroyAfter(Object o, float t) { timed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void destroyNow(Object o)
		{
			if(o.destroyed) return;
			if(o is GameObject)
			{
				GameObject g = (GameObject)o;
				foreach(Component c in g.transform.GetComponentsInChildren<Component>(true)) kill(c);
				foreach(Transform t in g.transform.GetComponentsInChildren<Transform>(true)) t.gameObject.destroyed = true;
				Transform p = g.transform.parent;
				if(p != null) p.children.Remove(g.transform);
				roots.Remove(g);
			}
			else if(o is Transform) destroyNow(((Transform)o).gameObject);
			else if(o is Component)
			{
				kill((Component)o);
				((Component)o).gameObject.components.Remove((Component)o);
			}
			else o.destroyed = true;
		}

		static void kill(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if(m != null)
			{
				m.StopAllCoroutines();
				if(m.awoken && !m.destroyed) { m.destroyed = true; call(m, "OnDestroy"); }
			}
			c.destroyed = true;
		}

		// find

		public static GameObject[] rootObjects() { return roots.ToArray(); }

		internal static IEnumerable<GameObject> sceneObjects()
		{
			foreach(GameObject g in roots.ToArray())
				foreach(Transform t in g.transform.GetComponentsInChildren<Transform>(true)) yield return t.gameObject;
		}

		internal static GameObject find(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach(GameObject g in sceneObjects())
			{
				if(g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = parts.Length - 2;
				for(; i >= 0; i--)
				{
					t = t.parent;
					if(t == null || t.name != parts[i]) break;
				}
				if(i < 0 && (!rooted || t.parent == null)) return g;
			}
			return null;
		}

		// instantiate: a copy of the hierarchy, fields copied, references inside it pointing at the copies

		internal static Object instantiate(Object o)
		{
			GameObject src = o is GameObject ? (GameObject)o : ((Component)o).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			bool was = building;
			building = true;
			GameObject copy;
			try
			{
				copy = clone(src, map);
				foreach(KeyValuePair<object, object> p in map)
					if(p.Key is Component && !(p.Key is Transform)) fields(p.Key, p.Value, map);
			}
			finally { building = was; }
			copy.name = src.name + "(Clone)";
			if(!building)
			{
				copy.scene = true;
				roots.Add(copy);
				if(!loading) awaken(copy);
			}
			return o is GameObject ? copy : (Object)map[o];
		}

		static GameObject clone(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.active = src.active;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			g.transform.rotation = src.transform.rotation;
			foreach(Component c in src.components)
			{
				if(c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach(Transform t in src.transform.children) clone(t.gameObject, map).transform.parent = g.transform;
			return g;
		}

		static Assembly stubs = typeof(engineHost).Assembly;

		static void fields(object from, object to, Dictionary<object, object> map)
		{
			for(Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
					// A private field declared in game code is skipped even if marked
					// [SerializeField], which Unity's Instantiate copies; only public fields and
					// any field of a stub class are copied.
					if(!f.IsPublic && t.Assembly != stubs) continue;
					f.SetValue(to, remap(f.GetValue(from), map));
				}
		}

		static object remap(object v, Dictionary<object, object> map)
		{
			if(v == null) return null;
			if(map.ContainsKey(v)) return map[v];
			if(v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
			{
				Array a = (Array)((Array)v).Clone();
				for(int i = 0; i < a.Length; i++) a.SetValue(remap(a.GetValue(i), map), i);
				return a;
			}
			if(v is List<EventDelegate>)
			{
				List<EventDelegate> l = new List<EventDelegate>();
				foreach(EventDelegate d in (List<EventDelegate>)v) l.Add(new EventDelegate((MonoBehaviour)remap(d.target, map), d.methodName));
				return l;
			}
			return v;
		}
	}
}
