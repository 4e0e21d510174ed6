/*
 * Looping tweens that repeat between a start value and a target, either wrapping back to the start
 * or ping-ponging. The base class turns elapsed level time into curve progress and caches the last
 * curve value, which a stopped loop keeps returning. Subclasses only lerp From to To with that
 * value. Stopping is immediate through Stop or deferred to the next cycle boundary through
 * StopOnLoopEnd, and Restart clears both.
 */
using Helpers;
using UnityEngine;

namespace Animations.Loops
{
    public abstract class LoopTween <T>
    {
        public T From;
        public T To;
        
        private AnimationCurve _curve;
        private readonly bool _backAndForth;
		private readonly float _unscaledDuration;
        private float _duration;
        private float _started;
        private bool _stopped;
        private bool _stopOnLoopEnd;
        private Callback _finishCallback;
        private bool _lastDirectionWasBackward;
        private float _lastProgress;
        /// <summary>
        /// This is curve output rather than a T: the progress that a stopped loop freezes at.
        /// </summary>
        private float _lastValue;

        public abstract T Eval();

        public bool Stopped {
            get => _stopped;
        }
        
        protected LoopTween(T from, T to, float duration, bool backAndForth, AnimationCurve curve = null) {
            From = from;
            To = to;
            _curve = curve ?? AnimationHelpers.DefaultCurveEaseInOut;
			_backAndForth = backAndForth;
            _unscaledDuration = duration;
			_updateAnimationDuration();
			Restart();
            // Seeds _lastValue with the curve at progress 0, so a loop stopped right after
            // construction holds the start value.
            _evalProgress();
        }

		private void _updateAnimationDuration() {
            _duration = (_unscaledDuration * AnimationHelpers.GetCurrentAnimationSpeedFactor());
        }
        
        /// <summary>
        /// Restarting also drops any pending StopOnLoopEnd request and its callback.
        /// </summary>
        public void Restart() {
            _started = Time.timeSinceLevelLoad;
            _stopped = false;
            _finishCallback = null;
            _stopOnLoopEnd = false;
            _lastDirectionWasBackward = false;
            _lastProgress = 0;
        }

        public void Stop() {
            _stopped = true;
        }

        public void StopOnLoopEnd(Callback finishCallback = null) {
            _stopOnLoopEnd = true;
            _finishCallback = finishCallback;
        }

        protected float _evalProgress() {
            if (_stopped) {
                return _lastValue;
            }
            if (!_backAndForth) {
                return _evalStandardLoop();
            }
            return _evalBackAndForthLoop();
        }
        
        private float _evalBackAndForthLoop() {
            // Progress runs over [0, 2). With duration 1 and 1.25 s elapsed it is 1.25, a backward
            // half, which is mirrored to 2 - 1.25 = 0.75 before the curve lookup.
            float linearProgress = (Time.timeSinceLevelLoad - _started) / _duration % 2f;
            bool backward = linearProgress >= 1f;

            // A loop ends when a backward half gives way to a forward one, so a deferred stop
            // lands near From and keeps the last backward value.
            if (_stopOnLoopEnd && !backward && _lastDirectionWasBackward) {
                _finishCallback?.Invoke();
                _stopped = true;
                return _lastValue;
            }

            _lastDirectionWasBackward = backward;
            _lastProgress = linearProgress;
            _lastValue = _curve.Evaluate(backward ? 2 - linearProgress : linearProgress);
            return _lastValue;
        }

        private float _evalStandardLoop() {
            float linearProgress = (Time.timeSinceLevelLoad - _started) / _duration % 1f;

            // A drop in progress means the cycle wrapped, for example 0.95 then 0.02. The stop
            // keeps the 0.95 value rather than jumping to the start.
            if (_stopOnLoopEnd && linearProgress < _lastProgress) {
                _finishCallback?.Invoke();
                _stopped = true;
                return _lastValue;
            }

            _lastProgress = linearProgress;
            _lastValue = _curve.Evaluate(linearProgress);
            return _lastValue;
        }
    }

    public class LoopTweenColor : LoopTween<Color>
    {
        public LoopTweenColor(Color from, Color to, float duration, bool backAndForth = true, AnimationCurve curve = null)
        : base(from, to, duration, backAndForth, curve) {}
        public override Color Eval() {
            return Color.Lerp(From, To, _evalProgress());
        }
    }

    public class LoopTweenFloat : LoopTween<float>
    {
        public LoopTweenFloat(float from, float to, float duration, bool backAndForth = true, AnimationCurve curve = null)
            : base(from, to, duration, backAndForth, curve) {}
        /// <summary>
        /// This lerp is unclamped, so a curve that overshoots 0..1 carries the float past From or
        /// To, while the Color and Vector3 loops clamp instead.
        /// </summary>
        public override float Eval() {
            return Mathf.LerpUnclamped(From, To, _evalProgress());
        }
    }

    public class LoopTweenVector3 : LoopTween<Vector3>
    {
        public LoopTweenVector3(Vector3 from, Vector3 to, float duration, bool backAndForth = true, bool startStopped = false, AnimationCurve curve = null)
            : base(from, to, duration, backAndForth, curve) {
            if (startStopped) {
                Stop();
            }
        }
        public override Vector3 Eval() {
            return Vector3.Lerp(From, To, _evalProgress());
        }
    }
}
