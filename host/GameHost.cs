/*
 * Plays the game from text commands and reports what each one changed on screen. Boot resets the
 * engine, registers the scenes, loads the first scene and steps one frame. Execute reads a verb
 * and an optional path, turns it into queued input, a UI event, a message or a ball contact, and
 * then advances the engine. Before and after that step it records every active object's path with
 * a short description of its text, sprite, material and toggle or button state, and prints the
 * differences. The show, prefs and quit commands print or stop and return without that comparison.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Plays the engine's part: builds the scenes, runs frames at 60 per second of game time and
    /// turns each command into input. After a command it prints what changed on screen.
    /// </summary>
    public static class GameHost
    {
        public const string FirstScene = "Menu";

        /// <summary>
        /// Listed in the Unknown command error, so a wrong verb shows every valid one.
        /// </summary>
        public const string Help = "wait SECONDS | tap | click PATH | press PATH | touch PATH | leave PATH | back | pause | resume | show [PATH] | prefs | quit";

        /// <summary>A fresh start of the program: the engine is reset and the first scene loads.</summary>
        public static void Boot()
        {
            // Scenes are registered before LoadScene so the first scene's name can be resolved,
            // and one Step runs a first frame before any command arrives.
            Engine.Reset();
            Scenes.Register();
            Engine.LoadScene(FirstScene);
            Engine.Step();
        }

        public static void Execute(string line)
        {
            // The trimmed line is split at its first space only: "click UI/PopupPause/BtnResume"
            // gives the verb "click" and the path, and a path containing spaces stays whole.
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : null;
            // Taken before the command runs, so the loop at the end can compare it with the state
            // after the frame.
            var before = Snapshot();
            switch (parts[0])
            {
                case "wait":
                    float seconds;
                    // Invariant culture makes "0.5" read as half a second on any machine locale; a
                    // missing or unreadable number raises ArgumentException, which Program prints
                    // before reading the next line.
                    if (argument == null || !float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        throw new ArgumentException("wait SECONDS");
                    }
                    Engine.Run(seconds);
                    break;
                case "tap":
                    // Each input command queues or sends its input and then steps one frame, so
                    // the scripts act on it before the changes are collected.
                    Input.QueueTap();
                    Engine.Step();
                    break;
                case "click":
                    Click(Require(argument));
                    Engine.Step();
                    break;
                case "press":
                    Press(Require(argument));
                    Engine.Step();
                    break;
                case "touch":
                case "leave":
                    // touch and leave share one path; the flag picks Engine.Touch for "touch" and
                    // Engine.Leave for "leave".
                    Contact(Require(argument), parts[0] == "touch");
                    Engine.Step();
                    break;
                case "back":
                    Input.QueueBackKey();
                    Engine.Step();
                    break;
                case "pause":
                case "resume":
                    // pause sends OnApplicationPause(true) and OnApplicationFocus(false); resume
                    // sends OnApplicationPause(false) and OnApplicationFocus(true).
                    SendToAll("OnApplicationPause", parts[0] == "pause");
                    SendToAll("OnApplicationFocus", parts[0] == "resume");
                    Engine.Step();
                    break;
                case "show":
                    Print(Show(argument));
                    return;
                case "prefs":
                    foreach (var pair in PlayerPrefs.All()) Print(pair.Key + " = " + pair.Value);
                    return;
                case "quit":
                    SendToAll("OnApplicationQuit", null);
                    Engine.Print("[quit]");
                    // Program's read loop checks this flag, so no further line is read; no change
                    // list is printed for quit.
                    Engine.QuitRequested = true;
                    return;
                default:
                    throw new ArgumentException("Unknown command. " + Help);
            }
            // Changes yields additions first, then removals, then changed descriptions.
            foreach (var change in Changes(before, Snapshot())) Print(change);
        }

        /// <summary>
        /// When no Output handler is set, the line is dropped.
        /// </summary>
        private static void Print(string line) { Engine.Output?.Invoke(line); }

        /// <summary>The active object at a scene path ("UI/PopupPause/BtnResume", or a name).</summary>
        public static GameObject Find(string path) { return GameObject.Find(path); }

        /// <summary>
        /// A command given without a path and a path with no active object both raise
        /// ArgumentException, so the command stops before any frame is stepped.
        /// </summary>
        private static GameObject Require(string path)
        {
            if (path == null) throw new ArgumentException("A path is needed");
            var go = Find(path);
            if (go == null) throw new ArgumentException("No active object at " + path);
            return go;
        }

        /// <summary>
        /// Only an object without a Selectable is an error; one that the event system cannot reach,
        /// or that is not interactable or not enabled, just gets a note, and the frame is still
        /// stepped.
        /// </summary>
        private static void Click(GameObject go)
        {
            var selectable = go.GetComponent<Selectable>();
            if (selectable == null) throw new ArgumentException(go.name + " is no button or toggle");
            if (!EventSystem.CanReach(go) || !selectable.IsInteractable() || !selectable.isActiveAndEnabled)
            {
                Print("(" + go.name + " does not take clicks now)");
                return;
            }
            EventSystem.Click(go);
        }

        private static void Press(GameObject go)
        {
            // The pointer press goes through only when the event system can reach the object;
            // OnMouseDown is sent either way, and objects without that handler are skipped without
            // error.
            if (EventSystem.CanReach(go)) EventSystem.Press(go);
            go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }

        private static void Contact(GameObject target, bool touch)
        {
            // The ball is found by its "Ball" tag; when the engine reports no contact, only a note
            // is printed.
            var ball = GameObject.FindWithTag("Ball");
            if (ball == null) throw new ArgumentException("There is no ball now");
            bool delivered = touch ? Engine.Touch(ball, target) : Engine.Leave(ball, target);
            if (!delivered) Print("(no contact: " + target.name + " does not collide with the ball now)");
        }

        private static void SendToAll(string message, object value)
        {
            // ToList copies the roots first, so handlers that create or destroy objects do not
            // alter the sequence being walked; the bool test skips roots already destroyed.
            foreach (var go in Engine.Roots().ToList())
            {
                if (go) go.BroadcastMessage(message, value, SendMessageOptions.DontRequireReceiver);
            }
        }

        // ---- what is on screen --------------------------------------------------------------

        private static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>
        /// Builds the suffix that follows a name, each part starting with a space: a quoted text,
        /// &lt;sprite&gt;, {material}, [on] or [off], and [disabled]. An object with none of these
        /// gives an empty string.
        /// </summary>
        private static string Describe(GameObject go)
        {
            var text = go.GetComponent<Text>();
            var toggle = go.GetComponent<Toggle>();
            var button = go.GetComponent<Button>();
            var image = go.GetComponent<Image>();
            var description = new StringBuilder();
            if (text != null) description.Append(" \"" + text.text + "\"");
            if (image != null && image.sprite != null) description.Append(" <" + image.sprite.name + ">");
            var mesh = go.GetComponent<MeshRenderer>();
            if (mesh != null && mesh.material.name != null) description.Append(" {" + mesh.material.name + "}");
            if (toggle != null) description.Append(toggle.isOn ? " [on]" : " [off]");
            if (button != null && !button.IsInteractable()) description.Append(" [disabled]");
            return description.ToString();
        }

        /// <summary>The tree of active objects under path (or every root), with texts and states.</summary>
        public static string Show(string path)
        {
            // Without a path only active roots are shown; with one, Require makes an unknown or
            // inactive path an error.
            var roots = path == null ? Engine.Roots().Where(r => r.activeInHierarchy).ToList() : new List<GameObject> { Require(path) };
            var result = new StringBuilder();
            foreach (var root in roots) ShowTree(root.transform, 0, result);
            return result.ToString().TrimEnd();
        }

        private static void ShowTree(Transform t, int depth, StringBuilder result)
        {
            // An inactive object hides its whole subtree; each level is indented by two spaces.
            if (!t.gameObject.activeInHierarchy) return;
            result.AppendLine(new string(' ', depth * 2) + t.name + Describe(t.gameObject));
            foreach (Transform child in t) ShowTree(child, depth + 1, result);
        }

        private static Dictionary<string, string> Snapshot()
        {
            var state = new Dictionary<string, string>();
            foreach (var root in Engine.Roots()) Collect(root.transform, state);
            return state;
        }

        private static void Collect(Transform t, Dictionary<string, string> state)
        {
            if (!t.gameObject.activeInHierarchy) return;
            // Keys are full paths, so two objects with the same path share one entry and the last
            // one collected is kept.
            state[PathOf(t)] = Describe(t.gameObject);
            foreach (Transform child in t) Collect(child, state);
        }

        /// <summary>Objects shown or hidden (the topmost of each), and texts or states changed.</summary>
        public static IEnumerable<string> Changes(Dictionary<string, string> before, Dictionary<string, string> after)
        {
            // Only the topmost new object is reported: a path counts when it is a root or its
            // parent already existed. When PopupPause appears with Buttons/BtnResume, only "+
            // UI/PopupPause" is printed.
            foreach (var path in after.Keys.Where(p => !before.ContainsKey(p) && (Parent(p) == "" || before.ContainsKey(Parent(p)))))
            {
                yield return "+ " + path + after[path];
            }
            // Removals mirror additions: a hidden popup prints one "- " line, not one for each
            // child.
            foreach (var path in before.Keys.Where(p => !after.ContainsKey(p) && (Parent(p) == "" || after.ContainsKey(Parent(p)))))
            {
                yield return "- " + path;
            }
            // Paths present in both snapshots with differing descriptions, such as a toggle going
            // from [off] to [on].
            foreach (var path in after.Keys.Where(p => before.ContainsKey(p) && before[p] != after[p]))
            {
                yield return "~ " + path + after[path];
            }
        }

        /// <summary>
        /// "UI/PopupPause/BtnResume" gives "UI/PopupPause"; a root name without a slash gives "".
        /// </summary>
        private static string Parent(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? "" : path.Substring(0, i);
        }
    }
}
