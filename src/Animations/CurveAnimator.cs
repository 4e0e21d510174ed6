/*
 * Turns elapsed level time into curve-shaped progress that runs forward toward 1 or backward
 * toward 0, and can reverse mid-flight without a jump. No update loop drives it. Its state is just
 * a start time and a direction, and each Eval reads Time.timeSinceLevelLoad. It begins finished in
 * the backward direction, so Eval yields the curve at 0 until a Play call restarts it.
 */
using Helpers;
using UnityEngine;

namespace Animations {
	public class CurveAnimator {
		private AnimationCurve _curve;

		private float _unscaledDuration;
		private float _duration;
		private float _started;
		private bool _animatingForward;
		private bool _returnedFinishValue;
		private bool _notifiedOfFinish;
		/// <summary>
		/// This starts far outside any normal curve value, so the first Eval reports a change.
		/// </summary>
		private float _lastEval = -9999;

		private Callback _finishedForwardCallback;
		private Callback _finishedBackwardCallback;

		public bool AnimatingForward {
			get => _animatingForward;
		}

		public bool AnimationFinished {
			get => Time.timeSinceLevelLoad - _started >= _duration;
		}

		public CurveAnimator(float duration, AnimationCurve curve = null) {
			_curve = curve ?? AnimationHelpers.DefaultCurveEaseInOut;
			_unscaledDuration = duration;
			_updateAnimationDuration();
			SetToEndOfBackwardAnimation();
		}

		private void _updateAnimationDuration() {
			_duration = _unscaledDuration * AnimationHelpers.GetCurrentAnimationSpeedFactor();
		}

		/// <summary>
		/// Returns whether the value differs from the previous call. The finish callback fires on
		/// the second finished Eval rather than the first, so the caller has already received the
		/// final value before being notified.
		/// </summary>
		public bool Eval(out float value, out bool finished) {
			float elapsed = Time.timeSinceLevelLoad - _started;
			finished = elapsed >= _duration;
			value = _curve.Evaluate(_calculateProgress(finished, elapsed));
			bool didChange = _lastEval != value;
			_lastEval = value;

			if (finished) {
				if (_returnedFinishValue && !_notifiedOfFinish) {
					_notifyFinish();
				}
				_returnedFinishValue = true;
			}
			return didChange;
		}

		private float _calculateProgress(bool isFinished, float delta) {
			if (isFinished) {
				if (!_animatingForward) {
					return 0f;
				}
				return 1f;
			}
			
			float progress = delta / _duration;
			if (!_animatingForward) {
				progress = 1 - progress;
			}
			return progress;
		}

		private void _notifyFinish() {
			_notifiedOfFinish = true;
			if (_animatingForward) {
				_finishedForwardCallback?.Invoke();
			} else {
				_finishedBackwardCallback?.Invoke();
			}
		}

		public void SetToEndOfForwardAnimation() {
			_animatingForward = true;
			_notifiedOfFinish = false;
			_returnedFinishValue = false;
			_started = Time.timeSinceLevelLoad - _duration;
		}

		public void SetToEndOfBackwardAnimation() {
			_animatingForward = false;
			_notifiedOfFinish = false;
			_returnedFinishValue = false;
			_started = Time.timeSinceLevelLoad - _duration;
		}

		public void PlayForward(Callback finishedCallback = null, bool resetIfRunning = false) {
			_finishedForwardCallback = finishedCallback;
			_play(true, resetIfRunning);
		}

		public void PlayBackward(Callback finishedCallback = null, bool resetIfRunning = false) {
			_finishedBackwardCallback = finishedCallback;
			_play(false, resetIfRunning);
		}

		private void _play(bool forward, bool resetIfRunning = false) {
			_notifiedOfFinish = false;
			_returnedFinishValue = false;
			float timeSinceStart = Time.timeSinceLevelLoad - _started;
			if (timeSinceStart >= _duration || (resetIfRunning && _animatingForward == forward)) {
				_animatingForward = forward;
				_started = Time.timeSinceLevelLoad;
				return;
			}
			if (_animatingForward != forward) {
				_animatingForward = forward;
				// Mirrors the elapsed time so progress stays put. With duration 2 and 0.5 s into a
				// forward run, the new start is now - 1.5, giving backward progress 1 - 1.5/2 =
				// 0.25, the same as before.
				float cachedTimeSinceStart = Time.timeSinceLevelLoad + timeSinceStart;
				_started = cachedTimeSinceStart - _duration;
			}
		}

		/// <summary>
		/// Reverses through the resetIfRunning path, which mirrors a running animation. If a
		/// callback is stored for the target direction, it throws instead.
		/// </summary>
		public void ToggleDirection() {
			if (_animatingForward) {
				if(_finishedBackwardCallback != null)
					throw new System.Exception("When toggling directions we cannot work with callbacks to prevent bugs");
				PlayBackward(null, true);
			} else {
				if(_finishedForwardCallback != null)
					throw new System.Exception("When toggling directions we cannot work with callbacks to prevent bugs");
				PlayForward(null, true);
			}
		}
	}
}
