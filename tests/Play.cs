using System;
using System.Reflection;
using Helpers;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts each test afresh on the stand-in's frame loop with the player's scenes.
    /// </summary>
    public static class Play
    {
        public const string Empty = "Empty";

        /// <summary>
        /// Drops what an earlier test left, the kept manager too, and loads the scene.
        /// </summary>
        public static void Load(string scene)
        {
            foreach (var root in Engine.Roots)
            {
                UnityEngine.Object.Destroy(root);
            }
            typeof(TimedTriggerManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Engine.SetPointer(0, 0);
            Scenes.Register();
            Engine.RegisterScene(Empty, () => { });
            Engine.LoadScene(scene);
        }

        /// <summary>
        /// Runs the frames of that many seconds, calling each after every frame.
        /// </summary>
        public static void Frames(float seconds, Action each = null)
        {
            for (var i = 0; i < MathF.Round(seconds / Engine.FrameTime); i++)
            {
                Engine.Frame();
                each?.Invoke();
            }
        }

        /// <summary>
        /// Loads MainScene and switches to the location, as an arrow does.
        /// </summary>
        public static void Visit(string location)
        {
            Load(Scenes.Main);
            Engine.Frame();
            Interactables.Scenes.SceneManager.Instance.SwitchToScene(location);
        }

        public static T Child<T>(string parent, string child)
        {
            foreach (Transform t in GameObject.Find(parent).transform)
            {
                if (t.name == child)
                {
                    return t.GetComponent<T>();
                }
            }
            return default;
        }

        /// <summary>
        /// Runs frames until the named object is active, or the condition holds, for half a
        /// minute at most: typing takes a random time.
        /// </summary>
        public static void Until(string name)
        {
            Until(() => Shown(name));
        }

        public static void Until(Func<bool> condition)
        {
            for (var i = 0; i < 1800 && !condition(); i++)
            {
                Engine.Frame();
            }
        }

        public static T Get<T>(string name)
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        public static bool Shown(string name)
        {
            return GameObject.Find(name) != null;
        }
    }
}
