// Stand-in for the Unity engine: a plain replacement with only the members this game's code calls.
// It is not Unity. There is no renderer, physics or editor; the host program (or a test) builds the
// scene and calls Engine.Frame() to run one frame: Start, FixedUpdate, Update, coroutines,
// LateUpdate, end-of-frame coroutines, then the objects destroyed during the frame go.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Engine holds the scene. Each constructed GameObject registers in its list, and destroyed
	/// objects wait in a second list until the frame ends. Coroutines resume by frame number and by
	/// what they last yielded. Message methods are looked up by reflection once per type and name
	/// and then cached, including misses.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static bool frameRunning, endPhase;

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			frameRunning = true;
			var live = Behaviours();
			foreach (var b in live.Where(b => !b.started && Live(b)).ToList())
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in live) if (Live(b)) Send(b, "FixedUpdate");
			foreach (var b in live) if (Live(b)) Send(b, "Update");
			Resume(false);
			foreach (var b in live) if (Live(b)) Send(b, "LateUpdate");
			endPhase = true;
			Resume(true);
			endPhase = frameRunning = false;
			// Destroyed objects go only here, after the end-of-frame coroutines. In Unity they go
			// after the update loop and before rendering, so a WaitForEndOfFrame coroutine there
			// no longer sees them.
			foreach (var o in doomed.ToList()) Kill(o);
			doomed.Clear();
		}

		/// <summary>Drops every object and coroutine, as a new scene with nothing in it.</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToList()) Kill(go);
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			Time.time = 0;
			Time.frameCount = 0;
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>Calls a message method (Awake, Update, WhenUpdateCompleted...) if the component has one.</summary>
		internal static void Send(Component c, string name)
		{
			MethodInfo m;
			var key = (c.GetType(), name);
			if (!messages.TryGetValue(key, out m))
			{
				for (var t = c.GetType(); m == null && t != null && t != typeof(Component); t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(c, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		/// <summary>Awake once, when first active, then OnEnable.</summary>
		internal static void Wake(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || b.destroyed) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.destroyed) Send(b, "OnEnable");
		}

		/// <summary>The GameObject's hierarchy became active or inactive.</summary>
		internal static void ActiveChanged(GameObject go, bool active)
		{
			foreach (var c in go.components.ToList())
			{
				var b = c as MonoBehaviour;
				if (b == null) continue;
				if (active) Wake(b);
				else if (b.awoken)
				{
					if (b.enabled) Send(b, "OnDisable");
					StopAll(b);
				}
			}
			foreach (var child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, active);
		}

		internal static void Destroy(Object o)
		{
			if (!doomed.Contains(o)) doomed.Add(o);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			if (go != null)
			{
				foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
				go.transform.Detach();
				objects.Remove(go);
				// Neither OnDisable nor OnDestroy is sent here, unlike Unity, which calls them on
				// destroyed scripts that had awoken.
				foreach (var c in go.components) Drop(c);
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
				Drop(c);
			}
			o.destroyed = true;
		}

		static void Drop(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour b) StopAll(b);
		}

		static void StopAll(MonoBehaviour b)
		{
			foreach (var r in routines) if (r.owner == b) r.done = true;
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Coroutine { owner = owner, routine = e };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			try
			{
				if (!r.routine.MoveNext())
				{
					r.done = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				r.done = true;
				return;
			}
			var wait = r.routine.Current;
			r.wait = wait;
			r.resumeFrame = wait is WaitForEndOfFrame && frameRunning && !endPhase ? Time.frameCount : Time.frameCount + 1;
		}

		static void Resume(bool atEnd)
		{
			foreach (var r in routines.ToList())
			{
				if (r.done || Time.frameCount < r.resumeFrame) continue;
				if ((r.wait is WaitForEndOfFrame) != atEnd) continue;
				if (r.wait is WWW w && !w.isDone) continue;
				if (r.wait is Coroutine c && !c.done) continue;
				Step(r);
			}
			routines.RemoveAll(r => r.done);
		}

		/// <summary>A copy of the object with its children and components.</summary>
		internal static Object Instantiate(Object original)
		{
			var go = original as GameObject;
			// Anything but a GameObject comes back as the same instance, unlike Unity, which
			// clones it; for a component, Unity copies its whole GameObject and returns the copy's
			// component.
			return go == null ? original : Copy(go, null);
		}

		static GameObject Copy(GameObject source, Transform parent)
		{
			var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			copy.activeField = source.activeSelf;
			var st = source.transform;
			var t = copy.transform;
			t.SetParent(parent, false);
			t.localPosition = st.localPosition;
			t.localScale = st.localScale;
			t.localEulerAngles = st.localEulerAngles;
			t.size = st.size;
			foreach (var c in source.components.Where(c => !(c is Transform)))
			{
				var clone = c.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (var child in st.children.ToList()) Copy(child.gameObject, t);
			if (parent == null && copy.activeInHierarchy) ActiveChanged(copy, true);
			return copy;
		}
	}

	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		/// <summary>As in Unity, a destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			if (obj) Engine.Destroy(obj);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Instantiate(original);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeField = true;
		readonly Transform t;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			t = new RectTransform();
			t.gameObject = this;
			components.Add(t);
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return t; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeField; }
		}

		public bool activeInHierarchy
		{
			get { return activeField && (t.parent == null || t.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeField == value) return;
			bool was = activeInHierarchy;
			activeField = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>Awake and OnEnable run now if the object is active, else when it is activated.</summary>
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return t;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		/// <summary>Calls the method of that name on each component that has one.</summary>
		public void SendMessage(string methodName)
		{
			// If no component has the method, nothing happens, unlike Unity, whose SendMessage by
			// default logs an error when there is no receiver.
			foreach (var c in components.ToList()) Engine.Send(c, methodName);
		}

		/// <summary>An active object by name, or by path from a root ("Canvas/Panel").</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var path = name.TrimStart('/');
				int cut = path.IndexOf('/');
				foreach (var root in Engine.objects.Where(g => g.transform.parent == null && g.name == path.Substring(0, cut)).ToList())
				{
					var found = root.transform.Find(path.Substring(cut + 1));
					if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
				}
				return null;
			}
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
			internal set { go = value; }
		}

		public Transform transform
		{
			get { return go == null ? null : go.transform; }
		}

		public override string name
		{
			get { return go == null ? base.name : go.name; }
			set { if (go == null) base.name = value; else go.name = value; }
		}

		/// <summary>The legacy shortcut to the Light on the same GameObject.</summary>
		public Light light
		{
			get { return GetComponent<Light>(); }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}

		internal virtual Component Clone()
		{
			var c = (Component)MemberwiseClone();
			c.destroyed = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				var b = this as MonoBehaviour;
				if (b != null && b.awoken && gameObject.activeInHierarchy) Engine.Send(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// The coroutine starts even on an inactive GameObject, unlike Unity, which refuses and
			// logs an error.
			return Engine.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			routine.done = true;
		}

		internal override Component Clone()
		{
			var b = (MonoBehaviour)base.Clone();
			b.awoken = b.started = false;
			return b;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int resumeFrame;
		internal bool done;
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentField;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		/// <summary>Rotation and scale are not applied: the world position is the sum of local positions.</summary>
		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.position + localPosition; }
			set { localPosition = parentField == null ? value : value - parentField.position; }
		}

		public Transform parent
		{
			get { return parentField; }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			var pos = position;
			bool was = gameObject.activeInHierarchy;
			Detach();
			parentField = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) position = pos;
			if (was != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !was);
		}

		internal void Detach()
		{
			if (parentField != null) parentField.children.Remove(this);
			parentField = null;
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>A child by name, or a descendant by path ("Progress/Fill"); inactive ones too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}

		public void SetAsLastSibling()
		{
			if (parentField == null) return;
			parentField.children.Remove(this);
			parentField.children.Add(this);
		}

		// RectTransform's size, kept here so that a copy keeps it.
		internal Vector2 size;
	}

	/// <summary>Every GameObject's transform is a RectTransform here.</summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta
		{
			// sizeDelta is taken as the whole size, and rect is centred as if the pivot were in
			// the middle. In Unity, sizeDelta is the size only when the anchors meet, and rect
			// follows the pivot.
			get { return size; }
			set { size = value; }
		}

		public Rect rect
		{
			get { return new Rect(-size.x / 2, -size.y / 2, size.x, size.y); }
		}
	}
}
