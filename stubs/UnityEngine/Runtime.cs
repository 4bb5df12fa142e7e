// Stand-in for the rest of the Unity engine that the scripts call (not Unity itself): time, log, PlayerPrefs,
// input, screen, application, quality, resources, scenes, animator, audio, particles, cameras, canvases, sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Static settings and in-memory values that the scripts read and write through the usual Unity
    /// names, with prefs kept in a tab-separated file under the host's folder.
    /// </summary>
    public static class Time
    {
        public static float time;
        public static int frameCount;
        public static float deltaTime = 0.02f;
        /// <summary>
        /// Tied to deltaTime here, while in Unity the fixed timestep is set on its own and does not
        /// follow the frame time.
        /// </summary>
        public static float fixedDeltaTime { get { return deltaTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in memory; Save writes them to a file in the folder the host sets, read back on the next run.</summary>
    public static class PlayerPrefs
    {
        public static string folder;
        static Dictionary<string, object> prefs;
        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (folder != null && File.Exists(Path.Combine(folder, "prefs")))
                    foreach (var line in File.ReadAllLines(Path.Combine(folder, "prefs")))
                    {
                        var p = line.Split('\t');
                        prefs[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[1] == "f" ? (object)float.Parse(p[2]) : p[2];
                    }
                return prefs;
            }
        }
        /// <summary>Forgets what is in memory, so the next read comes from the folder again.</summary>
        public static void Reload() { prefs = null; }
        static T Get<T>(string key, T d) { object v; return Prefs.TryGetValue(key, out v) && v is T ? (T)v : d; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetFloat(string key, float value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void DeleteAll() { Prefs.Clear(); }
        public static void Save()
        {
            if (folder == null) return;
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "prefs"), Prefs.Select(p =>
                p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Value));
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;
    }

    public static class Screen
    {
        public static int width = 800, height = 480;
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static bool quitting;
        public static void Quit() { quitting = true; Debug.Log("Application quit"); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public static class Resources
    {
        static Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        /// <summary>Prefabs the host registered; missing art is a blank Sprite of that name.</summary>
        public static T Load<T>(string path) where T : Object
        {
            GameObject prefab;
            if (typeof(T) == typeof(Sprite))
            {
                if (!sprites.ContainsKey(path)) sprites[path] = new Sprite { name = path };
                return (T)(Object)sprites[path];
            }
            return Host.prefabs.TryGetValue(path, out prefab) ? (T)(Object)prefab : null;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();
        T Get<T>(string n) { object v; return values.TryGetValue(n, out v) ? (T)v : default(T); }
        public bool GetBool(string n) { return Get<bool>(n); }
        public int GetInteger(string n) { return Get<int>(n); }
        public void SetBool(string n, bool v) { values[n] = v; }
        public void SetInteger(string n, int v) { values[n] = v; }
        /// <summary>
        /// The trigger stays true until overwritten, since nothing clears it, whereas Unity resets
        /// a trigger once a transition consumes it.
        /// </summary>
        public void SetTrigger(string n) { values[n] = true; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Neither call produces sound in this stub.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip c) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        float started = Time.time;
        /// <summary>
        /// Counts from when the component was created, not from a Play call, unlike Unity, where
        /// the stopped state follows the system's playback.
        /// </summary>
        public bool isStopped { get { return Time.time >= started + duration; } }
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;
        public static Camera main
        {
            get { return Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }
        /// <summary>A point on the screen looks along the camera's forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Replaces the scene at the end of the frame with what the host registered under that name.</summary>
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
    }
}
