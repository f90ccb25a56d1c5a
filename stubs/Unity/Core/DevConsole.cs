// Stands in for the player's hands and eyes: the console that drives the game (tap, type, key, pause,
// resume, wait, show, quit and commands the start registers) and the log buffer Debug writes to.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class DevConsole
    {
        private const int FramesAfterCommand = 3;

        private static readonly object logLock = new object();
        private static StringBuilder log = new StringBuilder();
        private static readonly Dictionary<string, Func<string[], string>> commands = new Dictionary<string, Func<string[], string>>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>Ends Run after the current command (the start hooks Application.quitting to it).</summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        public static void AppendLog(string line)
        {
            lock (logLock)
            {
                log.Append(line).Append('\n');
            }
        }

        public static string TakeLog()
        {
            string repeated = PlayerLoop.TakeRepeatedExceptions();
            if (repeated.Length > 0)
            {
                AppendLog(repeated.TrimEnd('\n'));
            }
            lock (logLock)
            {
                string s = log.ToString();
                log = new StringBuilder();
                return s;
            }
        }

        public static void Register(string name, Func<string[], string> handler)
        {
            commands[name] = handler;
        }

        /// <summary>Runs one command, then a few frames; returns what it printed and what Debug.Log wrote meanwhile.</summary>
        public static string Execute(string line)
        {
            string printed;
            try
            {
                printed = Dispatch((line ?? "").Trim());
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                printed = "error: " + e.GetType().Name + ": " + e.Message;
            }
            if (!QuitRequested)
            {
                for (int i = 0; i < FramesAfterCommand; i++)
                {
                    PlayerLoop.Step();
                }
            }
            string result = printed ?? "";
            if (result.Length > 0 && !result.EndsWith("\n"))
            {
                result += "\n";
            }
            return result + TakeLog();
        }

        /// <summary>Reads commands a line at a time and runs frames while none is waiting.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            QuitRequested = false;
            bool echo = input != Console.In || Console.IsInputRedirected;
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string l;
                while ((l = input.ReadLine()) != null)
                {
                    lines.Add(l);
                }
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
            PlayerLoop.Step();
            output.Write(TakeLog());
            while (!QuitRequested)
            {
                if (lines.TryTake(out string line))
                {
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    {
                        continue;
                    }
                    if (echo)
                    {
                        output.WriteLine("> " + line);
                    }
                    output.Write(Execute(line));
                    output.Flush();
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
                else
                {
                    PlayerLoop.Step();
                    string logged = TakeLog();
                    if (logged.Length > 0)
                    {
                        output.Write(logged);
                        output.Flush();
                    }
                }
            }
        }

        private static string Dispatch(string line)
        {
            if (line.Length == 0)
            {
                return "";
            }
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string cmd = words[0].ToLowerInvariant();
            switch (cmd)
            {
                case "tap":
                    return Tap(line.Substring(line.IndexOf(words[0], StringComparison.Ordinal) + words[0].Length).Trim());
                case "type":
                    return TypeText(words, line);
                case "key":
                    if (words.Length < 2)
                    {
                        return "usage: key Name";
                    }
                    KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                    Input.PressKey(key);
                    return "";
                case "pause":
                    PlayerLoop.SendApplicationPause(true);
                    return "";
                case "resume":
                    PlayerLoop.SendApplicationPause(false);
                    return "";
                case "wait":
                    PlayerLoop.Run(words.Length > 1 ? float.Parse(words[1], CultureInfo.InvariantCulture) : 1f);
                    return "";
                case "show":
                    return Show(words.Length > 1 ? line.Substring(line.IndexOf(words[1], 4, StringComparison.Ordinal)).Trim() : null);
                case "quit":
                case "exit":
                    QuitRequested = true;
                    return "bye";
                case "help":
                    return "commands: tap Type[#n].Method [arg] | type Type text | key Name | pause | resume | wait seconds | show [name] | quit"
                        + (commands.Count > 0 ? " | " + string.Join(" | ", commands.Keys) : "");
            }
            if (commands.TryGetValue(cmd, out Func<string[], string> handler))
            {
                string[] args = new string[words.Length - 1];
                Array.Copy(words, 1, args, 0, args.Length);
                return PlayerLoop.RunScript(() => handler(args));
            }
            return "unknown command: " + words[0] + " (try help)";
        }

        // ---- finding components ------------------------------------------------------------------------

        public static Type FindType(string name)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(name, out Type cached) && cached != null)
                {
                    return cached;
                }
            }
            Type found = null;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            lock (typeCache)
            {
                typeCache[name] = found;
            }
            return found;
        }

        /// <summary>
        /// The n-th (1-based) active component of the named type: "Type" or "Type#n"; onScreen: only
        /// those under the canvas, the screens a finger reaches.
        /// </summary>
        public static Component FindComponent(string spec, bool onScreen = false)
        {
            string asked = spec;
            int n = 1;
            int hash = spec.IndexOf('#');
            if (hash >= 0)
            {
                n = int.Parse(spec.Substring(hash + 1), CultureInfo.InvariantCulture);
                spec = spec.Substring(0, hash);
            }
            Type type = FindType(spec);
            if (type == null)
            {
                throw new ArgumentException("no component type " + spec);
            }
            foreach (GameObject go in PlayerLoop.AllObjects().ToArray())
            {
                if (!go.activeInHierarchy || (onScreen && go.GetComponentInParent<Canvas>() == null))
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && --n == 0)
                    {
                        return c;
                    }
                }
            }
            if (onScreen)
            {
                throw new ArgumentException("no active screen has a " + asked);
            }
            throw new ArgumentException("no active " + spec + (hash >= 0 ? " #" + spec : "") + " in the scene");
        }

        private static string Tap(string rest)
        {
            if (rest.Length == 0)
            {
                return "usage: tap Type[#n].Method [arg]";
            }
            int space = rest.IndexOf(' ');
            string target = space < 0 ? rest : rest.Substring(0, space);
            string arg = space < 0 ? null : rest.Substring(space + 1).Trim();
            int dot = target.LastIndexOf('.');
            if (dot < 0)
            {
                return "usage: tap Type[#n].Method [arg]";
            }
            Component c = FindComponent(target.Substring(0, dot), true);
            string methodName = target.Substring(dot + 1);
            int argc = arg == null ? 0 : 1;
            MethodInfo method = null;
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name == methodName && m.GetParameters().Length == argc)
                {
                    method = m;
                    break;
                }
            }
            if (method == null)
            {
                return "no public method " + c.GetType().Name + "." + methodName + " taking " + argc + " argument(s)";
            }
            object[] args = argc == 0 ? new object[0] : new[] { ParseArg(arg, method.GetParameters()[0].ParameterType) };
            object result = PlayerLoop.RunScript(() =>
            {
                try
                {
                    return method.Invoke(c, args);
                }
                catch (TargetInvocationException e)
                {
                    PlayerLoop.LogException(e);
                    return null;
                }
            });
            if (result is System.Collections.IEnumerator routine && c is MonoBehaviour mb)
            {
                mb.StartCoroutine(routine);
                return "";
            }
            return method.ReturnType == typeof(void) || result == null ? "" : "= " + result;
        }

        public static object ParseArg(string s, Type t)
        {
            if (t == typeof(string))
            {
                return s;
            }
            if (t.IsEnum)
            {
                return Enum.Parse(t, s, true);
            }
            if (t == typeof(bool))
            {
                return s == "1" || bool.Parse(s);
            }
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        private static string TypeText(string[] words, string line)
        {
            if (words.Length < 2)
            {
                return "usage: type Type text";
            }
            Component c = FindComponent(words[1]);
            int at = line.IndexOf(words[1], line.IndexOf(words[0], StringComparison.Ordinal) + words[0].Length, StringComparison.Ordinal) + words[1].Length;
            string text = line.Substring(at).Trim();
            UnityEngine.UI.InputField field = c as UnityEngine.UI.InputField ?? c.GetComponentInChildren<UnityEngine.UI.InputField>();
            if (field == null)
            {
                return "no active InputField under " + words[1];
            }
            PlayerLoop.RunScript(() =>
            {
                try
                {
                    field.text = text;
                    field.onEndEdit.Invoke(text);
                }
                catch (Exception e)
                {
                    PlayerLoop.LogException(e);
                }
            });
            return "";
        }

        // ---- show -----------------------------------------------------------------------------------------

        private static string Show(string name)
        {
            StringBuilder sb = new StringBuilder();
            if (name == null)
            {
                foreach (GameObject go in PlayerLoop.AllObjects().ToArray())
                {
                    if (go.transform.parentValue == null && go.activeInHierarchy)
                    {
                        ShowTree(go, 0, sb);
                    }
                }
                return sb.ToString();
            }
            GameObject root = GameObject.Find(name);
            if (root == null)
            {
                Type t = FindType(name);
                if (t != null)
                {
                    root = FindComponent(name).gameObject;
                }
            }
            if (root == null)
            {
                return "no active object " + name;
            }
            ShowTree(root, 0, sb);
            return sb.ToString();
        }

        private static void ShowTree(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            List<string> kinds = new List<string>();
            foreach (Component c in go.components)
            {
                if (c is Transform || c is UnityEngine.UI.Text || c is UnityEngine.UI.Image)
                {
                    continue;
                }
                if (c is Behaviour b && !b.enabled)
                {
                    kinds.Add(c.GetType().Name + "(off)");
                }
                else
                {
                    kinds.Add(c.GetType().Name);
                }
            }
            if (kinds.Count > 0)
            {
                sb.Append(" [").Append(string.Join(", ", kinds)).Append(']');
            }
            foreach (Component c in go.components)
            {
                if (c is UnityEngine.UI.Text text && text.enabled)
                {
                    sb.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
                }
                else if (c is UnityEngine.UI.Image image && image.enabled)
                {
                    sb.Append(" image=").Append(FormatColor(image.color));
                    if (image.sprite != null)
                    {
                        sb.Append(" sprite=").Append(image.sprite.name);
                    }
                }
            }
            sb.Append('\n');
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObjectValue.activeSelfValue)
                {
                    ShowTree(child.gameObjectValue, depth + 1, sb);
                }
            }
        }

        public static string FormatColor(Color c)
        {
            return string.Format(CultureInfo.InvariantCulture, "rgba({0:0.##},{1:0.##},{2:0.##},{3:0.##})", c.r, c.g, c.b, c.a);
        }
    }
}
