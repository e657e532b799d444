// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, coroutine yields, attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Gives objects Unity-like null checks and end-of-frame destruction, keeps each GameObject's
	/// Transform as its first component, and runs coroutines that Engine steps each frame and
	/// resumes when an awaited routine finishes.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool destroyed, destroyPending;
		[NonSerialized] string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			if (da || db) return da && db;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Clone.Instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone.Instantiate(original); }

		/// <summary>Takes effect at the end of the frame; a GameObject takes its children with it.</summary>
		public static void Destroy(Object obj)
		{
			if (Dead(obj) || obj.destroyPending) return;
			obj.destroyPending = true;
			Engine.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// This stub keeps the whole hierarchy by marking the root of any object passed in,
			// while Unity honours DontDestroyOnLoad only for root objects and warns for others.
			if (!Dead(go)) go.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool template, keep, activeSelfField = true;
		[NonSerialized] string m_Tag = "Untagged";
		[NonSerialized] int m_Layer;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, false) { }
		internal GameObject(string name, bool rect, bool template)
		{
			this.name = name;
			this.template = template;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.gameObject = this;
			components.Add(m_Transform);
			if (!template) Engine.objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer
		{
			get { return m_Layer; }
			set { m_Layer = value; }
		}
		public bool activeSelf { get { return activeSelfField; } }
		/// <summary>Active itself and all its parents (templates loaded from Resources never are).</summary>
		public bool activeInHierarchy { get { return !template && !destroyed && ChainActive; } }
		internal bool ChainActive { get { return activeSelfField && (transform.parent is null || transform.parent.gameObject.ChainActive); } }

		public void SetActive(bool value)
		{
			if (value == activeSelfField) return;
			bool was = activeInHierarchy;
			activeSelfField = value;
			Engine.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) && !(transform is RectTransform))
			{
				// As in Unity, the Transform becomes a RectTransform: same parent, place and children.
				Transform old = transform, p = old.parent;
				int at = p is null ? 0 : p.children.IndexOf(old);
				RectTransform rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
				old.Attach(null);
				rt.Attach(p);
				rt.SetSiblingIndex(at);
				foreach (Transform child in old.children.ToArray()) child.Attach(rt);
				ReplaceTransform(rt);
			}
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			Component c = AttachNew(type);
			if (activeInHierarchy) Engine.Activate(this);
			return c;
		}
		internal Component AttachNew(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && !template) Engine.behaviours.Add(mb);
			return c;
		}
		internal void ReplaceTransform(Transform t)
		{
			t.gameObject = this;
			components[0] = t;
			m_Transform = t;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> list)
		{
			if (!inactive && !go.ChainActive) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, inactive, list);
		}

		/// <summary>The first active object with that name.</summary>
		public static GameObject Find(string name)
		{
			// A name containing '/' is compared whole here, while Unity's GameObject.Find reads it
			// as a path through the hierarchy.
			foreach (GameObject go in Engine.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy && go.name == name) return go;
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } internal set { m_GameObject = value; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		/// <summary>
		/// Read-only in this stub, unlike Unity's Component.tag, which can also be set.
		/// </summary>
		public string tag { get { return m_GameObject.tag; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		/// <summary>
		/// Read-only in this stub, so a behaviour cannot be switched off through it; Unity's
		/// Behaviour.enabled also has a setter.
		/// </summary>
		public bool enabled
		{
			get { return m_Enabled; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, enabledState, started;
		[NonSerialized] internal readonly List<Coroutine> routines = new List<Coroutine>();

		/// <summary>Runs the routine up to its first yield now, then once a frame as its yields allow.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			routines.Add(c);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine r in routines) r.done = true;
			routines.Clear();
		}
	}

	public class ScriptableObject : Object { }

	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		internal object wait;
		int waitFrame;
		float waitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal void Step()
		{
			try
			{
				if (!routine.MoveNext()) { Finish(); return; }
			}
			catch (Exception e) { Engine.ReportException(e); Finish(); return; }
			wait = routine.Current;
			waitFrame = Engine.FrameCount;
			if (wait is WaitForSeconds ws) waitUntil = Time.time + ws.seconds;
			else if (wait is IEnumerator nested) wait = owner.StartCoroutine(nested);
		}

		/// <summary>Over: a routine waiting on this one goes on at once.</summary>
		void Finish()
		{
			done = true;
			foreach (Coroutine c in Engine.coroutines.ToArray())
				if (!c.done && c.wait == this && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy) c.Step();
		}

		/// <summary>Whether the awaited thing is over; endOfFrame is the end-of-frame pass.</summary>
		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (wait is WaitForSeconds) return Time.time >= waitUntil - 1e-4f && Engine.FrameCount > waitFrame;
			if (wait is Coroutine c) return c.done;
			if (wait is AsyncOperation op) return op.isDone;
			if (wait is CustomYieldInstruction cy) return Engine.FrameCount > waitFrame && !cy.keepWaiting;
			return Engine.FrameCount > waitFrame;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until - 1e-4f; } }
	}

	public class AsyncOperation
	{
		internal int readyFrame = -1;
		internal bool finished;
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>A resource request is done on the frame after it was made; a scene load once the scene is switched.</summary>
		public bool isDone { get { return finished || (readyFrame >= 0 && Engine.FrameCount >= readyFrame); } }
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object loaded;
		public Object asset { get { return loaded; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute
	{
		public string menuName { get; set; }
	}
}
