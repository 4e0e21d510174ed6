/*
 * Deer location: the first visit records the deer flag and plays initialEntry, and every later
 * visit plays haveStoryDialog.
 */
using Interactables.DialogNS;
using UnityEngine;

namespace Interactables.Scenes
{
    public class SceneDeer : BaseScene
    {
        public static SceneDeer Instance;

        public DialogEntry initialEntry;
        public DialogEntry haveStoryDialog;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        public override void Show()
        {
            base.Show();
            
            if (GameManager.Instance.WasEventTriggered(GameManager.EventTalkedToDeer))
            {
                haveStoryDialog.ShowEntry(null);
            }
            else
            {
                // The flag is set before the dialog plays, so any revisit takes the other branch.
                GameManager.Instance.PlayerTriggeredEvent(GameManager.EventTalkedToDeer);
                initialEntry.ShowEntry(null);
            }
        }
    }
}
