/*
 * Holds a constant that TypeWriter multiplies into its typing and follow-up delays; both methods
 * are empty.
 */
using UnityEngine;

namespace Helpers
{
    public static class DebugHelper
    {
        public const float debugSpeedFactor = 0.8f;
        
        public static void ShowObjectInEditor(GameObject go)
        {
        }

        public static void PauseUnity()
        {
        }
    }
}
