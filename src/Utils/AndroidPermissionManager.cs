/*
 * Creates itself on first use as a hidden component that survives scene loads. It checks
 * permissions through the support library's ContextCompat and asks for them through
 * ActivityCompat. RequestPermission stores the permission and callback, and the next time the app
 * regains focus, OnApplicationFocus answers with a fresh check. Only one request is tracked: a
 * second call before focus returns replaces the first callback, which is then never called.
 */
using System;
using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Checks and asks for Android runtime permissions. The system dialog sends the app to the
    /// background; the answer is read when the app has the focus again.
    /// </summary>
    public class AndroidPermissionManager : MonoBehaviour
    {
        private const int PermissionGranted = 0;

        private static AndroidPermissionManager _instance;

        private AndroidPermission _requestedPermission;
        private Action<bool> _requestCallback;

        public static AndroidPermissionManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("AndroidPermissionManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<AndroidPermissionManager>();
                }
                return _instance;
            }
        }

        public bool HasPermission(AndroidPermission permission)
        {
            using (var contextCompat = new AndroidJavaClass("android.support.v4.content.ContextCompat"))
            {
                // checkSelfPermission returns 0 for a granted permission, so any other result
                // counts as not granted.
                return contextCompat.CallStatic<int>("checkSelfPermission", CurrentActivity(), JavaName(permission)) == PermissionGranted;
            }
        }

        public void RequestPermission(AndroidPermission permission, Action<bool> callback)
        {
            _requestedPermission = permission;
            _requestCallback = callback;
            using (var activityCompat = new AndroidJavaClass("android.support.v4.app.ActivityCompat"))
            {
                // The request code 0 is not read back, because the answer comes from the focus
                // check and not from a result callback.
                activityCompat.CallStatic("requestPermissions", CurrentActivity(), new[] { JavaName(permission) }, 0);
            }
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            if (hasFocus && _requestCallback != null)
            {
                // The callback is cleared before it runs, so a later focus change cannot call it
                // twice. A callback that starts a new request stores its own callback without it
                // being wiped.
                var callback = _requestCallback;
                _requestCallback = null;
                callback(HasPermission(_requestedPermission));
            }
        }

        private static AndroidJavaObject CurrentActivity()
        {
            using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        private static string JavaName(AndroidPermission permission)
        {
            // The enum member's name is appended as it stands, so each member must be spelled
            // exactly as Android's permission constant.
            return "android.permission." + permission;
        }
    }
}
