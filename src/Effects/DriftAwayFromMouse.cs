/*
 * Pushes a UI element away from the mouse pointer and lets it ease back toward where it started.
 * Each frame it finds the rect's centre on screen and measures the pointer's distance to it as
 * |dx| + |dy|. Inside 400 pixels it adds an offset away from the pointer, limited to 150 on each
 * axis. Otherwise it shrinks that offset, and it always places the rect at its starting anchored
 * position plus the offset.
 */
using Helpers;
using UnityEngine;

namespace Effects
{
    public class DriftAwayFromMouse : MonoBehaviour
    {
        private Vector2 _currentDelta = Vector2.zero;
        private float distanceTrigger = 400;
        private float maxDistShift = 150;
        private Vector2 _startAnchor;

        private void Start()
        {
            _startAnchor = (transform as RectTransform).anchoredPosition;
        }
        
        private void Update()
        {
            var rt = transform as RectTransform;
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            // The average of the four world corners is the rect's centre, which is then projected
            // to screen pixels through the main camera of GameManager.
            var sum = (corners[0] + corners[1] + corners[2] + corners[3]) / 4f;
            var centerPoint = RectTransformUtility.WorldToScreenPoint(GameManager.Instance.MainCamera, sum);
            var delta = Input.mousePosition - (Vector3)centerPoint;
            
            var sumDelta =  Mathf.Abs(delta.x) + Mathf.Abs(delta.y);
            if (sumDelta < distanceTrigger)
            {
                // The push is stronger the closer the pointer is. Example: with the pointer 100
                // pixels straight right, sumDelta is 100 and the factor is (400 - 100) / 400 * 5 =
                // 3.75, so x shifts by -375 per second times deltaTime.
                var shift = new Vector2(-delta.x, -delta.y) * (distanceTrigger - sumDelta) / distanceTrigger * 5 * Time.deltaTime;
                _currentDelta += shift;

                if (_currentDelta.x < -maxDistShift)
                {
                    _currentDelta.x = -maxDistShift;
                } else if (_currentDelta.x > maxDistShift)
                {
                    _currentDelta.x = maxDistShift;
                }
                
                if (_currentDelta.y < -maxDistShift)
                {
                    _currentDelta.y = -maxDistShift;
                } else if (_currentDelta.y > maxDistShift)
                {
                    _currentDelta.y = maxDistShift;
                }
            }
            else if (_currentDelta.sqrMagnitude > 1)
            {
                // This removes about 75% of the offset per second. Decay stops once the offset's
                // length is 1 or less, so a small offset may remain.
                _currentDelta -= _currentDelta * 0.75f * Time.deltaTime;
            }

            rt.anchoredPosition = _startAnchor + _currentDelta;
        }
    }
}
