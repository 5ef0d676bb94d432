// Stand-in for the Unity engine (UnityEngine), not Unity itself: input, the application and device
// facts, PlayerPrefs and Resources, as the game's scripts call them. What a phone would report comes
// from the host (the player) or from settings read from the environment:
//   UNITY_PERSISTENT_DATA_PATH  folder of Application.persistentDataPath (PlayerPrefs, databases)
//   UNITY_OPERATING_SYSTEM      SystemInfo.operatingSystem, as Unity gives it on Android
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    /// <summary>What the host sets for one frame; Engine.Step clears it at the end of the frame.</summary>
    public static class Input
    {
        private static readonly HashSet<string> buttons = new HashSet<string>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static bool mouseDown;
        private static bool mouseUp;

        public static LocationService location = new LocationService();
        public static Vector3 mousePosition { get; private set; }

        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        /// <summary>Host: a virtual button (Left, Right, Up, Down, Reset, Quit) pressed this frame.</summary>
        public static void PressButton(string buttonName) { buttons.Add(buttonName); }

        /// <summary>Host: a key pressed, down and held, this frame.</summary>
        public static void PressKey(KeyCode key) { keys.Add(key); }

        /// <summary>Host: the pointer goes down (or, with down false, up) at that screen position this frame.</summary>
        public static void Pointer(bool down, Vector3 position)
        {
            mousePosition = position;
            mouseDown = down;
            mouseUp = !down;
        }

        internal static void EndFrame()
        {
            buttons.Clear();
            keys.Clear();
            mouseDown = false;
            mouseUp = false;
        }
    }

    public enum LocationServiceStatus
    {
        Stopped,
        Initializing,
        Running,
        Failed
    }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    /// <summary>Off unless the host sets a position.</summary>
    public class LocationService
    {
        private bool hasPosition;
        public bool isEnabledByUser { get { return hasPosition; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }

        public void Start()
        {
            status = hasPosition ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
        }

        public void Stop()
        {
            status = LocationServiceStatus.Stopped;
        }

        /// <summary>Host: the device's position, which turns the service on.</summary>
        public void SetPosition(float latitude, float longitude)
        {
            hasPosition = true;
            lastData = new LocationInfo { latitude = latitude, longitude = longitude };
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, Dutch, English, French, German, Hindi, Italian, Japanese, Korean,
        Portuguese, Russian, Spanish, Tamil, Turkish, Unknown
    }

    public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

    public static class Application
    {
        public static string identifier { get { return "com.game.game4096"; } }
        public static string version { get { return "1.0"; } }

        /// <summary>The host sets it: online or offline.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", identifier);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string culture = System.Globalization.CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(culture, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>There is no browser: the address is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        /// <summary>The host stops after it has sent OnApplicationQuit.</summary>
        public static void Quit()
        {
            Engine.quitRequested = true;
        }

        /// <summary>The ad service's stand-in: calls back at once with an id for this device.</summary>
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback delegateMethod)
        {
            using (MD5 md5 = MD5.Create())
            {
                Guid id = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes("advertising " + SystemInfo.deviceUniqueIdentifier)));
                delegateMethod(id.ToString(), true, "");
            }
            return true;
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get
            {
                string os = Environment.GetEnvironmentVariable("UNITY_OPERATING_SYSTEM");
                return string.IsNullOrEmpty(os) ? "Android OS 9 / API-28 (PPR1.180610.011)" : os;
            }
        }

        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }

        public static string deviceName { get { return Environment.MachineName; } }

        public static string deviceModel
        {
            get
            {
                string model = "/sys/devices/virtual/dmi/id/product_name";
                return File.Exists(model) ? File.ReadAllText(model).Trim() : Environment.OSVersion.Platform.ToString();
            }
        }
    }

    /// <summary>Kept in a file under Application.persistentDataPath, so they last from one start to the next.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Store Loaded
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Loaded.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Loaded.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Loaded.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Loaded.strings[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Loaded.ints.Remove(key);
            Loaded.strings.Remove(key);
            Save();
        }

        internal static void Unload()
        {
            store = null;
        }

        private static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(store));
        }
    }

    /// <summary>Reads from the Resources folder beside the build.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            foreach (string extension in new[] { ".json", ".txt", ".xml", ".csv", ".bytes" })
            {
                string file = Path.Combine(folder, path + extension);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file));
            }
            return null;
        }
    }
}

namespace UnityEngine.Android
{
    /// <summary>Placeholder: AgileTransaction imports this namespace and uses nothing of it.</summary>
    public static class Permission
    {
    }
}
