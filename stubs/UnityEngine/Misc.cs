// Stand-in of the Unity engine's smaller services: Time, Input, KeyCode, Screen, Application, PlayerPrefs, Debug,
// Camera, Animator, AudioSource, assets (AudioClip, Sprite, AnimationClip), SpriteRenderer, the inspector
// attributes and SceneManagement (plain, for running the game's scripts outside Unity).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>A frame is 1/50 s of scaled time.</summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        public static bool GetMouseButton(int button) => button == 0 && Engine.mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUp;
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The folder named by PERSISTENT_DATA_PATH (else ./save), created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = "./save";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    /// <summary>Kept in PlayerPrefs.txt in the persistent data folder, written at each change.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, float> values;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, float> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, float>();
            if (System.IO.File.Exists(File))
                foreach (string line in System.IO.File.ReadAllLines(File))
                {
                    int tab = line.LastIndexOf('\t');
                    if (tab > 0 && float.TryParse(line.Substring(tab + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float v))
                        values[line.Substring(0, tab)] = v;
                }
            return values;
        }

        public static float GetFloat(string key, float defaultValue) => Values().TryGetValue(key, out float v) ? v : defaultValue;

        public static void SetFloat(string key, float value)
        {
            Values()[key] = value;
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value.ToString("R", CultureInfo.InvariantCulture));
            System.IO.File.WriteAllLines(File, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>Orthographic: the screen shows 2 × orthographicSize world units in height around the camera.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.comps)
                    if (c is Camera cam && cam.enabled && !cam.gone && cam.CompareTag("MainCamera") && Engine.Live(cam.gameObject)) return cam;
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 at = transform.position;
            float height = 2f * orthographicSize, width = height * Screen.width / Screen.height;
            return new Vector3(at.x + (p.x / Screen.width - 0.5f) * width, at.y + (p.y / Screen.height - 0.5f) * height, at.z + p.z);
        }
    }

    /// <summary>
    /// Keeps the triggers and bools set on it. The host gives it the events its clips would fire: each runs at
    /// step 6 of the frame in which SetTrigger(name) or SetBool(name, value) was called (or, where the host gave
    /// the clip a length, once that much scaled time has passed), while the animator's object is active. A
    /// method-name event calls that method on the behaviours of the animator's own object.
    /// </summary>
    public class Animator : Behaviour
    {
        internal sealed class Event
        {
            public string name; public bool? value; public Action action; public string method;
        }

        Dictionary<string, bool> values = new Dictionary<string, bool>();
        List<Event> events = new List<Event>();
        Dictionary<string, float> lengths = new Dictionary<string, float>();

        public void SetTrigger(string name) { values[name] = true; Fire(name, null); }
        public void SetBool(string name, bool value) { values[name] = value; Fire(name, value); }
        /// <summary>A bool's value, or whether a trigger was set.</summary>
        public bool GetBool(string name) => values.TryGetValue(name, out bool v) && v;

        public void On(string trigger, Action action) => events.Add(new Event { name = trigger, action = action });
        public void On(string trigger, string method) => events.Add(new Event { name = trigger, method = method });
        public void On(string boolName, bool value, Action action) => events.Add(new Event { name = boolName, value = value, action = action });
        public void On(string boolName, bool value, string method) => events.Add(new Event { name = boolName, value = value, method = method });

        /// <summary>The host's length of the clip that a trigger or bool plays: its events wait that much scaled time.</summary>
        public void Length(string name, float seconds) => lengths[name] = seconds;

        void Fire(string name, bool? value)
        {
            foreach (Event e in events) if (e.name == name && e.value == value) Engine.Queue(this, e, lengths.TryGetValue(name, out float t) ? t : 0f);
        }

        internal override void Copied() => values = new Dictionary<string, bool>(values);
    }

    public class AudioSource : Behaviour
    {
        float vol = 1f;
        public AudioClip clip;
        public bool mute, loop;
        public float pitch = 1f, spatialBlend;
        public float volume { get => vol; set => vol = value < 0f ? 0f : value > 1f ? 1f : value; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class AnimationClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>A load asked for here happens at the start of the next frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex, sceneBuildIndex.ToString());

        /// <summary>Index 0 is the scene loaded.</summary>
        public static Scene GetSceneAt(int index) => new Scene { name = Engine.SceneName(Engine.loaded), buildIndex = Engine.loaded };
    }
}
