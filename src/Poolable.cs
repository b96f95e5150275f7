/*
 * Marks an object for PoolUtils and picks its pool through PoolType. The empty virtual spawn hooks
 * are there for subclasses to override.
 */
using UnityEngine;

public class Poolable : MonoBehaviour
{
  public PoolType PoolType;

  protected virtual void OnSpawned()
  {
  }

  protected virtual void OnDespawned()
  {
  }
}
