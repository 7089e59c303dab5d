// Stand-in for Unity's player loop: simulated time, input state, the frame's order of callbacks, guarded
// calls into game code, deferred Destroy and scene loading. Own code; the host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static int pendingScene = -1;
		public static bool quit;
		public static int frame;
		static float fixedAcc;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static void RegisterScene(int index, Action build) => scenes[index] = build;

		public static void LoadScene(int index)
		{
			foreach (var go in objects.ToList()) Kill(go);
			objects.Clear();
			behaviours.Clear();
			toDestroy.Clear();
			scenes[index]();
		}

		/// <summary>Runs one frame with these keys held and mouse buttons down; typed counts as a key press.</summary>
		public static void Frame(IEnumerable<KeyCode> held, bool[] mouse = null, bool typed = false)
		{
			Input.Next(held, mouse ?? new bool[3], typed);
			frame++;
			// Each frame advances a fixed 1/targetFrameRate seconds, or 1/30 when that is unset,
			// scaled by timeScale, instead of measured wall time; realtimeSinceStartup gets the
			// unscaled step.
			float real = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30), dt = real * Time.timeScale;
			Time.frameDelta = dt;
			Time.now += dt;
			Time.realtimeSinceStartup += real;
			StartAll();
			fixedAcc += dt;
			while (fixedAcc >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Each("FixedUpdate");
				Time.inFixed = false;
				Physics2D.Step();
			}
			StartAll();
			Each("Update");
			foreach (var m in Live().OfType<MonoBehaviour>().ToList())
			{
				foreach (var c in m.coroutines.ToList())
					if (!c.done && c.resumeFrame <= frame && Time.now >= c.waitUntil && (c.waitFor == null || c.waitFor.done))
						Step(m, c);
				foreach (var i in m.invokes.Where(i => i.at <= Time.time).ToList())
				{
					m.invokes.Remove(i);
					Call(m, i.method);
				}
			}
			Each("LateUpdate");
			GUI.clicked = GUI.click;
			GUI.click = null;
			// OnGUI runs once per frame here, whereas Unity calls it several times per frame, once
			// for each GUI event such as layout and repaint.
			Each("OnGUI");
			GUI.clicked = null;
			foreach (var o in toDestroy.ToList()) Kill(o);
			toDestroy.Clear();
			if (pendingScene >= 0)
			{
				int s = pendingScene;
				pendingScene = -1;
				LoadScene(s);
			}
		}

		static IEnumerable<Behaviour> Live() => behaviours.Where(b => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy);

		static void StartAll()
		{
			foreach (var b in Live().Where(b => !b.started && b.enabled).OfType<MonoBehaviour>().ToList())
			{
				b.started = true;
				Call(b, "Start");
			}
		}

		static void Each(string method)
		{
			foreach (var b in behaviours.ToList())
				if (!b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy && b.started)
					Call(b, method);
		}

		internal static MethodInfo Find(Type t, string name, int args = -1)
		{
			if (methods.TryGetValue((t, name, args), out var found)) return found;
			for (Type s = t; s != null && s != typeof(MonoBehaviour) && s != typeof(Behaviour); s = s.BaseType)
			{
				found = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && (args < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == args));
				if (found != null) break;
			}
			return methods[(t, name, args)] = found;
		}

		/// <summary>Calls a game method by name, as Unity does, printing what it throws.</summary>
		public static bool Call(Behaviour b, string name, params object[] args)
		{
			var m = Find(b.GetType(), name, args.Length);
			if (m == null) return false;
			try
			{
				var ps = m.GetParameters();
				var a = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : null).ToArray();
				if (m.Invoke(b, a) is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		static object Convert(object v, Type t) =>
			v == null || t.IsInstanceOfType(v) ? v : v is IConvertible ? System.Convert.ChangeType(v, t) : v;

		internal static void Send(GameObject go, string method, object value, bool upwards)
		{
			bool any = false;
			for (GameObject o = go; o != null; o = upwards ? o.transform.parent?.gameObject : null)
			{
				if (!o.activeInHierarchy) break;
				foreach (var m in o.components.OfType<MonoBehaviour>().ToList())
				{
					bool one = value != null && Find(m.GetType(), method, 1) != null;
					if (m.destroyed || !one && Find(m.GetType(), method, 0) == null) continue;
					any = true;
					if (one) Call(m, method, value); else Call(m, method);
				}
			}
			if (!any) Debug.LogError($"SendMessage {method} has no receiver!");
		}

		internal static void Step(MonoBehaviour m, Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					moved = false;
					c.stack.Clear();
				}
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count > 0) continue;
					c.done = true;
					m.coroutines.Remove(c);
					return;
				}
				c.resumeFrame = frame + 1;
				switch (top.Current)
				{
					case WaitForSeconds w: c.waitUntil = Time.now + w.seconds - 1e-6; return;
					case Coroutine other: c.waitFor = other; return;
					case IEnumerator inner: c.stack.Push(inner); continue;
					default: return;
				}
			}
		}

		internal static void Awaken(MonoBehaviour m)
		{
			m.awoken = true;
			Call(m, "Awake");
			if (m.enabled && m.gameObject.activeInHierarchy) m.Enabled();
		}

		internal static void Wake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var b in go.components.OfType<Behaviour>().ToList())
			{
				if (!b.awoken && b is MonoBehaviour m) Awaken(m);
				else if (b.enabled) { b.awoken = true; b.Enabled(); }
			}
			foreach (Transform child in go.transform) Wake(child.gameObject);
		}

		internal static void ForTree(GameObject go, Action<Behaviour> act)
		{
			foreach (var b in go.components.OfType<Behaviour>().Where(b => b.awoken).ToList()) act(b);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) ForTree(child.gameObject, act);
		}

		/// <summary>
		/// Destroyed behaviours get OnDisable but never OnDestroy here, which Unity calls on each
		/// awoken MonoBehaviour it destroys.
		/// </summary>
		static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				if (go.activeInHierarchy) ForTree(go, b => { if (b.enabled) b.Disabled(); });
				foreach (Transform child in go.transform) Kill(child.gameObject);
				go.transform.parent?.children.Remove(go.transform);
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b && b.enabled && b.awoken && b.gameObject.activeInHierarchy) b.Disabled();
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		internal static GameObject CopyTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(go.name, parent != null && go.active) { tag = go.tag, layer = go.layer };
			map[go] = copy;
			map[go.transform] = copy.transform;
			copy.transform.localPosition = go.transform.localPosition;
			copy.transform.localRotation = go.transform.localRotation;
			copy.transform.localScale = go.transform.localScale;
			if (parent != null) { copy.transform.parentT = parent; parent.children.Add(copy.transform); }
			foreach (var c in go.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
				copy.components.Add(n);
				if (n is Behaviour b) { behaviours.Add(b); b.enabled = ((Behaviour)c).enabled; }
				map[c] = n;
			}
			foreach (Transform child in go.transform) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		internal static void RemapTree(GameObject copy, Dictionary<Object, Object> map)
		{
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				foreach (var f in Fields(pair.Key.GetType()))
					f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
						yield return f;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var c) ? c : o;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
					return arr;
				case IList l when v.GetType().IsGenericType:
					var list = (IList)Activator.CreateInstance(v.GetType());
					foreach (var x in l) list.Add(Remap(x, map));
					return list;
			}
			if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && v.GetType().IsClass && !(v is string))
			{
				var n = Activator.CreateInstance(v.GetType(), true);
				foreach (var f in Fields(v.GetType())) f.SetValue(n, Remap(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}

	public static class Time
	{
		internal static double now;
		internal static float frameDelta;
		internal static bool inFixed;
		/// <summary>
		/// Stays at the frame's time even inside FixedUpdate, where Unity returns fixedTime
		/// instead.
		/// </summary>
		public static float time => (float)now;
		public static float deltaTime => inFixed ? fixedDeltaTime : frameDelta;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		/// <summary>
		/// Never read, so frame steps are not capped by it as Unity caps them.
		/// </summary>
		public static float maximumDeltaTime = 1f / 3;
		public static float realtimeSinceStartup;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool[] mouse = new bool[3], mouseDown = new bool[3];
		static bool typed;

		internal static void Next(IEnumerable<KeyCode> keys, bool[] buttons, bool typedKey)
		{
			var now = new HashSet<KeyCode>(keys);
			down = new HashSet<KeyCode>(now.Except(held));
			up = new HashSet<KeyCode>(held.Except(now));
			held = now;
			for (int i = 0; i < 3; i++) mouseDown[i] = buttons[i] && !mouse[i];
			mouse = (bool[])buttons.Clone();
			typed = typedKey;
		}

		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool anyKey => held.Count > 0 || typed || mouse.Any(m => m);
		public static bool anyKeyDown => down.Count > 0 || typed || mouseDown.Any(m => m);
		public static bool GetMouseButton(int i) => mouse[i];
		public static bool GetMouseButtonDown(int i) => mouseDown[i];
	}

	public enum KeyCode
	{
		/// <summary>
		/// Only these keys exist, numbered from zero in this order; Unity's KeyCode has many more,
		/// with values such as Space = 32 and A = 97, so casts between ints and keys give different
		/// results.
		/// </summary>
		None, A, C, D, E, O, S, W, Space, Return, KeypadEnter, Escape, Home, LeftShift, LeftControl, RightControl
	}
}
