// Stand-in for DOTween (DG.Tweening), the tween plug-in: only the members the game calls.
// Tweens run on engine time from the hidden plug-in runner: each frame moves its target's value
// along the ease, OnComplete fires at the end, Kill stops it (and completes it when asked).
using System;
using System.Collections.Generic;
using UnityEngine;
using Plugins;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { OutQuad, Linear, OutBack, OutBounce }

	/// <summary>
	/// SetLoops does not read its loop type, so every loop starts again from the start value, as
	/// LoopType.Restart does in DOTween; DOTween's other loop types are not here.
	/// </summary>
	public enum LoopType { Restart }

	public class Tweener
	{
		internal static readonly List<Tweener> Running = new List<Tweener>();

		internal object target;
		internal Action<float> apply;      // sets the target's value at eased progress p
		internal Action swap;              // From(): swaps start and end
		float duration, elapsed;
		Ease ease = Ease.OutQuad;
		int loops = 1, loopsDone;
		bool autoKill = true, backwards, playing = true;
		TweenCallback onComplete;

		internal Tweener(object target, float duration)
		{
			this.target = target;
			this.duration = duration;
			Running.Add(this);
			PluginRunner.Add(Step);
		}

		public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
		public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tweener SetAutoKill(bool autoKillOnCompletion) { autoKill = autoKillOnCompletion; return this; }
		/// <summary>-1 loops forever.</summary>
		public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; return this; }

		/// <summary>Plays from the given value to the one the target has now.</summary>
		public Tweener From()
		{
			swap();
			apply(Eased(0));
			return this;
		}

		public void Kill(bool complete = false)
		{
			if (!Running.Remove(this)) return;
			if (complete)
			{
				apply(Eased(1));
				if (onComplete != null) onComplete();
			}
		}

		internal void Play(bool forward)
		{
			backwards = !forward;
			playing = true;
		}

		bool TargetGone()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return (object)o != null && o == null;
		}

		float Eased(float p)
		{
			switch (ease)
			{
				case Ease.Linear: return p;
				case Ease.OutBack:
					p -= 1;
					return p * p * (2.70158f * p + 1.70158f) + 1;
				case Ease.OutBounce:
					if (p < 1 / 2.75f) return 7.5625f * p * p;
					if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
					if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
					p -= 2.625f / 2.75f;
					return 7.5625f * p * p + 0.984375f;
				default: return 1 - (1 - p) * (1 - p);
			}
		}

		static void Step(float dt)
		{
			foreach (Tweener t in Running.ToArray())
			{
				if (!Running.Contains(t)) continue;
				if (t.TargetGone()) { Running.Remove(t); continue; }
				if (!t.playing) continue;
				t.elapsed = Mathf.Clamp(t.elapsed + (t.backwards ? -dt : dt), 0, t.duration);
				t.apply(t.Eased(t.duration > 0 ? t.elapsed / t.duration : (t.backwards ? 0 : 1)));
				if (t.backwards && t.elapsed <= 0)
				{
					t.playing = false;
				}
				else if (!t.backwards && t.elapsed >= t.duration)
				{
					if (NextLoop(t)) { t.elapsed = 0; continue; }
					t.playing = false;
					if (t.autoKill) Running.Remove(t);
					if (t.onComplete != null) t.onComplete();
				}
			}
		}

		static bool NextLoop(Tweener t)
		{
			t.loopsDone++;
			return t.loops < 0 || t.loopsDone < t.loops;
		}

		internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			T start = get();
			Tweener t = new Tweener(target, duration);
			t.apply = p => set(lerp(start, end, p));
			t.swap = () => { T s = start; start = end; end = s; };
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static float Lerp(float a, float b, float p) { return a + (b - a) * p; }
		static Vector3 Lerp(Vector3 a, Vector3 b, float p) { return a + (b - a) * p; }
		static Color Lerp(Color a, Color b, float p)
		{
			return new Color(Lerp(a.r, b.r, p), Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p));
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return Tweener.To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, Lerp);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return Tweener.To(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Tweener.To(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, Lerp);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return Tweener.To(target, () => target.color, c => target.color = c, endValue, duration, Lerp);
		}

		/// <summary>Kills the target's tweens (completing them first when asked); returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			List<Tweener> own = Tweener.Running.FindAll(t => t.target == (object)target);
			foreach (Tweener t in own) t.Kill(complete);
			return own.Count;
		}

		public static int DOPlayForward(this Component target) { return Play(target, true); }

		public static int DOPlayBackwards(this Component target) { return Play(target, false); }

		static int Play(Component target, bool forward)
		{
			List<Tweener> own = Tweener.Running.FindAll(t => t.target == (object)target);
			foreach (Tweener t in own) t.Play(forward);
			return own.Count;
		}
	}
}
