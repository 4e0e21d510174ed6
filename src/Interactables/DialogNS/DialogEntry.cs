/*
 * One step of a dialog: a chain of TypeWriter texts that is shown, written out after a delay and
 * then handed on to the next step. Awake hides the object and, when no first text is assigned,
 * links the children whose names start with "text" into a chain. ShowEntry starts writing and may
 * record a game flag. EntryFinished hides hideAtEnd and, after a delay, shows followUp, which is
 * either another entry or an option selection. The entry that showed this one is remembered so it
 * can be hidden when the next step appears.
 */
using System.Collections.Generic;
using Effects;
using Helpers;
using Interactables.Scenes;
using UnityEngine;
using UnityEngine.Serialization;

namespace Interactables.DialogNS
{
    public class DialogEntry : DialogElement
    {
        public TypeWriter firstText;
        public DialogElement hideAtEnd;

        public float delayText = 0.4f;

        public float waitUntilFollowUp;
        public DialogElement followUp;

        [FormerlySerializedAs("hidePreviousEntryBeforeNextGroup")]
        public bool hidePreviousEntryBeforeNext;
        public bool hideSelfBeforeNextGroup;
        
        public string triggersEvent;

        public BaseScene showLocationArrowsFor;

        private DialogEntry _previousEntry;
        
        private void Awake()
        {
            // Entries start hidden, and ShowEntry is what turns one on.
            gameObject.SetActive(false);

            if (firstText == null)
            {
                var childTexts = new List<TypeWriter>();
                foreach (Transform child in transform)
                {
                    if (child.name.StartsWith("text"))
                    {
                        childTexts.Add(child.GetComponent<TypeWriter>());
                    }
                }
                // The ordinal sort by name sets the chain order: text1, text2, text3 run in that
                // order, but text10 would sort before text2.
                childTexts.Sort((o1, o2) => string.Compare(o1.name, o2.name, System.StringComparison.Ordinal));
                if (childTexts.Count > 0)
                {
                    firstText = childTexts[0].GetComponent<TypeWriter>();
                    for (int i = 1; i < childTexts.Count; i++)
                    {
                        // Each text gets the next one as its followUpText, which builds a single
                        // chain that begins at firstText.
                        childTexts[i - 1].followUpText = childTexts[i];
                    }
                }
                else
                {
                    Debug.Log($"No text childs? {gameObject.name}");
                }
            }
            
            // The null-conditional call skips linking when there are no text children and
            // firstText stayed null.
            firstText?.LinkParent(this);
        }

        public virtual void ShowEntry(DialogEntry previousEntry)
        {
            _previousEntry = previousEntry;
            
            gameObject.SetActive(true);
            firstText.ClearAllOnTextChain();
            // Writing starts delayText seconds after the entry becomes active, 0.4 s by default.
            TimedTriggerManager.CreateTimedTrigger(delayText, () => firstText.StartWriting());

            if (!string.IsNullOrEmpty(triggersEvent))
            {
                // The flag is recorded on every showing, and repeated records are absorbed by the
                // flag set.
                GameManager.Instance.PlayerTriggeredEvent(triggersEvent);
            }
        }

        public virtual void EntryFinished()
        {
            Debug.Log($"Entry finished {gameObject.name}");
            // Any non-null hideAtEnd that is not an option selection is cast to DialogEntry and
            // hidden.
            if (hideAtEnd is DialogOptionSelection optionSelection)
            {
                optionSelection.HideOptionSelection();
            }
            else if (hideAtEnd != null)
            {
                ((DialogEntry) hideAtEnd).HideEntry();
            }

            // The follow-up fires after 80% of waitUntilFollowUp, so 2 s gives 1.6 s.
            TimedTriggerManager.CreateTimedTrigger(waitUntilFollowUp * 0.8f, _triggerFollowup);
        }

        private void _triggerFollowup()
        {
            // The scene's arrows appear when the follow-up fires, even when followUp is null.
            if (showLocationArrowsFor != null)
            {
                showLocationArrowsFor.ShowArrows();
            }
            
            if (followUp is DialogOptionSelection optionSelection)
            {
                // With hideSelfBeforeNextGroup set, this entry hides and Present receives null
                // instead of this entry.
                if (hideSelfBeforeNextGroup)
                {
                    HideEntry();
                    optionSelection.Present(null);
                }
                else
                {
                    optionSelection.Present(this);
                }
                // For an option selection the previous entry is hidden after presenting. For an
                // entry it is hidden before the next one is shown.
                if (hidePreviousEntryBeforeNext && _previousEntry != null)
                {
                    _previousEntry.HideEntry();
                }
            }
            else if (followUp != null)
            {
                if (hidePreviousEntryBeforeNext && _previousEntry != null)
                {
                    _previousEntry.HideEntry();
                }

                ((DialogEntry) followUp).ShowEntry(this);
            }
        }

        public virtual void HideEntry()
        {
            gameObject.SetActive(false);
        }
    }
}
