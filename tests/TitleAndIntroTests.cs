/*
 * Play-mode tests for the title screen and the intro of the Main scene. Input comes from
 * Engine.Press and Program.Run mouse commands, time moves with Play.Frames, and objects are looked
 * up by name. The title tests check that a press is ignored until the title text has finished
 * typing. The intro tests check the bass fade-in, the delayed typing of the intro text, the ring
 * radius following the pointer, and the hand-off to DeerIntro.
 */
using System.Linq;
using Interactables.IntroOpeningNS;
using Player;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TitleAndIntroTests
    {
        [Fact]
        public void APressBeforeTheTitleFinishedDoesNothingAndOneAfterLoadsMainScene()
        {
            Play.Load(Scenes.Title);
            Play.Frames(0.2f);
            var title = Play.Get<TextMeshProUGUI>("TitleText");
            var typed = title.text.Length;
            // This press comes while the title is still typing, so three seconds later the scene
            // is still Title and the text has kept growing.
            Engine.Press();
            Play.Frames(3f);
            Assert.Equal(Scenes.Title, Engine.ActiveScene);
            Assert.True(title.text.Length > typed);

            // Here no frames are advanced, so the switch to Main must happen during the press
            // itself.
            Engine.Press();
            Assert.Equal(Scenes.Main, Engine.ActiveScene);
            Assert.NotNull(GameObject.Find("IntroOpening"));
        }

        [Fact]
        public void TheIntroFadesInTheBassShowsItsCanvasAndTypesAfterTimeToWait()
        {
            Play.Load(Scenes.Main);
            Engine.Frame();
            var bass = Play.Get<AudioSource>("MainBass");
            var text = Play.Get<TextMeshProUGUI>("IntroText");
            Assert.True(bass.isPlaying);
            Assert.InRange(bass.volume, 0f, 0.01f);
            Assert.True(Play.Shown("IntroCanvas"));

            Play.Frames(0.9f);
            // The text is still empty at 0.9 s and has started by 1.4 s, while the volume has
            // climbed to between 0.15 and 0.3. By about 5.1 s it settles at 0.8.
            Assert.Equal("", text.text);
            Play.Frames(0.5f);
            Assert.NotEqual("", text.text);
            Assert.InRange(bass.volume, 0.15f, 0.3f);
            Play.Frames(3.7f);
            Assert.Equal(0.8f, bass.volume, 3);
        }

        [Fact]
        public void APressOpensTheRingOnlyPastTriggerRadiusAndEndsAtTheDeer()
        {
            Play.Load(Scenes.Main);
            Play.Frames(4f);
            Program.Run("mouse 960 540");
            Play.Frames(1f);
            Engine.Press();
            Play.Frames(0.5f);
            Assert.True(Play.Shown("Intro"));
            // A press with the pointer at 960 540 keeps the intro open at full alpha.
            Assert.Equal(1f, Play.Get<CanvasGroup>("IntroCanvas").alpha);

            // A press at 1100 600 starts the fade: alpha is partial after 1 s, and by 2.5 s the
            // intro is hidden and DeerIntro is shown.
            Program.Run("mouse 1100 600 1");
            Engine.Press();
            Play.Frames(1f);
            Assert.InRange(Play.Get<CanvasGroup>("IntroCanvas").alpha, 0.01f, 0.99f);
            Play.Frames(1.5f);
            Assert.False(Play.Shown("Intro"));
            Assert.False(Play.Shown("IntroCanvas"));
            Assert.True(Play.Shown("DeerIntro"));
        }

        [Fact]
        public void TheRingGrowsOnlyWhileThePointerIsNearAndShrinksWhenItLeaves()
        {
            Play.Load(Scenes.Main);
            Play.Frames(4f);
            // The ring radius is read as the local x of IntroOpening's first child. It rests near
            // 100, grows to about 150 in a second near the pointer, and falls back within 3 s once
            // the pointer moves away.
            float Radius() => GameObject.Find("IntroOpening").transform.Cast<Transform>().First().localPosition.x;
            Play.Frames(1f);
            Assert.InRange(Radius(), 99f, 101f);

            Program.Run("mouse 960 540");
            Play.Frames(1f);
            Assert.InRange(Radius(), 140f, 160f);
            Program.Run("mouse 0 0");
            Play.Frames(3f);
            Assert.InRange(Radius(), 99f, 102f);

            // DevForceEnd hides both objects at once, without any frames passing.
            Play.Get<IntroOpening>("IntroOpening").DevForceEnd();
            Assert.False(Play.Shown("Intro"));
            Assert.False(Play.Shown("IntroCanvas"));
        }
    }
}
