/*
 * Styles a single TextMeshPro line of a dialog option. While it is hovered and interactable, its
 * colour cycles between From and To and it slides by _hoverMoveDelta, then slides back when the
 * pointer leaves. OverwriteInteractable greys the line and suspends hover effects but keeps
 * recording the hover state, so re-enabling restores the right look. Update applies both tweens
 * each frame.
 */
using TMPro;
using Animations;
using Animations.Loops;
using Animations.Tweens;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Interactables.DialogNS
{
    public class DialogOptionText : MonoBehaviour
    {
        private static readonly Color Disabled = new Color(0.4f, 0.4f, 0.4f,1f);
        private static readonly Color From = new Color(1f, 1f, 1f, 1f);
        private static readonly Color To = new Color(1f, 0.6f, 0.2f, 1f);
        private const float LoopDuration = 0.5f;

        private bool _hovering;

        private TextMeshProUGUI _text;

        private LoopTweenColor _colorLoop;
        private const float _hoverMoveDuration = 0.5f;
        private static Vector2 _hoverMoveDelta = new Vector2(16f, 0f);
        private TweenVector2 _hoverShift;
        private Vector2 _startAnchor;
        private bool _interactableOverwrite = true;
    
        private void Start()
        {
            _text = GetComponent<TextMeshProUGUI>();
            _colorLoop = AnimationExtensions.LoopBackAndForth(From, To, LoopDuration);
            _startAnchor = ((RectTransform)transform).anchoredPosition;
            _hoverShift = AnimationExtensions.AnimToDelta(_startAnchor, _hoverMoveDelta, _hoverMoveDuration);
        }

        public void OverwriteInteractable(bool canInteract)
        {
            _interactableOverwrite = canInteract;
            if (canInteract)
            {
                _text.color = From;
                // Replays the stored hover state, so a line that was hovered while disabled
                // resumes its colour loop and shift.
                SetHovering(_hovering);
            }
            else
            {
                _text.color = Disabled;
                if (_hovering)
                {
                    // _hovering stays true here so that a later OverwriteInteractable(true) can
                    // play the shift forward again.
                    _hoverShift.PlayBackward();
                }
            }
        }

        public void SetHovering(bool hovering)
        {
            // wasChanged stops a repeated exit, such as the one WasClicked sends, from replaying
            // the backward shift on a line already at rest.
            bool wasChanged = _hovering != hovering;
            _hovering = hovering;
            if (!_interactableOverwrite)
            {
                return;
            }
            if (!hovering)
            {
                _text.color = From;
                if (wasChanged)
                    _hoverShift.PlayBackward();
            }
            else
            {
                _colorLoop.Restart();
                _hoverShift.PlayForward();
            }
        }

        private void Update()
        {
            if (_hovering && _interactableOverwrite)
            {
                _text.color = _colorLoop.Eval();
            }

            // Position is written whenever Eval returns true, regardless of hover or interactable
            // state, so a backward shift started by disabling still completes.
            if (_hoverShift.Eval(out Vector2 eval, out bool _))
            {
                ((RectTransform)transform).anchoredPosition = eval;
            }
        }
    }
}
