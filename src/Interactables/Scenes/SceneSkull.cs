/*
 * Skull location with three openings: the first visit records the skull flag and plays
 * initialEntry. Later visits play dialogAfterHatKnown when knowsAboutHat is set and otherwise
 * present the option selection. The hat object is visible only once hasStory is set, and it is
 * refreshed on Show and through TriggerItemSwitch.
 */
using Interactables.DialogNS;
using UnityEngine;

namespace Interactables.Scenes
{
    public class SceneSkull : BaseScene
    {
        public static SceneSkull Instance;

        public DialogEntry initialEntry;
        public DialogOptionSelection dialogOptions;
        public DialogEntry dialogAfterHatKnown;

        public GameObject hat;

        protected override void Awake()
        {
            base.Awake();
            
            Instance = this;
        }

        public override void Show()
        {
            base.Show();
            
            if (GameManager.Instance.WasEventTriggered(GameManager.EventTalkedToSkull))
            {
                // knowsAboutHat is checked only on revisits, and the first visit plays the opening
                // dialog regardless.
                if (GameManager.Instance.WasEventTriggered(GameManager.EventKnowsAboutHat))
                {
                    dialogAfterHatKnown.ShowEntry(null);
                }
                else
                {
                    dialogOptions.Present(null);
                }
            }
            else
            {
                GameManager.Instance.PlayerTriggeredEvent(GameManager.EventTalkedToSkull);
                initialEntry.ShowEntry(null);
            }
            
            UpdateItemSituation();
        }

        public void UpdateItemSituation()
        {
            hat.SetActive(GameManager.Instance.WasEventTriggered(GameManager.EventHasStory));
        }

        public void TriggerItemSwitch()
        {
            UpdateItemSituation();
        }
    }
}
