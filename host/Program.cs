// The start: does the engine's part on a device. It builds the scene the scripts expect, runs
// frames as time passes, takes the player's commands from the console and prints the screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Crosstales.RTVoice;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Stands in for the engine loop: arguments set the screen size and pick the scene, a reader
    /// thread queues console lines, and the main loop runs at most one command per pass before each
    /// frame.
    /// </summary>
    public static class Program
    {
        const string Help = "commands: show | tap PATH | toggle PATH | type PATH TEXT | key Escape | pause | resume | wait SECONDS | quit";

        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            // Each argument containing an x is read as WIDTHxHEIGHT, e.g. 720x1280 sets width 720
            // and height 1280; this runs before BuildScene because UIManager's canvas root copies
            // Screen's size when it is first made.
            foreach (string arg in args.Where(a => a.Contains('x')))
            {
                string[] size = arg.Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            BuildScene(args.Contains("idiom"));
            Console.WriteLine(Help);
            // Console input is read on a background thread so the frame loop keeps running between
            // commands; when input ends, a final quit is queued so the loop stops.
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();
            var clock = Stopwatch.StartNew();
            double last = 0;
            // Each pass waits up to 20 ms for one command and runs it, then advances a frame by
            // the real time since the previous frame, including the time the command took.
            while (!Application.hasQuit)
            {
                if (commands.TryTake(out string command, 20)) Run(command);
                double now = clock.Elapsed.TotalSeconds;
                Frame.Run((float)(now - last));
                last = now;
            }
        }

        /// <summary>A camera, and either the game's manager object or the idiom scene.</summary>
        public static void BuildScene(bool idiom)
        {
            new GameObject("Main Camera").AddComponent<Camera>();
            if (idiom)
            {
                UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/IdiomTest"), UIManager.Instance.root.transform);
                return;
            }
            // Components are added while the object is inactive, which defers their Awake as in
            // Unity, so speaker is already set when GameManager and MainGame wake on
            // SetActive(true).
            var go = new GameObject("GameManager");
            go.SetActive(false);
            go.AddComponent<GameManager>().speaker = go.AddComponent<LiveSpeaker>();
            go.AddComponent<MainGame>();
            go.SetActive(true);
        }

        public static void Run(string command)
        {
            // The split keeps at most three words so the text of type keeps its spaces: "type
            // Panel/name hello world" gives verb type, path Panel/name and text "hello world"; an
            // empty line gives verb "" and prints Help.
            string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string verb = words.FirstOrDefault() ?? "", path = words.ElementAtOrDefault(1);
            switch (verb)
            {
                case "show": Console.Write(Show()); break;
                case "tap":
                    Button button = Find(path)?.GetComponent<Button>();
                    // Only a button that is active in the hierarchy and interactable is clicked;
                    // otherwise a message is printed.
                    if (button != null && button.gameObject.activeInHierarchy && button.interactable) button.onClick.Invoke();
                    else Console.WriteLine("no button to tap at " + path);
                    break;
                case "toggle":
                    Toggle toggle = Find(path)?.GetComponent<Toggle>();
                    // Unlike tap, toggle flips the value without checking whether the node is
                    // active.
                    if (toggle != null) toggle.isOn = !toggle.isOn;
                    else Console.WriteLine("no toggle at " + path);
                    break;
                case "type":
                    InputField field = Find(path)?.GetComponent<InputField>();
                    if (field == null) Console.WriteLine("no input at " + path);
                    else
                    {
                        // A missing TEXT types an empty string, and onEndEdit is raised by hand,
                        // as when editing finishes.
                        field.text = words.ElementAtOrDefault(2) ?? "";
                        field.onEndEdit.Invoke(field.text);
                    }
                    break;
                // The name must match a KeyCode member exactly, or Enum.Parse throws.
                case "key": Input.Press(Enum.Parse<KeyCode>(path)); break;
                case "pause": Frame.Broadcast("OnApplicationPause", true); break;
                case "resume": Frame.Broadcast("OnApplicationPause", false); break;
                // Invariant culture makes "0.5" parse the same on any locale; the seconds go to
                // Frame.Run in a single call, not spread over real time.
                case "wait": Frame.Run(float.Parse(path, CultureInfo.InvariantCulture)); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine(Help); break;
            }
        }

        /// <summary>A node under the canvas by its path; each name may stand at any depth below the one before.</summary>
        public static Transform Find(string path)
        {
            Transform t = UIManager.Instance.root.transform;
            // A null path is searched as one empty name.
            foreach (string name in (path ?? "").Split('/'))
            {
                // Each name is searched at any depth below the node found so far, and an active
                // match wins over an earlier inactive one; e.g. "Panel/btnClose" finds btnClose
                // anywhere under the chosen Panel.
                var found = Below(t).Where(c => c.gameObject.name == name);
                t = found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>
        /// Depth-first, pre-order and lazy: each child comes just before its own subtree, and t
        /// itself is left out.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Transform> Below(Transform t) =>
            Enumerable.Range(0, t.childCount).Select(t.GetChild).SelectMany(c => new[] { c }.Concat(Below(c)));

        /// <summary>Each active node under the canvas with what it shows.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (Transform t in new[] { UIManager.Instance.root.transform }.Concat(Below(UIManager.Instance.root.transform)))
            {
                // An inactive node's whole subtree is skipped as well, since activeInHierarchy is
                // false under an inactive parent.
                if (!t.gameObject.activeInHierarchy) continue;
                int depth = 0;
                // Depth counts every ancestor, so the canvas root is at 0 and each level below it
                // indents two more spaces.
                for (Transform p = t.parent; p != null; p = p.parent) depth++;
                sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
                Image image = t.GetComponent<Image>();
                if (image != null)
                {
                    sb.Append(" <").Append(image.sprite?.name ?? "image");
                    // Fill is printed only below 1, with two decimals (0.5 prints "fill 0.50"),
                    // and the color only when it is not white.
                    if (image.fillAmount < 1) sb.Append($" fill {image.fillAmount:0.00}");
                    if (image.color != Color.white) sb.Append(" " + image.color);
                    sb.Append('>');
                }
                Button button = t.GetComponent<Button>();
                if (button != null) sb.Append(button.interactable ? " [button]" : " [button locked]");
                Toggle toggle = t.GetComponent<Toggle>();
                if (toggle != null) sb.Append(toggle.isOn ? " [x]" : " [ ]");
                InputField input = t.GetComponent<InputField>();
                if (input != null) sb.Append($" [input \"{input.text}\"]");
                Text text = t.GetComponent<Text>();
                if (text != null && text.text != "") sb.Append($" \"{text.text}\"");
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
