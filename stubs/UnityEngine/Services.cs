// Stand-in for the Unity engine (UnityEngine): input that the host sets, in-memory PlayerPrefs,
// Resources that the host registers, Application, settings, logging, sprites and the animator.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode { None, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>
        /// An axis or button name that was never set reads 0 in this stub, whereas Unity throws for
        /// a name not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0;
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>Holds a button or axis at a value until it is set again (0 releases).</summary>
        public static void Hold(string name, float value) => axes[name] = value;
        /// <summary>The key is down for the next frame only.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        internal static void EndFrame() => pressed.Clear();
        internal static void Clear()
        {
            axes.Clear();
            pressed.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : string.Empty;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> builders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>A prefab: its builder runs once for the (not live) prefab and again for each copy.</summary>
        public static void Register(string path, Func<GameObject> builder) => builders[path] = builder;
        public static void Register(string path, Object asset) => assets[path] = asset;

        public static Object Load(string path)
        {
            if (!assets.TryGetValue(path, out Object asset) && builders.TryGetValue(path, out Func<GameObject> builder))
            {
                GameObject.building++;
                try
                {
                    GameObject prefab = builder();
                    prefab.builder = builder;
                    assets[path] = asset = prefab;
                }
                finally
                {
                    GameObject.building--;
                }
            }
            return asset;
        }
    }

    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>Set by the host's --platform.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Unlike Unity, which opens the address, this stub only writes "open" and the address to
        /// standard output, where the Rate test reads it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }

    public static class QualitySettings { public static int vSyncCount = 1; }
    public static class AudioListener { public static float volume = 1; }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class Sprite : Object { }
    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { name = width + "x" + height; }
        /// <summary>
        /// Does nothing in this stub, whereas Unity frees the texture's hardware memory.
        /// </summary>
        public void Release() { }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }
}
