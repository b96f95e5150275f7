// Stand-in for the Unity engine (not available here): the Android bridge. The host stands in for
// the device, so Java classes and objects are no-ops that answer default values.
using System;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args)
        {
            foreach (var arg in args) (arg as AndroidJavaRunnable)?.Invoke();
        }

        public T Call<T>(string methodName, params object[] args) { return Default<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Default<T>(); }
        public T Get<T>(string fieldName) { return Default<T>(); }
        public T GetStatic<T>(string fieldName) { return Default<T>(); }
        public void Dispose() { }

        /// <summary>An object where an object is asked for, so that chained calls go on.</summary>
        private static T Default<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("java.lang.Object");
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Network downloads are not made here: every request ends at once with an error.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url) { this.url = url; }
        public WWW(string url, WWWForm form) : this(url) { }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public string error { get { return "No network in this build"; } }
        public string text { get { return ""; } }
        public byte[] bytes { get { return new byte[0]; } }
        public Texture2D texture { get { return null; } }
        public AssetBundle assetBundle { get { return null; } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }
    }

    /// <summary>Fields as a URL-encoded form body.</summary>
    public class WWWForm
    {
        private string _data = "";

        public void AddField(string fieldName, string value) { AddField(fieldName, value, System.Text.Encoding.UTF8); }

        public void AddField(string fieldName, string value, System.Text.Encoding e)
        {
            _data += (_data.Length == 0 ? "" : "&") + WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value);
        }

        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(_data); } }
    }

    public class AssetBundle : Object
    {
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
