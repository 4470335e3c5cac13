// Part of the stand-in for the Unity engine: Debug, Time, Input, PlayerPrefs, Application, attributes, assets and plain components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Debug
    {
        // Stand-in extra: where log lines go (tests may replace it).
        public static TextWriter writer = Console.Out;
        static readonly object gate = new object();

        public static void Log(object message)
        {
            Write("[Log] ", message);
        }

        public static void LogWarning(object message)
        {
            Write("[Warning] ", message);
        }

        public static void LogError(object message)
        {
            Write("[Error] ", message);
        }

        static void Write(string prefix, object message)
        {
            lock (gate)
            {
                writer.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
                writer.Flush();
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public static class Input
    {
        static List<KeyCode> queued = new List<KeyCode>();
        static List<KeyCode> down = new List<KeyCode>();
        static List<KeyCode> up = new List<KeyCode>();

        // Stand-in extra: the key goes down in the next frame and up in the frame after.
        public static void PressKey(KeyCode key)
        {
            queued.Add(key);
        }

        internal static void NextFrame()
        {
            up = down;
            down = queued;
            queued = new List<KeyCode>();
        }

        internal static void Clear()
        {
            queued.Clear();
            down.Clear();
            up.Clear();
        }

        public static bool GetKey(KeyCode key)
        {
            // A key is down here for exactly one frame, so GetKey gives the same result as
            // GetKeyDown; in Unity, GetKey stays true for every frame the key is held.
            return down.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        // Unity's key names: "enter" is the keypad Enter, "return" the main one.
        public static bool GetKeyDown(string name)
        {
            switch (name)
            {
                case "enter": return GetKeyDown(KeyCode.KeypadEnter);
                case "return": return GetKeyDown(KeyCode.Return);
                case "tab": return GetKeyDown(KeyCode.Tab);
                case "escape": return GetKeyDown(KeyCode.Escape);
            }
            // Only four names are known here, where Unity accepts every key name (for example "a"
            // or "space") and throws only for names it does not know.
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    // Kept in a file of key=value lines (\ escapes backslash, newline, return and '='); saved on every change.
    public static class PlayerPrefs
    {
        // Stand-in extra: the file where prefs are kept.
        public static string filePath = "playerprefs.prefs";
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        internal static void Forget()
        {
            prefs = null;
        }

        static Dictionary<string, string> Prefs()
        {
            if (prefs == null || loadedFrom != filePath)
            {
                prefs = new Dictionary<string, string>();
                loadedFrom = filePath;
                if (File.Exists(filePath))
                {
                    foreach (string line in File.ReadAllLines(filePath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                        {
                            prefs[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                        }
                    }
                }
            }
            return prefs;
        }

        static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in prefs)
            {
                sb.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
            }
            File.WriteAllText(filePath, sb.ToString());
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
        }

        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i] == 'e' ? '=' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static bool HasKey(string key)
        {
            return Prefs().ContainsKey(key);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Prefs().TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Prefs()[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            if (Prefs().Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Prefs().Clear();
            Save();
        }
    }

    public static class Application
    {
        public static string version
        {
            // A fixed value, where Unity returns the version set in the project's player settings.
            get { return "1.0.0"; }
        }

        public static string identifier
        {
            // A fixed value, where Unity returns the bundle identifier from the player settings.
            get { return "com.aptitude.client"; }
        }

        public static string dataPath
        {
            // The working directory, where Unity gives the Assets folder in the editor or the
            // game's data folder in a build.
            get { return Directory.GetCurrentDirectory(); }
        }

        public static bool runInBackground { get; set; }
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    // Assets: `new Sprite()` is a blank sprite (stand-in).
    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // Keeps its state, sounds nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    // Keeps the state it was last told to play.
    public class Animator : Behaviour
    {
        public float speed = 1f;
        internal string state;
        // Stand-in for the animation events of the clips: playing a state named here sends the
        // message to the object's scripts, as the clip's event would.
        public Dictionary<string, string> events = new Dictionary<string, string>();

        public void Play(string stateName)
        {
            state = stateName;
            if (events.ContainsKey(stateName))
            {
                foreach (Component c in gameObject.GetComponents<Component>())
                {
                    Engine.Send(c, events[stateName]);
                }
            }
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            // Switches to the state at once and ignores the duration, where Unity blends from the
            // current state over that fraction of the clip.
            Play(stateName);
        }

        public void StopPlayback()
        {
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }

    public class Canvas : Behaviour
    {
    }
}
