/*
 * Base for each location: a canvas group, the scene's direct children and a set of location
 * arrows. HideAtStart turns all of them off. Show turns the arrows off and then turns the canvas
 * and every direct child on, and ShowArrows turns the arrows on. Disappear turns the children and
 * canvas off and then invokes its callback, which SceneManager uses to show the next scene.
 */
using Helpers;
using Interactables.LocationArrowsNS;
using UnityEngine;

namespace Interactables.Scenes
{
    public class BaseScene : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public LocationArrow[] arrows;
                
        protected virtual void Awake()
        {
        }

        public virtual void Show()
        {
            Debug.Log($"Show Scene {gameObject.name}");
            canvasGroup.gameObject.SetActive(true);
            foreach (var arrow in arrows)
            {
                arrow.gameObject.SetActive(false);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(true);                
            }
        }

        public void HideAtStart()
        {
            Debug.Log($"HideAtStart {gameObject.name}");
            canvasGroup.gameObject.SetActive(false);
            foreach (var arrow in arrows)
            {
                arrow.gameObject.SetActive(false);
            }
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);                
            }
        }

        public void ShowArrows()
        {
            Debug.Log($"ShowArrows {gameObject.name}");
            foreach (var arrow in arrows)
            {
                arrow.gameObject.SetActive(true);
            }
        }

        public virtual void Disappear(Callback callback)
        {
            Debug.Log($"Disappear {gameObject.name}");
            foreach (Transform child in transform)
            {
                child.gameObject.SetActive(false);                
            }
            canvasGroup.gameObject.SetActive(false);
            // The callback runs before Disappear returns, so the next scene is shown within the
            // same call.
            callback.Invoke();
        }
    }
}
