/*
 * Runs callbacks after a delay measured in Time.timeSinceLevelLoad. The first instance registers
 * itself in Awake and is kept across scene loads. The static CreateTimedTrigger passes work to it
 * and throws if there is no instance or the callback is null. Pending triggers are checked in
 * every Update. Fired triggers move to a cache list, and CreateTimedTrigger reuses them before
 * creating new ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Helpers
{
    public class TimedTriggerManager : MonoBehaviour
    {
        private static TimedTriggerManager _instance;

        private List<TimedTrigger> _registeredTriggers = new List<TimedTrigger>();
        private List<TimedTrigger> _cachedTriggers = new List<TimedTrigger>();

        private void Awake()
        {
            // A second manager destroys only its own component, not its GameObject, and the first
            // one stays active.
            if (_instance is not null)
            {
                Destroy(this);
                return;
            }
            _instance = this;
            DontDestroyOnLoad(this);
        }

        private void Update()
        {
            var now = Time.timeSinceLevelLoad;
            // The loop runs backwards so that RemoveAt doesn't shift entries not yet checked.
            // Triggers that a callback adds are appended past the current index, so they are first
            // checked in the next frame.
            for (var i = _registeredTriggers.Count - 1; i >= 0; i--)
            {
                var trigger = _registeredTriggers[i];
                if (trigger.CheckForTrigger(now))
                {
                    _registeredTriggers.RemoveAt(i);
                    _cachedTriggers.Add(trigger);
                }
            }
        }

        public static void CreateTimedTrigger(float time, Callback callback)
        {
            if (_instance is null)
            {
                throw new Exception("No TimedTriggerManager active?");
            }
            if (callback == null)
            {
                throw new Exception("Tried to create trigger with empty callback");
            }
            _instance._createTimedTrigger(time, callback);
        }

        private void _createTimedTrigger(float time, Callback callback)
        {
            TimedTrigger trigger;
            if (_cachedTriggers.Count > 0)
            {
                trigger = _cachedTriggers[_cachedTriggers.Count - 1];
                _cachedTriggers.RemoveAt(_cachedTriggers.Count - 1);
                trigger.ReInit(time, callback);
            }
            else
            {
                trigger = new TimedTrigger(time, callback);
            }
            _registeredTriggers.Add(trigger);
        }

        private class TimedTrigger
        {
            private Callback _callback;
            private float _triggerTime;

            public TimedTrigger(float time, Callback callback)
            {
                ReInit(time, callback);
            }

            public void ReInit(float time, Callback callback)
            {
                _callback = callback;
                // This stores an absolute due time. For example, a trigger created at 10.0 with
                // time 2 fires in the first Update where now is 12 or more. A delay of 0 or less
                // fires in the next Update.
                _triggerTime = Time.timeSinceLevelLoad + time;
            }

            public bool CheckForTrigger(float timeSinceLevelLoad)
            {
                if (timeSinceLevelLoad < _triggerTime)
                {
                    return false;
                }
                // If the callback throws, the exception is logged and the trigger still counts as
                // fired, so it is removed and not run again.
                try
                {
                    _callback.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
                return true;
            }
        }
    }
}
