/*
 * Checks moving between locations with SceneManager.SwitchToScene or arrow clicks. The old
 * location's canvas hides and the new one shows its first-visit or later dialog. Music crossfades
 * over about five seconds to a volume of 0.7. Switching to "Nowhere", a name with no location,
 * leaves the current one, so the next switch counts as a new visit.
 */
using Interactables.Scenes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LocationTests
    {
        [Fact]
        public void AnArrowClickShowsItsLocationHidesTheOldOneAndCrossfadesToItsTrack()
        {
            Play.Visit(SceneManager.SceneDeer);
            Engine.Frame();
            // The arrow is hidden on arrival and shows only later.
            Assert.False(Play.Shown("DeerToSkull"));
            Play.Until("DeerToSkull");
            Assert.True(Engine.Click("DeerToSkull"));
            Assert.False(Play.Shown("DeerCanvas"));
            Assert.True(Play.Shown("SkullIntro"));

            var deer = Play.Get<AudioSource>("MusicDeer");
            var skull = Play.Get<AudioSource>("MusicSkull");
            // Halfway through the crossfade both tracks are near 0.35, half of 0.7; after 5.1 s
            // the old track has stopped.
            Play.Frames(2.5f);
            Assert.InRange(deer.volume, 0.3f, 0.4f);
            Assert.InRange(skull.volume, 0.3f, 0.4f);
            Play.Frames(2.6f);
            Assert.False(deer.isPlaying);
            Assert.Equal(0.7f, skull.volume, 3);

            // Back to a track that still fades out: the fade-in takes over from the fade-out.
            SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
            Play.Frames(1f);
            SceneManager.Instance.SwitchToScene(SceneManager.SceneSkull);
            Play.Frames(5.1f);
            Assert.True(skull.isPlaying);
            Assert.Equal(0.7f, skull.volume, 3);
            Assert.False(deer.isPlaying);
        }

        [Fact]
        public void TheFirstVisitPlaysTheInitialEntryAndLaterVisitsTheLaterDialog()
        {
            Play.Load(Player.Scenes.Main);
            Engine.Frame();
            // Each tuple is a location, the entry of its first visit and an object of its later
            // dialog.
            var visits = new[]
            {
                (SceneManager.SceneDeer, "DeerIntro", "DeerNoStory"), (SceneManager.SceneSkull, "SkullIntro", "SkullAskHat"),
                (SceneManager.SceneOctopus, "OctopusIntro", "OctopusAsk"), (SceneManager.Scene26LeggedSpider, "SpiderIntro", "SpiderAsk"),
                (SceneManager.SceneBodyClock, "ClockIntro", "ClockAsk")
            };
            foreach (var (location, first, later) in visits)
            {
                SceneManager.Instance.SwitchToScene(location);
                Assert.True(Play.Shown(first));
                Assert.False(Play.Shown(later));
                SceneManager.Instance.SwitchToScene("Nowhere");
                SceneManager.Instance.SwitchToScene(location);
                Assert.True(Play.Shown(later));
            }

            // With KnowsAboutHat set, the next skull visit plays the after-hat dialog.
            GameManager.Instance.PlayerTriggeredEvent(GameManager.EventKnowsAboutHat);
            SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
            SceneManager.Instance.SwitchToScene(SceneManager.SceneSkull);
            Assert.True(Play.Shown("SkullAfterHat"));
        }

        [Fact]
        public void TheFirstTransitionPlaysAtOnceAndTheCreditsFadeInOverTenSeconds()
        {
            Play.Visit(SceneManager.SceneDeer);
            var deer = Play.Get<AudioSource>("MusicDeer");
            // The game's first track starts at full volume at once, without a fade.
            Assert.True(deer.isPlaying);
            Assert.Equal(0.7f, deer.volume, 3);

            GameManager.Instance.PlayerTriggeredEvent(GameManager.EventHasStory);
            SceneManager.Instance.SwitchToScene("Nowhere");
            SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
            Play.Until("Credits");
            var credits = Play.Get<AudioSource>("MusicCredits");
            // The credits track fades in from 0 over 10 s: near 0.35 at 5 s and 0.7 after 10.1 s,
            // with the deer track and MainBass stopped by the midpoint.
            Assert.InRange(credits.volume, 0f, 0.01f);
            Play.Frames(5f);
            Assert.InRange(credits.volume, 0.3f, 0.4f);
            Assert.False(deer.isPlaying);
            Assert.False(Play.Get<AudioSource>("MainBass").isPlaying);
            Play.Frames(5.1f);
            Assert.Equal(0.7f, credits.volume, 3);
        }

        [Fact]
        public void ANameThatMatchesNoLocationHidesTheCurrentOneAndChangesNothingElse()
        {
            Play.Visit(SceneManager.SceneDeer);
            SceneManager.Instance.SwitchToScene("Nowhere");
            Play.Frames(1f);
            Assert.False(Play.Shown("DeerCanvas"));
            foreach (var location in new[] { "SkullCanvas", "OctopusCanvas", "SpiderCanvas", "BodyClockCanvas" })
            {
                Assert.False(Play.Shown(location));
            }
            // The deer music keeps its volume, as no fade to another track starts.
            Assert.Equal(0.7f, Play.Get<AudioSource>("MusicDeer").volume, 3);
        }
    }
}
