/*
 * Spins the spine when BodyClockIntestine asks. TriggerGoRound creates a tween the first time it
 * is called, from the current z angle to -35999.965 degrees over 19.4 seconds, which is just short
 * of 100 backward turns. It then plays the tween, and later calls replay that same tween. Update
 * applies the tween value whenever Eval returns true. StopRotation moves the tween to the end of
 * its backward animation.
 */
using Animations;
using Animations.Tweens;
using UnityEngine;

namespace Interactables.BodyClock
{
    public class BodyClockSpine : MonoBehaviour
    {
        public static BodyClockSpine Instance;
        private TweenFloat _rotation;
        
        private void Awake()
        {
            Instance = this;
        }

        public void TriggerGoRound()
        {
            Debug.LogWarning("trigger go round!");
            if (_rotation == null)
            {
                _rotation = transform.localRotation.eulerAngles.z.AnimTo(-35999.965f, 19.4f);
            }
            _rotation.PlayForward();
        }

        private void Update()
        {
            if (_rotation != null && _rotation.Eval(out var value, out var _))
            {
                transform.localRotation = Quaternion.Euler(0, 0, value);
            }
        }

        public void StopRotation()
        {
            _rotation?.SetToEndOfBackwardAnimation();
        }
    }
}
