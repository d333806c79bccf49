// Stand-in for the HOTween tween library (Holoville.HOTween), not the real library: tweens move a named
// Vector3/float field or property of their target (a Quaternion property takes Euler angles) on the
// engine's clock, from a hidden object kept across scene loads; a destroyed target drops its tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// This stub defines only three ease types and implements only these, whereas HOTween offers
	/// many more curves.
	/// </summary>
	public enum EaseType { Linear, EaseOutBack, EaseInBounce }

	public enum LoopType { Restart, Yoyo }

	public class TweenParms
	{
		internal List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.Linear;
		internal float delay;

		public TweenParms Prop(string name, object value) { props.Add(new KeyValuePair<string, object>(name, value)); return this; }
		public TweenParms Ease(EaseType type) { ease = type; return this; }
		public TweenParms Delay(float seconds) { delay = seconds; return this; }
	}

	public class SequenceParms
	{
		internal TweenDelegate.TweenCallback onComplete;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;

		public SequenceParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
		public SequenceParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
	}

	// Plays a timeline of `duration` seconds `loops` times (-1: for ever), Yoyo loops running backwards
	// every other time, then calls onComplete.
	public abstract class ABSTweenComponent
	{
		internal TweenDelegate.TweenCallback onComplete;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool paused;
		float elapsed;

		internal abstract float duration { get; }
		internal abstract bool targetsAlive { get; }
		internal abstract void Goto(float time);

		public void Play() { paused = false; HOTween.Add(this); }
		public void Pause() { paused = true; }

		// False once finished.
		internal bool Advance(float dt) {
			elapsed += dt;
			float d = duration;
			if (loops >= 0 && elapsed >= d * loops) {
				Goto(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : d);
				if (onComplete != null) onComplete();
				return false;
			}
			int loop = d > 0f ? (int)(elapsed / d) : 0;
			float t = elapsed - loop * d;
			Goto(loopType == LoopType.Yoyo && loop % 2 == 1 ? d - t : t);
			return true;
		}
	}

	public class Tweener : ABSTweenComponent
	{
		class Prop { public MemberInfo member; public object from, to; }

		object target;
		float time, delay;
		EaseType ease;
		bool isFrom;
		internal bool started;
		List<Prop> props = new List<Prop>();

		internal Tweener(object target, float time, TweenParms p, bool isFrom) {
			this.target = target; this.time = time; this.isFrom = isFrom;
			ease = p.ease; delay = p.delay;
			foreach (KeyValuePair<string, object> kv in p.props) {
				Prop prop = new Prop();
				MemberInfo[] m = target.GetType().GetMember(kv.Key, BindingFlags.Public | BindingFlags.Instance);
				prop.member = m[0];
				// A From tween goes from the given value to the value the member has now.
				if (isFrom) { prop.from = kv.Value; prop.to = Get(prop.member); } else prop.to = kv.Value;
				props.Add(prop);
			}
		}

		internal override float duration { get { return delay + time; } }
		internal override bool targetsAlive { get { return !(target is UnityEngine.Object) || (UnityEngine.Object)target != null; } }

		internal override void Goto(float t) {
			if (!started) {
				started = true;
				foreach (Prop p in props) if (!isFrom) p.from = Get(p.member);
			}
			float f = time > 0f ? Mathf.Clamp01((t - delay) / time) : 1f;
			f = Ease(ease, f);
			foreach (Prop p in props) Set(p.member, Lerp(p.from, p.to, f));
		}

		object Get(MemberInfo m) {
			object v = m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target, null);
			return v is Quaternion ? (object)((Quaternion)v).eulerAngles : v;
		}

		void Set(MemberInfo m, object v) {
			Type type = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
			if (type == typeof(Quaternion)) v = Quaternion.Euler((Vector3)v);
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, v); else ((PropertyInfo)m).SetValue(target, v, null);
		}

		static object Lerp(object a, object b, float f) {
			if (b is Vector3) { Vector3 va = (Vector3)a; return va + ((Vector3)b - va) * f; }
			float fa = Convert.ToSingle(a);
			return fa + (Convert.ToSingle(b) - fa) * f;
		}

		static float Ease(EaseType type, float t) {
			switch (type) {
			case EaseType.EaseOutBack:
				const float s = 1.70158f;
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			case EaseType.EaseInBounce:
				return 1f - BounceOut(1f - t);
			default:
				return t;
			}
		}

		static float BounceOut(float t) {
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}

	// Tweens one after another; created paused until Play.
	public class Sequence : ABSTweenComponent
	{
		List<Tweener> items = new List<Tweener>();
		List<float> starts = new List<float>();
		float total;

		public Sequence(SequenceParms p) { onComplete = p.onComplete; loops = p.loops; loopType = p.loopType; paused = true; }

		public float Append(Tweener t) {
			HOTween.Remove(t);
			items.Add(t);
			starts.Add(total);
			total += t.duration;
			return total;
		}

		internal override float duration { get { return total; } }
		internal override bool targetsAlive { get { return items.TrueForAll(t => t.targetsAlive); } }

		internal override void Goto(float time) {
			for (int i = items.Count - 1; i >= 0; i--) if (time < starts[i] && items[i].started) items[i].Goto(0f);
			for (int i = 0; i < items.Count; i++) if (time >= starts[i]) items[i].Goto(Mathf.Min(time - starts[i], items[i].duration));
		}
	}

	public static class HOTween
	{
		static List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		static HOTweenRunner runner;

		/// <summary>
		/// This stub ignores all three arguments and always keeps its runner across scene loads,
		/// unlike HOTween's Init, which uses them to choose whether the instance persists, whether
		/// it is renamed with the tween count and whether the overwrite manager is enabled.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstanceToCountTweens, bool allowOverwriteManager) { EnsureRunner(); }

		public static Tweener To(object target, float duration, TweenParms parms) { return Start(new Tweener(target, duration, parms, false)); }

		public static Tweener From(object target, float duration, TweenParms parms) { return Start(new Tweener(target, duration, parms, true)); }

		static Tweener Start(Tweener t) {
			t.Play();
			return t;
		}

		internal static void Add(ABSTweenComponent t) {
			EnsureRunner();
			if (!tweens.Contains(t)) tweens.Add(t);
		}

		internal static void Remove(ABSTweenComponent t) { tweens.Remove(t); }

		// A new runner (first use, or after the engine dropped the old one) starts with no tweens.
		static void EnsureRunner() {
			if (runner != null) return;
			tweens.Clear();
			GameObject go = new GameObject("HOTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<HOTweenRunner>();
		}

		internal static void Update(float dt) {
			foreach (ABSTweenComponent t in tweens.ToArray()) {
				if (!tweens.Contains(t) || t.paused) continue;
				if (!t.targetsAlive || !t.Advance(dt)) tweens.Remove(t);
			}
		}
	}

	public class HOTweenRunner : MonoBehaviour
	{
		void Update() { HOTween.Update(Time.deltaTime); }
	}
}
