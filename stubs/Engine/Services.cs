// Stand-in for Unity's services: Debug (to stderr), PlayerPrefs (in memory), Resources (blank
// placeholder assets named after their path), Application, Screen, Input, Camera, Animator,
// CanvasGroup, Sprite/Texture2D, audio (prints what plays to stderr) and WWW (real HTTP).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using StandIn;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.Log.WriteLine(message); Application.Logged(message, LogType.Log); }
        public static void LogWarning(object message) { Engine.Log.WriteLine("warning: " + message); Application.Logged(message, LogType.Warning); }
        public static void LogError(object message) { Engine.Log.WriteLine("error: " + message); Application.Logged(message, LogType.Error); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static PlayerPrefs() { Engine.Resets.Add(values.Clear); }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteKey(string key) { values.Remove(key); }
        /// <summary>
        /// Save does nothing because values live only in memory and an engine reset clears them,
        /// while Unity writes them to persistent storage.
        /// </summary>
        public static void Save() { }
    }

    public static class Resources
    {
        /// <summary>A blank placeholder of the asked type, named after its path: the project ships no art or sound.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Unity returns null when no asset exists at the path; this stub never does, and
            // always makes a new blank instance.
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static Application() { Engine.Resets.Add(() => logMessageReceived = null); }
        internal static void Logged(object message, LogType type) { logMessageReceived?.Invoke(message + "", "", type); }
        public static string identifier { get { return "com.cardgame.client"; } }
        public static void OpenURL(string url) { Engine.Out.WriteLine("open url: " + url); }
        public static void Quit() { Engine.Out.WriteLine("application quit"); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum KeyCode { None = 0, Return = 13, Escape = 27 }

    /// <summary>No keyboard here; the mouse position is where the player's last pointer event was.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool GetKeyUp(KeyCode key) { return false; }
    }

    public sealed class Camera : Behaviour
    {
        static Camera mainCamera;
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera, or null; this stub lazily
        /// makes a single camera that belongs to no game object.
        /// </summary>
        public static Camera main { get { return mainCamera ?? (mainCamera = new Camera()); } }
        /// <summary>
        /// Returns the position unchanged, with none of Unity's projection from screen to world
        /// space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = value; } }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        Texture2D() : this(1, 1) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture == null ? "" : texture.name };
        }
    }

    public sealed class AudioClip : Object { }

    /// <summary>Plays nothing: it prints the clip it would play to stderr.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Debug.Log("sound: " + (clip == null ? "none" : clip.name)); }
        public void Stop() { if (isPlaying) Debug.Log("sound stop: " + (clip == null ? "none" : clip.name)); isPlaying = false; }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
    }

    /// <summary>Real HTTP, done when it is made (the engine's clock does not move while it runs).</summary>
    public sealed class WWW : YieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url { get; private set; }
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        /// <summary>
        /// Each read gives a new blank 1 by 1 texture and ignores the downloaded bytes, where Unity
        /// decodes the image data.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                HttpResponseMessage response = form == null
                    ? client.GetAsync(url).GetAwaiter().GetResult()
                    : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                text = System.Text.Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException || e is IOException)
            {
                error = e.Message;
            }
        }

        /// <summary>Lets go of the downloaded data.</summary>
        public void Dispose() { bytes = new byte[0]; text = ""; }
    }
}
