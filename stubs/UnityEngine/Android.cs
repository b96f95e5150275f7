// Stand-in for the Unity engine (not available here): the Android bridge. The host stands in for
// the device: each Java call is printed, runtime permissions are denied until asked for (the
// player allows them), and other calls answer default values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        private const int PermissionDenied = -1;

        internal static HashSet<string> s_grantedPermissions = new HashSet<string>();

        private readonly string _name;

        public AndroidJavaObject(string className, params object[] args) { _name = className; }

        public void Call(string methodName, params object[] args)
        {
            Device(methodName, args);
            foreach (var arg in args) (arg as AndroidJavaRunnable)?.Invoke();
        }

        public T Call<T>(string methodName, params object[] args) { Device(methodName, args); return Default<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { Device(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Device(methodName, args);
            if (methodName == "checkSelfPermission" && !s_grantedPermissions.Contains((string)args[1])) return (T)(object)PermissionDenied;
            return Default<T>(methodName);
        }

        public T GetStatic<T>(string fieldName) { return Default<T>(fieldName); }
        public void Dispose() { }
        public override string ToString() { return _name; }

        private void Device(string methodName, object[] args)
        {
            Engine.Print("[android] " + _name + "." + methodName + "(" + string.Join(", ", args.Select(a => a is string[] ? string.Join(" ", (string[])a) : a)) + ")");
            if (methodName == "requestPermissions") s_grantedPermissions.UnionWith((string[])args[1]);
        }

        /// <summary>An object, named after what gave it, where an object is asked for, so that chained calls go on.</summary>
        private static T Default<T>(string source)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(source);
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Network downloads are not made here.</summary>
    public class WWW : IDisposable
    {
        public WWW(string url) { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public void Dispose() { }
    }

    /// <summary>Fields as a URL-encoded form body.</summary>
    public class WWWForm
    {
        private string _data = "";

        public void AddField(string fieldName, string value, System.Text.Encoding e)
        {
            _data += (_data.Length == 0 ? "" : "&") + WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value);
        }

        public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(_data); } }
    }

    public class AssetBundle : Object { }
}
