// Stand-in for DOTween (DG.Tweening): a small tween engine driven by the host's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, OutQuad, InCubic, OutCubic, InQuint, OutQuint, InCirc }

	public enum LoopType { Restart, Yoyo }

	public static class DOTween
	{
		public static float timeScale = 1;

		static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Host.onUpdate += Update;
			Host.onReset += () => { tweens.Clear(); timeScale = 1; };
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
		}

		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Add(new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), (a, b) => a + b));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
		}

		public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Add(new TweenerCore<Color>(getter, setter, endValue, duration,
				(a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
				(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a)));
		}

		static Tweener Add(Tweener t)
		{
			tweens.Add(t);
			return t;
		}

		// Tweens created during this pass (from callbacks) start on the next frame.
		static void Update()
		{
			float scaled = Time.deltaTime * timeScale;
			float unscaled = Time.unscaledDeltaTime * timeScale;
			int n = tweens.Count;
			for (int i = 0; i < n; i++)
			{
				Tween t = tweens[i];
				if (t.active) t.Update(t.isIndependentUpdate ? unscaled : scaled);
			}
			tweens.RemoveAll(t => !t.active);
		}

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
			case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
			case Ease.InCubic: return t * t * t;
			case Ease.OutCubic: { float u = 1 - t; return 1 - u * u * u; }
			case Ease.InQuint: return t * t * t * t * t;
			case Ease.OutQuint: { float u = 1 - t; return 1 - u * u * u * u * u; }
			case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
			default: return t;
			}
		}
	}

	public class Tween
	{
		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isIndependentUpdate;
		internal bool isRelative;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal UnityEngine.Object target;
		internal TweenCallback onStart, onUpdate, onComplete;
		bool started;
		float elapsed;

		// The game only kills without completing: the tween stops where it is, with no callback.
		public void Kill(bool complete = false)
		{
			// complete is ignored in this stub, so Kill(true) acts like Kill(false); DOTween would
			// first send the tween to its end value and fire OnComplete.
			active = false;
		}

		internal void Update(float dt)
		{
			// A tween on a destroyed object dies quietly, as its target is gone.
			if (!ReferenceEquals(target, null) && target == null)
			{
				active = false;
				return;
			}
			if (!isPlaying) return;
			if (delay > 0)
			{
				delay -= dt;
				if (delay > 0) return;
				dt = -delay;
				delay = 0;
			}
			if (!started)
			{
				started = true;
				Startup();
				if (onStart != null) onStart();
			}
			elapsed += dt;
			// The small margin absorbs the rounding of summed frame times, so a 1 s tween ends on frame 60.
			bool done = duration <= 0 || (loops >= 0 && elapsed >= duration * loops - 1e-4f);
			float p;
			if (done)
				p = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0 : 1;
			else
			{
				int loop = (int)(elapsed / duration);
				p = (elapsed - loop * duration) / duration;
				if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
			}
			Apply(DOTween.Evaluate(ease, p));
			if (onUpdate != null) onUpdate();
			if (done)
			{
				active = false;
				if (onComplete != null) onComplete();
			}
		}

		internal virtual void Startup() { }
		internal virtual void Apply(float t) { }
	}

	public class Tweener : Tween
	{
		internal virtual void DoFrom() { }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { t.isRelative = true; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		/// <summary>
		/// SetTarget is internal in this stub, so game code cannot call it, unlike DOTween, where
		/// it is public.
		/// </summary>
		internal static T SetTarget<T>(this T t, UnityEngine.Object target) where T : Tween { t.target = target; return t; }

		// The target jumps to the given value now and the tween runs back to where it was.
		public static T From<T>(this T t) where T : Tweener { t.DoFrom(); return t; }
	}
}

namespace DG.Tweening.Core
{
	public class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		T startValue, endValue;
		bool isFrom;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.add = add;
		}

		internal override void Startup()
		{
			if (isFrom) return;
			startValue = getter();
			if (isRelative) endValue = add(startValue, endValue);
		}

		internal override void DoFrom()
		{
			isFrom = true;
			startValue = endValue;
			endValue = getter();
			setter(startValue);
		}

		internal override void Apply(float t)
		{
			setter(lerp(startValue, endValue, t));
		}
	}
}
