// Stand-in for Unity's object model: objects, components, transforms, behaviours, coroutines, Invoke and
// SendMessage, Instantiate and Destroy. Own code, written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		/// <summary>
		/// Returns only the name; Unity's ToString also appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		public static void Destroy(Object obj)
		{
			if (obj) Engine.toDestroy.Add(obj);
		}

		/// <summary>
		/// Clones receive only public, writable fields that lack NonSerialized (see Engine.Fields),
		/// so private fields marked SerializeField keep their defaults, whereas Unity copies them.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject go = original is Component c ? c.gameObject : (GameObject)(Object)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Engine.CopyTree(go, null, map);
			Engine.RemapTree(copy, map);
			if (go.activeSelf) copy.SetActive(true);
			return (T)map[original];
		}
	}

	public class GameObject : Object
	{
		/// <summary>
		/// Any string can be assigned here; Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		internal GameObject(string name, bool active) : this(name) { this.active = active; }

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (active == value) return;
			if (!value)
			{
				bool was = activeInHierarchy;
				active = false;
				if (was) Engine.ForTree(this, b => { if (b.enabled) b.Disabled(); });
			}
			else
			{
				active = true;
				if (activeInHierarchy) Engine.Wake(this);
			}
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!activeInHierarchy && !includeInactive) return default;
			var own = GetComponent(typeof(T));
			if (own != null) return (T)(object)own;
			foreach (Transform child in transform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null) return found;
			}
			return default;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b) Engine.behaviours.Add(b);
			if (c is MonoBehaviour m && activeInHierarchy) Engine.Awaken(m);
			return c;
		}

		public void SendMessage(string method, object value = null) => Engine.Send(this, method, value, false);
		public void SendMessageUpwards(string method, object value = null) => Engine.Send(this, method, value, true);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);
		public void SendMessageUpwards(string method, object value = null) => gameObject.SendMessageUpwards(method, value);
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started;

		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (!gameObject.activeInHierarchy || !awoken) return;
				if (value) Enabled(); else Disabled();
			}
		}

		public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
		internal virtual void Enabled() { }
		internal virtual void Disabled() { }
	}

	public class Coroutine
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double waitUntil;
		internal int resumeFrame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<(string method, float at)> invokes = new List<(string, float)>();
		internal Dictionary<string, MethodInfo> messages;

		public static void print(object message) => Debug.Log(message);

		internal override void Enabled() => Engine.Call(this, "OnEnable");

		internal override void Disabled()
		{
			Engine.Call(this, "OnDisable");
			if (!gameObject.activeInHierarchy || destroyed)
			{
				foreach (var c in coroutines) c.done = true;
				coroutines.Clear();
				invokes.Clear();
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine();
			c.stack.Push(routine);
			coroutines.Add(c);
			Engine.Step(this, c);
			return c;
		}

		public void Invoke(string method, float time) => invokes.Add((method, Time.time + time));
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get => parentT;
			set => SetParent(value);
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			bool now = gameObject.activeInHierarchy;
			if (was && !now) Engine.ForTree(gameObject, b => { if (b.enabled) b.Disabled(); });
			if (!was && now) Engine.Wake(gameObject);
		}

		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : parentT.rotation.inverse * value;
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value);
		}

		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? local : parentT.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 p = (parentT == null ? world : parentT.InverseTransformPoint(world)) - localPosition;
			p = localRotation.inverse * p;
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Vector3 right
		{
			get => rotation * Vector3.right;
			// Only the x and y of the value count, giving a rotation about z; Unity's setter
			// rotates Vector3.right onto the whole vector.
			set => rotation = new Quaternion(false, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg);
		}

		public Vector3 up => rotation * Vector3.up;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menu) { }
	}
}
