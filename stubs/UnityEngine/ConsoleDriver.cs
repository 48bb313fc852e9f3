// Stand-in for the mouse, keyboard and renderer: reads commands one line at a time and prints what the
// screen shows. Commands: screen, click N, set N text, type text, key K[+K], wait S, quit (see README.md).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsoleDriver
    {
        private sealed class DriverException : Exception
        {
            public DriverException(string message) : base(message) { }
        }

        private static float Number(string text) =>
            float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : throw new DriverException("Not a number: " + text);

        private static readonly List<GameObject> numbered = new List<GameObject>();
        private static Action<string> pendingAnswer;
        private static TextWriter output = Console.Out;

        public static void Print(string line) => output.WriteLine(line);

        /// <summary>The next line read is handed to answer instead of being run as a command.</summary>
        public static void Ask(string prompt, Action<string> answer)
        {
            pendingAnswer = answer;
            Print(prompt);
        }

        /// <summary>Runs the player loop, taking commands from input between frames, until Quit or the end of input.</summary>
        public static void Run(TextReader input)
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            // Components added during the first frame's Start calls start on the next frames.
            for (int i = 0; i < 3; i++) PlayerLoop.Frame();
            while (!PlayerLoop.QuitRequested)
            {
                if (lines.TryTake(out string line, 16))
                {
                    Execute(line);
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
                if (!PlayerLoop.QuitRequested) PlayerLoop.Frame();
            }
        }

        /// <summary>Runs one command line, and a frame after it so that its effects show.</summary>
        public static void Execute(string line)
        {
            if (pendingAnswer != null)
            {
                Action<string> answer = pendingAnswer;
                pendingAnswer = null;
                answer(line);
                PlayerLoop.Frame();
                return;
            }
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            string[] parts = line.Split(new[] { ' ' }, 2);
            string command = parts[0].ToLowerInvariant(), rest = parts.Length > 1 ? parts[1] : "";
            try
            {
                switch (command)
                {
                    case "screen": Print(Screen()); break;
                    case "click": Click(Target(rest)); break;
                    case "set":
                        string[] args = rest.Split(new[] { ' ' }, 2);
                        Set(Target(args[0]), args.Length > 1 ? args[1] : "");
                        break;
                    case "type": Type(rest); break;
                    case "key": Key(rest); break;
                    case "wait": PlayerLoop.Run(Number(rest)); return;
                    case "quit": Application.Quit(); return;
                    default: Print("Unknown command: " + command + " (screen, click N, set N text, type text, key K, wait S, quit)"); return;
                }
            }
            catch (DriverException e)
            {
                Print(e.Message);
                return;
            }
            catch (Exception e)
            {
                // A script's exception is logged and the game goes on, as in Unity.
                Debug.LogException(e);
            }
            PlayerLoop.Frame();
        }

        /// <summary>An element of the last screen by its number, or the first visible one whose label is the text.</summary>
        private static GameObject Target(string text)
        {
            text = text.Trim();
            if (int.TryParse(text, out int index))
            {
                if (index < 1 || index > numbered.Count) throw new DriverException("No element " + index + " on the last screen");
                return numbered[index - 1];
            }
            // Looked up on the screen as it is now, without renumbering the last listing.
            List<GameObject> visible = new List<GameObject>();
            Screen(visible);
            GameObject found = visible.FirstOrDefault(go => string.Equals(Label(go), text, StringComparison.OrdinalIgnoreCase))
                ?? visible.FirstOrDefault(go => Label(go).StartsWith(text, StringComparison.OrdinalIgnoreCase))
                ?? visible.FirstOrDefault(go => Label(go).Contains(text, StringComparison.OrdinalIgnoreCase));
            return found ?? throw new DriverException("Nothing on screen is labelled " + text);
        }

        /// <summary>
        /// Unlike a pointer click in Unity, clicking a Dropdown here opens no list; it only prints
        /// the numbered options, which are then chosen with set.
        /// </summary>
        public static void Click(GameObject target)
        {
            if (target.GetComponent<Selectable>() is Selectable selectable && !selectable.interactable)
            {
                Print("Not interactable");
                return;
            }
            if (target.GetComponent<Button>() is Button button)
            {
                // As a mouse click does, the button takes the focus from the field that had it.
                button.Select();
                button.onClick.Invoke();
            }
            else if (target.GetComponent<Toggle>() is Toggle toggle)
            {
                toggle.isOn = !toggle.isOn;
                toggle.Select();
            }
            else if (target.GetComponent<InputField>() is InputField field) field.Select();
            else if (target.GetComponent<Dropdown>() is Dropdown dropdown) Print("Options: " + string.Join(" | ", dropdown.options.Select((o, i) => i + "=" + o.text)));
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            {
                handler.OnPointerClick(new PointerEventData { pointerPress = target });
            }
        }

        public static void Set(GameObject target, string value)
        {
            if (target.GetComponent<InputField>() is InputField field)
            {
                // As selecting all and typing: the first character replaces the old text.
                field.Select();
                if (value.Length == 0) field.text = "";
                for (int i = 0; i < value.Length; i++)
                {
                    if (i == 0) field.SetTextWithoutNotify("");
                    field.Type(value[i]);
                }
                field.EndEdit();
            }
            else if (target.GetComponent<Dropdown>() is Dropdown dropdown)
            {
                int choice = int.TryParse(value, out int i) ? i : dropdown.options.FindIndex(o => string.Equals(o.text, value, StringComparison.OrdinalIgnoreCase));
                if (choice < 0) throw new DriverException("No option " + value);
                dropdown.value = choice;
            }
            else if (target.GetComponent<Slider>() is Slider slider) slider.value = Number(value);
            else if (target.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = value == "on" || value == "1" || value == "true";
            else throw new DriverException("Element cannot be set");
        }

        /// <summary>Types into the field that has focus, one character at a time.</summary>
        public static void Type(string text)
        {
            InputField field = EventSystem.selected == null ? null : EventSystem.selected.GetComponent<InputField>();
            if (field == null || !field.gameObject.activeInHierarchy) throw new DriverException("No field has focus");
            foreach (char ch in text) field.Type(ch);
        }

        /// <summary>Presses keys for one frame, for example "Return" or "LeftShift+Backspace".</summary>
        public static void Key(string keys)
        {
            InputField field = EventSystem.selected == null ? null : EventSystem.selected.GetComponent<InputField>();
            if (field != null && !field.gameObject.activeInHierarchy) field = null;
            foreach (string name in keys.Split('+'))
            {
                if (!Enum.TryParse(name.Trim(), true, out KeyCode key)) throw new DriverException("Unknown key " + name);
                // Letter keys go only into Input.down here, so a field receives no character for
                // them, unlike a Unity InputField, where a key press types the character.
                Input.down.Add(key);
                if (field == null) continue;
                if (key == KeyCode.Return || key == KeyCode.KeypadEnter)
                {
                    if (!field.multiLine) field.EndEdit();
                }
                else if (key == KeyCode.Backspace && field.text.Length > 0) field.text = field.text.Substring(0, field.text.Length - 1);
                else if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) field.Type((char)('0' + (key - KeyCode.Alpha0)));
                else if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9) field.Type((char)('0' + (key - KeyCode.Keypad0)));
            }
        }

        /// <summary>The visible panels' texts, buttons, toggles, fields, dropdowns and sliders; the interactive ones numbered.</summary>
        public static string Screen() => Screen(numbered);

        private static string Screen(List<GameObject> listed)
        {
            listed.Clear();
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in PlayerLoop.Roots())
            {
                if (!root.activeSelf) continue;
                foreach (Transform child in root.transform) Describe(child.gameObject, sb, true, listed);
            }
            return sb.ToString().TrimEnd();
        }

        private static void Describe(GameObject go, StringBuilder sb, bool isPanel, List<GameObject> listed)
        {
            if (!go.activeSelf || go.transform.localScale.x == 0 || go.transform.localScale.y == 0) return;
            if (isPanel && go.transform.childCount > 0) sb.AppendLine("== " + go.name + " ==");
            string line = null;
            bool leaf = true;
            if (go.GetComponent<Button>() != null) line = "(" + Label(go) + ")";
            else if (go.GetComponent<Toggle>() is Toggle toggle) line = (toggle.isOn ? "[x] " : "[ ] ") + Label(go);
            else if (go.GetComponent<InputField>() is InputField field)
            {
                string shown = field.contentType == InputField.ContentType.Password ? new string('*', field.text.Length) : field.text;
                string hint = field.text.Length == 0 && field.placeholder is Text placeholder && placeholder.text.Length > 0 ? " (" + placeholder.text + ")" : "";
                line = "<" + shown + ">" + hint + (field.isFocused ? " *focus*" : "");
            }
            else if (go.GetComponent<Dropdown>() is Dropdown dropdown)
                line = "{" + (dropdown.value < dropdown.options.Count ? dropdown.options[dropdown.value].text : "") + "} of " + dropdown.options.Count;
            else if (go.GetComponent<Slider>() is Slider slider) line = "slider " + slider.value.ToString(CultureInfo.InvariantCulture) + " (" + slider.minValue + "-" + slider.maxValue + ")";
            else
            {
                leaf = false;
                if (go.GetComponent<Text>() is Text text && text.enabled && !string.IsNullOrWhiteSpace(text.text)) line = text.text.Replace("\n", " / ");
            }
            bool clickable = leaf || go.GetComponent<IPointerClickHandler>() != null;
            leaf |= clickable;
            if (line != null || clickable)
            {
                if (clickable)
                {
                    listed.Add(go);
                    if (go.GetComponent<Selectable>() is Selectable s && !s.interactable) line += " (disabled)";
                    line = "[" + listed.Count + "] " + (line ?? Label(go));
                }
                sb.AppendLine("  " + line);
            }
            if (leaf) return;
            // Reading order: rows from the top of the screen down, each row left to right.
            foreach (Transform child in go.transform.children.OrderBy(t => -Mathf.Round(t.position.y)).ThenBy(t => t.position.x).ToList())
            {
                Describe(child.gameObject, sb, false, listed);
            }
        }

        private static string Label(GameObject go)
        {
            if (go.GetComponent<InputField>() is InputField field) return field.text;
            IEnumerable<string> texts = go.GetComponentsInChildren<Text>()
                .Where(t => t.enabled && !string.IsNullOrWhiteSpace(t.text))
                .Select(t => t.text.Replace("\n", " / "));
            return string.Join(" ", texts);
        }
    }
}
