using UnityEngine;

namespace Effects
{
    public class CreditsMover : MonoBehaviour
    {
        private bool _isMoving;
        public void StartMoving()
        {
            _isMoving = true;   
        }

        /// <summary>
        /// Once StartMoving has been called, scrolls up by 16 anchored units per second on every
        /// frame.
        /// </summary>
        private void Update()
        {
            if (_isMoving)
            {
                (transform as RectTransform).anchoredPosition += new Vector2(0, 8*2) * Time.deltaTime;
            }
        }
    }
}
