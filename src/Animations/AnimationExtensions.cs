/*
 * Extension factories that turn a start value of Color, float, int, Quaternion, Vector2 or Vector3
 * into a one-shot tween or a looping tween toward a target. Each call returns a new object and
 * starts nothing more. A one-shot tween comes back resting at its start value, so the caller must
 * call PlayForward and then poll Eval each frame. A loop starts running as soon as it is built,
 * unless it is built stopped.
 */
using Animations.Loops;
using Animations.Tweens;
using UnityEngine;

namespace Animations {
	public static class AnimationExtensions {
		public static TweenColor AnimTo(this Color from, Color to, float duration, AnimationCurve curve = null) {
			return new TweenColor(from, to, duration, curve);
		}
		
		public static LoopTweenColor LoopBackAndForth(this Color from, Color to, float duration, AnimationCurve curve = null) {
			return new LoopTweenColor(from, to, duration, true, curve);
		}
		
		public static TweenFloat AnimTo(this float from, float to, float duration, AnimationCurve curve = null) {
			return new TweenFloat(from, to, duration, curve);
		}
		
		/// <summary>
		/// The int start is widened to float, so 3.AnimTo(5, ...) builds the same tween as
		/// 3f.AnimTo(5, ...).
		/// </summary>
		public static TweenFloat AnimTo(this int from, float to, float duration, AnimationCurve curve = null) {
			return new TweenFloat(from, to, duration, curve);
		}
		
		public static LoopTweenFloat LoopBackAndForth(this float from, float to, float duration, AnimationCurve curve = null) {
			return new LoopTweenFloat(from, to, duration, true, curve);
		}
		
		public static LoopTweenFloat LoopBackAndForth(this int from, float to, float duration, AnimationCurve curve = null) {
			return new LoopTweenFloat(from, to, duration, true, curve);
		}
		
		public static TweenQuaternion AnimTo(this Quaternion from, Quaternion to, float duration, AnimationCurve curve = null) {
			return new TweenQuaternion(from, to, duration, curve);
		}

		public static TweenVector2 AnimTo(this Vector2 from, Vector2 to, float duration, AnimationCurve curve = null) {
			return new TweenVector2(from, to, duration, curve);
		}

		/// <summary>
		/// The target is the start plus the delta: from (1, 2) with delta (0, 3) animates to (1,
		/// 5).
		/// </summary>
		public static TweenVector2 AnimToDelta(this Vector2 from, Vector2 delta, float duration, AnimationCurve curve = null) {
			return new TweenVector2(from, from + delta, duration, curve);
		}

		public static TweenVector3 AnimTo(this Vector3 from, Vector3 to, float duration, AnimationCurve curve = null) {
			return new TweenVector3(from, to, duration, curve);
		}

		/// <summary>
		/// Every component is scaled by the same factor: (2, 4, 0) with scale 1.5 tweens to (3, 6,
		/// 0).
		/// </summary>
		public static TweenVector3 ScaleBy(this Vector3 from, float scale, float duration, AnimationCurve curve = null) {
			return new TweenVector3(from, from * scale, duration, curve);
		}

		public static TweenVector3 AnimToDelta(this Vector3 from, Vector3 delta, float duration, AnimationCurve curve = null) {
			return new TweenVector3(from, from + delta, duration, curve);
		}

		/// <summary>
		/// Unlike the Color and float variants, this one can be built already stopped, holding the
		/// start value until Restart is called.
		/// </summary>
		public static LoopTweenVector3 LoopBackAndForth(this Vector3 from, Vector3 to, float duration, bool startStopped = false, AnimationCurve curve = null) {
			return new LoopTweenVector3(from, to, duration, true, startStopped, curve);
		}

		public static LoopTweenVector3 LoopToScaleBackAndForth(this Vector3 from, float scale, float duration, bool startStopped = false, AnimationCurve curve = null) {
			return new LoopTweenVector3(from, from * scale, duration, true, startStopped, curve);
		}
	}
}
