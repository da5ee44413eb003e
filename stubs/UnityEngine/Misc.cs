// Stand-in for the Unity engine (UnityEngine): the log, the settings the host sets (Application,
// Screen), Input, PlayerPrefs, assets, audio, animation and the serialization attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    public static class Debug
    {
        /// <summary>Every line the scripts log; the host prints them, tests read them.</summary>
        public static event Action<string> OnLog;
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("[error] " + message);
        static void Write(string line)
        {
            if (OnLog != null) OnLog(line);
            else Console.WriteLine(line);
        }
    }

    /// <summary>The device's settings, which the host sets.</summary>
    public static class Application
    {
        public static string version { get; set; } = "1.0.0";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "FireAR");
        internal static bool quitRequested;
        public static bool isQuitRequested => quitRequested;
        /// <summary>
        /// Unlike Unity, where Quit closes the player and is ignored in the editor, this stub only
        /// logs the call and sets the flag that isQuitRequested reads.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and Screen.height are read-only and report the real display; here
        /// the host sets them, and they start at 1080 by 1920.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        static ScreenOrientation orientationField = ScreenOrientation.Portrait;
        public static ScreenOrientation orientation
        {
            get => orientationField;
            set { if (orientationField != value) Debug.Log("Screen.orientation = " + value); orientationField = value; }
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Touches and keys of the current frame, which the host sets.</summary>
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    /// <summary>Kept in a JSON file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Unity keeps PlayerPrefs changes in memory until Save or a normal quit; this stub
        /// rewrites the JSON file on every SetInt and SetString.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>A placeholder asset: it has a name and no content.</summary>
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
    /// <summary>
    /// Unity reports a clip's real duration in length; here every clip is one second long unless
    /// the host sets another value.
    /// </summary>
    public class AudioClip : Object { public float length = 1; }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class AnimationClip : Object { public float length = 1; }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    /// <summary>Prints what it is asked to play; it is the device's speaker.</summary>
    public class AudioSource : Behaviour
    {
        public bool loop, playOnAwake;
        public float volume = 1;
        public AudioClip clip;
        public void PlayOneShot(AudioClip clip) => Debug.Log("[audio] PlayOneShot " + clip.name);
        public void Play() => Debug.Log("[audio] Play " + clip?.name);
        public void Pause() => Debug.Log("[audio] Pause");
        public void UnPause() => Debug.Log("[audio] UnPause");
        public void Stop() => Debug.Log("[audio] Stop");
    }

    public class AnimationState
    {
        public AnimationClip clip;
        public string name;
        public float time, speed = 1;
        public bool enabled;
        public float length => clip.length;
    }

    /// <summary>Plays its clips over the frames: a playing state's time moves by speed, within the clip.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s))
                {
                    AnimationClip c = clips.Append(clip).FirstOrDefault(x => x != null && x.name == name);
                    if (c == null) return null;
                    states[name] = s = new AnimationState { clip = c, name = name };
                }
                return s;
            }
        }

        public bool Play(string name)
        {
            AnimationState s = this[name];
            if (s == null) return false;
            foreach (AnimationState other in states.Values) other.enabled = false;
            s.enabled = true;
            Debug.Log("[animation] " + gameObject.name + " plays " + name + " at " + s.time.ToString("F2") + " speed " + s.speed);
            return true;
        }

        internal void Update()
        {
            foreach (AnimationState s in states.Values.Where(s => s.enabled))
            {
                s.time += s.speed * Time.deltaTime;
                if (s.time > s.length || s.time < 0) { s.time = Math.Clamp(s.time, 0, s.length); s.enabled = false; }
            }
        }
    }
}
