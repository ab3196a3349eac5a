// Stand-in for the Unity engine's application services: Application, Resources, PlayerPrefs,
// Debug, Time and Input. The host sets what the engine would read from the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace UnityEngine {

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application {
        public static int targetFrameRate;
        public static string loadedLevelName;
        public static bool isLoadingLevel;
        /// <summary>
        /// Set by Quit; the host stops after the frame.
        /// </summary>
        public static bool quitting;
        /// <summary>
        /// The host's scene builder, run by LoadLevel with the scene's name.
        /// </summary>
        public static Action<string> scene_builder;
        public static NetworkReachability internetReachability = hasNetwork() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        private static bool hasNetwork() {
            foreach (NetworkInterface network in NetworkInterface.GetAllNetworkInterfaces()) {
                if (network.OperationalStatus == OperationalStatus.Up && network.NetworkInterfaceType != NetworkInterfaceType.Loopback) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the scene's objects, but those kept with DontDestroyOnLoad, by the named scene, then
        /// sends OnLevelWasLoaded.
        /// </summary>
        public static void LoadLevel(string name) {
            isLoadingLevel = true;
            foreach (GameObject go in GameObject.scene.ToArray()) {
                if (!go.keep_on_load && go.transform.parent == null) {
                    go.destroy();
                }
            }
            loadedLevelName = name;
            if (scene_builder != null) {
                scene_builder(name);
            }
            isLoadingLevel = false;
            Engine.sendToAll("OnLevelWasLoaded", 0);
        }

        public static void Quit() {
            quitting = true;
        }

        public static void OpenURL(string url) {
            Console.WriteLine("[open url] " + url);
        }
    }

    public static class Resources {
        private static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Makes an object the asset at a path; a game object leaves the scene.
        /// </summary>
        public static void register(string path, Object asset) {
            if (asset is GameObject) {
                ((GameObject)asset).makeAsset();
            }
            assets[path] = asset;
        }

        public static Object Load(string path) {
            return Load<Object>(path);
        }

        /// <summary>
        /// The registered asset, else a blank placeholder named after the file; the same object on
        /// every load.
        /// </summary>
        public static T Load<T>(string path) where T : Object {
            Object asset;
            if (!assets.TryGetValue(path, out asset)) {
                asset = Activator.CreateInstance<T>();
                asset.name = Path.GetFileName(path);
                if (asset is Sprite) {
                    ((Sprite)asset).texture = new Texture2D { name = asset.name };
                }
                register(path, asset);
            }
            return asset as T;
        }
    }

    /// <summary>
    /// Values kept in the file that the host opens; Save writes it.
    /// </summary>
    public static class PlayerPrefs {
        private static string path;
        private static Dictionary<string, string> values = new Dictionary<string, string>();

        public static void open(string file) {
            path = file;
            values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
        }

        private static string get(string key, char type) {
            string value;
            return values.TryGetValue(key, out value) && value[0] == type ? value.Substring(1) : null;
        }

        public static int GetInt(string key, int default_value) {
            string value = get(key, 'i');
            return value == null ? default_value : int.Parse(value);
        }

        public static float GetFloat(string key, float default_value) {
            string value = get(key, 'f');
            return value == null ? default_value : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string default_value) {
            string value = get(key, 's');
            return value == null ? default_value : value;
        }

        public static void SetInt(string key, int value) {
            values[key] = "i" + value;
        }

        public static void SetFloat(string key, float value) {
            values[key] = "f" + value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value) {
            values[key] = "s" + value;
        }

        public static void DeleteAll() {
            values.Clear();
        }

        public static void Save() {
            if (path != null) {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.WriteAllText(path, JsonSerializer.Serialize(values));
            }
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogError(object message) {
            Console.WriteLine("ERROR: " + message);
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float realtimeSinceStartup;
    }

    public enum KeyCode { Escape, LeftArrow, RightArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        /// <summary>
        /// Screen pixels, origin at the bottom left.
        /// </summary>
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// The host sets each frame's input; keys pressed this frame are cleared after it.
    /// </summary>
    public static class Input {
        public static HashSet<KeyCode> keys_down = new HashSet<KeyCode>();
        public static HashSet<KeyCode> keys_held = new HashSet<KeyCode>();
        public static List<Touch> touches = new List<Touch>();
        public static Vector3 acceleration;

        public static bool GetKeyDown(KeyCode key) {
            return keys_down.Contains(key);
        }

        public static bool GetKey(KeyCode key) {
            return keys_held.Contains(key) || keys_down.Contains(key);
        }

        public static int touchCount {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index) {
            return touches[index];
        }
    }
}
