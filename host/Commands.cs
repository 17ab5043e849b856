using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Valsara.Host
{
    /// <summary>
    /// The host's commands: time, pointer input in world units, UI presses by path, and the scene tree.
    /// The tests drive scenes through the same calls.
    /// </summary>
    public static class Commands
    {
        /// <summary>Frames a drag takes between press and release.</summary>
        private const int DragFrames = 10;

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        #region Input

        /// <summary>Runs frames for <paramref name="seconds"/> of simulated time; 0 runs one frame.</summary>
        public static void Tick(float seconds = 0)
        {
            if (seconds <= 0) StandInLoop.Frame();
            else StandInLoop.Run(seconds);
        }

        /// <summary>Presses at a world point for one frame and releases on the next.</summary>
        public static void Tap(float x, float y)
        {
            var p = ToScreen(x, y);
            StandInLoop.SetPointer(p, true);
            StandInLoop.Frame();
            StandInLoop.SetPointer(p, false);
            StandInLoop.Frame();
        }

        /// <summary>Presses at the first world point, moves to the second over several frames, releases there.</summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            Vector3 a = ToScreen(x1, y1), b = ToScreen(x2, y2);
            StandInLoop.SetPointer(a, true);
            StandInLoop.Frame();
            for (int i = 1; i <= DragFrames; i++)
            {
                StandInLoop.SetPointer(Vector3.Lerp(a, b, (float)i / DragFrames), true);
                StandInLoop.Frame();
            }
            StandInLoop.SetPointer(b, false);
            StandInLoop.Frame();
        }

        /// <summary>Invokes the Button's onClick at <paramref name="path"/> and runs one frame; false when it is missing, inactive or not interactable.</summary>
        public static bool Click(string path)
        {
            var button = Active<Button>(path);
            if (button == null || !button.StandInClick()) return false;
            StandInLoop.Frame();
            return true;
        }

        /// <summary>Sets the InputField's text (raising onValueChanged) and runs one frame.</summary>
        public static void Type(string path, string text)
        {
            Require<InputField>(path).text = text;
            StandInLoop.Frame();
        }

        /// <summary>Sets the Dropdown's value and runs one frame.</summary>
        public static void Choose(string path, int index)
        {
            Require<Dropdown>(path).value = index;
            StandInLoop.Frame();
        }

        /// <summary>Sends OnApplicationPause(true), then OnApplicationQuit, to every component of the active objects.</summary>
        public static void Quit()
        {
            StandInLoop.ApplicationPause(true);
            StandInLoop.ApplicationQuit();
        }

        #endregion

        #region Show

        /// <summary>
        /// The active scene tree (or the subtree at <paramref name="path"/>): one line per active object with its
        /// indentation, name, world position and what a renderer would show of each component.
        /// </summary>
        public static string Show(string path = null)
        {
            var sb = new StringBuilder();
            if (path == null)
            {
                foreach (var root in StandInLoop.SceneRoots()) Describe(root, 0, sb);
            }
            else
            {
                var go = StandInLoop.Find(path);
                if (go == null || !go.activeInHierarchy) throw new InvalidOperationException($"no active object '{path}'");
                Describe(go, 0, sb);
            }
            return sb.ToString();
        }

        private static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            if (go == null || !go.activeSelf) return;
            var p = go.transform.position;
            sb.Append(' ', depth * 2).Append(go.name).Append(" (").Append(Num(p.x)).Append(", ").Append(Num(p.y)).Append(')');
            foreach (var c in go.GetComponents<Component>())
            {
                var text = c != null ? c.StandInDescribe() : null;
                if (text != null) sb.Append(" | ").Append(text);
            }
            sb.Append('\n');
            var t = go.transform;
            for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i).gameObject, depth + 1, sb);
        }

        private static string Num(float v) => Math.Round(v, 2).ToString("0.##", Inv);

        #endregion

        #region Command line

        /// <summary>Runs one command line, writing errors to <paramref name="output"/>; false on quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            int space = line.IndexOf(' ');
            string name = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (name)
                {
                    case "tick": Tick(rest.Length == 0 ? 0 : F(rest)); break;
                    case "tap": { var a = Floats(rest, 2); Tap(a[0], a[1]); break; }
                    case "drag": { var a = Floats(rest, 4); Drag(a[0], a[1], a[2], a[3]); break; }
                    case "click":
                        if (!Click(Unquote(rest))) output.WriteLine($"error: no clickable button '{Unquote(rest)}'");
                        break;
                    case "type": { var (path, text) = SplitPath(rest); Type(path, text); break; }
                    case "choose":
                    {
                        int cut = rest.LastIndexOf(' ');
                        if (cut < 0) throw new FormatException("usage: choose PATH INDEX");
                        Choose(Unquote(rest.Substring(0, cut).Trim()), int.Parse(rest.Substring(cut + 1), Inv));
                        break;
                    }
                    case "show": output.Write(Show(rest.Length == 0 ? null : Unquote(rest))); break;
                    case "quit": Quit(); return false;
                    default:
                        output.WriteLine($"error: unknown command '{name}' (tick [S], tap X Y, drag X1 Y1 X2 Y2, click PATH, type PATH TEXT, choose PATH INDEX, show [PATH], quit)");
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is OverflowException)
            {
                output.WriteLine($"error: {e.Message}");
            }
            catch (Exception e)
            {
                // An exception thrown by game code (a click handler, say) is reported; the host goes on, as Unity does.
                output.WriteLine($"error: {e.GetType().Name}: {e.Message}");
            }
            return true;
        }

        private static float F(string s) => float.Parse(s, NumberStyles.Float, Inv);

        private static float[] Floats(string s, int count)
        {
            var parts = s.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != count) throw new FormatException($"expected {count} numbers");
            return parts.Select(F).ToArray();
        }

        private static string Unquote(string s) =>
            s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

        /// <summary>A leading "quoted path" (for names with spaces) or the first word, then the rest.</summary>
        private static (string, string) SplitPath(string s)
        {
            int end = s.StartsWith("\"") ? s.IndexOf('"', 1) + 1 : s.IndexOf(' ');
            if (end <= 0) return (Unquote(s), "");
            return (Unquote(s.Substring(0, end)), s.Substring(end).TrimStart());
        }

        #endregion

        #region Helpers

        /// <summary>World point to screen pixels through the main camera.</summary>
        private static Vector3 ToScreen(float x, float y)
        {
            var cam = Camera.main;
            if (cam == null) throw new InvalidOperationException("no main camera");
            return cam.WorldToScreenPoint(new Vector3(x, y, 0));
        }

        private static T Active<T>(string path) where T : Component
        {
            var go = StandInLoop.Find(path);
            return go != null && go.activeInHierarchy ? go.GetComponent<T>() : null;
        }

        private static T Require<T>(string path) where T : Component =>
            Active<T>(path) ?? throw new InvalidOperationException($"no active {typeof(T).Name} '{path}'");

        #endregion
    }
}
