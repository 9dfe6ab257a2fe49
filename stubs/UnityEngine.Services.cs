// Stand-in for the Unity engine (UnityEngine): values, the platform and the services the game's
// scripts call. PlayerPrefs is kept in a file under $GAME_DATA_DIR (default: the user's local
// application data folder, racing-game/).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage { English, French, German, Italian, Portuguese, Russian, Spanish, Unknown }

    public enum KeyCode { None, Escape }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        /// <summary>
        /// Does not clamp t, unlike Unity's Vector3.Lerp, which keeps it within 0 to 1.
        /// </summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(Convert.ToString(message, CultureInfo.InvariantCulture));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message);
    }

    public static class Application
    {
        /// <summary>
        /// These stay LinuxPlayer and English unless the host sets them, while Unity reports the
        /// real platform and language.
        /// </summary>
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        /// <summary>The keys pressed this frame; the host sets them.</summary>
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Gives the machine name, unlike Unity, which gives an id of the device.
        /// </summary>
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        static string path => Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "racing-game"), "playerprefs.json");

        static Dictionary<string, string> load() => File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

        public static bool HasKey(string key) => load().ContainsKey(key);

        public static string GetString(string key, string defaultValue = "") => load().TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>
        /// Reads and rewrites the whole file on each call, unlike Unity, which keeps values in
        /// memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value)
        {
            var values = load();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(values));
        }
    }

    /// <summary>A GET request, started at once; a coroutine that yields it waits for the answer (10 s at most).</summary>
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<HttpResponseMessage> request;

        public WWW(string url) { request = client.GetAsync(url); }

        /// <summary>
        /// Blocks the calling thread for up to 10 s, unlike Unity's WWW, which waits without
        /// stopping frames.
        /// </summary>
        public override bool keepWaiting => !((IAsyncResult)request).AsyncWaitHandle.WaitOne(10000);

        public string error => !request.IsCompletedSuccessfully ? request.Exception?.InnerException?.Message ?? "timed out"
            : request.Result.IsSuccessStatusCode ? null : (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;

        public string text => request.IsCompletedSuccessfully ? request.Result.Content.ReadAsStringAsync().Result : "";
    }
}
