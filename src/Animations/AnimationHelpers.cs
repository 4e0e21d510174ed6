/*
 * Shared animation settings: a lazily built ease-in-out curve from (0, 0) to (1, 1), and a
 * duration factor that returns 1.
 */
using UnityEngine;

namespace Animations {
	public class AnimationHelpers {
		private static AnimationCurve _defaultCurveEaseInOut;
		public static AnimationCurve DefaultCurveEaseInOut {
			get {
				if (_defaultCurveEaseInOut == null)
					_defaultCurveEaseInOut = AnimationCurve.EaseInOut(0, 0, 1, 1);
				return _defaultCurveEaseInOut;
			}
		}
		
		public static float GetCurrentAnimationSpeedFactor() {
			return 1;
		}
	}
}
