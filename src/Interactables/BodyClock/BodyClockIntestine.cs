/*
 * Drives a clock hand that moves 6 degrees every half second and, at fixed points, hands over to
 * BodyClockSpine. SwitchToScene resets the hand and counters and starts the tick sound, and Update
 * makes a tick whenever nextTick is due. After every 20 ticks intervalCount goes up. When it
 * reaches 3, ticking stops, the tick sound is muted, the combined sound plays and the spine starts
 * to spin. A 20-second timed trigger then resumes ticking. EndScene stops ticking and both sounds,
 * halts the spine and cancels a resume that is still waiting.
 */
using Helpers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Interactables.BodyClock
{
    public class BodyClockIntestine : MonoBehaviour
    {
        public static BodyClockIntestine Instance;
        public AudioSource twentyTicksSound, combinedSound;
        private float startRotation, currentRotation;
        private float _tickSoundDefaultVolume;

        /// <summary>
        /// A value of 0 or less means stopped, because Update only ticks while this is positive.
        /// </summary>
        private float nextTick = 0;

        private int tickCount = 0, intervalCount = 1;

        // Numbers each pause; _pendingPause is the one still waiting to resume, 0 if none.
        private int _pauses, _pendingPause;
        
        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            startRotation = transform.localRotation.eulerAngles.z;
            _tickSoundDefaultVolume = twentyTicksSound.volume;
        }

        public void SwitchToScene()
        {
            Debug.LogWarning("SwitchToScene");
            currentRotation = startRotation;
            // This is kept above zero so that a start at level time 0 still counts as running.
            nextTick = Mathf.Max(1e-6f, Time.timeSinceLevelLoad);
            twentyTicksSound.Play();
            tickCount = 0;
            intervalCount = 1;
        }

        public void EndScene()
        {
            nextTick = -1;
            if (_pendingPause != 0)
            {
                // The resume is cancelled, so the tick sound gets its volume back here.
                _pendingPause = 0;
                twentyTicksSound.volume = _tickSoundDefaultVolume;
            }
            twentyTicksSound.Stop();
            combinedSound.Stop();
            BodyClockSpine.Instance.StopRotation();
        }

        private void Update()
        {
            if (nextTick > 0 && nextTick <= Time.timeSinceLevelLoad)
            {
                tickCount++;
                // At 6° per tick, 60 ticks make one full turn.
                currentRotation = (currentRotation + 6) % 360;
                transform.localRotation = Quaternion.Euler(0,0,currentRotation);
                if (tickCount >= 20)
                {
                    tickCount = 0;
                    intervalCount++;
                    // After SwitchToScene, which starts the count at 1, this happens after 40
                    // ticks, or 20 seconds. After _continueTicks sets it to 0, it takes 60 ticks,
                    // or 30 seconds.
                    if (intervalCount == 3)
                    {
                        _triggerDongAndStuff();
                        nextTick = -1;
                    }
                    else
                    {
                        nextTick = Time.timeSinceLevelLoad + 0.5f;
                    }
                }
                else
                {
                    nextTick = Time.timeSinceLevelLoad + 0.5f;
                }
            }
        }

        private void _triggerDongAndStuff()
        {
            twentyTicksSound.volume = 0;
            combinedSound.Play();
            BodyClockSpine.Instance.TriggerGoRound();
            Debug.LogWarning( "trigger created");
            // An EndScene within the 20 seconds cancels the resume.
            var pause = _pendingPause = ++_pauses;
            TimedTriggerManager.CreateTimedTrigger(20, () =>
            {
                if (_pendingPause == pause)
                {
                    _pendingPause = 0;
                    _continueTicks();
                }
            });
        }

        private void _continueTicks()
        {
            intervalCount = 0;
            Debug.LogWarning("continueTicks");
            twentyTicksSound.volume = _tickSoundDefaultVolume;
            // This is due at once, so the next Update ticks straight away.
            nextTick = Time.timeSinceLevelLoad;
        }
    }
}
