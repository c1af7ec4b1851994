/*
 * Stand-in for the Unity engine's services: Time, Screen, Application, Debug, PlayerPrefs (kept
 * in a JSON file), Resources (JSON text assets next to the assemblies), JsonUtility, the scene
 * manager, Social, the AOT attribute, and the native name `__Internal`, which resolves to the
 * framework stand-in libframework.so.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using System.Text.Json;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}

namespace UnityEngine
{
    static class NativeInternal
    {
        [ModuleInitializer]
        internal static void Init()
        {
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, name) =>
                name == "__Internal" ? NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libframework.so")) : IntPtr.Zero;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 here; Unity reports the real window or device
        /// resolution.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum SystemLanguage { English = 10, Korean = 23 }

    public static class Application
    {
        /// <summary>Raised by Quit; the player ends on it.</summary>
        public static event Action quitting;

        public static SystemLanguage systemLanguage
        {
            // Only Korean (LANG starting with "ko") or English comes back; Unity reports the
            // device's language from its full list.
            get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English; }
        }
        /// <summary>
        /// The URL is only logged; Unity opens it in the browser or matching app.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json"; } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            // Only a .json file under Resources becomes an asset, always a TextAsset, else null;
            // Unity's Resources.Load finds assets of any type and text files with other
            // extensions.
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public fields and public properties are both written here; Unity's JsonUtility writes
        /// fields only, public ones and those marked SerializeField, and skips properties.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true }); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }
        public string name { get; }
        public string path { get { return name == null ? null : "Assets/Scenes/" + name + ".unity"; } }
        public int buildIndex { get { return name == null ? -1 : Engine.SceneIndex(name); } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event Events.UnityAction<Scene> sceneUnloaded;
        public static event Events.UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return active.IsValid() ? 1 : 0; } }
        public static Scene GetActiveScene() { return active; }
        /// <summary>
        /// The index is ignored and the one active scene comes back; Unity returns the loaded scene
        /// at that index.
        /// </summary>
        public static Scene GetSceneAt(int index) { return active; }
        /// <summary>Loads the scene at the end of the frame: the old one's objects go, save those kept.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        internal static void RaiseUnloaded(Scene old) { sceneUnloaded?.Invoke(old); }
        internal static void RaiseLoaded(Scene old, Scene scene)
        {
            sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, scene);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
    }
}
