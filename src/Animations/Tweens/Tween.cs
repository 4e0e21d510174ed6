/*
 * One-shot tweens between From and To, driven by a CurveAnimator that supplies shaped progress and
 * direction, which each subclass maps onto its own type. Eval is meant to be polled. It returns
 * true only when the value changed, and it always hands back the most recent value. The play,
 * toggle and set-to-end methods pass straight through to the animator. From and To are public and
 * are read whenever progress changes, so editing them mid-run takes effect at the next change.
 */
using Helpers;
using UnityEngine;

namespace Animations.Tweens {
	public abstract class Tween<T> {
		public T From;
		public T To;
		/// <summary>
		/// This holds default(T) until the first changed Eval.
		/// </summary>
		private T _lastValue;
		protected readonly CurveAnimator Animator;
		public bool AnimatingForward {
			get => Animator.AnimatingForward;
		}

		public bool AnimationFinished {
			get => Animator.AnimationFinished;
		}

		protected Tween(T from, T to, CurveAnimator animator) {
			Animator = animator;
			From = from;
			To = to;
		}

		/// <summary>
		/// When progress did not change, the placeholder output from the subclass is discarded and
		/// the cached value is returned instead.
		/// </summary>
		public bool Eval(out T value, out bool finished) {
			bool didChange = _evalInner(out T calculatedValue, out finished);
			
			if (didChange) {
				value = _lastValue = calculatedValue;
				return true;
			}
			
			value = _lastValue;
			return false;
		}

		protected abstract bool _evalInner(out T value, out bool finished);

		public void SetToEndOfForwardAnimation() {
			Animator.SetToEndOfForwardAnimation();
		}

		public void SetToEndOfBackwardAnimation() {
			Animator.SetToEndOfBackwardAnimation();
		}

		public void ToggleDirection() {
			Animator.ToggleDirection();
		}

		public void PlayForward(Callback finishedCallback = null, bool resetIfRunning = false) {
			Animator.PlayForward(finishedCallback, resetIfRunning);
		}

		public void PlayBackward(Callback finishedCallback = null, bool resetIfRunning = false) {
			Animator.PlayBackward(finishedCallback, resetIfRunning);
		}

		/// <summary>
		/// Chooses the direction from a flag, and stores the callback for that direction only.
		/// </summary>
		public void Play(bool forward, Callback finishedCallback = null, bool resetIfRunning = false) {
			if (forward) {
				Animator.PlayForward(finishedCallback, resetIfRunning);
			} else {
				Animator.PlayBackward(finishedCallback, resetIfRunning);
			}
		}
	}

	public class TweenColor : Tween<Color> {
		public TweenColor(Color from, Color to, float duration, AnimationCurve curve = null) : base(from, to, new CurveAnimator(duration, curve)) { }
		
		protected override bool _evalInner(out Color value, out bool finished) {
			if (Animator.Eval(out float eval, out finished)) {
				// Color.Lerp, Mathf.Lerp and Quaternion.Slerp clamp a curve overshoot, while the
				// Vector2 and Vector3 tweens use LerpUnclamped and follow it past the endpoints.
				value = Color.Lerp(From, To, eval);
				return true;
			}

			value = Color.black;
			return false;
		}
	}
	
	public class TweenFloat : Tween<float> {
		public TweenFloat(float from, float to, float duration, AnimationCurve curve = null) : base(from, to, new CurveAnimator(duration, curve)) {}

		protected override bool _evalInner(out float value, out bool finished) {
			if (Animator.Eval(out float eval, out finished)) {
				value = Mathf.Lerp(From, To, eval);
				return true;
			}
			value = 0;
			return false;
		}

		public static TweenFloat ZeroToOne(float duration, AnimationCurve curve = null) {
			return new TweenFloat(0, 1, duration, curve);
		}
		public static TweenFloat OneToZero(float duration, AnimationCurve curve = null) {
			return new TweenFloat(1, 0, duration, curve);
		}
	}

	public class TweenQuaternion : Tween<Quaternion> {
		public TweenQuaternion(Quaternion from, Quaternion to, float duration, AnimationCurve curve = null) : base(from, to, new CurveAnimator(duration, curve)) {}

		protected override bool _evalInner(out Quaternion value, out bool finished) {
			if (Animator.Eval(out float eval, out finished)) {
				value = Quaternion.Slerp(From, To, eval);
				return true;
			}
			value = Quaternion.identity;
			return false;
		}
	}

	public class TweenVector2 : Tween<Vector2> {
		public TweenVector2(Vector2 from, Vector2 to, float duration, AnimationCurve curve = null) : base(from, to, new CurveAnimator(duration, curve)) {}
		/// <summary>
		/// Both endpoints start at zero, so From and To must be assigned before playing for the
		/// tween to move.
		/// </summary>
		public TweenVector2(float duration, AnimationCurve curve = null) : this(Vector2.zero, Vector2.zero, duration, curve) {}

		protected override bool _evalInner(out Vector2 value, out bool finished) {
			if (Animator.Eval(out float eval, out finished)) {
				value = Vector2.LerpUnclamped(From, To, eval);
				return true;
			}
			value = Vector2.zero;
			return false;
		}
	}

	public class TweenVector3 : Tween<Vector3> {
		public TweenVector3(Vector3 from, Vector3 to, float duration, AnimationCurve curve = null) : base(from, to, new CurveAnimator(duration, curve)) {}
		public TweenVector3(float duration, AnimationCurve curve = null) : this(Vector3.zero, Vector3.zero, duration, curve) {}

		protected override bool _evalInner(out Vector3 value, out bool finished) {
			if (Animator.Eval(out float eval, out finished)) {
				value = Vector3.LerpUnclamped(From, To, eval);
				return true;
			}
			value = Vector3.zero;
			return false;
		}
	}
}
