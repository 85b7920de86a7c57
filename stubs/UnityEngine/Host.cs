// Stand-in for Unity (UnityEngine): the host loop that runs frames and takes typed commands in place of the player's
// touches and the screen. Used by the example and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Frames run after each command.
        /// </summary>
        private const int FRAMES_PER_COMMAND = 3;

        /// <summary>
        /// Forgets every object, behaviour and coroutine, and rewinds game time.
        /// </summary>
        public static void Reset()
        {
            Engine.Reset();
        }

        /// <summary>
        /// Runs a frame, then each line of the input as a command, printing what it answers.
        /// </summary>
        public static void Run(TextReader input, TextWriter output)
        {
            Engine.Frame();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                output.Write(Execute(line));
            }
        }

        /// <summary>
        /// click LABEL, type NAME TEXT, slide NAME VALUE, wait SECONDS, screen.
        /// </summary>
        public static string Execute(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            string[] pair = argument.Split(' ', 2);
            string rest = pair.Length > 1 ? pair[1] : string.Empty;
            string answer = string.Empty;
            int frames = FRAMES_PER_COMMAND;
            switch (words[0])
            {
                case "click":
                    Button button = Find<Button>(b => b.interactable && (b.gameObject.name == argument || Label(b) == argument));
                    if (button == null)
                    {
                        answer = "no active button " + argument + "\n";
                    }
                    else
                    {
                        try
                        {
                            button.onClick.Invoke();
                        }
                        catch (Exception e)
                        {
                            Debug.LogError(e);
                        }
                    }
                    break;
                case "type":
                    InputField field = Find<InputField>(f => f.gameObject.name == pair[0]);
                    if (field == null)
                    {
                        answer = "no active field " + pair[0] + "\n";
                    }
                    else
                    {
                        field.text = rest;
                    }
                    break;
                case "slide":
                    Slider slider = Find<Slider>(s => s.gameObject.name == pair[0]);
                    if (slider == null || !float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                    {
                        answer = "no active slider " + pair[0] + " or no value\n";
                    }
                    else
                    {
                        slider.value = value;
                    }
                    break;
                case "wait":
                    frames = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)
                        ? (int)Math.Ceiling(seconds / Time.deltaTime) : 0;
                    break;
                case "screen":
                    var screen = new StringBuilder();
                    foreach (GameObject root in Roots())
                    {
                        Describe(root, 0, screen);
                    }
                    answer = screen.ToString();
                    break;
                case "":
                    break;
                default:
                    answer = "commands: click LABEL, type NAME TEXT, slide NAME VALUE, wait SECONDS, screen\n";
                    break;
            }
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame();
            }
            return answer;
        }

        private static IEnumerable<GameObject> Roots()
        {
            return Engine.objects.Where(o => o.transform.parent == null && o.activeSelf).ToList();
        }

        /// <summary>
        /// The top-most match: later siblings are drawn over earlier ones.
        /// </summary>
        private static T Find<T>(Func<T, bool> match) where T : Component
        {
            return Roots().SelectMany(root => root.GetComponentsInChildren<T>()).Where(match).LastOrDefault();
        }

        private static string Label(Button button)
        {
            Text text = button.GetComponentInChildren<Text>();
            return text == null ? null : text.text;
        }

        private static void Describe(GameObject gameObject, int depth, StringBuilder screen)
        {
            screen.Append(' ', depth * 2).Append(gameObject.name);
            foreach (Component component in gameObject.components)
            {
                switch (component)
                {
                    case Text text:
                        screen.Append(" \"").Append(text.text.Replace("\n", " / ")).Append('"');
                        break;
                    case Button button when !button.interactable:
                        screen.Append(" (disabled)");
                        break;
                    case Slider slider:
                        screen.Append(" = ").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
                        break;
                    case InputField field:
                        screen.Append(" [").Append(field.text).Append(']');
                        break;
                    case AudioSource source when source.isPlaying:
                        screen.Append(" playing ").Append(source.clip.name).Append(" volume ")
                            .Append(source.volume.ToString("0.##", CultureInfo.InvariantCulture)).Append(" pitch ")
                            .Append(source.pitch.ToString("0.##", CultureInfo.InvariantCulture));
                        break;
                }
            }
            screen.Append('\n');
            foreach (Transform child in gameObject.transform.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Describe(child.gameObject, depth + 1, screen);
                }
            }
        }
    }
}
