/*
 * Stand-in for the Unity engine's Android bridge. AndroidJavaClass and AndroidJavaObject reach the
 * stand-in Java classes below, C# classes whose full name is the Java class name, by reflection;
 * AndroidJavaProxy.Invoke calls the proxy's method of that name, as Java does through the listener
 * interface.
 */
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal object instance;
        internal Type type;

        internal AndroidJavaObject() { }
        internal static AndroidJavaObject Wrap(object o) { return o == null ? null : new AndroidJavaObject { instance = o, type = o.GetType() }; }

        internal static Type Find(string className)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? throw new ArgumentException("no Java class " + className);
        }

        object Invoke(string methodName, BindingFlags flags, object[] args)
        {
            var plain = args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();
            var m = type.GetMethods(flags).First(x => x.Name == methodName && x.GetParameters().Length == plain.Length);
            return m.Invoke(instance, plain);
        }

        static T As<T>(object o) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)Wrap(o) : (T)o; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, BindingFlags.Public | BindingFlags.Instance, args); }
        public T Call<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, BindingFlags.Public | BindingFlags.Instance, args)); }
        public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, BindingFlags.Public | BindingFlags.Static, args)); }
        public T GetStatic<T>(string fieldName) { return As<T>(type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null)); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { type = Find(className); }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        public virtual object Invoke(string methodName, object[] args)
        {
            var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m.Invoke(this, args);
        }
    }
}

namespace com.unity3d.player
{
    /// <summary>Stand-in for the Android player class: its activity is a plain object.</summary>
    public class UnityPlayer
    {
        public static object currentActivity = new object();
    }
}

namespace com.rhaon.aos_zena2d_sdk
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Stand-in for the Zena2d ad SDK. init answers onInit(true); readyAd makes that ad type ready
    /// and answers onReady; createAd of a ready ad answers onCreate(true), and a full-screen ad
    /// (interstitial, video) shows for AdSeconds, then answers (video) onReward and onClose with the
    /// ad's id. A created ad is no longer ready until readyAd again.
    /// </summary>
    public class Zena2d
    {
        public static float AdSeconds = 1;
        static Zena2d instance;
        AndroidJavaProxy listener;
        readonly Dictionary<int, string> ready = new Dictionary<int, string>();

        public static Zena2d getInstance() { return instance ?? (instance = new Zena2d()); }

        void Answer(string method, params object[] args) { Engine.Guard(() => listener.Invoke(method, args)); }

        public void init(object activity, AndroidJavaProxy listener)
        {
            this.listener = listener;
            Answer("onInit", true);
        }

        public void readyAd(int product, string medID)
        {
            ready[product] = medID;
            Answer("onReady", product, true, "ready " + medID);
        }

        public bool isReadyAd(int product) { return ready.ContainsKey(product); }

        public void createAd(int product)
        {
            if (!ready.TryGetValue(product, out string medID))
            {
                Answer("onError", product, "createAd", "not ready");
                return;
            }
            ready.Remove(product);
            Debug.Log("Zena2d: showing ad " + product);
            Answer("onCreate", product, true, "created " + medID);
            if (product == 0) return;
            Engine.After(AdSeconds, () =>
            {
                if (product == 2) Answer("onReward", product, "point", 1);
                Answer("onClose", product, medID);
            });
        }

        public void removeBanner() { Debug.Log("Zena2d: banner removed"); }
        public void createPointWindow() { Debug.Log("Zena2d: point window shown"); }
        public void setServer(int server) { Debug.Log("Zena2d: server set to " + server); }
    }
}
