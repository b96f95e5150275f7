/*
 * Contract for a skeleton animator that offers LateUpdate, its Skeleton and three bone-update
 * events, and each handler receives that animator.
 */
using UnityEngine;

namespace Spine.Unity
{
  public interface ISkeletonAnimation
  {
    event UpdateBonesDelegate UpdateLocal;

    event UpdateBonesDelegate UpdateWorld;
    event UpdateBonesDelegate UpdateComplete;

    void LateUpdate();

    Skeleton Skeleton { get; }
  }

  public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);
}
