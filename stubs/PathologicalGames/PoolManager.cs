// Stand-in for PathologicalGames PoolManager (object pooling; not available here). A SpawnPool is a
// component on a scene object and is the pool named as that object; it holds the prefabs the host
// adds to it, reuses despawned instances and sends OnSpawned / OnDespawned to an instance and its
// children.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>The awake pools, by name.</summary>
        public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        private Dictionary<string, Func<GameObject>> _prefabs = new Dictionary<string, Func<GameObject>>();
        private Dictionary<Transform, string> _spawned = new Dictionary<Transform, string>();
        private Dictionary<string, Queue<Transform>> _despawned = new Dictionary<string, Queue<Transform>>();

        private void Awake()
        {
            PoolManager.Pools[name] = this;
        }

        private void OnDestroy()
        {
            PoolManager.Pools.Remove(name);
        }

        /// <summary>For the host: a prefab of this pool, built with Engine.Instantiate.</summary>
        public void AddPrefab(string prefabName, Func<GameObject> builder)
        {
            _prefabs[prefabName] = builder;
        }

        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, transform);
        }

        /// <summary>
        /// A despawned instance of the prefab, else a new one named as the prefab (an unknown prefab
        /// throws); active under parent. A name the caller gives it stays.
        /// </summary>
        public Transform Spawn(string prefabName, Transform parent)
        {
            Transform instance;
            Queue<Transform> despawned;
            if (_despawned.TryGetValue(prefabName, out despawned) && despawned.Count > 0)
            {
                instance = despawned.Dequeue();
                instance.SetParent(parent, false);
            }
            else
            {
                instance = Engine.Instantiate(_prefabs[prefabName], parent).transform;
                instance.name = prefabName;
            }
            instance.gameObject.SetActive(true);
            _spawned[instance] = prefabName;
            instance.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            Despawn(instance, transform);
        }

        /// <summary>Sends OnDespawned, deactivates the instance and puts it under parent; one this pool has not spawned is left alone.</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            string prefabName;
            if (!instance || !_spawned.TryGetValue(instance, out prefabName)) return;
            _spawned.Remove(instance);
            instance.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent, false);
            if (!_despawned.ContainsKey(prefabName)) _despawned[prefabName] = new Queue<Transform>();
            _despawned[prefabName].Enqueue(instance);
        }

        /// <summary>Despawns after seconds of game time.</summary>
        public void Despawn(Transform instance, float seconds, Transform parent)
        {
            StartCoroutine(DespawnLater(instance, seconds, parent));
        }

        private IEnumerator DespawnLater(Transform instance, float seconds, Transform parent)
        {
            yield return new WaitForSeconds(seconds);
            Despawn(instance, parent);
        }
    }
}
