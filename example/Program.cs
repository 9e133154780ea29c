// The host example: plays Unity's part for the game's scripts. It registers a builder for each
// scene, loads the main menu, then reads one command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Drives the game's scripts from text. Main sets up the start state, then reads standard input
    /// line by line until it ends, echoing each line after "&gt; " and printing what Commands.Run
    /// returns. Commands resolves object names against the active scene's hierarchy, which is
    /// listed depth first with repeated paths numbered. Each command becomes a button click, an
    /// OnMouseDown message or a series of pointer drag calls. Click, drag and load then call
    /// Host.Step, and wait only calls Host.Step.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // Start runs before the loop, so the first command already sees the main menu.
            Start();
            string line;
            // ReadLine returns null at the end of input, which ends the program; a blank line
            // still goes to Run, which returns nothing for it.
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                // Write rather than WriteLine, because every nonempty result already ends in a
                // newline and an empty result prints nothing.
                Console.Write(Commands.Run(line));
            }
        }

        /// <summary>Registers the scenes and loads the main menu.</summary>
        public static void Start()
        {
            // Builders must be registered before LoadScene names one of them; the single Step
            // after loading lets the menu advance before any command is read.
            Scenes.Register();
            SceneManager.LoadScene("Scenes/MainMenu");
            Host.Step();
        }
    }

    public static class Commands
    {
        /// <summary>
        /// Turns seconds into Host.Step counts: click and drag step 60 afterwards, and wait 0.5
        /// steps 30.
        /// </summary>
        const int FramesPerSecond = 60;

        /// <summary>Runs one command; returns what it prints.</summary>
        public static string Run(string line)
        {
            // Empty entries are dropped, so repeated spaces don't matter; names that contain
            // single spaces are joined back from the remaining words.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return "";
            try
            {
                switch (words[0])
                {
                    case "show":
                        return Show();
                    case "click":
                        Click(Find(string.Join(" ", words.Skip(1))));
                        Host.Step(FramesPerSecond);
                        return "";
                    case "drag":
                        int n = words.Length;
                        // The last two words are the target x and y, and everything between the
                        // command and them is the name: for drag Star 1 2, n is 4, the name is
                        // Star and the target is (1, 2, 0).
                        Drag(Find(string.Join(" ", words.Skip(1).Take(n - 3))), new Vector3(Number(words[n - 2]), Number(words[n - 1]), 0));
                        Host.Step(FramesPerSecond);
                        return "";
                    case "wait":
                        // Seconds become a rounded frame count, so wait 0.25 steps 15.
                        Host.Step((int)Math.Round(Number(words[1]) * FramesPerSecond));
                        return "";
                    case "load":
                        SceneManager.LoadScene(string.Join(" ", words.Skip(1)));
                        Host.Step(2);
                        return "";
                }
                // An unknown command falls through to the usage line rather than an error.
                return "commands: show, click NAME, drag NAME X Y, wait S, load SCENE\n";
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                // Only these three kinds become printed messages: Find's missing name, a missing
                // word such as wait with no number, and a number that doesn't parse; any other
                // exception leaves Run.
                return e.Message + "\n";
            }
        }

        /// <summary>
        /// InvariantCulture makes a point the decimal separator whatever the machine's locale.
        /// </summary>
        static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

        /// <summary>Active objects in screen order, with the duplicates' names numbered.</summary>
        static List<KeyValuePair<string, GameObject>> Listed()
        {
            // Roots are walked in the scene's order and each parent is listed before its children;
            // seen counts paths across the whole scene so that repeats can be numbered.
            var listed = new List<KeyValuePair<string, GameObject>>();
            var seen = new Dictionary<string, int>();
            foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects())
                Walk(root.transform, "", listed, seen);
            return listed;
        }

        static void Walk(Transform t, string path, List<KeyValuePair<string, GameObject>> listed, Dictionary<string, int> seen)
        {
            // An inactive object and its whole subtree are skipped, so the children of the
            // inactive Prefabs holders are never listed or found.
            if (!t.gameObject.activeInHierarchy)
                return;
            path += t.name;
            int count;
            // TryGetValue leaves count at 0 for a new path, so the first holder keeps the plain
            // path and later ones get [1], [2] and so on: four root objects named Wall list as
            // Wall, Wall[1], Wall[2], Wall[3].
            seen.TryGetValue(path, out count);
            seen[path] = count + 1;
            if (count > 0)
                path += "[" + count + "]";
            listed.Add(new KeyValuePair<string, GameObject>(path, t.gameObject));
            // Children extend the numbered path, so a child of the second Wall would be
            // Wall[1]/Name.
            foreach (Transform child in t)
                Walk(child, path + "/", listed, seen);
        }

        /// <summary>An active object by its name, its path or a path's end; "[k]" picks the k-th
        /// of several.</summary>
        public static GameObject Find(string name)
        {
            // The first match in listing order wins, so a bare name that several paths end with
            // picks the earliest; a [k] suffix or a longer path narrows it.
            foreach (var entry in Listed())
                if (entry.Key == name || entry.Key.EndsWith("/" + name))
                    return entry.Value;
            throw new ArgumentException("no active object named " + name);
        }

        public static string Show()
        {
            var text = new StringBuilder();
            foreach (var entry in Listed())
            {
                var go = entry.Value;
                int depth = entry.Key.Count(c => c == '/');
                // The indent is two spaces per '/' in the path, and only the last segment is
                // printed, with any [k] suffix kept.
                text.Append(new string(' ', 2 * depth)).Append(entry.Key.Substring(entry.Key.LastIndexOf('/') + 1));
                text.Append(" at ").Append(go.transform.position);
                float turn = go.transform.eulerAngles.z;
                // Rotation is printed only when it is nonzero, rounded to whole degrees.
                if (turn != 0)
                    text.Append(" turned ").Append(turn.ToString("0")).Append('°');
                var label = go.GetComponent<Text>();
                // Newlines in a label are escaped so each object stays on one output line.
                if (label != null)
                    text.Append(" text \"").Append(label.text.Replace("\n", "\\n")).Append('"');
                var image = go.GetComponent<Image>();
                // Disabled images and renderers are left out.
                if (image != null && image.enabled && image.overrideSprite != null)
                    text.Append(" sprite ").Append(image.overrideSprite.name);
                var sprite = go.GetComponent<SpriteRenderer>();
                if (sprite != null && sprite.enabled && sprite.sprite != null)
                    text.Append(" sprite ").Append(sprite.sprite.name);
                var button = go.GetComponent<Button>();
                if (button != null)
                    text.Append(button.interactable ? " [button]" : " [button, locked]");
                var line = go.GetComponent<LineRenderer>();
                // Only the first two points of a line are printed.
                if (line != null && line.enabled)
                    text.Append(" line ").Append(line.GetPosition(0)).Append("-").Append(line.GetPosition(1))
                        .Append(" width ").Append(line.widthMultiplier);
                text.Append('\n');
            }
            return text.ToString();
        }

        /// <summary>An interactable button is clicked; any other object gets OnMouseDown.</summary>
        public static void Click(GameObject go)
        {
            var button = go.GetComponent<Button>();
            // A locked, disabled or inactive button is not clicked; it gets OnMouseDown like any
            // other object.
            if (button != null && button.isActiveAndEnabled && button.interactable)
                button.onClick.Invoke();
            else
                go.SendMessage("OnMouseDown");
        }

        /// <summary>A pointer drag from the object to a world point over a few frames.</summary>
        public static void Drag(GameObject go, Vector3 to)
        {
            // Ten moves from the object's start position to the target: move 1 covers 10% of the
            // way, and move 10 lands exactly on the target.
            const int steps = 10;
            var data = new PointerEventData(EventSystem.current);
            Vector3 from = go.transform.position;
            // The pointer is placed on the object before the begin-drag handlers run.
            Input.mousePosition = from;
            foreach (var handler in Handlers<IBeginDragHandler>(go))
                handler.OnBeginDrag(data);
            for (int i = 1; i <= steps; i++)
            {
                // Drag handlers are fetched again on every move.
                Input.mousePosition = Vector3.Lerp(from, to, (float)i / steps);
                foreach (var handler in Handlers<IDragHandler>(go))
                    handler.OnDrag(data);
                // One host step per move lets the scripts react between drag events.
                Host.Step();
            }
            // End-drag handlers run after the pointer has reached the target.
            foreach (var handler in Handlers<IEndDragHandler>(go))
                handler.OnEndDrag(data);
        }

        static IEnumerable<T> Handlers<T>(GameObject go)
        {
            // Only enabled behaviours on active objects count; ToArray collects the list before
            // any handler runs, so a handler that changes components does not disturb the loop
            // over it.
            return go.GetComponents<MonoBehaviour>().Where(b => b.isActiveAndEnabled).OfType<T>().ToArray();
        }
    }
}
