/*
 * Drives the tweens, the curve animator, the looping float tween and the sine loop group through
 * simulated time with Play.Frames, optionally evaluating them every frame. Each test checks values
 * at chosen times and how often the completion callbacks run.
 */
using System;
using System.Globalization;
using Animations;
using Animations.Loops;
using Xunit;

namespace Tests
{
    public class AnimationTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from a fresh load of
        /// Play.Empty.
        /// </summary>
        public AnimationTests()
        {
            Play.Load(Play.Empty);
        }

        [Fact]
        public void ATweenPlayedForwardReachesItsEndValueAndCallsBack()
        {
            var tween = 2f.AnimTo(10f, 1f);
            var calls = 0;
            float value = 0;
            tween.PlayForward(() => calls++);
            // Halfway through the 1 s tween from 2 to 10 the value lies between them, with room
            // left for easing.
            Play.Frames(0.5f, () => tween.Eval(out value, out _));
            Assert.InRange(value, 3f, 9f);
            Assert.Equal(0, calls);
            Play.Frames(0.6f, () => tween.Eval(out value, out _));
            Assert.Equal(10f, value);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void ReversingMidwayContinuesFromTheValueAndCallsBackOnTheSecondFinishedEval()
        {
            var animator = new CurveAnimator(2f);
            animator.PlayForward();
            Play.Frames(0.5f);
            animator.Eval(out var before, out _);
            var calls = 0;
            animator.PlayBackward(() => calls++);
            animator.Eval(out var after, out _);
            Assert.Equal(before, after, 3);

            Play.Frames(0.6f);
            // The run back to 0 is over, but the callback waits past the first Eval that reports
            // it finished, and it runs once over the next two.
            animator.Eval(out var end, out var finished);
            Assert.True(finished);
            Assert.Equal(0f, end);
            Assert.Equal(0, calls);
            animator.Eval(out _, out _);
            animator.Eval(out _, out _);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void ToggleDirectionRefusesWhileTheOppositeCallbackIsStored()
        {
            var tween = 0f.AnimTo(1f, 1f);
            tween.PlayBackward(() => { });
            tween.PlayForward();
            // Assert.Throws takes no subclass, so ToggleDirection must throw exactly Exception
            // here.
            Assert.Throws<Exception>(() => tween.ToggleDirection());

            var plain = 0f.AnimTo(1f, 1f);
            plain.PlayForward();
            plain.ToggleDirection();
            Assert.False(plain.AnimatingForward);
        }

        [Theory]
        [InlineData(false, 10f)]
        [InlineData(true, 0f)]
        public void StopOnLoopEndStopsAtTheEndOfACycleAndCallsBackOnce(bool backAndForth, float endOfCycle)
        {
            // One way, the cycle ends at 10 after 1 s, so the loop still runs at 0.8 s and has
            // stopped by 1.1 s; back and forth, it ends at 0 after 2 s, checked at 1.8 s and 2.1
            // s.
            var loop = new LoopTweenFloat(0, 10, 1, backAndForth);
            var calls = 0;
            Play.Frames(0.3f, () => loop.Eval());
            loop.StopOnLoopEnd(() => calls++);
            Play.Frames(backAndForth ? 1.5f : 0.5f, () => loop.Eval());
            Assert.False(loop.Stopped);

            Play.Frames(0.3f, () => loop.Eval());
            Assert.True(loop.Stopped);
            var frozen = loop.Eval();
            Assert.Equal(endOfCycle, frozen, 0);
            Play.Frames(0.5f, () => loop.Eval());
            Assert.Equal(frozen, loop.Eval());
            Assert.Equal(1, calls);
        }

        [Fact]
        public void ParseFromStringsSumsOneSineWaveForEachEntry()
        {
            // A culture with a decimal comma reads the points all the same.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // Under de-DE the commas between entries could be taken for decimal marks; the culture
            // is reset before any frame runs, so only parsing sees it.
            var group = SineLoopGroup.ParseFromStrings("1,2", "0.25,0.5", "0,1.5707964");
            CultureInfo.CurrentCulture = culture;
            Play.Frames(1f);
            // 1 * sin(π/2) + 2 * sin(π + π/2)
            Assert.Equal(-1f, group.Eval(), 3);
        }
    }
}
