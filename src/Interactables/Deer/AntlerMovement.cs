/*
 * Rocks an antler back and forth and blends it from a sleeping pose to an awake pose. Two loops
 * swing between -sleepingRotation and sleepingRotation and between -normalRotation and
 * normalRotation, both over rotationInterval. A wake tween from 0 to 1 over wakeupTime along
 * wakeupCurve blends between the two base angles and between the two swings. The same ratio fades
 * the background blur from transparent to a color pulsing between highlight1 and highlight2.
 * WakeUp starts that tween.
 */
using Animations;
using Animations.Loops;
using Animations.Tweens;
using UnityEngine;

namespace Interactables.Deer
{
    public class AntlerMovement : MonoBehaviour
    {
        private static readonly Color _transparent = new Color(1f, 1f, 1f, 0f);
        public float sleepingAngle;
        public float sleepingRotation;
        public float rotationInterval;
        public float wakeupTime;
        public float normalAngle;
        public float normalRotation;
        public Color highlight1, highlight2;
        public float colorPulseInterval;
        
        public SpriteRenderer backgroundBlur;

        public AnimationCurve wakeupCurve;
        
        private TweenFloat _wakeTransition;
        private LoopTweenFloat _sleepBackAndForth;
        private LoopTweenFloat _awakeBackAndForth;

        private LoopTweenColor _highlightLoop;

        private void Awake()
        {
            _sleepBackAndForth = (-sleepingRotation).LoopBackAndForth(sleepingRotation, rotationInterval);
            _awakeBackAndForth = (-normalRotation).LoopBackAndForth( normalRotation, rotationInterval);

            _wakeTransition = 0.AnimTo(1, wakeupTime, wakeupCurve);
            
            _highlightLoop = highlight1.LoopBackAndForth(highlight2, colorPulseInterval);
        }
        
        private void Update()
        {
            // The ratio is read every frame and its bool result is ignored.
            _wakeTransition.Eval(out var wakeRatio, out var _);
            // Example: at a ratio of 0.5 the angle is halfway between sleepingAngle and
            // normalAngle, plus the average of the two current swings.
            transform.localRotation = Quaternion.Euler(0,0,Mathf.Lerp(sleepingAngle, normalAngle, wakeRatio) + Mathf.Lerp(_sleepBackAndForth.Eval(), _awakeBackAndForth.Eval(), wakeRatio));
            backgroundBlur.color = Color.Lerp(_transparent, _highlightLoop.Eval(), wakeRatio);
        }

        public void WakeUp()
        {
            _wakeTransition.PlayForward();
        }
    }
}
