/*
 * Turns text commands into game input for a headless run of the scenes and prints what the screen
 * shows. Boot resets the engine, registers the three scene builders under their indices, loads
 * index 0 and runs one frame; it must come before any Execute. Execute reads the first word of a
 * line and dispatches it to a handler. Touch and release share s_fingerDown and s_overUI, so a
 * press fires pointer-down handlers once and every later touch only moves the finger. Screen walks
 * the active UI tree, then the world texts and textures, then the sound state.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Does the host's part: registers the scenes, runs frames and turns typed lines into input.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Set by the first touch of a press and cleared by release or Boot.
        /// </summary>
        private static bool s_fingerDown;
        /// <summary>
        /// Decided once per press and reused for every move of that press.
        /// </summary>
        private static bool s_overUI;

        public static bool quit => Engine.quitRequested;

        public static void Boot()
        {
            Engine.Reset();
            // Cleared so a press from an earlier boot does not make the next touch a move.
            s_fingerDown = false;
            SceneManager.Register(0, "Entrance", Scenes.BuildEntrance);
            SceneManager.Register(2, "Splash", Scenes.BuildSplash);
            SceneManager.Register(1, "Game", Scenes.BuildGame);
            SceneManager.LoadScene(0);
            Engine.Frame();
        }

        public static void Execute(string line, TextWriter output)
        {
            // Empty entries are dropped, so "  touch 10   20 " gives touch, 10, 20.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # do nothing.
            if (words.Length == 0 || words[0].StartsWith("#"))
                return;
            switch (words[0])
            {
                case "wait": Engine.Run(Number(words, 1)); break;
                // A missing coordinate reads as 0, so "touch 5" lands at (5, 0).
                case "touch": Touch(new Vector2(Number(words, 1), Number(words, 2))); break;
                // The next touch then counts as a new press and fires pointer-down handlers again.
                case "release": s_fingerDown = false; Input.ClearTouch(); break;
                // The remaining words are joined with single spaces, so names may contain spaces,
                // but a run of spaces collapses to one.
                case "click": Click(words.Length > 1 ? string.Join(" ", words.Skip(1)) : "", output); break;
                // Each of these injected events is followed by one frame so the game can react to
                // it.
                case "back": Input.PressKey(KeyCode.Escape); Engine.Frame(); break;
                case "pause": Engine.SendApplicationPause(true); Engine.Frame(); break;
                case "resume": Engine.SendApplicationPause(false); Engine.Frame(); break;
                case "screen": PrintScreen(output); break;
                case "quit": Application.Quit(); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }

        private static float Number(string[] words, int index)
        {
            // Invariant culture reads "1.5" the same under any locale, and text that is not a
            // number makes float.Parse throw.
            return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;
        }

        /// <summary>
        /// A finger landing on the screen presses every active pointer-down handler (the full-screen
        /// panels that take a tap); it is then over UI, and the game does not track it while such a
        /// panel is up. A finger already down only moves.
        /// </summary>
        private static void Touch(Vector2 position)
        {
            if (!s_fingerDown)
            {
                s_fingerDown = true;
                s_overUI = PointerDown();
            }
            Input.SetTouch(position, s_overUI);
        }

        private static bool PointerDown()
        {
            // The handlers are gathered into a list before any is called, so the count returned
            // reflects what was found.
            var handlers = Engine.AllGameObjects.Where(go => go.activeInHierarchy)
                .SelectMany(go => go.GetComponents<IPointerDownHandler>()).ToList();
            foreach (var handler in handlers)
                handler.OnPointerDown(new PointerEventData(EventSystem.current));
            // This is true when any handler exists, whatever the handlers did.
            return handlers.Count > 0;
        }

        private static void Click(string name, TextWriter output)
        {
            var target = Named(name);
            if (target == null)
            {
                output.WriteLine("nothing active is named " + name);
                return;
            }
            var button = target.GetComponent<Button>();
            if (button != null)
            {
                // A disabled button only reports itself; the pointer-down handlers on the target
                // are still pressed below.
                if (button.interactable)
                    button.onClick.Invoke();
                else
                    output.WriteLine(name + " is not interactable");
            }
            foreach (var handler in target.GetComponents<IPointerDownHandler>())
                handler.OnPointerDown(new PointerEventData(EventSystem.current));
            // A frame runs after every click that found a target, including one on a
            // non-interactable button.
            Engine.Frame();
        }

        /// <summary>
        /// NAME#N is the Nth active object of that name, in the order `screen` lists them.
        /// </summary>
        private static GameObject Named(string name)
        {
            // LastIndexOf lets a name contain an earlier '#'; with no '#' or a non-integer suffix
            // such as "A#b", the whole text goes to GameObject.Find.
            int hash = name.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out int n))
                return GameObject.Find(name);
            // For "Coin#2", Skip(1) passes the first active "Coin" and returns the second; an n of
            // 0 or less skips nothing and gives the first match.
            return Engine.AllGameObjects.Where(go => go.activeInHierarchy && go.name == name.Substring(0, hash)).Skip(n - 1).FirstOrDefault();
        }

        /// <summary>
        /// Prints the active UI: each panel, each text, each image and what takes a click, indented by
        /// depth; then the texts and textures shown in the world (the enemies' values, the power-up
        /// container) with their screen position; then whether sound is heard.
        /// </summary>
        private static void PrintScreen(TextWriter output)
        {
            // UI roots are parentless, self-active objects with a RectTransform.
            foreach (var root in Engine.AllGameObjects.Where(go => go.transform.parent == null && go.activeSelf && go.transform is RectTransform))
                PrintTree(root.transform, 0, output);
            // World texts are active, non-empty texts whose root has no RectTransform; they are
            // listed only when a main camera exists.
            foreach (var text in Engine.AllGameObjects.Where(go => go.activeInHierarchy && !(go.transform.root is RectTransform))
                .Select(go => go.GetComponent<Text>()).Where(text => text != null && text.text != "" && Camera.main != null))
            {
                Vector3 at = Camera.main.WorldToScreenPoint(text.transform.position);
                // Screen coordinates are rounded to whole pixels, e.g. 123.6 prints as 124.
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} at {2:0} {3:0}", text.name, text.text, at.x, at.y));
            }
            foreach (var renderer in Engine.AllGameObjects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Renderer>()).Where(r => r != null && r.sharedMaterials != null && Camera.main != null))
            {
                // A renderer is listed only if at least one of its materials has a main texture.
                var textures = renderer.sharedMaterials.Where(m => m != null && m.mainTexture != null).Select(m => m.mainTexture.name).ToList();
                if (textures.Count == 0)
                    continue;
                Vector3 at = Camera.main.WorldToScreenPoint(renderer.transform.position);
                output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1} at {2:0} {3:0}", renderer.name, string.Join(", ", textures), at.x, at.y));
            }
            output.WriteLine("sound: " + (AudioListener.volume > 0f ? "on" : "off"));
        }

        private static void PrintTree(Transform node, int depth, TextWriter output)
        {
            var text = node.GetComponent<Text>();
            // Any pointer-down handler counts as clickable, not just a Button.
            bool button = node.GetComponent<Button>() != null || node.GetComponent<IPointerDownHandler>() != null;
            bool shown = true;
            if (text != null && !string.IsNullOrEmpty(text.text))
                output.WriteLine(new string(' ', depth * 2) + node.name + ": " + text.text + (button ? " [click]" : ""));
            else if (button || depth == 0 || node.name.EndsWith("Panel") || node.parent.parent == null || (node.GetComponent<Image>() != null && node.childCount == 0))
                output.WriteLine(new string(' ', depth * 2) + node.name + (button ? " [click]" : ""));
            else
                shown = false;
            // An unlisted node adds no indent, so its children print at its own depth.
            for (int i = 0; i < node.childCount; i++)
            {
                var child = node.GetChild(i);
                // An inactive child hides its whole subtree.
                if (child.gameObject.activeSelf)
                    PrintTree(child, shown ? depth + 1 : depth, output);
            }
        }
    }
}
