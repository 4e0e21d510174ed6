/*
 * Invisible UI Graphic that catches pointer click, enter and exit events and passes them to the
 * FloatingEye on the same GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Interactables.FloatingEyeNS
{
    public class FloatingEyeMouseHandler : Graphic, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private FloatingEye _floatingEye;

        /// <summary>
        /// These empty overrides keep the Graphic from ever queuing a material or mesh rebuild. It
        /// therefore renders nothing but can still be hit by pointer raycasts.
        /// </summary>
        public override void SetMaterialDirty() { }
        public override void SetVerticesDirty() { }
        
        protected void Start()
        {
            // The FloatingEye is looked up in Start, so it is unset before Start runs.
            _floatingEye = GetComponent<FloatingEye>();
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            _floatingEye.WasClicked();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _floatingEye.SetHovering(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _floatingEye.SetHovering(false);
        }
    }
}
