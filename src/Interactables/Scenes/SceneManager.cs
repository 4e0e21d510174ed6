/*
 * Switches between the five location scenes by name. Start hides all of them, so each scene's
 * Awake must already have set its Instance. SwitchToScene makes the current scene disappear, and
 * from its callback shows the named scene and records it as active; it then starts the matching
 * music transition. An unknown name hides the current scene, shows nothing, leaves the music as it
 * is and keeps the old scene recorded as active.
 */
using Helpers;
using Music;
using UnityEngine;

namespace Interactables.Scenes
{
    public class SceneManager : MonoBehaviour
    {
        public static SceneManager Instance;

        public const string SceneDeer = "Deer";
        public const string SceneSkull = "Skull";
        public const string Scene26LeggedSpider = "Spider";
        public const string SceneOctopus = "Octopus";
        public const string SceneBodyClock = "BodyClock";
        
        private BaseScene _activeScene;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Unity runs every Awake before any Start among the objects loaded with the scene, so
            // the scene singletons are already set here.
            Interactables.Scenes.SceneSkull.Instance.HideAtStart();
            Interactables.Scenes.SceneOctopus.Instance.HideAtStart();
            SceneLeggedSpider.Instance.HideAtStart();
            Interactables.Scenes.SceneBodyClock.Instance.HideAtStart();
            Interactables.Scenes.SceneDeer.Instance.HideAtStart();
        }

        public void SwitchToScene(string scene)
        {
            Debug.LogWarning($"Switch to scene {scene}");
            if (_activeScene != null)
            {
                // BaseScene.Disappear invokes the callback before returning, so the new scene is
                // shown before the music switch below.
                _activeScene.Disappear(() => _switchNow(scene));
            }
            else
            {
                _switchNow(scene);
            }
            
            // Music follows the requested name even when it matches the current scene. In that
            // case the track restarts from silence and fades back in.
            switch (scene)
            {
                case SceneDeer:
                    MusicManager.Instance.TransitionTo(MusicManager.Deer);
                    break;
                case SceneSkull:
                    MusicManager.Instance.TransitionTo(MusicManager.Skull);
                    break;
                case SceneOctopus:
                    MusicManager.Instance.TransitionTo(MusicManager.Octopus);
                    break;
                case SceneBodyClock:
                    MusicManager.Instance.TransitionTo(MusicManager.BodyClock);
                    break;
                case Scene26LeggedSpider:
                    MusicManager.Instance.TransitionTo(MusicManager.Spider);
                    break;
            }
        }

        private void _switchNow(string scene)
        {
            switch (scene)
            {
                case SceneDeer:
                    // Full qualification is needed because the string constants such as SceneDeer
                    // hide the scene classes of the same name inside this class.
                    _activateScene(Interactables.Scenes.SceneDeer.Instance);
                    break;
                case SceneSkull:
                    _activateScene(Interactables.Scenes.SceneSkull.Instance);
                    break;
                case SceneOctopus:
                    _activateScene(Interactables.Scenes.SceneOctopus.Instance);
                    break;
                case SceneBodyClock:
                    _activateScene(Interactables.Scenes.SceneBodyClock.Instance);
                    break;
                case Scene26LeggedSpider:
                    _activateScene(SceneLeggedSpider.Instance);
                    break;
            }
        }

        private void _activateScene(BaseScene scene)
        {
            // The scene is recorded as active before Show, so any switch that Show starts hides
            // this scene.
            _activeScene = scene;
            scene.Show();
        }
    }
}
