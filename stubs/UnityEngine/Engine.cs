// Stand-in for the Unity engine: the host's frame loop. It loads the scenes that the start
// registers, calls Awake, Start and Update as Unity does, steps coroutines, and feeds the pointer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<GameObject> _roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> _coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static int _wakeSuspended;
        private static int _framesSinceLoad;
        private static string _pendingScene;

        public static string ActiveScene { get; private set; }

        public static IEnumerable<GameObject> Roots => _roots.ToArray();

        public static void RegisterScene(string name, Action build)
        {
            _scenes[name] = build;
        }

        /// <summary>
        /// Drops every root object but the kept ones, builds the scene and wakes it: every Awake
        /// runs before any Start. Level time starts again at 0.
        /// </summary>
        public static void LoadScene(string name)
        {
            foreach (var root in _roots.ToArray())
            {
                if (!root.Persistent)
                {
                    root.Remove();
                }
            }
            ActiveScene = name;
            _framesSinceLoad = 0;
            Time.timeSinceLevelLoad = 0;
            SuspendWake();
            _scenes[name]();
            ResumeWake();
        }

        /// <summary>
        /// One frame: the pending Starts, the pointer events, every Update, the coroutines, and at
        /// its end a requested scene load.
        /// </summary>
        public static void Frame()
        {
            _frame(null);
        }

        public static void Run(float seconds)
        {
            for (var i = 0; i < MathF.Round(seconds / FrameTime); i++)
            {
                Frame();
            }
        }

        public static void SetPointer(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
        }

        /// <summary>
        /// Presses the left button at the pointer for one frame.
        /// </summary>
        public static void Press()
        {
            Input.ButtonDown = true;
            Frame();
        }

        /// <summary>
        /// Each sends its event to every handler on the active object of that name, in a frame of
        /// its own; false when no such object is active.
        /// </summary>
        public static bool Click(string name) => _send<IPointerClickHandler>(name, h => h.OnPointerClick(new PointerEventData()));

        public static bool Enter(string name) => _send<IPointerEnterHandler>(name, h => h.OnPointerEnter(new PointerEventData()));

        public static bool Exit(string name) => _send<IPointerExitHandler>(name, h => h.OnPointerExit(new PointerEventData()));

        private static bool _send<T>(string name, Action<T> send)
        {
            var target = GameObject.Find(name);
            if (target == null)
            {
                return false;
            }
            _frame(() =>
            {
                foreach (var component in new List<Component>(target.Components))
                {
                    if (component is T handler)
                    {
                        _guard(() => send(handler));
                    }
                }
            });
            return true;
        }

        private static void _frame(Action pointerEvents)
        {
            _framesSinceLoad++;
            Time.timeSinceLevelLoad = _framesSinceLoad * FrameTime;
            for (var i = 0; i < _behaviours.Count; i++)
            {
                var behaviour = _behaviours[i];
                if (behaviour.Awoken && !behaviour.Started && _active(behaviour))
                {
                    behaviour.Started = true;
                    _call(behaviour, "Start");
                }
            }
            pointerEvents?.Invoke();
            var count = _behaviours.Count;
            for (var i = 0; i < count; i++)
            {
                var behaviour = _behaviours[i];
                if (behaviour.Started && _active(behaviour))
                {
                    _call(behaviour, "Update");
                }
            }
            foreach (var coroutine in _coroutines.ToArray())
            {
                if (!_active(coroutine.Key) || !_step(coroutine.Value))
                {
                    _coroutines.Remove(coroutine);
                }
            }
            _behaviours.RemoveAll(behaviour => behaviour.Destroyed);
            Input.ButtonDown = false;
            if (_pendingScene != null)
            {
                var scene = _pendingScene;
                _pendingScene = null;
                LoadScene(scene);
            }
        }

        internal static void RequestLoad(string name)
        {
            _pendingScene = name;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (_step(routine))
            {
                _coroutines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
            }
        }

        private static bool _step(IEnumerator routine)
        {
            var more = false;
            _guard(() => more = routine.MoveNext());
            return more;
        }

        internal static void AddRoot(GameObject go)
        {
            _roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            _roots.Remove(go);
        }

        internal static void Register(MonoBehaviour behaviour)
        {
            _behaviours.Add(behaviour);
            Wake();
        }

        internal static void SuspendWake()
        {
            _wakeSuspended++;
        }

        internal static void ResumeWake()
        {
            _wakeSuspended--;
            Wake();
        }

        /// <summary>
        /// Runs Awake, in creation order, on each component that is active in the hierarchy for
        /// the first time.
        /// </summary>
        internal static void Wake()
        {
            if (_wakeSuspended > 0)
            {
                return;
            }
            for (var i = 0; i < _behaviours.Count; i++)
            {
                var behaviour = _behaviours[i];
                if (!behaviour.Awoken && _active(behaviour))
                {
                    behaviour.Awoken = true;
                    _call(behaviour, "Awake");
                }
            }
        }

        private static bool _active(MonoBehaviour behaviour)
        {
            return !behaviour.Destroyed && behaviour.gameObject.activeInHierarchy;
        }

        private static void _call(MonoBehaviour behaviour, string name)
        {
            var key = (behaviour.GetType(), name);
            if (!_methods.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                _methods[key] = method;
            }
            if (method != null)
            {
                _guard(() => method.Invoke(behaviour, null));
            }
        }

        /// <summary>
        /// As in Unity, an exception in the project's code is logged and the frame goes on.
        /// </summary>
        private static void _guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
            }
        }
    }
}
