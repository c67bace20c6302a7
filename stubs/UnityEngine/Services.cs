// Stand-in for the Unity engine's services (UnityEngine) that can't be had here: saved settings,
// the application, sound, input, sprites and text, and the Android bridge. Only the members the
// project's files call. Nothing is drawn and no sound is heard: a played clip is logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>Kept in PlayerPrefs.txt in the working folder: read on first use, written on Save.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                    {
                        string[] parts = line.Split('\t');
                        values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                            : parts[0] == "float" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out object value) && value is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object value) && value is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(type + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(file, lines);
        }
    }

    public static class Application
    {
        public static string productName { get { return "Game"; } }

        public static int targetFrameRate;

        /// <summary>Sends OnApplicationQuit and saves the PlayerPrefs.</summary>
        public static void Quit()
        {
            Engine.Quit();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (AudioListener.volume > 0)
                Debug.Log("Sound: " + clip.name);
        }
    }

    public enum KeyCode
    {
        S,
        W
    }

    /// <summary>What the player does in a frame, set by the start for that one frame.</summary>
    public static class Input
    {
        static KeyCode? key;
        static bool mouseDown;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode code)
        {
            return key == code;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        /// <summary>The player touches the screen here in the next frame.</summary>
        public static void Tap(Vector3 position)
        {
            mousePosition = position;
            mouseDown = true;
        }

        /// <summary>The player presses the key in the next frame.</summary>
        public static void Press(KeyCode code)
        {
            key = code;
        }

        internal static void Clear()
        {
            key = null;
            mouseDown = false;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public float offsetZ;
    }

    /// <summary>The phone is not here: calls through it are logged.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("Android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("Android: " + className + "." + fieldName);
            object value = new AndroidJavaObject(className + "." + fieldName);
            return value is T found ? found : default(T);
        }
    }
}
