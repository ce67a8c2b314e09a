// Stands in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and the inspector attributes. Messages, clones and destruction run in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? !Alive(this) : o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static Object Instantiate(Object original) { return EngineHost.Clone(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static void Destroy(Object obj) { EngineHost.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { EngineHost.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if ((object)go != null) { Transform t = go.transform; while ((object)t._parent != null) t = t._parent; t.gameObject.keep = true; }
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true, asset, keep;
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			EngineHost.objects.Add(this);
		}

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }
		internal bool Live { get { if (destroyed) return false; for (Transform t = transform; (object)t != null; t = t._parent) if (t.gameObject.asset) return false; return true; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy { get { return activeSelfField && ((object)transform._parent == null || transform._parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			if (was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
		}
		public void SetActiveRecursively(bool state) { foreach (GameObject g in EngineHost.Tree(this, true)) g.SetActive(state); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Added(c);
			return c;
		}
		public T GetComponent<T>() { foreach (Component c in components) if (c is T) return (T)(object)c; return default(T); }
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach (Component c in components) if (c is T) r.Add((T)(object)c); return r.ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { T[] a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default(T); }
		/// <summary>
		/// The root is always included here, even when it is inactive, unlike Unity, which without
		/// includeInactive skips components on inactive objects, the root among them.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			foreach (GameObject g in EngineHost.Tree(this, includeInactive)) r.AddRange(g.GetComponents<T>());
			return r.ToArray();
		}
		/// <summary>
		/// Here every component gets the message, whether or not its object is active, and a
		/// missing receiver passes silently; Unity sends nothing to inactive objects and by default
		/// logs an error when no method takes the message.
		/// </summary>
		public void SendMessage(string methodName, object value = null) { EngineHost.Send(this, methodName, value == null ? new object[0] : new[] { value }); }

		/// <summary>
		/// Only whole names are matched here, where Unity reads a name containing '/' as a path
		/// down the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in EngineHost.objects) if (g.name == name && g.Live && g.activeInHierarchy) return g;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return (object)gameObject == null ? null : gameObject.transform; } }
		public override string name { get { return (object)gameObject == null ? base.name : gameObject.name; } set { if ((object)gameObject == null) base.name = value; else gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Setting the parent keeps the world pose, as Unity's does.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (ReferenceEquals(value, _parent)) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool was = gameObject.activeInHierarchy;
				if ((object)_parent != null) _parent.children.Remove(this);
				_parent = value;
				if ((object)value != null) value.children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = (object)value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				if (was != gameObject.activeInHierarchy) EngineHost.ActiveChanged(gameObject, !was);
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children) if (c.gameObject.name == part) { found = c; break; }
				if ((object)found == null) return null;
				t = found;
			}
			return t;
		}

		public Vector3 position
		{
			get { return (object)_parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = (object)_parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)_parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		/// <summary>
		/// lossyScale, TransformPoint and InverseTransformPoint are public in Unity but private
		/// here.
		/// </summary>
		Vector3 lossyScale { get { return (object)_parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }
		Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(q.x, s.x), Div(q.y, s.y), Div(q.z, s.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { if (_enabled == value) return; _enabled = value; EngineHost.EnabledChanged(this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, isOn;

		public void Invoke(string methodName, float time) { EngineHost.Invoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.Invoke(this, methodName, time, repeatRate); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutines(this, routine); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}
