/*
 * Groups several DialogOption objects into one choice. Start links each option back to this group,
 * and Present shows only the options whose event conditions pass. SelectionWasMade disables all
 * options once one is clicked and hides the entry that was still showing when the group appeared.
 */
using TMPro;
using UnityEngine;

namespace Interactables.DialogNS
{
    public class DialogOptionSelection : DialogElement
    {
        public DialogOption[] options;

        private DialogEntry _leftOverEntry;
        // Start is called before the first frame update
        private void Start()
        {
            foreach (DialogOption o in options)
            {
                o.LinkOptionGroup(this);
            }
        }

        /// <summary>
        /// Re-enables every option, including those Present left deactivated.
        /// </summary>
        public void EnableGroup()
        {
            foreach (DialogOption o in options)
            {
                o.SetInteractableState(true);
            }
        }

        public void SelectionWasMade()
        {
            foreach (DialogOption o in options)
            {
                o.SetInteractableState(false);
            }

            if (_leftOverEntry != null)
            {
                _leftOverEntry.HideEntry();
                _leftOverEntry = null;
            }
        }
        
        /// <summary>
        /// Declared with new, so it hides rather than overrides DialogElement.Present; only calls
        /// made through a DialogOptionSelection reference reach it.
        /// </summary>
        public new void Present(DialogEntry leftOverEntry)
        {
            Debug.Log("DOS present " + gameObject.name);
            _leftOverEntry = leftOverEntry;
            foreach (DialogOption o in options)
            {
                if (!o.ShouldBeHidden())
                {
                    o.gameObject.SetActive(true);
                    o.SetInteractableState(true);
                }
                else
                {
                    o.gameObject.SetActive(false);
                }
            }
        }

        public void HideOptionSelection()
        {
            foreach (DialogOption o in options)
            {
                o.gameObject.SetActive(false);
            }
        }

    }
}
