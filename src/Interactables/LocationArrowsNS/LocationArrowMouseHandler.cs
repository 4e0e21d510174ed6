/*
 * Invisible UI Graphic that receives pointer events and forwards clicks and hover changes to the
 * LocationArrow on the same GameObject.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Interactables.LocationArrowsNS
{
    public class LocationArrowMouseHandler : Graphic, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private LocationArrow _locationArrow;

        /// <summary>
        /// With no dirtying, the Graphic never builds a mesh or material, so nothing is drawn, yet
        /// pointer raycasts still reach it.
        /// </summary>
        public override void SetMaterialDirty() { }
        public override void SetVerticesDirty() { }
        
        protected void Start()
        {
            _locationArrow = GetComponent<LocationArrow>();
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            _locationArrow.WasClicked();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _locationArrow.SetHovering(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _locationArrow.SetHovering(false);
        }
    }
}
