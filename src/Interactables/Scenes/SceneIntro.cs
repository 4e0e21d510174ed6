/*
 * On start, turns canvasToEnable on and begins fading in the main bass, then writes firstText
 * after timeToWait seconds.
 */
using Effects;
using Helpers;
using Music;
using TMPro;
using UnityEngine;

namespace Interactables.Scenes
{
    public class SceneIntro : MonoBehaviour
    {
        public float timeToWait;
        public TypeWriter firstText;
        public GameObject canvasToEnable;

        private void Start()
        {
            TimedTriggerManager.CreateTimedTrigger(timeToWait, () =>
            {
                firstText.StartWriting();
            });
            
            MusicManager.Instance.StartMainBass();

            canvasToEnable.SetActive(true);
        }
    }
}
