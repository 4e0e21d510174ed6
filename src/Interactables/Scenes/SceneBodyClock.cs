/*
 * Body clock location: the first visit records the clock flag and plays initialEntry, and later
 * visits present the option selection. Show also sets the eye and leg objects from the hasLeg flag
 * and starts the intestine part through BodyClockIntestine.
 */
using Interactables.BodyClock;
using Interactables.DialogNS;
using UnityEngine;

namespace Interactables.Scenes
{
    public class SceneBodyClock : BaseScene
    {
        public static SceneBodyClock Instance;

        public DialogEntry initialEntry;
        public DialogOptionSelection dialogOptions;

        public GameObject eye;
        public GameObject leg;

        protected override void Awake()
        {
            base.Awake();
            
            Instance = this;
        }

        public override void Show()
        {
            base.Show();
            
            canvasGroup.gameObject.SetActive(true);
            if (GameManager.Instance.WasEventTriggered(GameManager.EventTalkedToClock))
            {
                Debug.Log("BC options");
                dialogOptions.Present(null);
            }
            else
            {
                // The flag is recorded before the dialog starts, so leaving mid-dialog still
                // counts as having talked.
                GameManager.Instance.PlayerTriggeredEvent(GameManager.EventTalkedToClock);
                Debug.Log("BC initialEntry");
                initialEntry.ShowEntry(null);
            }

            UpdateLegAndEyeSituation();
            
            BodyClockIntestine.Instance.SwitchToScene();
        }

        public void UpdateLegAndEyeSituation()
        {
            // With hasLeg set, the eye shows and the leg hides; without it, the reverse.
            eye.SetActive(GameManager.Instance.WasEventTriggered(GameManager.EventHasLeg));
            leg.SetActive(!GameManager.Instance.WasEventTriggered(GameManager.EventHasLeg));
        }

        public override void Disappear(Helpers.Callback callback)
        {
            base.Disappear(callback);
            
            // EndScene runs after base.Disappear has invoked the callback, so the next scene is
            // already showing by then.
            BodyClockIntestine.Instance.EndScene();
        }

        public void TriggerItemSwitch()
        {
            UpdateLegAndEyeSituation();
        }
    }
}
