/*
 * Spreads count copies of a gradient around an ellipse and makes them sway and pulse. Start reads
 * the ellipse from the local positions of bottomLeft and topRight and steps an equal angle around
 * it. Each copy is placed at the ellipse point scaled by extension, turned along its outward
 * direction, and given a GradientMovement with random movement and rotation sine groups. Each
 * Update multiplies a slow sine value by the heartbeat tween's value and rescales every gradient's
 * base offset with it. TriggerHeartBeat restarts that tween, and Awake publishes the component as
 * Instance.
 */
using System.Collections.Generic;
using Animations;
using Animations.Loops;
using UnityEngine;
using UnityEngine.Serialization;

namespace Effects
{
    public class Vignette : MonoBehaviour
    {
        public static Vignette Instance;
        
        public GameObject topRight, bottomLeft;
        public GameObject gradient;
        
        public int count;
        public float variationPercent;
        public float extension;

        public int movementLoopsMin;
        public int movementLoopsMax;
        public float movementAmplitudeMin;
        public float movementAmplitudeMax;
        public float movementFrequencyMin;
        public float movementFrequencyMax;

        public int rotationLoopsMin;
        public int rotationLoopsMax;
        public float rotationAmplitudeMin;
        public float rotationAmplitudeMax;
        public float rotationFrequencyMin;
        public float rotationFrequencyMax;
        
        /// <summary>
        /// These three lists line up by index: the mover, its unscaled base offset and its base
        /// rotation.
        /// </summary>
        private List<GradientMovement> _gradients = new List<GradientMovement>();
        private List<Vector3> _gradientsDeltas = new List<Vector3>();
        private List<float> _gradientsRotation = new List<float>();
        public AnimationCurve heartBeatCurve;
        public float heartBeatLength;

        private Animations.Loops.SineLoopAnimator _testLoop;
        private Animations.Tweens.TweenFloat _heartBeatScale;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // For example, count 8 gives steps of π/4, or 45°. With count 0 the loop below never
            // runs.
            var angStep = 2 * Mathf.PI / count;
            var currentAngle = 0f;
            
            var bl = bottomLeft.transform.localPosition;
            var tr = topRight.transform.localPosition;

            // A and B are the half-width and half-height of the ellipse, and midPoint is its
            // centre.
            var midPoint = bl + (tr - bl) / 2;
            var A = (tr.x - bl.x) / 2;
            var B = (tr.y - bl.y) / 2;

            
            float lastRot = -1;
            
            for(var i = 0; i < count; i++)
            {
                var go = Instantiate(gradient, transform);
                go.name = $"vign_grad_{i}";

                var delta = new Vector3(A * Mathf.Cos(currentAngle), B * Mathf.Sin(currentAngle), 0);
                var deltaExtended = delta * extension;
                
                go.transform.localPosition = midPoint + deltaExtended;

                // Vector3.Angle gives an unsigned value from 0 to 180. Once it starts to fall past
                // the halfway point, it is mirrored to 360 minus the angle. Example for count 4:
                // the raw angles are 0, 90, 180 and 90, and the last one becomes 270.
                var rot = Vector3.Angle(delta, Vector3.right);
                if (rot < lastRot)
                {
                    rot = 360 - rot;
                }

                go.transform.localRotation = Quaternion.Euler(0,0, rot);
                lastRot = rot;

                var moverInstance = go.AddComponent<GradientMovement>();
                _gradients.Add(moverInstance);
                // The full extended offset is stored here, but each Update later replaces it with
                // a scaled copy.
                moverInstance.SetDefault(deltaExtended, rot);
                moverInstance.InitLoops(
                    Animations.Loops.SineLoopGroup.CreateRandomGroup(movementLoopsMin, movementLoopsMax, movementAmplitudeMin, movementAmplitudeMax, movementFrequencyMin, movementFrequencyMax),
                    Animations.Loops.SineLoopGroup.CreateRandomGroup(rotationLoopsMin, rotationLoopsMax, rotationAmplitudeMin, rotationAmplitudeMax, rotationFrequencyMin, rotationFrequencyMax)
                    );
                
                _gradientsDeltas.Add(deltaExtended);
                _gradientsRotation.Add(rot);

                currentAngle += angStep;
            }

            // _testLoop supplies the slow amplitude factor that Update reads at the level time.
            _testLoop = new SineLoopAnimator(0.1f, 0.3f, 0, 1);
            // The heartbeat tween is created but not played here; TriggerHeartBeat starts it.
            _heartBeatScale = Animations.Tweens.TweenFloat.OneToZero(heartBeatLength, heartBeatCurve);
        }

        private void Update()
        {
            var amplitude = _testLoop.Eval(Time.timeSinceLevelLoad);
            // The bool result is ignored, so heartBeatDelta is used every frame whether or not the
            // tween is running.
            _heartBeatScale.Eval(out var heartBeatDelta, out var _);

            // This is the scale for every base offset this frame. At 1 the offsets keep their full
            // extension, and at 0 they collapse to zero.
            amplitude *= heartBeatDelta;

            for (var i = 0; i < _gradients.Count; i++)
            {
                _gradients[i]
                    .SetDefault(_gradientsDeltas[i] * amplitude, _gradientsRotation[i]);
            }
        }

        public void TriggerHeartBeat()
        {
            // Replays the heartbeat curve from its start, even while it still runs.
            _heartBeatScale.PlayForward(resetIfRunning: true);
        }
    }
}
