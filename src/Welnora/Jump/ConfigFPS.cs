/*
 * Keeps the GameObject of the last instance to wake, so IsEnabled can show or hide it; setting it
 * before any Awake does nothing.
 */
using UnityEngine;
using Welnora.Core.Utils;

namespace Welnora.Jump {
    public class ConfigFPS : MonoBehaviour {
        private static GameObject instance;

        private void Awake () {
            instance = gameObject;
        }

        public static bool IsEnabled {
            set {
                if (instance != null)
                    instance.SetActive (value);
            }
        }
    }
}
