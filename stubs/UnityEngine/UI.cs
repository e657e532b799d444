// Stand-in for UnityEngine.UI (Text, Image, Button, Toggle, CanvasGroup, CanvasScaler), UnityEngine.Events and UnityEngine.EventSystems: state and events only, no layout or drawing.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A listener a prefab names: a method of a component.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] protected List<Delegate> runtime = new List<Delegate>();

		/// <summary>The prefab's listeners; the listeners added in code come after them, as in Unity.</summary>
		protected void InvokePersistent(object[] args)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (call.target == null) continue;
				MethodInfo m = FindMethod(call.target.GetType(), call.methodName, args.Length);
				if (m == null) { Debug.LogError("Missing listener method " + call.target.GetType().Name + "." + call.methodName); continue; }
				try { m.Invoke(call.target, m.GetParameters().Length == 0 ? null : args); }
				catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}

		static MethodInfo FindMethod(Type t, string name, int argc)
		{
			for (; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (m.GetParameters().Length == 0 || m.GetParameters().Length == argc)) return m;
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { runtime.Add(call); }
		public void Invoke() { InvokePersistent(new object[0]); foreach (UnityAction a in runtime.ToArray()) a(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
		public void Invoke(T0 arg0) { InvokePersistent(new object[] { arg0 }); foreach (UnityAction<T0> a in runtime.ToArray()) a(arg0); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Image : Graphic
	{
		[SerializeField] Sprite m_Sprite;
		/// <summary>
		/// Unity's Image clamps fillAmount to 0..1 in its setter; this stub's plain field keeps any
		/// value it is given.
		/// </summary>
		public float fillAmount = 1;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
	}

	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		/// <summary>Interactable, and no CanvasGroup above it blocks interaction.</summary>
		public bool IsInteractable()
		{
			if (!m_Interactable) return false;
			// This loop climbs all the way to the root. Unity stops at a CanvasGroup with
			// ignoreParentGroups set, and this stub's CanvasGroup has no such option, so every
			// enabled group above counts here.
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleGroup group;
		[SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
		public ToggleEvent onValueChanged { get { return m_OnValueChanged; } }
		internal bool InGroup(ToggleGroup g) { return ReferenceEquals(group, g) && enabled && gameObject.activeInHierarchy; }

		/// <summary>A change raises onValueChanged (not on a prefab template). In an active group, turning on turns the
		/// others off, and the last one on stays on, as Unity does.</summary>
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (gameObject.template) return;
				if (group != null && group.enabled && group.gameObject.activeInHierarchy && InGroup(group)
					&& (m_IsOn || !group.AnyTogglesOn()))
				{
					m_IsOn = true;
					group.NotifyToggleOn(this);
				}
				m_OnValueChanged.Invoke(m_IsOn);
			}
		}
	}

	/// <summary>
	/// Unity's ToggleGroup has an allowSwitchOff option that lets every toggle be off. This stub
	/// has none and always acts as Unity does with it false.
	/// </summary>
	public class ToggleGroup : UIBehaviour
	{
		IEnumerable<Toggle> Toggles()
		{
			foreach (GameObject go in Engine.objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is Toggle t && !t.destroyed && t.InGroup(this)) yield return t;
		}
		public bool AnyTogglesOn() { foreach (Toggle t in Toggles()) if (t.isOn) return true; return false; }
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in Toggles()) if (!ReferenceEquals(t, toggle)) t.isOn = false;
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight;
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1;
		[SerializeField] bool m_Interactable = true;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
	}
}
