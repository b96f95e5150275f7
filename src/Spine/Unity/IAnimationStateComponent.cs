/*
 * Contract for a component that exposes its AnimationState.
 */
namespace Spine.Unity
{
  public interface IAnimationStateComponent
  {
    AnimationState AnimationState { get; }
  }
}
