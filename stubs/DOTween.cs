// Stand-in for DOTween (DG.Tweening): tweens, sequences, eases, loops and the shortcut extensions the game uses.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Imitates DOTween. New tweens and sequences join one shared playing list, and a single hidden
	/// component steps that list each frame. On its first step, each tweener reads its start value
	/// and builds a closure that writes the eased value. A sequence takes its items out of the list
	/// and drives them from its own clock.
	/// </summary>
	public delegate void TweenCallback();

	public enum Ease { Linear, InSine, OutSine, OutQuad, OutBack }

	/// <summary>Creates sequences and keeps the playing root tweens, advanced each frame by a hidden component.</summary>
	public static class DOTween
	{
		internal static readonly List<Tween> playing = new List<Tween>();
		static DOTweenComponent component;

		public static Sequence Sequence()
		{
			return Register(new Sequence());
		}

		/// <summary>Kills every tween (tests call it to start clean).</summary>
		public static void KillAll()
		{
			// This stub's KillAll returns nothing, unlike DOTween's KillAll, which returns how
			// many tweens it killed. It also drops the hidden component, so the next tween makes a
			// new one, and the old one stops through IsCurrent.
			foreach (Tween t in playing.ToArray()) t.Kill();
			playing.Clear();
			component = null;
		}

		internal static T Register<T>(T t) where T : Tween
		{
			if (component == null)
			{
				GameObject go = new GameObject("[DOTween]");
				component = go.AddComponent<DOTweenComponent>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			playing.Add(t);
			return t;
		}

		internal static bool IsCurrent(DOTweenComponent c)
		{
			return (object)c == component;
		}

		internal static float Evaluate(Ease ease, float f)
		{
			switch (ease)
			{
				case Ease.Linear: return f;
				case Ease.InSine: return 1f - (float)System.Math.Cos(f * System.Math.PI / 2);
				case Ease.OutSine: return (float)System.Math.Sin(f * System.Math.PI / 2);
				case Ease.OutBack:
					const float s = 1.70158f;
					f -= 1f;
					return f * f * ((s + 1f) * f + s) + 1f;
				default: return -f * (f - 2f);
			}
		}
	}

	/// <summary>The hidden object that advances the playing tweens by the scaled frame time (by the frame
	/// time itself where SetUpdate(true) asks for it).</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			if (!DOTween.IsCurrent(this)) return;
			float dt = Time.deltaTime;
			foreach (Tween t in DOTween.playing.ToArray())
			{
				if (t.active) t.Advance(t.independentUpdate ? Engine.Step : dt);
			}
			DOTween.playing.RemoveAll(t => !t.active);
		}
	}

	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal bool autoKill = true;
		internal bool independentUpdate;
		internal bool active = true;
		internal bool complete;
		internal TweenCallback onComplete;
		internal object target;
		float position;
		int loopsDone;

		/// <summary>Puts the tween at time p (0..duration) of its current loop; false when its target is gone.</summary>
		internal abstract bool Goto(float p);

		/// <summary>Starts a new loop.</summary>
		internal virtual void Rewind() { }

		internal void Advance(float dt)
		{
			position += dt;
			while (active && !complete)
			{
				bool ended = position >= duration;
				if (!Goto(ended ? duration : position))
				{
					Kill();
					return;
				}
				if (!ended || !active) return;
				loopsDone++;
				if ((loops >= 0 && loopsDone >= System.Math.Max(loops, 1)) || duration <= 0f)
				{
					complete = true;
					if (onComplete != null) onComplete();
					if (autoKill) Kill();
					return;
				}
				position -= duration;
				Rewind();
			}
		}

		public void Kill()
		{
			active = false;
			DOTween.playing.Remove(this);
			KillNested();
		}

		internal virtual void KillNested() { }
	}

	/// <summary>A tween of one value of one target, from the value it has when the tween starts.</summary>
	public class Tweener : Tween
	{
		internal Ease ease = Ease.OutQuad;
		readonly System.Func<System.Action<float>> setup;
		System.Action<float> apply;

		internal Tweener(UnityEngine.Object target, float duration, System.Func<System.Action<float>> setup)
		{
			this.target = target;
			this.duration = duration;
			this.setup = setup;
		}

		internal override bool Goto(float p)
		{
			if ((UnityEngine.Object)target == null) return false;
			if (apply == null) apply = setup();
			apply(DOTween.Evaluate(ease, duration > 0f ? p / duration : 1f));
			return true;
		}
	}

	/// <summary>Tweens, callbacks and intervals played one after another.</summary>
	public class Sequence : Tween
	{
		class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool done;
		}

		readonly List<Item> items = new List<Item>();

		internal Sequence() { }

		public Sequence Append(Tween t)
		{
			DOTween.playing.Remove(t);
			items.Add(new Item { at = duration, tween = t });
			// In this stub, a nested tween set to loop plays one loop and then holds its end value
			// for the time given to its other loops, unlike DOTween, which plays each loop inside
			// the sequence.
			duration += t.duration * System.Math.Max(t.loops, 1);
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			items.Add(new Item { at = duration, callback = callback });
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		internal override bool Goto(float p)
		{
			foreach (Item item in items)
			{
				if (p < item.at) break;
				if (item.done) continue;
				if (item.callback != null)
				{
					item.done = true;
					item.callback();
				}
				else if (item.tween.active)
				{
					float local = p - item.at;
					if (local >= item.tween.duration) item.done = true;
					if (!item.tween.Goto(item.done ? item.tween.duration : local)) return false;
					if (item.done)
					{
						item.tween.complete = true;
						if (item.tween.onComplete != null) item.tween.onComplete();
					}
				}
				if (!active) return true;
			}
			return true;
		}

		internal override void Rewind()
		{
			foreach (Item item in items)
			{
				item.done = false;
				if (item.tween != null) item.tween.complete = false;
			}
		}

		internal override void KillNested()
		{
			foreach (Item item in items)
			{
				if (item.tween != null && item.tween.active) item.tween.Kill();
			}
		}
	}

	/// <summary>Yields until the tween completes or is killed.</summary>
	public class WaitForCompletionInstruction : CustomYieldInstruction
	{
		readonly Tween tween;

		public WaitForCompletionInstruction(Tween tween)
		{
			this.tween = tween;
		}

		public override bool keepWaiting
		{
			get { return tween.active && !tween.complete; }
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Tweener SetEase(this Tweener t, Ease ease)
		{
			t.ease = ease;
			return t;
		}

		/// <summary>Number of plays; -1 repeats forever.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops;
			return t;
		}

		/// <summary>True: the tween runs whatever Time.timeScale is.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.independentUpdate = isIndependentUpdate;
			return t;
		}

		/// <summary>The object DOKill finds the tween by; a tween of a transform has it already.</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween
		{
			t.autoKill = autoKill;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>Tweens play from creation and nothing pauses them, so there is nothing to resume.</summary>
		public static T Play<T>(this T t) where T : Tween
		{
			return t;
		}

		public static CustomYieldInstruction WaitForCompletion(this Tween t)
		{
			return new WaitForCompletionInstruction(t);
		}
	}

	public static class ShortcutExtensions
	{
		static float L(float a, float b, float f)
		{
			return a + (b - a) * f;
		}

		static Vector3 L(Vector3 a, Vector3 b, float f)
		{
			return new Vector3(L(a.x, b.x, f), L(a.y, b.y, f), L(a.z, b.z, f));
		}

		static Color L(Color a, Color b, float f)
		{
			return new Color(L(a.r, b.r, f), L(a.g, b.g, f), L(a.b, b.b, f), L(a.a, b.a, f));
		}

		static Tweener To(UnityEngine.Object target, float duration, System.Func<System.Action<float>> setup)
		{
			return DOTween.Register(new Tweener(target, duration, setup));
		}

		/// <summary>Kills the playing tweens and sequences whose target is this component.</summary>
		public static int DOKill(this Component c, bool complete = false)
		{
			// In this stub, the complete argument is ignored and matching tweens are killed where
			// they stand, unlike DOTween, which with true first sends them to their end and fires
			// their OnComplete.
			int killed = 0;
			foreach (Tween t in DOTween.playing.ToArray())
			{
				if (ReferenceEquals(t.target, c)) { t.Kill(); killed++; }
			}
			return killed;
		}

		public static Tweener DOMove(this Transform t, Vector3 end, float duration)
		{
			return To(t, duration, () => { Vector3 a = t.position; return f => t.position = L(a, end, f); });
		}

		/// <summary>Turns each Euler angle the shorter way round to the end rotation.</summary>
		public static Tweener DORotate(this Transform t, Vector3 end, float duration)
		{
			return To(t, duration, () =>
			{
				Vector3 a = t.eulerAngles;
				Vector3 b = new Vector3(a.x + Delta(a.x, end.x), a.y + Delta(a.y, end.y), a.z + Delta(a.z, end.z));
				return f => t.eulerAngles = L(a, b, f);
			});
		}

		static float Delta(float from, float to)
		{
			float d = (to - from) % 360f;
			if (d > 180f) d -= 360f;
			if (d < -180f) d += 360f;
			return d;
		}

		public static Tweener DOScale(this Transform t, Vector3 end, float duration)
		{
			return To(t, duration, () => { Vector3 a = t.localScale; return f => t.localScale = L(a, end, f); });
		}

		public static Tweener DOScale(this Transform t, float end, float duration)
		{
			return t.DOScale(new Vector3(end, end, end), duration);
		}

		/// <summary>Adds the move to the local position step by step, so other tweens on it add up.</summary>
		public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 by, float duration)
		{
			return To(t, duration, () =>
			{
				Vector3 applied = new Vector3(0, 0, 0);
				return f =>
				{
					Vector3 now = L(new Vector3(0, 0, 0), by, f);
					Vector3 p = t.localPosition;
					t.localPosition = new Vector3(p.x + now.x - applied.x, p.y + now.y - applied.y, p.z + now.z - applied.z);
					applied = now;
				};
			});
		}

		public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration)
		{
			return To(t, duration, () =>
			{
				Vector2 a = t.anchoredPosition;
				return f => t.anchoredPosition = new Vector2(L(a.x, end.x, f), L(a.y, end.y, f));
			});
		}

		public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration)
		{
			return To(t, duration, () =>
			{
				float a = t.anchoredPosition.x;
				return f => t.anchoredPosition = new Vector2(L(a, end, f), t.anchoredPosition.y);
			});
		}

		public static Tweener DOAnchorPos3D(this RectTransform t, Vector3 end, float duration)
		{
			return To(t, duration, () => { Vector3 a = t.anchoredPosition3D; return f => t.anchoredPosition3D = L(a, end, f); });
		}

		public static Tweener DOFade(this CanvasGroup g, float end, float duration)
		{
			return To(g, duration, () => { float a = g.alpha; return f => g.alpha = L(a, end, f); });
		}

		public static Tweener DOFade(this Image img, float end, float duration)
		{
			return To(img, duration, () =>
			{
				float a = img.color.a;
				return f => { Color c = img.color; img.color = new Color(c.r, c.g, c.b, L(a, end, f)); };
			});
		}

		public static Tweener DOColor(this Image img, Color end, float duration)
		{
			return To(img, duration, () => { Color a = img.color; return f => img.color = L(a, end, f); });
		}

		public static Tweener DOColor(this Text txt, Color end, float duration)
		{
			return To(txt, duration, () => { Color a = txt.color; return f => txt.color = L(a, end, f); });
		}
	}
}
