// Stand-in for the engine's runtime services the game calls: Time, Input (keys and the location
// device), Screen, Application, Debug, Gizmos, LayerMask, PlayerPrefs (kept in a file),
// Resources, WaitForSeconds and WWW (a real HTTP GET with a host-redirect setting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using StandIn;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, D, P, U }
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Read-only here, while Unity lets the fixed step be set.
        /// </summary>
        public static float fixedDeltaTime => Engine.step;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    /// <summary>The location device: enabled, with a position, when the setting
    /// DEVICE_LOCATION="latitude,longitude" gives one; disabled otherwise.</summary>
    public class LocationService
    {
        public bool isEnabledByUser => Position() != null;
        public LocationServiceStatus status { get; private set; } = LocationServiceStatus.Stopped;
        public LocationInfo lastData { get; private set; }

        static float[] Position()
        {
            string value = Environment.GetEnvironmentVariable("DEVICE_LOCATION");
            if (string.IsNullOrWhiteSpace(value)) return null;
            string[] parts = value.Split(',');
            if (parts.Length != 2) return null;
            return new[] { float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// Status goes straight to Running or Failed, with no Initializing phase as in Unity.
        /// </summary>
        public void Start()
        {
            float[] p = Position();
            if (p == null)
            {
                status = LocationServiceStatus.Failed;
                return;
            }
            lastData = new LocationInfo { latitude = p[0], longitude = p[1] };
            status = LocationServiceStatus.Running;
        }

        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static LocationService location { get; private set; } = new LocationService();

        /// <summary>The key reads as pressed in the next frame.</summary>
        public static void PressKey(KeyCode key) => queued.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(queued);
            queued.Clear();
        }

        internal static void Clear()
        {
            queued.Clear();
            down.Clear();
            location = new LocationService();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes, whereas Unity reports the real screen or window.
        /// </summary>
        public static int width => 810;
        public static int height => 1440;
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        /// <summary>
        /// Settable here; in Unity this property is read-only and reports the device's real network
        /// state.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quitRequested = true;
        }
        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// Draws nothing; Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "GoalKeeper", "Enroll", "OutsideGoal", "Enemy", "Referee", "Kickline", "Player", "Ball" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    /// <summary>Kept in a file; the setting PLAYERPREFS_FILE gives its path. Every Set is written
    /// through.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values;
                loadedFrom = FilePath;
                values = new Dictionary<string, string>();
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                    }
                return values;
            }
        }

        static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : "";
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static int GetInt(string key) => int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>Prefabs the host registered by path, and text files read from Resources/ beside
    /// the build.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        static Resources() { Engine.Cleared += registered.Clear; }

        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) Engine.MakePrefab(go);
            registered[path] = asset;
        }

        /// <summary>
        /// Anything that is not registered loads only as a TextAsset read from a file, while Unity
        /// loads assets of any type.
        /// </summary>
        public static Object Load(string path)
        {
            if (registered.TryGetValue(path, out Object asset)) return asset;
            foreach (string ext in new[] { ".txt", ".tsv", ".csv", ".bytes", "" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A real HTTP GET. The setting WWW_HOSTS="host=127.0.0.1:port;..." sends a host to a
    /// loopback address over plain HTTP, so no run reaches the internet.</summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;
        string failure;

        public WWW(string url)
        {
            this.url = Redirect(url);
            request = Fetch(this.url);
        }

        public string url { get; }
        public bool isDone => request.IsCompleted;
        public string text => isDone && failure == null ? request.Result : "";
        public string error => isDone ? failure : null;

        async Task<string> Fetch(string address)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(address).ConfigureAwait(false);
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) failure = ((int)response.StatusCode).ToString();
                return body;
            }
            catch (Exception e)
            {
                failure = e.Message;
                return "";
            }
        }

        static string Redirect(string url)
        {
            Uri uri = new Uri(url);
            string setting = Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "";
            foreach (string entry in setting.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = entry.Split('=', 2);
                if (pair.Length == 2 && pair[0].Trim() == uri.Host)
                    return "http://" + pair[1].Trim() + uri.PathAndQuery;
            }
            return url;
        }
    }
}
