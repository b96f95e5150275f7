/*
 * Subscribes OnLevelShow and OnLevelHide to the static level events through Init when enabled. It
 * removes them on disable, despawn or destroy, so handlers on inactive objects stop running.
 * Subclasses override the hooks, and an override of Init must call the base to keep the
 * subscription.
 */
using UnityEngine;

namespace Welnora.Jump
{
  public class BaseGameEventHandler : MonoBehaviour
  {
    void OnEnable()
    {
      Init();
    }

    public virtual void OnDisable()
    {
      RemoveListeners();
    }

    public void OnDespawn()
    {
      RemoveListeners();
    }

    public void OnDestroy()
    {
      RemoveListeners();
    }

    protected virtual void Init()
    {      
      AddListeners();
    }

    private void AddListeners()
    {
      VisualStatesEventsDispatcher.LevelShowEvent += OnLevelShow;
      VisualStatesEventsDispatcher.LevelHideEvent += OnLevelHide;
    }

    protected virtual void OnReviveHide()
    {
    }

    protected virtual void OnReveiveShow()
    {
    }

    /// <summary>
    /// Removing a handler that is not subscribed does nothing, so the removals from several paths
    /// do not fail.
    /// </summary>
    private void RemoveListeners()
    {
      VisualStatesEventsDispatcher.LevelShowEvent -= OnLevelShow;
      VisualStatesEventsDispatcher.LevelHideEvent -= OnLevelHide;
    }

    protected virtual void OnLevelShow()
    { 
    }

    protected virtual void OnLevelHide()
    { 
    }
  }
}
