// Stand-in for the Unity engine: time, input, logging and the plain components. Nothing is drawn
// or heard; a sound only records that it plays and at what volume.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeSinceLevelLoad { get; internal set; }

        public static float deltaTime => Engine.FrameTime;
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }

        internal static bool ButtonDown;

        /// <summary>
        /// True in the frame of a press only; the stand-in has the left button (0) alone.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && ButtonDown;
        }
    }

    /// <summary>
    /// Each message is one line on standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class AudioSource : Component
    {
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// Orthographic, one unit a pixel, its position at the middle of a 1920x1080 screen.
    /// </summary>
    public class Camera : Component
    {
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var camera = transform.position;
            return new Vector3(position.x - camera.x + 960, position.y - camera.y + 540, position.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam.WorldToScreenPoint(worldPoint);
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
