/*
 * Reveals a TextMeshPro text one character at a time and can start further writers in a chain. The
 * full text is taken from the component the first time it is needed, and the display is cleared.
 * StartWriting schedules the first character and, if set, a delayed sound through
 * TimedTriggerManager. Update then adds one character after each random wait. When done it invokes
 * onFinish and starts followUpText, either at once or after a delay. If there is no follow-up, it
 * reports to the linked DialogEntry. LinkParent and ClearAllOnTextChain pass themselves down the
 * followUpText chain.
 */
using Helpers;
using Interactables.DialogNS;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Effects
{
    public class TypeWriter : MonoBehaviour
    {
        public float minTimePerCharacter = 0.025f;
        public float maxTimePerCharacter = 0.1f;
        public TypeWriter followUpText;
        public float followUpTextDelay;
        public AudioSource soundToTrigger;
        public float soundDelay;
        public EventTrigger.TriggerEvent onFinish;
        private bool _started;
        
        private TextMeshProUGUI _text;
        private string _fullText;
        private string _currentText = "";
        /// <summary>
        /// A value of -1 means idle, and Update only types while this is 0 or more.
        /// </summary>
        private float _nextTriggerTime = -1;
        /// <summary>
        /// Every start or clear increases this, so a delayed follow-up from an earlier run can tell
        /// that it is out of date.
        /// </summary>
        private int _runs;
        private DialogEntry _parent;

        private void Start()
        {
            if (_text is null)
            {
                _initTextField();
            }
        }

        /// <summary>
        /// This saves the authored text as the full text and then clears the display. Start,
        /// ClearAllOnTextChain or StartWriting calls it, whichever comes first, so a call from
        /// another object before Start still gets the authored text.
        /// </summary>
        private void _initTextField()
        {
            _text = GetComponent<TextMeshProUGUI>();
            _fullText = _text.text;
            _text.text = "";
        }

        public void LinkParent(DialogEntry parent)
        {
            _parent = parent;
            if (followUpText != null)
            {
                followUpText.LinkParent(parent);
            }
        }

        public void ClearAllOnTextChain()
        {
            if (_text is null)
            {
                _initTextField();
            }
            _text.text = "";
            _currentText = "";
            // This stops any typing in progress, and increasing _runs cancels follow-ups that are
            // still waiting.
            _nextTriggerTime = -1;
            _runs++;
            if (followUpText != null)
            {
                followUpText.ClearAllOnTextChain();
            }
        }

        public void StartWriting()
        {
            if (_text is null)
            {
                _initTextField();
            }

            // With the defaults 0.025 to 0.1 and a factor of 0.8, each character waits between
            // 0.02 and 0.08 seconds.
            _nextTriggerTime = Time.timeSinceLevelLoad + Random.Range(minTimePerCharacter, maxTimePerCharacter) * DebugHelper.debugSpeedFactor;
            _currentText = "";
            _text.text = "";
            _runs++;

            if (soundToTrigger != null)
            {
                Debug.Log($"Triggering sound {soundToTrigger} {gameObject.name}");
                TimedTriggerManager.CreateTimedTrigger(soundDelay, () =>
                {
                    soundToTrigger.Play();
                });
            }
        }

        private void Update()
        {
            if (_nextTriggerTime >= 0 && Time.timeSinceLevelLoad >= _nextTriggerTime)
            {
                // The visible prefix grows by one character and never goes past the full length.
                // An empty full text finishes on the first tick.
                _currentText = _fullText.Substring(0, Mathf.Min(_currentText.Length + 1, _fullText.Length));
                if (_currentText.Length < _fullText.Length)
                {
                    _nextTriggerTime =
                        Time.timeSinceLevelLoad + Random.Range(minTimePerCharacter, maxTimePerCharacter) * DebugHelper.debugSpeedFactor;
                }
                else
                {
                    _nextTriggerTime = -1;
                    onFinish?.Invoke(null);
                    if (followUpText != null)
                    {
                        // A delay of zero or less starts the follow-up in this same frame. A
                        // clear or restart of this writer before the delay is over cancels it.
                        if (followUpTextDelay > 0)
                        {
                            var run = _runs;
                            TimedTriggerManager.CreateTimedTrigger(followUpTextDelay * DebugHelper.debugSpeedFactor, () =>
                            {
                                if (run == _runs)
                                {
                                    followUpText.StartWriting();
                                }
                            });
                        }
                        else
                        {
                            followUpText.StartWriting();
                        }
                    }
                    else
                    {
                        // Only the last writer in the chain tells the dialog entry that it has
                        // finished.
                        if (_parent != null)
                        {
                            _parent.EntryFinished();
                        }
                    }
                }
                _text.text = _currentText;
            }
        }
    }
}
