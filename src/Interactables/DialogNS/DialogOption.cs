/*
 * Represents one selectable answer in a dialog choice. Pointer input reaches WasClicked and
 * SetHovering, and both pass it on to the DialogOptionText components built over its children. The
 * owning DialogOptionSelection links itself in through LinkOptionGroup and controls which options
 * are active and interactable. A click disables the group, fires the optional event, and opens
 * either a follow-up entry or another option group.
 */
using System.Collections.Generic;
using Interactables.Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Interactables.DialogNS
{
    public class DialogOption : MonoBehaviour
    {
    
        public DialogEntry responseEntry;
        public DialogOptionSelection responseDialog;
        public bool hideGroupOnSelect;
    
        private DialogOptionSelection _optionGroup;
        public string[] onlyVisibleAfterEvent;
        public string eventCode;
        public BaseScene showLocationArrowsFor;
        /// <summary>
        /// Filled in Start, so it stays empty until the option has been activated and reached its
        /// first frame.
        /// </summary>
        private List<DialogOptionText> texts = new List<DialogOptionText>();
        private bool canInteract = true;
        public void LinkOptionGroup(DialogOptionSelection optionGroup)
        {
            _optionGroup = optionGroup;
        }
        private void Awake()
        {
            // Options begin hidden, so Start is deferred until the group first activates this
            // option.
            gameObject.SetActive(false);
        }

        private void Start()
        {
            // gather texts
            foreach (Transform child in transform)
            {
                // Only children whose names begin with "text" get a DialogOptionText added, so
                // other children receive no hover or disabled styling.
                if (child.name.StartsWith("text"))
                {
                    texts.Add(child.gameObject.AddComponent<DialogOptionText>());
                }
            }
        }

        public void WasClicked()
        {
            if (!canInteract)
            {
                Debug.Log("Tried to click while not interactable");
                return;
            }

            SetHovering(false);
            Debug.Log("Clickedy click " + gameObject.name);
            if (showLocationArrowsFor != null)
            {
                showLocationArrowsFor.ShowArrows();
            }

            if (!string.IsNullOrEmpty(eventCode))
            {
                GameManager.Instance.PlayerTriggeredEvent(eventCode);
            }
            // With a follow-up entry the options stay visible but disabled, unless
            // hideGroupOnSelect removes them below; SelectionWasMade also hides any entry still
            // shown from before the group opened.
            if (responseEntry != null)
            {
                _optionGroup.SelectionWasMade();
                responseEntry.ShowEntry(null);
            }
            else
            {
                //sollten gleichzeitig sein.
                _optionGroup.SelectionWasMade();
                _optionGroup.HideOptionSelection();
                if (responseDialog != null)
                {
                    responseDialog.Present(null);
                }
            }

            if (hideGroupOnSelect)
            {
                _optionGroup.HideOptionSelection();
            }
        }

        public void SetHovering(bool hovering)
        {
            foreach (DialogOptionText t in texts)
            {
                t.SetHovering(hovering);
            }
        }

        public void SetInteractableState(bool interactable)
        {
            canInteract = interactable;
            foreach (var text in texts)
            {
                text.OverwriteInteractable(interactable);
            }
        }

        public bool ShouldBeHidden()
        {
            if (onlyVisibleAfterEvent != null && onlyVisibleAfterEvent.Length > 0)
            {
                foreach (string e in onlyVisibleAfterEvent)
                {
                    // A leading "!" inverts the test: ["intro", "!ending"] keeps the option
                    // visible only while "intro" has fired and "ending" has not; a null or empty
                    // list never hides it.
                    if ((e.StartsWith("!") && GameManager.Instance.WasEventTriggered(e.Substring(1)))
                        || !e.StartsWith("!") && !GameManager.Instance.WasEventTriggered(e))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
