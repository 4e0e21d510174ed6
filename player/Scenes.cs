/*
 * Registers builders for the title and main scenes with Engine, and each builder creates every
 * object of its scene when it runs. _make makes a GameObject with a RectTransform and the given
 * components under a parent, and _add returns one of those components. The builders set fields on
 * them and link the objects to each other. The main scene adds managers, music, a hidden gradient
 * template shared by the intro and the vignette, the credits, and five locations, each made by
 * _location with arrows to the others. Dialog is built from _entry chains and option lists, which
 * _finishOptions closes with a goodbye option and leads back to the options.
 */
using System;
using System.Linq;
using Effects;
using Helpers;
using Interactables.BodyClock;
using Interactables.Deer;
using Interactables.DialogNS;
using Interactables.FloatingEyeNS;
using Interactables.IntroOpeningNS;
using Interactables.LocationArrowsNS;
using Interactables.Scenes;
using Music;
using Sounds;
using TitleScreenNS;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Player
{
    /// <summary>
    /// Builds the two scenes out of the project's components, set and wired as the scene files
    /// would hold them. No game logic lives here.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Scenes are referred to by these strings, so RegisterScene and LoadScene must use the
        /// same ones.
        /// </summary>
        public const string Title = "TitleScene";
        public const string Main = "MainScene";

        /// <summary>
        /// _location gives every location an arrow to each other entry here, so each of the five
        /// gets four; a location added here gains arrows in all the others.
        /// </summary>
        private static readonly string[] _locations =
        {
            SceneManager.SceneDeer, SceneManager.SceneSkull, SceneManager.SceneOctopus,
            SceneManager.Scene26LeggedSpider, SceneManager.SceneBodyClock
        };

        public static void Register()
        {
            // Only the delegates are stored here; a builder runs when Engine loads its scene.
            Engine.RegisterScene(Title, _buildTitle);
            Engine.RegisterScene(Main, _buildMain);
        }

        private static void _buildTitle()
        {
            _make("Main Camera", null, typeof(Camera));
            _make("TimedTriggerManager", null, typeof(TimedTriggerManager));
            var title = _add<TitleScreen>("TitleScreen", null);
            // The finished callback ignores its event data and calls TextFinished on the title
            // screen built just above.
            title.titleText = _text("TitleText", title.transform, "Five Strange Friends", _ => title.TextFinished());
        }

        private static void _buildMain()
        {
            var game = _add<GameManager>("GameManager", null);
            // The camera is made as its own root object and handed to GameManager.
            game.MainCamera = _add<Camera>("Main Camera", null);
            _make("TimedTriggerManager", null, typeof(TimedTriggerManager));
            _make("DialogManager", null, typeof(DialogManager));
            _make("SceneManager", null, typeof(SceneManager));
            var music = _add<MusicManager>("MusicManager", null);
            music.mainBass = _sound("MainBass", music.transform, 0.8f);
            // Each track name gets an AudioSource named "Music" plus the name, at volume 0.7, in
            // the order listed.
            music.music = new[] { "Credits", "Deer", "Spider", "Skull", "BodyClock", "Octopus" }
                .Select(track => _sound("Music" + track, music.transform, 0.7f)).ToArray();

            var prefabs = _make("Prefabs", null);
            // Deactivating the holder makes the Gradient under it inactive in the hierarchy, so it
            // stays out of view and out of "show"; the intro and the vignette receive it by
            // reference.
            prefabs.SetActive(false);
            var gradient = _make("Gradient", prefabs.transform, typeof(SpriteRenderer));

            _buildIntro(gradient);
            _buildVignette(gradient);
            // The credits are built before the deer, whose ending callback captures them.
            var credits = _buildCredits();
            _buildDeer(music, credits);
            _buildSkull();
            _buildOctopus();
            _buildSpider();
            _buildBodyClock();
        }

        private static void _buildIntro(GameObject gradient)
        {
            var canvas = _make("IntroCanvas", null, typeof(CanvasGroup));
            // The text canvas starts inactive; the intro holds it as canvasToEnable.
            canvas.SetActive(false);
            var intro = _add<SceneIntro>("Intro", null);
            var opening = _add<IntroOpening>("IntroOpening", intro.transform);
            intro.timeToWait = 1f;
            intro.canvasToEnable = canvas;
            // The intro's first text sits on that canvas, and when it finishes it calls
            // TextFinishedWriting on the opening.
            intro.firstText = _text("IntroText", canvas.transform, "Something opens in the dark.", _ => opening.TextFinishedWriting());
            opening.gradient = gradient;
            opening.count = 12;
            opening.initialRadius = 100;
            opening.easyRadius = 150;
            opening.triggerRadius = 170;
            opening.maxRadius = 200;
            // Given as 300 squared, 90000, unlike the plain radii above it.
            opening.mouseTriggerDist = 300 * 300;
            opening.openSpeed = 2;
            opening.closeSpeed = 2;
            opening.transitionDurationGradients = 2;
            opening.transitionMaxGradients = 1200;
            opening.transitionDurationOpening = 1.5f;
            opening.textCanvas = canvas.GetComponent<CanvasGroup>();
        }

        private static void _buildVignette(GameObject gradient)
        {
            var vignette = _add<Vignette>("Vignette", null);
            vignette.topRight = _make("TopRight", vignette.transform);
            // The two corners sit symmetrically about the vignette's origin, 1920 by 1080 apart.
            vignette.topRight.transform.localPosition = new Vector3(960, 540, 0);
            vignette.bottomLeft = _make("BottomLeft", vignette.transform);
            vignette.bottomLeft.transform.localPosition = new Vector3(-960, -540, 0);
            vignette.gradient = gradient;
            vignette.count = 16;
            vignette.extension = 1.1f;
            vignette.movementLoopsMin = 1;
            vignette.movementLoopsMax = 3;
            vignette.movementAmplitudeMin = 5;
            vignette.movementAmplitudeMax = 15;
            vignette.movementFrequencyMin = 0.1f;
            vignette.movementFrequencyMax = 0.4f;
            vignette.rotationLoopsMin = 1;
            vignette.rotationLoopsMax = 2;
            vignette.rotationAmplitudeMin = 2;
            vignette.rotationAmplitudeMax = 6;
            vignette.rotationFrequencyMin = 0.1f;
            vignette.rotationFrequencyMax = 0.3f;
            vignette.heartBeatLength = 0.3f;
            // HeartRate shares the vignette's object; its heartbeat sound is a child at full
            // volume.
            var heart = vignette.gameObject.AddComponent<HeartRate>();
            heart.heartBeat = _sound("HeartBeat", vignette.transform, 1f);
            heart.currentBpm = 70;
            heart.soundDelay = 0.15f;
        }

        private static GameObject _buildCredits()
        {
            var credits = _make("Credits", null, typeof(CreditsMover));
            // The credits start 600 below their parent's origin.
            credits.transform.localPosition = new Vector3(0, -600, 0);
            var text = _add<TextMeshProUGUI>("CreditsText", credits.transform);
            text.text = "Thanks for playing";
            var shadow = _add<TextShadow>("CreditsShadow", text.transform);
            // The shadow gets its own TextMeshProUGUI beside the TextShadow and is a child of
            // CreditsText.
            shadow.gameObject.AddComponent<TextMeshProUGUI>();
            // The chained assignment gives both fields the same comma-separated string, two values
            // each.
            shadow.xAmpls = shadow.yAmpls = "4,2";
            shadow.xFreqs = "0.3,0.7";
            shadow.yFreqs = "0.2,0.5";
            // All three phase fields share one string.
            shadow.xPhases = shadow.yPhases = shadow.rotPhases = "0,1.5";
            shadow.rotAmpls = "3,1";
            shadow.rotFreqs = "0.1,0.4";
            shadow.colorA = new Color(1f, 0.6f, 0.2f, 0.6f);
            shadow.colorB = new Color(0.4f, 0.2f, 1f, 0.6f);
            shadow.colorLoopLength = 2;
            var drift = _add<TextMeshProUGUI>("CreditsDrift", credits.transform);
            drift.text = "The end";
            drift.transform.localPosition = new Vector3(0, -200, 0);
            drift.gameObject.AddComponent<DriftAwayFromMouse>();
            // The object is deactivated after its children are built, so the whole credits subtree
            // stays hidden until the deer's ending activates it.
            credits.SetActive(false);
            return credits;
        }

        private static void _buildDeer(MusicManager music, GameObject credits)
        {
            // canvas comes back as the location's CanvasGroup transform, and the location's dialog
            // objects are parented there.
            var deer = _location<SceneDeer>(SceneManager.SceneDeer, out var canvas);
            deer.initialEntry = _entry("DeerIntro", canvas, deer, null, "A deer sleeps in the snow.", "One of its eyes floats away.");
            _make("FloatingEye", canvas, typeof(FloatingEye), typeof(FloatingEyeMouseHandler));
            var story = _add<DialogEntryChoice>("DeerStory", canvas);
            story.condition = GameManager.EventHasStory;
            story.no = _entry("DeerNoStory", canvas, deer, null, "Bring me a story, stranger.");
            // The ending passes no location for arrows; when its last line finishes, it plays the
            // credits music, activates the credits and only then starts them moving.
            story.yes = _entry("DeerEnding", canvas, null, _ =>
            {
                music.PlayCredits();
                credits.SetActive(true);
                credits.GetComponent<CreditsMover>().StartMoving();
            }, "You tell the deer the skull's story.", "The deer smiles and wakes.");
            // Both branches name the deer's intro entry as hideAtEnd.
            story.no.hideAtEnd = story.yes.hideAtEnd = deer.initialEntry;
            deer.haveStoryDialog = story;

            var eye = _add<EyeOpener>("DeerEye", deer.transform);
            eye.closed = _make("EyeClosed", eye.transform);
            eye.half = _make("EyeHalf", eye.transform);
            eye.open = _make("EyeOpen", eye.transform);
            // side mirrors the antlers: the left one gets angles 10 and 30, the right one -10 and
            // -30.
            eye.antlers = new[] { _antler("AntlerLeft", deer.transform, 1), _antler("AntlerRight", deer.transform, -1) };
        }

        private static AntlerMovement _antler(string name, Transform parent, float side)
        {
            var antler = _add<AntlerMovement>(name, parent);
            antler.sleepingAngle = 10 * side;
            antler.sleepingRotation = 2;
            antler.normalAngle = 30 * side;
            antler.normalRotation = 6;
            antler.rotationInterval = 3;
            antler.wakeupTime = 2;
            antler.highlight1 = new Color(1f, 1f, 1f, 0.3f);
            antler.highlight2 = new Color(1f, 0.8f, 0.4f, 0.8f);
            antler.colorPulseInterval = 1.5f;
            // Each antler's blur sprite is its child.
            antler.backgroundBlur = _add<SpriteRenderer>(name + "Blur", antler.transform);
            return antler;
        }

        private static void _buildSkull()
        {
            var skull = _location<SceneSkull>(SceneManager.SceneSkull, out var canvas);
            var options = _add<DialogOptionSelection>("SkullOptions", canvas);
            skull.dialogOptions = options;
            skull.initialEntry = _entry("SkullIntro", canvas, skull, null, "A skull rests on a shelf.", "It misses something.");
            skull.dialogAfterHatKnown = _entry("SkullAfterHat", canvas, skull, null, "Have you found my hat?");
            // Conditions are passed as strings, some with "!" in front; the give option lists two
            // of them.
            options.options = new[]
            {
                _option("SkullAskHat", options, "What do you miss?", GameManager.EventKnowsAboutHat,
                    _entry("SkullHatAnswer", canvas, skull, null, "My hat. The octopus juggles it now."), "!" + GameManager.EventKnowsAboutHat),
                _option("SkullGiveHat", options, "Here is your hat.", GameManager.EventHasStory,
                    _entry("SkullThanks", canvas, skull, _ => skull.TriggerItemSwitch(), "Thank you. Take my story to the deer."),
                    GameManager.EventHasHat, "!" + GameManager.EventHasStory)
            };
            // Besides each response, the intro and the after-hat entry are also led back to the
            // options.
            _finishOptions(options, skull, skull.initialEntry, skull.dialogAfterHatKnown);
            skull.hat = _make("SkullHat", skull.transform);
        }

        private static void _buildOctopus()
        {
            var octopus = _location<SceneOctopus>(SceneManager.SceneOctopus, out var canvas);
            var options = _add<DialogOptionSelection>("OctopusOptions", canvas);
            octopus.dialogOptions = options;
            octopus.initialEntry = _entry("OctopusIntro", canvas, octopus, null, "An octopus juggles a hat.", "It dreams of a halo.");
            // EventHasHat, this give option's event code, is also a condition of the skull's give
            // option.
            options.options = new[]
            {
                _option("OctopusAsk", options, "What are you doing?", null,
                    _entry("OctopusAnswer", canvas, octopus, null, "Juggling. A halo would suit me.")),
                _option("OctopusGiveHalo", options, "Trade you a halo for the hat.", GameManager.EventHasHat,
                    _entry("OctopusThanks", canvas, octopus, _ => octopus.TriggerItemSwitch(), "A halo! Take the hat."),
                    GameManager.EventHasHalo, "!" + GameManager.EventHasHat)
            };
            // Index 0 is the ask option from the literal above; it stays first because
            // _finishOptions only appends the goodbye option at the end.
            options.options[0].responseEntry.triggersEvent = GameManager.EventKnowsAboutHalo;
            _finishOptions(options, octopus, octopus.initialEntry);
            octopus.hat = _make("OctopusHat", octopus.transform);
            octopus.halo = _make("OctopusHalo", octopus.transform);
        }

        private static void _buildSpider()
        {
            var spider = _location<SceneLeggedSpider>(SceneManager.Scene26LeggedSpider, out var canvas);
            var options = _add<DialogOptionSelection>("SpiderOptions", canvas);
            spider.dialogOptions = options;
            spider.initialEntry = _entry("SpiderIntro", canvas, spider, null, "A spider counts twenty-five legs.", "It counts them again.");
            // EventHasHalo, this give option's event code, is also a condition of the octopus's
            // give option.
            options.options = new[]
            {
                _option("SpiderAsk", options, "Why do you count?", null,
                    _entry("SpiderAnswer", canvas, spider, null, "One leg is missing.")),
                _option("SpiderGiveLeg", options, "Here is a leg.", GameManager.EventHasHalo,
                    _entry("SpiderThanks", canvas, spider, _ => spider.TriggerItemSwitch(), "Twenty-six! Take my halo."),
                    GameManager.EventHasLeg, "!" + GameManager.EventHasHalo)
            };
            options.options[0].responseEntry.triggersEvent = GameManager.EventKnowsAboutLeg;
            _finishOptions(options, spider, spider.initialEntry);
            spider.leg = _make("SpiderLeg", spider.transform);
            spider.halo = _make("SpiderHalo", spider.transform);
        }

        private static void _buildBodyClock()
        {
            var clock = _location<SceneBodyClock>(SceneManager.SceneBodyClock, out var canvas);
            var options = _add<DialogOptionSelection>("ClockOptions", canvas);
            clock.dialogOptions = options;
            clock.initialEntry = _entry("ClockIntro", canvas, clock, null, "A clock ticks inside a body.", "It cannot see its hands.");
            // EventHasLeg, this give option's event code, is also a condition of the spider's give
            // option.
            options.options = new[]
            {
                _option("ClockAsk", options, "What time is it?", null,
                    _entry("ClockAnswer", canvas, clock, null, "Time for a change.")),
                _option("ClockGiveEye", options, "Here is an eye.", GameManager.EventHasLeg,
                    _entry("ClockThanks", canvas, clock, _ => clock.TriggerItemSwitch(), "Now I can see! Take this leg."),
                    GameManager.EventHasEye, "!" + GameManager.EventHasLeg)
            };
            // Unlike the octopus and the spider, the clock's ask response sets no triggersEvent.
            _finishOptions(options, clock, clock.initialEntry);
            clock.eye = _make("ClockEye", clock.transform);
            clock.leg = _make("ClockLeg", clock.transform);
            // The object named ClockHand carries BodyClockIntestine and holds both of its sounds
            // as children.
            var hand = _add<BodyClockIntestine>("ClockHand", clock.transform);
            hand.twentyTicksSound = _sound("TickSound", hand.transform, 0.6f);
            hand.combinedSound = _sound("CombinedSound", hand.transform, 1f);
            _make("ClockSpine", clock.transform, typeof(BodyClockSpine));
        }

        /// <summary>
        /// A location with its canvas, which holds the arrows to every other location.
        /// </summary>
        private static T _location<T>(string name, out Transform canvas) where T : BaseScene
        {
            var scene = _add<T>(name, null);
            scene.canvasGroup = _add<CanvasGroup>(name + "Canvas", scene.transform);
            canvas = scene.canvasGroup.transform;
            // Copied to a local because C# does not allow an out parameter to be used inside a
            // lambda.
            var arrowParent = canvas;
            // The filter works because callers pass the same constants that _locations holds;
            // ToArray runs the Select once, so the arrows are created here and not on each
            // enumeration.
            scene.arrows = _locations.Where(target => target != name).Select(target =>
            {
                // Each arrow is named after both ends, the location's name, "To", then the target.
                var arrow = _add<LocationArrow>(name + "To" + target, arrowParent);
                arrow.gameObject.AddComponent<LocationArrowMouseHandler>();
                arrow.TargetLocation = target;
                return arrow;
            }).ToArray();
            return scene;
        }

        /// <summary>
        /// An entry whose texts, text0, text1 and so on, type one after another; the last one's
        /// onFinish calls finished.
        /// </summary>
        private static DialogEntry _entry(string name, Transform parent, BaseScene arrowsFor, UnityEngine.Events.UnityAction<BaseEventData> finished, params string[] lines)
        {
            var entry = _add<DialogEntry>(name, parent);
            // Every entry waits 1 second, and each of its texts 0.5 seconds.
            entry.waitUntilFollowUp = 1f;
            entry.showLocationArrowsFor = arrowsFor;
            for (var i = 0; i < lines.Length; i++)
            {
                // Only the last text gets finished; earlier ones pass null, so _text adds no
                // listener to them; with no lines, finished is never attached.
                _text("text" + i, entry.transform, lines[i], i == lines.Length - 1 ? finished : null).followUpTextDelay = 0.5f;
            }
            return entry;
        }

        /// <summary>
        /// Adds a goodbye option that shows the location's arrows, and leads each response and
        /// each given entry back to the options.
        /// </summary>
        private static void _finishOptions(DialogOptionSelection options, BaseScene scene, params DialogEntry[] entries)
        {
            // Every response must be non-null here, and each option passed in from the builders
            // has one.
            foreach (var entry in entries.Concat(options.options.Select(option => option.responseEntry)))
            {
                entry.followUp = options;
            }
            // The name is derived from the group's, so "SkullOptions" gives "SkullLeave"; a name
            // without "Options" is kept as it is.
            var leave = _option(options.name.Replace("Options", "Leave"), options, "Goodbye.", null, null);
            // The goodbye option is made after the loop, since its response is null and setting
            // its followUp would throw.
            leave.showLocationArrowsFor = scene;
            // Append builds a new sequence, so the array is replaced with the goodbye option last.
            options.options = options.options.Append(leave).ToArray();
        }

        private static DialogOption _option(string name, DialogOptionSelection group, string text, string eventCode, DialogEntry response, params string[] conditions)
        {
            var option = _add<DialogOption>(name, group.transform);
            // Each option gets a mouse handler and a child named "text" that holds its label.
            option.gameObject.AddComponent<DialogOptionMouseHandler>();
            _add<TextMeshProUGUI>("text", option.transform).text = text;
            option.eventCode = eventCode;
            option.responseEntry = response;
            // With no condition strings, params gives an empty array, not null.
            option.onlyVisibleAfterEvent = conditions;
            return option;
        }

        private static TypeWriter _text(string name, Transform parent, string text, UnityEngine.Events.UnityAction<BaseEventData> finished)
        {
            var writer = _add<TypeWriter>(name, parent);
            writer.gameObject.AddComponent<TextMeshProUGUI>().text = text;
            // A fresh event is always set, so onFinish exists even when no listener is added.
            writer.onFinish = new EventTrigger.TriggerEvent();
            if (finished != null)
            {
                writer.onFinish.AddListener(finished);
            }
            return writer;
        }

        private static AudioSource _sound(string name, Transform parent, float volume)
        {
            var sound = _add<AudioSource>(name, parent);
            sound.volume = volume;
            return sound;
        }

        private static T _add<T>(string name, Transform parent) where T : Component
        {
            // The component is added by _make alongside a RectTransform, then fetched back.
            return _make(name, parent, typeof(T)).GetComponent<T>();
        }

        private static GameObject _make(string name, Transform parent, params Type[] components)
        {
            // RectTransform always comes first; with no types given, the object has only that.
            var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
            // A null parent makes a root object.
            go.transform.SetParent(parent);
            return go;
        }
    }
}
