/*
 * Animates a shadow copy of the parent object's TextMeshPro text. Start gets both text components,
 * parses sine-loop groups for x, y and rotation from the inspector strings, builds a color loop
 * between colorA and colorB, and records the starting anchored position. Each frame it copies the
 * parent's current text, offsets the shadow from that start by the x and y loops, sets its color
 * from the loop and sets its z rotation.
 */
using Animations;
using Animations.Loops;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Effects
{
    public class TextShadow : MonoBehaviour
    {
        /// <summary>
        /// Each group of three strings goes to SineLoopGroup.ParseFromStrings as amplitudes,
        /// frequencies and phases, in that order.
        /// </summary>
        public string xAmpls;
        public string xFreqs;
        public string xPhases;
        
        public string yAmpls;
        public string yFreqs;
        public string yPhases;
        
        public string rotAmpls;
        public string rotFreqs;
        public string rotPhases;

        public Color colorA;
        public Color colorB;
        public float colorLoopLength;
        
        private TextMeshProUGUI _shadowText, _parentText;
        private RectTransform _rt;
        private SineLoopGroup _xMovement;
        private SineLoopGroup _yMovement;
        private SineLoopGroup _rotation;
        private LoopTweenColor _colorLoop;
        private Vector2 _defaultPivot;
        
        private void Start()
        {
            _shadowText = GetComponent<TextMeshProUGUI>();
            // The parent must carry a TextMeshProUGUI, because Update reads its text with no null
            // check.
            _parentText = transform.parent.GetComponent<TextMeshProUGUI>();
            _rt = transform as RectTransform;

            _colorLoop = colorA.LoopBackAndForth(colorB, colorLoopLength);
            _xMovement = SineLoopGroup.ParseFromStrings(xAmpls, xFreqs, xPhases);
            _yMovement = SineLoopGroup.ParseFromStrings(yAmpls, yFreqs, yPhases);
            _rotation = SineLoopGroup.ParseFromStrings(rotAmpls, rotFreqs, rotPhases);
            // This is the starting anchored position, which the sine offsets are added to.
            _defaultPivot = _rt.anchoredPosition;
        }

        private void Update()
        {
            _shadowText.text = _parentText.text;
            _rt.anchoredPosition = _defaultPivot + new Vector2(_xMovement.Eval(), _yMovement.Eval());
            _shadowText.color = _colorLoop.Eval();
            _rt.localRotation = Quaternion.Euler(0, 0, _rotation.Eval());
        }
    }
}
