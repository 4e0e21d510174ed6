/*
 * Checks the vignette, which spreads copies of a gradient around an ellipse and pulses them with
 * the heartbeat, and the clamp on the gap between beats. Also checks the credits, which scroll,
 * keep a wobbling shadow copy of their text and push a text away from the pointer. Timings are
 * absolute times since the scene loaded.
 */
using System.Linq;
using Effects;
using Interactables.Scenes;
using Sounds;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EffectsTests
    {
        private static Transform[] _vignetteCopies()
        {
            // Takes the children of Vignette named vign_grad_ in child order, so index i matches
            // angle i/16 of a turn.
            return GameObject.Find("Vignette").transform.Cast<Transform>().Where(t => t.name.StartsWith("vign_grad_")).ToArray();
        }

        [Fact]
        public void TheVignetteRingsTheEllipseMovesAndPulsesAtTheBeatWithTheSoundAfterIt()
        {
            Play.Load(Player.Scenes.Main);
            Play.Frames(0.1f);
            var copies = _vignetteCopies();
            Assert.Equal(16, copies.Length);
            for (var i = 0; i < copies.Length; i++)
            {
                // Around the ellipse through the corners (960 by 540), extended by 1.1.
                var angle = 2 * Mathf.PI * i / copies.Length;
                // 1056 and 594 are 960 and 540 times 1.1; each copy may lie up to 150 units off,
                // since the offsets move.
                var onEllipse = new Vector3(1056 * Mathf.Cos(angle), 594 * Mathf.Sin(angle), 0);
                Assert.InRange((copies[i].localPosition - onEllipse).sqrMagnitude, 0f, 150f * 150f);
            }
            var before = copies.Select(t => t.localPosition).ToArray();
            Play.Frames(0.5f);
            Assert.NotEqual(before, copies.Select(t => t.localPosition));

            // 70 bpm: the first beat at 0.857 s collapses the offsets over 0.3 s, the sound follows
            // 0.15 s after the beat, and the next beat at 1.714 s spreads them again.
            var sound = Play.Get<AudioSource>("HeartBeat");
            // Times since load: at 0.95 s the beat has passed but its sound, due near 1.007 s, has
            // not started; at 1.1 s it plays. At 1.6 s the copies are collapsed, and at 1.75 s,
            // past the beat at 1.714 s, they are spread again.
            Play.Frames(0.35f);
            Assert.False(sound.isPlaying);
            Play.Frames(0.15f);
            Assert.True(sound.isPlaying);
            Play.Frames(0.5f);
            Assert.InRange(copies[0].localPosition.x, -60f, 60f);
            Play.Frames(0.15f);
            Assert.InRange(copies[0].localPosition.x, 800f, 1300f);
        }

        [Fact]
        public void TheBeatGapIsClampedAtThirtyBeatsAMinute()
        {
            Play.Load(Player.Scenes.Main);
            Engine.Frame();
            // 10 bpm is clamped to 30, a 2 s gap. Going by these checks, the beat near 0.857 s
            // still collapses the copies, and the next beat falls near 2.857 s, between the checks
            // at about 2.72 s and 2.92 s, where a 6 s gap would not.
            Play.Get<HeartRate>("Vignette").currentBpm = 10;
            var copy = _vignetteCopies()[0];
            Play.Frames(2.7f);
            Assert.InRange(copy.localPosition.x, -60f, 60f);
            Play.Frames(0.2f);
            Assert.InRange(copy.localPosition.x, 800f, 1300f);
        }

        [Fact]
        public void TheCreditsScrollTheShadowCopiesAndWobblesItsTextAndATextDriftsFromThePointer()
        {
            Play.Visit(SceneManager.SceneDeer);
            // Credits shown before StartMoving stay where they are.
            var waiting = Engine.Roots.First(root => root.name == "Credits");
            waiting.SetActive(true);
            Play.Frames(0.5f);
            Assert.Equal(-600f, ((RectTransform) waiting.transform).anchoredPosition.y);
            waiting.SetActive(false);
            GameManager.Instance.PlayerTriggeredEvent(GameManager.EventHasStory);
            SceneManager.Instance.SwitchToScene("Nowhere");
            SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
            Play.Until("Credits");
            Play.Frames(0.5f);

            var credits = (RectTransform) GameObject.Find("Credits").transform;
            var start = credits.anchoredPosition.y;
            Play.Frames(1f);
            // Once moving, the credits rise 16 units a second.
            Assert.Equal(start + 16, credits.anchoredPosition.y, 1);

            var shadow = Play.Get<TextMeshProUGUI>("CreditsShadow");
            Assert.Equal(Play.Get<TextMeshProUGUI>("CreditsText").text, shadow.text);
            var wobble = (shadow.transform.localPosition, shadow.transform.localRotation.eulerAngles.z, shadow.color);
            Engine.Frame();
            Assert.NotEqual(wobble, (shadow.transform.localPosition, shadow.transform.localRotation.eulerAngles.z, shadow.color));

            var drift = (RectTransform) GameObject.Find("CreditsDrift").transform;
            var screen = GameManager.Instance.MainCamera.WorldToScreenPoint(drift.position);
            // The pointer 50 pixels right of the drifting text pushes it left past -20; moved away
            // to the corner, it lets the text settle back near 0.
            Engine.SetPointer(screen.x + 50, screen.y);
            Play.Frames(1f);
            Assert.True(drift.anchoredPosition.x < -20);
            Engine.SetPointer(0, 1080);
            Play.Frames(8f);
            Assert.InRange(drift.anchoredPosition.x, -1.5f, 0f);
        }
    }
}
