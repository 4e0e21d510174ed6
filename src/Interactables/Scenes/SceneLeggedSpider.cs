/*
 * Spider location: the first visit records the spider flag and plays initialEntry, and later
 * visits present the option selection. UpdateItemSituation, which runs from Show and from
 * TriggerItemSwitch, shows the leg and hides the halo once hasHalo is set, and does the reverse
 * before that.
 */
using Interactables.DialogNS;
using UnityEngine;

namespace Interactables.Scenes
{
    public class SceneLeggedSpider : BaseScene
    {
        public static SceneLeggedSpider Instance;

        public DialogEntry initialEntry;
        public DialogOptionSelection dialogOptions;

        public GameObject leg;
        public GameObject halo;

        protected override void Awake()
        {
            base.Awake();
            
            Instance = this;
        }

        public override void Show()
        {
            base.Show();
            
            if (GameManager.Instance.WasEventTriggered(GameManager.EventTalkedToSpider))
            {
                dialogOptions.Present(null);
            }
            else
            {
                // The flag is recorded before the dialog plays, so a revisit goes straight to the
                // options.
                GameManager.Instance.PlayerTriggeredEvent(GameManager.EventTalkedToSpider);
                initialEntry.ShowEntry(null);
            }

            UpdateItemSituation();
        }

        public void UpdateItemSituation()
        {
            leg.SetActive(GameManager.Instance.WasEventTriggered(GameManager.EventHasHalo));
            halo.SetActive(!GameManager.Instance.WasEventTriggered(GameManager.EventHasHalo));
        }

        /// <summary>
        /// Lets other code refresh the leg and halo while the scene stays open, without calling
        /// Show again.
        /// </summary>
        public void TriggerItemSwitch()
        {
            UpdateItemSituation();
        }
    }
}
