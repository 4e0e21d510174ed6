/*
 * Forwards UI pointer clicks, enters and exits to the DialogOption on the same GameObject;
 * deriving from Graphic lets the object itself serve as a raycast target for those events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Interactables.DialogNS
{
    public class DialogOptionMouseHandler: Graphic, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        private DialogOption _option;
        protected void Start()
        {
            _option = GetComponent<DialogOption>();
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            _option.WasClicked();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            _option.SetHovering(true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            _option.SetHovering(false);
        }
    }
}
