/*
 * A click records the hasEye flag and deactivates the eye, and hovering does nothing.
 */
using UnityEngine;

namespace Interactables.FloatingEyeNS
{
    public class FloatingEye : MonoBehaviour
    {
        public void WasClicked()
        {
            GameManager.Instance.PlayerTriggeredEvent(GameManager.EventHasEye);
            gameObject.SetActive(false);
        }

        public void SetHovering(bool hovering)
        {
        }
    }
}
