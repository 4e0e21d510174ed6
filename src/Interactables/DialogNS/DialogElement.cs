/*
 * Empty common base type, so dialog links can point to an entry or an option selection.
 */
using UnityEngine;

namespace Interactables.DialogNS
{
    public class DialogElement : MonoBehaviour
    {
    }
}
