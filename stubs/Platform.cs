// Stand-in for the engine's platform, logging, settings, audio and attributes (UnityEngine), which
// cannot run here. The platform is Android, not the editor; PlayerPrefs are kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public enum RuntimePlatform { IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }

        /// <summary>
        /// This only logs the address, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Opens " + url); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Vibrates"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class PlayerPrefs
    {
        // Beside the program, so the values survive a restart; the tests point it elsewhere.
        internal static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                return values ?? (values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>());
            }
        }

        /// <summary>
        /// Ints go through float, so one key answers both GetInt and GetFloat, and whole numbers
        /// beyond 2^24 lose precision; Unity keeps the two types apart and gives the default for a
        /// key stored as the other type.
        /// </summary>
        public static int GetInt(string key, int defaultValue) { return (int)GetFloat(key, defaultValue); }

        public static float GetFloat(string key, float defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { SetFloat(key, value); }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
            // The whole file is rewritten on every set, where Unity holds changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class AudioSource : Component
    {
        [SerializeField]
        float level = 1;

        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return level; }
            set { level = Mathf.Clamp01(value); }
        }

        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) { listeners += call; }

        public void RemoveListener(UnityAction<T0> call) { listeners -= call; }

        public void Invoke(T0 arg0)
        {
            if (listeners != null) listeners(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        [SerializeField]
        float fill = 1;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Slider : Component
    {
        [SerializeField]
        float level;

        public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

        // A change raises onValueChanged.
        public float value
        {
            get { return level; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == level) return;
                level = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
