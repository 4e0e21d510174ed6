/*
 * Places and turns one vignette gradient around a base offset. SetDefault stores that offset, its
 * direction and a base angle, and InitLoops stores two sine-loop groups. Both of them, and every
 * Update, set localPosition to the offset pushed along its own direction by the movement group's
 * value, and set the z rotation to the base angle plus the rotation group's value. Nothing moves
 * until InitLoops supplies a movement group, and the rotation group is then used without a null
 * check.
 */
using Animations.Loops;
using UnityEngine;

namespace Effects
{
    public class GradientMovement : MonoBehaviour
    {
        private Vector3 _delta;
        private Vector3  _deltaNormalized;
        private float _baseRotation;

        private Animations.Loops.SineLoopGroup _movementGroup;
        private Animations.Loops.SineLoopGroup _rotationGroup;

        public void SetDefault(Vector3 delta, float baseRotation)
        {
            _delta = delta;
            // A zero offset normalizes to zero, so a gradient with no offset gets no sine movement
            // either.
            _deltaNormalized = _delta.normalized;
            _baseRotation = baseRotation;
            Update();
        }

        public void InitLoops(SineLoopGroup movementGroup, SineLoopGroup rotationGroup)
        {
            _movementGroup = movementGroup;
            _rotationGroup = rotationGroup;
            Update();
        }
        
        private void Update()
        {
            if (_movementGroup == null)
            {
                return;
            }
            transform.localPosition = _delta + _deltaNormalized * _movementGroup.Eval();
            transform.localRotation = Quaternion.Euler(0, 0, _baseRotation + _rotationGroup.Eval());
        }
    }
}
