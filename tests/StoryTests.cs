/*
 * Follows the item chain and the animated scenery. That covers taking the floating eye and giving
 * it at the body clock, the clock's cycle of ticking, resting and spinning, and the deer's opening
 * eye and antlers. Times add up from the visit, and the cycle test counts frames at 60 a second.
 */
using System.Linq;
using Interactables.Scenes;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StoryTests
    {
        [Fact]
        public void TheFloatingEyeGivesHasEyeAndTheFirstGiveSwitchesTheBodyClocksItems()
        {
            Play.Visit(SceneManager.SceneDeer);
            Engine.Frame();
            Engine.Click("FloatingEye");
            Assert.True(GameManager.Instance.WasEventTriggered(GameManager.EventHasEye));
            Assert.False(Play.Shown("FloatingEye"));

            SceneManager.Instance.SwitchToScene(SceneManager.SceneBodyClock);
            Play.Until("ClockGiveEye");
            Assert.True(Play.Shown("ClockLeg"));
            Assert.False(Play.Shown("ClockEye"));
            Engine.Click("ClockGiveEye");
            Assert.True(GameManager.Instance.WasEventTriggered(GameManager.EventHasLeg));
            // HasLeg is set at once, but the leg stays shown until the swap shows the eye later.
            Assert.True(Play.Shown("ClockLeg"));
            Play.Until("ClockEye");
            Assert.True(Play.Shown("ClockEye"));
            Assert.False(Play.Shown("ClockLeg"));
        }

        [Fact]
        public void TheClockTicksThenPlaysTheCombinedSoundAndSpinsThenTicksAgainAndLeavingStopsIt()
        {
            Play.Visit(SceneManager.SceneBodyClock);
            var hand = GameObject.Find("ClockHand").transform;
            var spine = GameObject.Find("ClockSpine").transform;
            var ticks = Play.Get<AudioSource>("TickSound");
            var combined = Play.Get<AudioSource>("CombinedSound");
            Play.Frames(0.1f);
            // One tick at the start and one half a second later, 6 degrees each: 6 degrees by 0.1
            // s, 12 by 0.6 s.
            Assert.Equal(6f, hand.localRotation.eulerAngles.z, 2);
            Assert.True(ticks.isPlaying);
            Play.Frames(0.5f);
            Assert.Equal(12f, hand.localRotation.eulerAngles.z, 2);

            Play.Frames(19.2f);
            // At 19.8 s the 40 ticks are done, the last at 19.5 s, and the rest plays the combined
            // sound with the ticks silenced.
            Assert.True(combined.isPlaying);
            Assert.Equal(0f, ticks.volume);
            var rest = hand.localRotation.eulerAngles.z;
            var spun = spine.localRotation.eulerAngles.z;
            Play.Frames(1f);
            // During the rest the hand holds still while the spine spins.
            Assert.Equal(rest, hand.localRotation.eulerAngles.z, 2);
            Assert.NotEqual(spun, spine.localRotation.eulerAngles.z);

            Play.Frames(19.5f);
            // At 40.3 s the 20 s rest is over and ticking resumes at volume 0.6.
            Assert.Equal(0.6f, ticks.volume);
            Assert.NotEqual(rest, hand.localRotation.eulerAngles.z);

            SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
            Assert.False(ticks.isPlaying);
            Assert.False(combined.isPlaying);
        }

        [Fact]
        public void TheFirstClockCycleRuns40TicksAndLaterOnes60()
        {
            Play.Visit(SceneManager.SceneBodyClock);
            var hand = GameObject.Find("ClockHand").transform;
            var ticks = Play.Get<AudioSource>("TickSound");
            var restingAngles = new System.Collections.Generic.List<float>();
            var restStarts = new System.Collections.Generic.List<int>();
            var frame = 0;
            var wasTicking = true;
            Play.Frames(75f, () =>
            {
                frame++;
                var ticking = ticks.volume > 0;
                // A rest starts on the first frame where the tick volume drops to 0 after a
                // ticking frame.
                if (wasTicking && !ticking)
                {
                    restingAngles.Add(hand.localRotation.eulerAngles.z);
                    restStarts.Add(frame);
                }
                wasTicking = ticking;
            });
            // 40 ticks of 6 degrees, a rest of 20 s, then 60 ticks (a full turn) half a second apart.
            Assert.Equal(new[] { 240f, 240f }, restingAngles.Select(angle => (float) System.Math.Round(angle)));
            // Both rests stop at 240 degrees because 60 ticks make a full turn. Between their
            // starts lie the 20 s rest and 59 gaps of 0.5 s, 49.5 s or 2970 frames, give or take
            // three.
            Assert.InRange(restStarts[1] - restStarts[0], (20 + 29.5f) * 60 - 3, (20 + 29.5f) * 60 + 3);
        }

        [Fact]
        public void TheDeersEyeOpensInThreeStagesThenTheAntlersWakeAndTheBlurPulses()
        {
            Play.Visit(SceneManager.SceneDeer);
            var blur = Play.Get<SpriteRenderer>("AntlerLeftBlur");
            var antler = GameObject.Find("AntlerLeft").transform;
            Play.Frames(0.5f);
            // The eye is closed at 0.5 s, half open at 1 s and open at 2.1 s.
            Assert.Equal(new[] { true, false, false }, new[] { "EyeClosed", "EyeHalf", "EyeOpen" }.Select(Play.Shown));
            Assert.Equal(0f, blur.color.a);
            Play.Frames(0.5f);
            Assert.Equal(new[] { false, true, false }, new[] { "EyeClosed", "EyeHalf", "EyeOpen" }.Select(Play.Shown));
            Play.Frames(1.1f);
            Assert.Equal(new[] { false, false, true }, new[] { "EyeClosed", "EyeHalf", "EyeOpen" }.Select(Play.Shown));

            Play.Frames(2f);
            // By 4.1 s the antler has turned to about 30 degrees, and the blur, invisible before,
            // pulses.
            Assert.InRange(antler.localRotation.eulerAngles.z, 24f, 36f);
            var pulse = blur.color;
            Play.Frames(0.7f);
            Assert.NotEqual(pulse, blur.color);
            Assert.True(blur.color.a > 0.2f);
        }
    }
}
