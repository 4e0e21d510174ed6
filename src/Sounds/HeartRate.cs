/*
 * Beats at currentBpm on level time: each beat pulses the Vignette at once and plays the heartbeat
 * sound soundDelay seconds later. No beats happen while no Vignette instance exists.
 */
using Effects;
using Helpers;
using UnityEngine;

namespace Sounds
{
    public class HeartRate : MonoBehaviour
    {
        public AudioSource heartBeat;

        [Range(60, 160)]
        public float currentBpm;

        public float soundDelay;

        private float _nextTrigger;

        private void Start()
        {
            _nextTrigger = 60 / currentBpm;
        }

        private void Update()
        {
            if (Vignette.Instance == null)
            {
                return;
            }
            
            if (Time.timeSinceLevelLoad >= _nextTrigger)
            {
                TimedTriggerManager.CreateTimedTrigger(soundDelay, _playSound);
                Vignette.Instance.TriggerHeartBeat();
                // Bpm is floored at 30 here, so beats are at most 2 s apart; at 120 bpm they are
                // 0.5 s apart. The first beat in Start uses currentBpm unclamped.
                _nextTrigger = Time.timeSinceLevelLoad + (60 / Mathf.Max(30f, currentBpm));
            }
        }

        private void _playSound()
        {
            heartBeat.Play();
        }
    }
}
