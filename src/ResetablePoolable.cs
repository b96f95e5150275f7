/*
 * Tracks components added to a pooled object and destroys them all when the object is despawned,
 * so the next spawn starts without them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetablePoolable : Poolable
{
  private List<Component> _removableComponents;

  public void AddResetableComponent(Component component)
  {
    if (_removableComponents == null)
    {
      _removableComponents = new List<Component>();
    }
    _removableComponents.Add(component);
  }

  private void RemoveResetableComponents()
  {
    if (_removableComponents != null)
    {
      foreach (var component in _removableComponents)
      {
        Destroy(component);
      }
    }

    // Clearing the list stops the same components from being destroyed again on a later despawn.
    _removableComponents = null;
  }

  protected override void OnDespawned()
  {
    RemoveResetableComponents();
  }
}
