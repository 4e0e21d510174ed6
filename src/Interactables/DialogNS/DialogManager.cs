/*
 * Holds only a static Instance, set by whichever DialogManager runs Awake last.
 */
using UnityEngine;

namespace Interactables.DialogNS
{
    public class DialogManager : MonoBehaviour
    {
        public static DialogManager Instance;

        private void Awake()
        {
            Instance = this;
        }
    }
}
