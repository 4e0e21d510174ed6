/*
 * A click switches to the scene named by TargetLocation through SceneManager, and hovering does
 * nothing.
 */
using Interactables.Scenes;
using UnityEngine;

namespace Interactables.LocationArrowsNS
{
    public class LocationArrow : MonoBehaviour
    {
        public string TargetLocation;
        
        public void WasClicked()
        {
            SceneManager.Instance.SwitchToScene(TargetLocation);
        }

        public void SetHovering(bool hovering)
        {
        }
    }
}
