/*
 * Intro vignette: a ring of gradient objects around this object's screen point that widens while
 * the mouse moves near it and shrinks back when the mouse leaves. Start spawns count copies of
 * gradient on a circle of initialRadius and stores each copy's offset and rotation. Update scales
 * every offset by _currentRadius / initialRadius. Nothing responds until TextFinishedWriting is
 * called. A click near the centre once the radius passes triggerRadius starts three tweens: one
 * spreads the ring, one moves this object to its parent's origin and one fades the text. The code
 * then switches to the deer scene and deactivates the intro.
 */
using System.Collections.Generic;
using Animations;
using Animations.Loops;
using Animations.Tweens;
using Effects;
using Interactables.Scenes;
using UnityEngine;

namespace Interactables.IntroOpeningNS
{
    public class IntroOpening : MonoBehaviour
    {
        public static IntroOpening Instance;
        
        public GameObject gradient;
        public int count;
        public float initialRadius;
        public float easyRadius;
        public float triggerRadius;
        public float maxRadius;

        public float mouseTriggerDist;
        public float openSpeed;
        public float closeSpeed;

        public float transitionDurationGradients;
        public float transitionMaxGradients;
        
        public float transitionDurationOpening;
        public CanvasGroup textCanvas;
        
        private float _currentRadius;
        private Vector2 _screenPosition;

        private Vector2 _lastMousePosition;

        private bool _introFinished;
        private bool _openingTriggered;

        private TweenFloat _deltaMove;
        private TweenVector3 _openingMove;
        private TweenFloat _alphaLevel;

        private bool _sceneSwitched;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // The centre is taken once, in screen pixels, so moving this object or the camera
            // afterwards does not update it.
            _screenPosition = GameManager.Instance.MainCamera.WorldToScreenPoint(transform.position);
            Debug.Log($"Opening {_screenPosition}");

            // Children are spaced evenly around the circle; with count 8 each step is PI/4, or 45
            // degrees.
            var anglePerChild = Mathf.PI * 2 / count;
            float angle = 0;

            float sx = initialRadius;
            float sy = initialRadius;
            float lastAngle = -1f;
            
            for (int i = 0; i < count; i++)
            {
                var newChild = Instantiate(gradient, transform);
                newChild.name = $"vign_grad_{i}";

                var pos = new Vector3(sx * Mathf.Cos(angle), sy * Mathf.Sin(angle), 0);
                var quadPos = pos * 1f;
                newChild.transform.localPosition = quadPos;
                var rotation = Vector3.Angle(pos, Vector3.right);
                // Vector3.Angle only returns 0 to 180, so once the value drops below the previous
                // one it is mirrored. For example, at 225 degrees Angle gives 135, which is below
                // the previous 180, and becomes 360 - 135 = 225.
                if (rotation < lastAngle)
                {
                    rotation = 360 - rotation;
                }
                newChild.transform.localRotation = Quaternion.Euler(0f, 0f, rotation);
                
                lastAngle = rotation;

                var grad = newChild.AddComponent<GradientMovement>();
                _gradients.Add(grad);
                _gradientsDeltas.Add(quadPos);
                _gradientsRotation.Add(rotation);
                
                grad.SetDefault(quadPos, rotation);

                var loopSet = SineLoopGroup.CreateRandomGroup(2, 4, 0.07f, 0.15f, 0.1f, 0.3f);
                grad.InitLoops(loopSet, SineLoopGroup.CreateRandomGroup(0,0,0,0,0,0));
                  
                angle += anglePerChild;
            }

            // The radius starts at initialRadius, so the scale factor used in Update starts at 1.
            _currentRadius = initialRadius;
        }

        private List<GradientMovement> _gradients = new List<GradientMovement>();
        private List<Vector3> _gradientsDeltas = new List<Vector3>();
        private List<float> _gradientsRotation = new List<float>();

        public void TextFinishedWriting()
        {
            _introFinished = true;
        }
        
        private void Update()
        {
            // Until TextFinishedWriting is called, neither the mouse nor the opening tweens change
            // the ring.
            if (!_introFinished)
            {
                return;
            }
            
            if (_openingTriggered)
            {
                if (_deltaMove.Eval(out var delta, out var finished))
                {
                    for (int i = 0; i < _gradients.Count; i++)
                    {
                        // delta runs from the radius at the moment of the click toward
                        // transitionMaxGradients, scaled exactly as before the click, so the ring
                        // does not jump.
                        _gradients[i].SetDefault(_gradientsDeltas[i] * (delta / initialRadius), _gradientsRotation[i]);
                    }
                }

                if (finished)
                {
                    // Deactivating the parent also deactivates this object, which stops this
                    // Update from running.
                    transform.parent.gameObject.SetActive(false);
                    textCanvas.gameObject.SetActive(false);
                }

                if (_alphaLevel.Eval(out var alpha, out var _))
                {
                    textCanvas.alpha = alpha;
                }
                
                if (_openingMove.Eval(out var newPos, out var ended))
                {
                    transform.localPosition = newPos;
                }

                // _sceneSwitched limits the switch to one call, even though ended stays true on
                // later frames.
                if (ended && !_sceneSwitched)
                {
                    _sceneSwitched = true;
                    SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
                }
                
            }
            else
            {
                var currentMousePosition = (Vector2) Input.mousePosition;
                var toScreen = currentMousePosition - _screenPosition;
                // sqrMagnitude is compared directly with mouseTriggerDist, so the field holds a
                // squared pixel distance: 100 means within 10 pixels.
                if (toScreen.sqrMagnitude < mouseTriggerDist)
                {
                    // Below easyRadius, hovering alone opens the ring. Above it, the mouse must
                    // also move more than about 1.14 pixels per frame, which is a squared distance
                    // of 1.3.
                    if (_currentRadius < easyRadius || (currentMousePosition - _lastMousePosition).sqrMagnitude > 1.3)
                    {
                        // The radius eases toward maxRadius by a share of the remaining gap. With
                        // radius 1, max 3, openSpeed 2 and a 0.1 s frame, it grows by (3 - 1) * 2
                        // * 0.1 = 0.4 to 1.4, and Min stops a long frame from overshooting.
                        _currentRadius = Mathf.Min(maxRadius, _currentRadius + (maxRadius - _currentRadius) * openSpeed * Time.deltaTime);
                    }

                    // Test Input
                    if (Input.GetMouseButtonDown(0) && _currentRadius > triggerRadius)
                    {
                        _triggerOpening();
                    }
                }
                else
                {
                    // The radius shrinks back toward initialRadius the same way and never goes
                    // below it.
                    _currentRadius = Mathf.Max(initialRadius, _currentRadius - (_currentRadius - initialRadius) * closeSpeed * Time.deltaTime);
                }
                for (int i = 0; i < _gradients.Count; i++)
                {
                    _gradients[i].SetDefault(_gradientsDeltas[i] * (_currentRadius / initialRadius), _gradientsRotation[i]);
                }

                // This is kept for the next frame's movement test, and it stops updating once the
                // opening starts.
                _lastMousePosition = Input.mousePosition;
            }
        }

        private void _triggerOpening()
        {
            Debug.Log("Triggering opening!");
            _openingTriggered = true;

            _deltaMove = _currentRadius.AnimTo(transitionMaxGradients, transitionDurationGradients);
            _deltaMove.PlayForward();

            _openingMove = transform.localPosition.AnimTo(Vector3.zero, transitionDurationOpening);
            _openingMove.PlayForward();

            _alphaLevel = TweenFloat.OneToZero(transitionDurationOpening);
            _alphaLevel.PlayForward();
        }

        public void DevForceEnd()
        {
            // This hides the intro at once. The tweens never run, and because Update stops, the
            // scene switch is skipped too.
            transform.parent.gameObject.SetActive(false);
            textCanvas.gameObject.SetActive(false);
        }
    }
}
