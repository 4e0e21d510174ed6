/*
 * Plays the dialog scenes through Play and Engine, simulating clicks and pointer enters and exits
 * on named objects. Visiting a location shows its dialog entries, which type their texts and then
 * show options and arrows. Tests read what is visible through Play.Shown and the text components.
 * They read game progress through GameManager events, on which options and choices depend. Frame
 * counts assume 60 frames a second.
 */
using Effects;
using Interactables.DialogNS;
using Interactables.Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class DialogTests
    {
        [Fact]
        public void AnEntryTypesItsTextsInTurnThenAfterTheWaitShowsTheArrowsAndOptions()
        {
            Play.Visit(SceneManager.Scene26LeggedSpider);
            var first = Play.Child<TextMeshProUGUI>("SpiderIntro", "text0");
            var second = Play.Child<TextMeshProUGUI>("SpiderIntro", "text1");
            var firstWhenSecondStarted = "";
            // Steps until the second text starts typing, capped at 300 frames, keeping the first
            // text as it was the frame before. If that equals the final value, the first text had
            // finished before the second began.
            for (var frames = 0; frames < 300 && second.text == ""; frames++)
            {
                firstWhenSecondStarted = first.text;
                Engine.Frame();
            }
            Assert.NotEqual("", first.text);
            Assert.Equal(first.text, firstWhenSecondStarted);

            var typed = second.text;
            var framesSinceTyped = 0;
            // The counter restarts whenever the second text changes, so at exit it counts frames
            // from the last typed character to the arrow; no option may appear before then.
            for (; framesSinceTyped < 300 && !Play.Shown("SpiderToDeer"); framesSinceTyped++)
            {
                Assert.False(Play.Shown("SpiderAsk"));
                Engine.Frame();
                if (second.text != typed)
                {
                    typed = second.text;
                    framesSinceTyped = 0;
                }
            }
            // waitUntilFollowUp 1 s, of which 80% is waited: 48 frames, counted with the typing frame,
            // and one more where float time rounds up.
            Assert.InRange(framesSinceTyped, 49, 50);
            Assert.True(Play.Shown("SpiderAsk"));
            Assert.True(Play.Shown("SpiderLeave"));
            Assert.False(Play.Shown("SpiderGiveLeg"));
            Assert.True(Play.Shown("SpiderToDeer"));

            Engine.Click("SpiderAsk");
            Assert.True(GameManager.Instance.WasEventTriggered(GameManager.EventKnowsAboutLeg));
        }

        [Fact]
        public void TextsChainInOrdinalNameOrderWhateverTheirOrderInTheHierarchy()
        {
            Play.Load(Player.Scenes.Main);
            var entryObject = new GameObject("Entry");
            foreach (var name in new[] { "text2", "text10", "text1", "text3" })
            {
                // The texts are created out of order, and text3 is left empty so it never enters
                // the recorded order. Ordinal order puts text1 first, as it is a prefix of text10,
                // and puts text10 before text2, as '1' comes before '2'.
                var text = new GameObject(name, typeof(RectTransform), typeof(TextMeshProUGUI), typeof(TypeWriter));
                text.transform.SetParent(entryObject.transform);
                text.GetComponent<TextMeshProUGUI>().text = name == "text3" ? "" : name;
            }
            // An empty text at the end of the chain still finishes.
            var finished = 0;
            var last = Play.Child<TypeWriter>("Entry", "text3");
            last.onFinish = new EventTrigger.TriggerEvent();
            last.onFinish.AddListener(_ => finished++);
            var entry = entryObject.AddComponent<DialogEntry>();
            entry.ShowEntry(null);

            var order = "";
            // Each frame, a child's name is recorded the first time its text is non-empty, so the
            // string gives the order in which the texts started typing.
            Play.Frames(3f, () =>
            {
                foreach (Transform child in entryObject.transform)
                {
                    var text = child.GetComponent<TextMeshProUGUI>().text;
                    if (text.Length > 0 && !order.Contains(child.name + " "))
                    {
                        order += child.name + " ";
                    }
                }
            });
            Assert.Equal("text1 text10 text2 ", order);
            Assert.Equal(1, finished);

            // Shown again while it types, the entry stays empty until its delay is over.
            var first = Play.Child<TextMeshProUGUI>("Entry", "text1");
            entry.ShowEntry(null);
            // Waiting for more than one character makes the next ShowEntry interrupt a text in the
            // middle of typing.
            Play.Until(() => first.text.Length > 1);
            entry.ShowEntry(null);
            Play.Frames(0.3f);
            Assert.Equal("", first.text);
        }

        [Fact]
        public void HoverPulsesAndSlidesAnOptionTextAndAClickSetsItsEventAndShowsItsResponse()
        {
            Play.Visit(SceneManager.SceneSkull);
            Play.Until("SkullAskHat");
            var text = Play.Child<TextMeshProUGUI>("SkullAskHat", "text");
            var slide = (RectTransform) text.transform;

            // Enter returns true when the pointer lands on the option; 0.25 s later the text has
            // slid part of the way to 16 and its colour is off white.
            Assert.True(Engine.Enter("SkullAskHat"));
            Play.Frames(0.25f);
            Assert.InRange(slide.anchoredPosition.x, 1f, 15f);
            Assert.NotEqual(Color.white, text.color);
            Play.Frames(0.5f);
            Assert.Equal(16f, slide.anchoredPosition.x, 3);
            Engine.Exit("SkullAskHat");
            Play.Frames(0.6f);
            Assert.Equal(0f, slide.anchoredPosition.x, 3);
            Assert.Equal(Color.white, text.color);

            Engine.Click("SkullAskHat");
            Assert.True(GameManager.Instance.WasEventTriggered(GameManager.EventKnowsAboutHat));
            Assert.True(Play.Shown("SkullHatAnswer"));
            Assert.False(Play.Shown("SkullIntro"));
        }

        [Fact]
        public void AClickOnALockedOptionIsRefused()
        {
            Play.Visit(SceneManager.SceneSkull);
            Play.Until("SkullAskHat");
            Engine.Click("SkullAskHat");
            // While the hat answer plays, Leave stays shown, greyed to 0.4, and a click on it is
            // ignored.
            Engine.Click("SkullLeave");
            Assert.True(Play.Shown("SkullLeave"));
            Assert.Equal(new Color(0.4f, 0.4f, 0.4f), Play.Child<TextMeshProUGUI>("SkullLeave", "text").color);

            // Once AskHat is hidden, the same click on Leave takes effect and hides it.
            Play.Until(() => !Play.Shown("SkullAskHat"));
            Engine.Click("SkullLeave");
            Assert.False(Play.Shown("SkullLeave"));
        }

        [Fact]
        public void AnOptionShowsOnlyWhileEveryConditionHoldsWithBangForNotYet()
        {
            Play.Visit(SceneManager.SceneSkull);
            var game = GameManager.Instance;
            var ask = SceneSkull.Instance.dialogOptions.options[0];
            var give = SceneSkull.Instance.dialogOptions.options[1];
            Assert.False(ask.ShouldBeHidden());
            Assert.True(give.ShouldBeHidden());

            // HasHat alone shows the give option. After HasStory and KnowsAboutHat are also set,
            // both options are hidden, ask by a negated condition on one of those two events.
            game.PlayerTriggeredEvent(GameManager.EventHasHat);
            Assert.False(give.ShouldBeHidden());
            game.PlayerTriggeredEvent(GameManager.EventHasStory);
            game.PlayerTriggeredEvent(GameManager.EventKnowsAboutHat);
            Assert.True(give.ShouldBeHidden());
            Assert.True(ask.ShouldBeHidden());
        }

        [Fact]
        public void TheDeerChoicePlaysTheBranchOfItsFlagAndTheBranchHidesTheFirstEntry()
        {
            Play.Visit(SceneManager.SceneDeer);
            Play.Until("DeerToSkull");
            // Leaving and coming back makes this a later visit, where the choice shows DeerNoStory
            // because HasStory is unset; by the time the arrow shows, the intro is hidden.
            SceneManager.Instance.SwitchToScene(SceneManager.SceneSkull);
            SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
            Assert.True(Play.Shown("DeerNoStory"));
            Assert.True(Play.Shown("DeerIntro"));
            Play.Until("DeerToSkull");
            Assert.False(Play.Shown("DeerIntro"));
            Assert.True(Play.Shown("DeerToSkull"));

            GameManager.Instance.PlayerTriggeredEvent(GameManager.EventHasStory);
            SceneManager.Instance.SwitchToScene(SceneManager.SceneSkull);
            SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
            Assert.True(Play.Shown("DeerEnding"));
        }

        [Fact]
        public void TheChoiceHidesTheBranchItShowedEvenWhenThatBranchSetsTheFlag()
        {
            Play.Visit(SceneManager.SceneDeer);
            var story = (DialogEntryChoice) SceneDeer.Instance.haveStoryDialog;
            // The no branch now sets HasStory itself, so once it is shown the flag would pick the
            // other branch; HideEntry must still hide the branch that was actually shown.
            story.no.triggersEvent = GameManager.EventHasStory;
            SceneManager.Instance.SwitchToScene("Nowhere");
            SceneManager.Instance.SwitchToScene(SceneManager.SceneDeer);
            Assert.True(Play.Shown("DeerNoStory"));
            story.HideEntry();
            Assert.False(Play.Shown("DeerNoStory"));
        }
    }
}
