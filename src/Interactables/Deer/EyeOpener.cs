/*
 * Plays an eye-opening sequence when the scene starts by switching between the closed, half and
 * open objects. Start plays a tween from 0 to 3 over 2 seconds along openingCurve. Each Update in
 * which Eval returns true maps the value to a stage: up to 1 is closed, up to 2 is half open and
 * anything above is open. The first time the eye is fully open, it wakes every linked
 * AntlerMovement.
 */
using Animations;
using UnityEngine;

namespace Interactables.Deer
{
    public class EyeOpener : MonoBehaviour
    {
        public GameObject closed, half, open;
        public AnimationCurve openingCurve;
        public AntlerMovement[] antlers;
        
        private Animations.Tweens.TweenFloat _openingState;

        /// <summary>
        /// This makes WakeUp run only once, even though _fullyOpen is called on every frame in
        /// which the value is above 2.
        /// </summary>
        private bool _activatedAntlers;

        private void Start()
        {
            _close();
            _openingState = 0f.AnimTo(3, 2f, openingCurve);
            _openingState.PlayForward();
        }

        private void _close()
        {
            closed.SetActive(true);
            half.SetActive(false);
            open.SetActive(false);      
        }

        private void _halfOpen()
        {
            closed.SetActive(false);
            half.SetActive(true);
            open.SetActive(false);        
        }

        private void _fullyOpen()
        {
            closed.SetActive(false);
            half.SetActive(false);
            open.SetActive(true);

            if (!_activatedAntlers)
            {
                _activatedAntlers = true;
                foreach (var antlerMovement in antlers)
                {
                    antlerMovement.WakeUp();
                }
            }
        }

        
        private void Update()
        {
            if (_openingState.Eval(out var value, out var _))
            {
                // If the curve goes above 2 and then drops back, the eye shows half open again,
                // but the antlers stay awake.
                if (value <= 1)
                {
                    _close();
                }
                else if (value <= 2)
                {
                    _halfOpen();
                }
                else
                {
                    _fullyOpen();
                }
            }
        }
    }
}
