/*
 * Extension helpers for PoolManager pools. They despawn a transform by pool name, and they despawn
 * every Poolable in a hierarchy into the pool named by its PoolType. They also add components that
 * a ResetablePoolable destroys when the object is despawned.
 */
using Welnora.Core.Utils;
using PathologicalGames;
using UnityEngine;

public static class PoolUtils
{
  /// <summary>
  /// Looks the pool up by name, so that name must be registered. With reparent set, the transform
  /// goes under the given parent, or under the pool's own transform when none is given.
  /// </summary>
  public static void Despawn(this Transform pooledTransform, string poolType = "Default", bool reparent = true, Transform parent = null)
  {
    var spawnPool = PoolManager.Pools[poolType];

    if (reparent)
    {
      spawnPool.Despawn(pooledTransform, parent == null ? spawnPool.transform : parent);
    }
    else
    {
      spawnPool.Despawn(pooledTransform);
    }
  }

  public static void AddToPoolRecursively(this Transform targetTransform, bool useCoroutine = true)
  {
    // Depth first: every child subtree is handled before the transform itself.
    foreach (var childTransform in targetTransform.GetChildList())
    {
      AddToPoolRecursively(childTransform, useCoroutine);
    }

    AddToPoolIfPoolable(targetTransform, useCoroutine);
  }

  private static void AddToPoolIfPoolable(Transform targetTransform, bool useCoroutine)
  {
    var isPoolable = targetTransform.GetComponent<Poolable>() != null;
    if (isPoolable)
    {
      // A nonzero time uses the pool's delayed despawn, 0.1 seconds when useCoroutine is set.
      var duration = useCoroutine ? 0.1f : 0f;
      AddToPool(targetTransform, duration);
    }
  }

  private static void AddToPool(Transform pooledTransform, float seconds)
  {
    SpawnPool spawnPool = GetSpawnPool(pooledTransform);

    var poolable = pooledTransform.GetComponent<Poolable>();
    // The pool is chosen by the PoolType enum name, Level or Default, and the object is reparented
    // under that pool's transform.
    spawnPool = PoolManager.Pools[poolable.PoolType.ToString()];

    if (seconds == 0)
    {
      spawnPool.Despawn(pooledTransform, spawnPool.transform);
    }
    else
    {
      spawnPool.Despawn(pooledTransform, seconds, spawnPool.transform);
    }
  }

  private static SpawnPool GetSpawnPool(Transform pooledTransform)
  {
    var poolable = pooledTransform.GetComponent<Poolable>();
    return PoolManager.Pools[poolable.PoolType.ToString()];
  }

  public static T AddResettablePoolableComponent<T>(this GameObject gameObject) where T : Component
  {
    var component = gameObject.AddComponent<T>();
    AddResettablePoolableComponent(gameObject, component);
    return component;
  }

  /// <summary>
  /// Registers the component for destruction on despawn only when the object has a
  /// ResetablePoolable. Without one, the component is returned unregistered and stays on the pooled
  /// object.
  /// </summary>
  public static T AddResettablePoolableComponent<T>(this GameObject gameObject, T component) where T : Component
  {
    var resettablePoolable = gameObject.GetComponent<ResetablePoolable>();
    if (resettablePoolable != null)
    {
      resettablePoolable.AddResetableComponent(component);
    }
    return component;
  }
}
