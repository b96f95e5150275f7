using System.Collections.Generic;
using UnityEngine;

namespace Welnora.Core.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// The object at path under parent (a name or "A/B"), searched at any depth, inactive ones
        /// included; null when there is none.
        /// </summary>
        public static GameObject GetChild(this GameObject parent, string path)
        {
            var child = parent.transform.Find(path);
            if (child != null)
            {
                return child.gameObject;
            }
            foreach (Transform t in parent.transform)
            {
                var found = t.gameObject.GetChild(path);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static T GetChild<T>(this GameObject parent, string path) where T : Component
        {
            var child = parent.GetChild(path);
            return child == null ? null : child.GetComponent<T>();
        }

        public static void AddChild(this GameObject parent, GameObject child, bool worldPositionStays)
        {
            child.transform.SetParent(parent.transform, worldPositionStays);
        }

        /// <summary>
        /// By default the child keeps its local position, rotation and scale under the new parent.
        /// </summary>
        public static void AddChild(this Transform parent, Transform child, bool worldPositionStays = false)
        {
            child.SetParent(parent, worldPositionStays);
        }

        /// <summary>
        /// A copy, so the children can be moved away while it is walked.
        /// </summary>
        public static List<Transform> GetChildList(this Transform parent)
        {
            var children = new List<Transform>();
            foreach (Transform child in parent)
            {
                children.Add(child);
            }
            return children;
        }

        public static bool IsNullOrEmpty<T>(this List<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
