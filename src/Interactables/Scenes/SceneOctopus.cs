/*
 * Octopus location: the first visit records the octopus flag and plays initialEntry, and later
 * visits present the option selection. UpdateItemSituation, which runs from Show and from
 * TriggerItemSwitch, shows the hat until hasHat is set and the halo from then on.
 */
using Interactables.DialogNS;
using UnityEngine;

namespace Interactables.Scenes
{
    public class SceneOctopus : BaseScene
    {
        public static SceneOctopus Instance;

        public DialogEntry initialEntry;
        public DialogOptionSelection dialogOptions;

        public GameObject hat;
        public GameObject halo;

        protected override void Awake()
        {
            base.Awake();
            
            Instance = this;
        }

        public override void Show()
        {
            base.Show();
            
            if (GameManager.Instance.WasEventTriggered(GameManager.EventTalkedToOctopus))
            {
                dialogOptions.Present(null);
            }
            else
            {
                // The flag is recorded before the dialog plays, so leaving early still sends the
                // next visit to the options.
                GameManager.Instance.PlayerTriggeredEvent(GameManager.EventTalkedToOctopus);
                initialEntry.ShowEntry(null);
            }
            
            UpdateItemSituation();
        }

        public void UpdateItemSituation()
        {
            hat.SetActive(!GameManager.Instance.WasEventTriggered(GameManager.EventHasHat));
            halo.SetActive(GameManager.Instance.WasEventTriggered(GameManager.EventHasHat));
        }

        public void TriggerItemSwitch()
        {
            // Lets other code swap the hat and halo while the scene stays open, without calling
            // Show again.
            UpdateItemSituation();
        }
    }
}
