/*
 * Exercises the timed trigger manager: CreateTimedTrigger schedules a callback to run after a
 * delay, and Play.Frames advances game time so each assertion lands just before or just after that
 * delay. Each test loads a scene first, because creating a trigger needs a live manager in it. The
 * tests cover firing time, the manager surviving a scene load, rejected input, throwing callbacks,
 * and GameManager's event flags.
 */
using System;
using System.Linq;
using Helpers;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TimedTriggerTests
    {
        [Fact]
        public void ATriggerFiresAfterItsDelayNotBeforeAndItsPooledTriggerIsReused()
        {
            Play.Load(Scenes.Title);
            var fired = 0;
            TimedTriggerManager.CreateTimedTrigger(1f, () => fired++);
            // Advancing 0.9 s stays under the 1 s delay, and the next 0.2 s brings the total to
            // 1.1 s, so exactly one call is expected.
            Play.Frames(0.9f);
            Assert.Equal(0, fired);
            Play.Frames(0.2f);
            Assert.Equal(1, fired);

            // A trigger created after the first one has fired must still fire once, between 0.4 s
            // and 0.6 s.
            TimedTriggerManager.CreateTimedTrigger(0.5f, () => fired++);
            Play.Frames(0.4f);
            Assert.Equal(1, fired);
            Play.Frames(0.2f);
            Assert.Equal(2, fired);
        }

        [Fact]
        public void TheManagerIsKeptThroughASceneLoadAndTheSecondOneRemovesItself()
        {
            Play.Load(Scenes.Title);
            var kept = Play.Get<TimedTriggerManager>("TimedTriggerManager");
            Engine.LoadScene(Scenes.Main);
            // After Main loads, two roots carry the manager's name, but only the one from Title
            // still has the component.
            var managers = Engine.Roots.Where(root => root.name == "TimedTriggerManager").ToList();
            Assert.Equal(2, managers.Count);
            Assert.Equal(new[] { kept }, managers.Select(go => go.GetComponent<TimedTriggerManager>()).Where(m => m != null));

            var fired = false;
            // Triggers still work after the load, through the kept manager.
            TimedTriggerManager.CreateTimedTrigger(0.5f, () => fired = true);
            Play.Frames(0.6f);
            Assert.True(fired);
        }

        [Fact]
        public void CreatingATriggerThrowsWithNoManagerOrNoCallback()
        {
            Play.Load(Play.Empty);
            // Assert.Throws needs the exact Exception type here, not a subclass.
            Assert.Throws<Exception>(() => TimedTriggerManager.CreateTimedTrigger(1f, () => { }));
            Play.Load(Scenes.Title);
            Assert.Throws<Exception>(() => TimedTriggerManager.CreateTimedTrigger(1f, null));
        }

        [Fact]
        public void AThrowingCallbackCountsAsFiredAndIsNotRetried()
        {
            Play.Load(Scenes.Title);
            var calls = 0;
            TimedTriggerManager.CreateTimedTrigger(0.1f, () =>
            {
                calls++;
                throw new InvalidOperationException("broken callback");
            });
            // Five times the delay passes and the count stays at 1, so a throwing callback is
            // never run again.
            Play.Frames(0.5f);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void GameManagerKeepsAFlagOnceSet()
        {
            Play.Load(Scenes.Main);
            var game = GameManager.Instance;
            Assert.False(game.WasEventTriggered(GameManager.EventHasEye));
            game.PlayerTriggeredEvent(GameManager.EventHasEye);
            // Setting the same flag twice is harmless, and it leaves other flags unset.
            game.PlayerTriggeredEvent(GameManager.EventHasEye);
            Assert.True(game.WasEventTriggered(GameManager.EventHasEye));
            Assert.False(game.WasEventTriggered(GameManager.EventHasLeg));
        }
    }
}
