// The example host: starts the game at the Login scene and plays the user's typed taps, frame by frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Reads one command per line from standard input. After each command that does not throw,
    /// StepSeconds of game time run, so the game reacts before the next line is read.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Game time run after each command and between the phases of a drag.
        /// </summary>
        const float StepSeconds = 0.1f;

        public static void Main(string[] args)
        {
            Console.WriteLine("Commands: tap NAME | drag NAME TARGET | hover NAME | wait SECONDS | show [NAME] | quit   (NAME may be a path A/B, or NAME#N for the Nth of that name)");
            Game.Setup();
            Game.Start();
            // One step before the first command lets the starting scene run its first frames.
            Step(StepSeconds);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Empty lines and lines beginning with # are skipped, so a piped script may carry
                // comments.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                // A throwing command is printed with its stack trace and its step is skipped; the
                // loop keeps reading.
                try { Command(line); Step(StepSeconds); }
                catch (Exception e) { Console.WriteLine("error: " + e); }
            }
        }

        static void Command(string line)
        {
            // Splitting on spaces with empty entries dropped makes extra spaces harmless, but a
            // NAME cannot contain a space. The trimmed line is never empty, so w[0] always exists.
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string arg = w.Length > 1 ? w[1] : null;
            switch (w[0])
            {
                case "tap":
                    GameObject go = Need(arg);
                    // Need has already printed why a lookup failed, so only a refused tap is
                    // reported here.
                    if (go != null && !Host.Tap(go)) Console.WriteLine(arg + ": nothing to tap (inactive, disabled or not interactable)");
                    break;
                case "drag":
                    // Both names are looked up before the check, so two missing names print two
                    // messages.
                    GameObject from = Need(arg), to = Need(w.Length > 2 ? w[2] : null);
                    if (from == null || to == null) break;
                    // Press, move and release each get their own step, so the game sees the press,
                    // then the pointer over the target, before the release.
                    Host.Press(from);
                    Step(StepSeconds);
                    Host.MoveTo(to);
                    Step(StepSeconds);
                    Host.Release();
                    break;
                case "hover":
                    GameObject h = Need(arg);
                    if (h != null) Host.Hover(h);
                    break;
                case "wait":
                    // With no number, one second runs. The invariant culture makes "0.5" parse on
                    // any locale, and a bad number throws into Main's catch.
                    Step(float.Parse(arg ?? "1", CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show(arg);
                    break;
                default:
                    Console.WriteLine("unknown command: " + w[0]);
                    break;
            }
        }

        static GameObject Need(string name)
        {
            if (name == null) { Console.WriteLine("missing NAME"); return null; }
            GameObject go = Host.Find(name);
            if (go == null) Console.WriteLine("no active object named " + name);
            return go;
        }

        /// <summary>Runs frames for that much game time (the engine prints scene loads and logs).</summary>
        static void Step(float seconds)
        {
            Host.Run(seconds);
        }

        /// <summary>Prints the active texts under NAME (or every loaded root) with their paths.</summary>
        static void Show(string name)
        {
            List<Transform> roots = new List<Transform>();
            if (name != null)
            {
                GameObject go = Need(name);
                if (go == null) return;
                roots.Add(go.transform);
            }
            else
            {
                // FindObjectsOfType returns only active objects, so inactive roots are never
                // listed; a root is any transform without a parent.
                foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                    if (t.parent == null) roots.Add(t);
            }
            foreach (Transform root in roots) ShowTree(root);
        }

        static void ShowTree(Transform t)
        {
            // An inactive object is skipped together with all its children.
            if (!t.gameObject.activeInHierarchy) return;
            string text = null;
            Text ui = t.GetComponent<Text>();
            TMPro.TextMeshProUGUI tmp = t.GetComponent<TMPro.TextMeshProUGUI>();
            TextMesh mesh = t.GetComponent<TextMesh>();
            // The first enabled Text or TextMeshPro wins, and a disabled one is passed over for
            // the next; a TextMesh is read only when neither gives text, and its enabled state is
            // not checked.
            if (ui != null && ui.enabled) text = ui.text;
            else if (tmp != null && tmp.enabled) text = tmp.text;
            else if (mesh != null) text = mesh.text;
            // Pictures and bars carry no text: name a sprite that is not the object's own blank, a partial fill, a slider's value, a toggle's on or off.
            Image img = t.GetComponent<Image>();
            Slider slider = t.GetComponent<Slider>();
            Toggle toggle = t.GetComponent<Toggle>();
            // Appending to a null text yields just the marker. For example, an enabled image on
            // "Deck1" whose sprite is "DeckSelected" prints ".../Deck1: [sprite DeckSelected]"
            // once trimmed.
            if (img != null && img.enabled && img.sprite != null && img.sprite.name != t.name) text += " [sprite " + img.sprite.name + "]";
            // A fill of 0.25 adds " [fill 0.25]"; a full image adds nothing.
            if (img != null && img.enabled && img.fillAmount < 1f) text += " [fill " + img.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "]";
            if (slider != null) text += " [value " + slider.value.ToString("0.00", CultureInfo.InvariantCulture) + "]";
            if (toggle != null) text += toggle.isOn ? " [on]" : " [off]";
            // Trim drops the leading space of a marker-only line, and escaping newlines keeps each
            // object on one output line.
            if (!string.IsNullOrEmpty(text)) Console.WriteLine(PathOf(t) + ": " + text.Trim().Replace("\n", "\\n"));
            for (int i = 0; i < t.childCount; i++) ShowTree(t.GetChild(i));
        }

        static string PathOf(Transform t)
        {
            // Walks up to the root, so "Close" under "CardView" under root "A" gives
            // "A/CardView/Close", the path form the commands accept.
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
