/*
 * Stand-in for the Tapjoy plugin. ApiBindingAndroid.Install connects (IsConnected,
 * OnConnectSuccess) and then asks the project's TapjoyRuntimeCallbacks subclass for the Fyber
 * user id. TrackEvent prints the event. A placement's RequestContent raises, on the next frame,
 * OnRequestSuccess and OnContentReady (OnRequestFailure while NoFill is set); ShowContent raises
 * OnContentShow, and OnVideoComplete and OnContentDismiss after Zena2d.AdSeconds.
 * UnityDependency keeps the scene delegates it is given and prints each scene event.
 */
using System;
using System.Linq;
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static bool IsConnected { get; internal set; }
        public static event Action OnConnectSuccess;
        public static event Action OnConnectFailure;
        /// <summary>
        /// Connecting here is synchronous and always succeeds, so OnConnectFailure is never raised
        /// in this stub; the real SDK connects over the network and can report a failure.
        /// </summary>
        internal static void Connected() { IsConnected = true; OnConnectSuccess?.Invoke(); }
        /// <summary>
        /// Only prints here, while the real call sends the event to Tapjoy.
        /// </summary>
        public static void TrackEvent(string category, string name) { Debug.Log("Tapjoy: event " + category + " / " + name); }
    }

    public abstract class TapjoyRuntimeCallbacks
    {
        public abstract string GetFyberUserId();
    }

    public class TJActionRequest
    {
        public string requestID;
        /// <summary>
        /// Does nothing in this stub; in the real plugin it tells the SDK that the purchase or
        /// reward request was handled.
        /// </summary>
        public void Completed() { }
    }

    public class TJPlacement
    {
        public static event Action<TJPlacement> OnRequestSuccess;
        public static event Action<TJPlacement, string> OnRequestFailure;
        public static event Action<TJPlacement> OnContentReady;
        public static event Action<TJPlacement> OnContentShow;
        public static event Action<TJPlacement> OnContentDismiss;
        public static event Action<TJPlacement> OnVideoComplete;
        public static event Action<TJPlacement, TJActionRequest, string> OnPurchaseRequest;
        public static event Action<TJPlacement, TJActionRequest, string, int> OnRewardRequest;

        readonly string name;
        TJPlacement(string name) { this.name = name; }
        public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }
        public string GetName() { return name; }

        /// <summary>The network has no ad to give, so requests fail (the host's switch; off at each start).</summary>
        public static bool NoFill;

        /// <summary>Answers on the next frame, as a network request would.</summary>
        public void RequestContent()
        {
            Engine.After(0, () =>
            {
                if (NoFill) { OnRequestFailure?.Invoke(this, "no fill"); return; }
                OnRequestSuccess?.Invoke(this);
                OnContentReady?.Invoke(this);
            });
        }

        public void ShowContent()
        {
            Debug.Log("Tapjoy: showing " + name);
            OnContentShow?.Invoke(this);
            Engine.After(com.rhaon.aos_zena2d_sdk.Zena2d.AdSeconds, () =>
            {
                OnVideoComplete?.Invoke(this);
                OnContentDismiss?.Invoke(this);
            });
        }

        internal static void ClearHandlers()
        {
            OnRequestSuccess = null; OnRequestFailure = null; OnContentReady = null; OnContentShow = null;
            OnContentDismiss = null; OnVideoComplete = null; OnPurchaseRequest = null; OnRewardRequest = null;
        }
    }
}

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        /// <summary>
        /// Connects at once, with no Android plugin behind it. It finds the callbacks class by
        /// scanning every loaded assembly and takes the first non-abstract subclass it meets.
        /// </summary>
        public static void Install()
        {
            Tapjoy.Connected();
            Debug.Log("Tapjoy: connected");
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.IsSubclassOf(typeof(TapjoyRuntimeCallbacks)) && !t.IsAbstract);
            if (type != null)
                Debug.Log("Tapjoy: Fyber user id '" + ((TapjoyRuntimeCallbacks)Activator.CreateInstance(type)).GetFyberUserId() + "'");
        }
    }

    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<UnityCompat.SceneCompat> GetActiveScene;
        public static Func<int, UnityCompat.SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        public static void OnActiveSceneChanged(UnityCompat.SceneCompat oldScene, UnityCompat.SceneCompat newScene)
        {
            Debug.Log("Tapjoy: active scene changed to " + newScene.name);
        }
        public static void OnSceneLoaded(UnityCompat.SceneCompat scene, int mode) { Debug.Log("Tapjoy: scene loaded " + scene.name); }
        public static void OnSceneUnloaded(UnityCompat.SceneCompat scene) { Debug.Log("Tapjoy: scene unloaded " + scene.name); }
    }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        public readonly object scene;
        public readonly bool isValid;
        public readonly int buildIndex;
        public readonly string name, path;
        public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path)
        {
            this.scene = scene; this.isValid = isValid; this.buildIndex = buildIndex; this.name = name; this.path = path;
        }
    }
}
