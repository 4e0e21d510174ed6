/*
 * Drives the game from standard input, one command per line: "wait" advances Engine by some
 * seconds, "mouse" glides the pointer over frames, "press" presses, "click", "enter" and "exit"
 * act on a named object, and "show" prints the active hierarchy and then the playing sounds. Main
 * fixes the culture, registers and loads the title scene, and passes each line to Run. Run parses
 * the line and dispatches to Engine. The print helpers walk Transforms recursively.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The host's part: loads TitleScene, then reads one command a line as the mouse and the
    /// clock, until the input ends.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Set before any parsing or printing, so "0.5" parses and numbers print with a dot
            // whatever the machine's locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Scenes.Register();
            Engine.LoadScene(Scenes.Title);
            string line;
            // ReadLine gives null at end of input, which ends the program.
            while ((line = Console.ReadLine()) != null)
            {
                Run(line);
            }
        }

        public static void Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            // The arguments are rejoined with single spaces, so runs of spaces in a name collapse:
            // "show  A   B" looks for "A B".
            var name = string.Join(" ", words.Skip(1));
            // Words that are not numbers become NaN, which the guards below reject: "mouse 10 x"
            // gives [10, NaN] and falls to the unknown-command message.
            var numbers = words.Skip(1).Select(word => float.TryParse(word, out var number) ? number : float.NaN).ToArray();
            switch (words[0])
            {
                case "wait" when numbers.Length == 1 && !float.IsNaN(numbers[0]):
                    Engine.Run(numbers[0]);
                    return;
                case "mouse" when numbers.Length is 2 or 3 && !numbers.Any(float.IsNaN):
                    // The optional third number is the glide time in seconds; without it the
                    // pointer jumps at once.
                    _glide(numbers[0], numbers[1], numbers.Length == 3 ? numbers[2] : 0);
                    return;
                case "press" when numbers.Length == 0:
                    Engine.Press();
                    return;
                case "show" when name.Length == 0:
                    _show(Engine.Roots);
                    return;
                case "show" when name.Length > 0:
                    var target = GameObject.Find(name);
                    if (target != null)
                    {
                        _show(new[] { target });
                        return;
                    }
                    break;
                // The when clause itself performs the action; a true result returns, and a false
                // one lets matching go on to the later cases.
                case "click" when Engine.Click(name):
                case "enter" when Engine.Enter(name):
                case "exit" when Engine.Exit(name):
                    return;
                // A failed click, enter or exit with a name reports the missing object; with no
                // name it falls to default.
                case "click" or "enter" or "exit" when name.Length > 0:
                    break;
                default:
                    Console.WriteLine($"Unknown command '{line}'");
                    return;
            }
            Console.WriteLine($"No active object named '{name}'");
        }

        /// <summary>
        /// Moves the pointer in a straight line, one step a frame over the seconds given; at once
        /// with none.
        /// </summary>
        private static void _glide(float x, float y, float seconds)
        {
            var from = (Vector2) Input.mousePosition;
            // Zero or negative seconds give no frames, so only the final SetPointer runs; a frame
            // time of 0.02 and 0.5 seconds give 25 steps.
            var frames = (int) MathF.Round(seconds / Engine.FrameTime);
            for (var i = 1; i <= frames; i++)
            {
                // i / frames reaches exactly 1 on the last step, and from is read once, so the
                // pointer follows a straight line from where it started.
                var at = Vector2.LerpUnclamped(from, new Vector2(x, y), i / (float) frames);
                Engine.SetPointer(at.x, at.y);
                Engine.Frame();
            }
            Engine.SetPointer(x, y);
        }

        private static void _show(System.Collections.Generic.IEnumerable<GameObject> roots)
        {
            // Two passes, so all playing sounds are listed after the whole tree rather than mixed
            // into it.
            foreach (var root in roots)
            {
                _print(root.transform, 0);
            }
            foreach (var root in roots)
            {
                _printSounds(root.transform);
            }
        }

        private static void _print(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                return;
            }
            var line = new string(' ', depth * 2) + t.name;
            var text = t.GetComponent<TextMeshProUGUI>();
            if (text != null)
            {
                line += $" \"{text.text}\"";
            }
            var graphic = t.GetComponent<Graphic>();
            var sprite = t.GetComponent<SpriteRenderer>();
            if (graphic != null || sprite != null)
            {
                line += $" color {(graphic != null ? graphic.color : sprite.color)}";
            }
            var group = t.GetComponent<CanvasGroup>();
            if (group != null)
            {
                line += $" alpha {group.alpha:0.##}";
            }
            // Offsets shorter than 0.01, whose square is 1e-4, are left out.
            if (t.localPosition.sqrMagnitude > 1e-4f)
            {
                line += $" at {t.localPosition}";
            }
            var z = t.localRotation.eulerAngles.z;
            // eulerAngles gives 0 to 360, so angles within 0.005 of either end count as no
            // rotation.
            if (z > 0.005f && z < 359.995f)
            {
                line += $" rot {z:0.##}";
            }
            Console.WriteLine(line);
            foreach (Transform child in t)
            {
                _print(child, depth + 1);
            }
        }

        private static void _printSounds(Transform t)
        {
            var sound = t.GetComponent<AudioSource>();
            // Sounds are chosen by isPlaying alone; this walk does not check whether objects are
            // active.
            if (sound != null && sound.isPlaying)
            {
                Console.WriteLine($"sound {t.name} volume {sound.volume:0.##}");
            }
            foreach (Transform child in t)
            {
                _printSounds(child);
            }
        }
    }
}
