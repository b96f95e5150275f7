/*
 * Fades the ball's mesh materials with DOTween, in when a level is shown and out when it is
 * hidden. It calls the ball's ShowView on show and HideView once the fade-out ends, reacting to
 * the level events its base class subscribes.
 */
using Welnora.Core.Utils;
using Welnora.Jump;
using DG.Tweening;
using UnityEngine;

public class BallFadeEventHandler : BaseGameEventHandler
{
  public float animationDuration = 0.4f;

  [Tooltip("Default alpha level")]
  [Range(0, 1)]
  public float fadeTo = 1f;

  private MeshRenderer _meshRenderer;
  private Welnora.Jump.Ball _ball;

  public void Awake()
  {
    Init();
    _ball = transform.GetComponent<Welnora.Jump.Ball>();
  }

  /// <summary>
  /// Finds the mesh once by its child path and reuses it after that.
  /// </summary>
  public void InitRenderers()
  {
    if (_meshRenderer == null)
    {
      _meshRenderer = gameObject.GetChild<MeshRenderer>("BallView/BallMesh/BallMesh");
    }
  }

  protected override void OnLevelShow()
  {
    Fade(true);
    _ball.ShowView();
  }

  protected override void OnLevelHide()
  {
    Fade(false);
    // Delays HideView by the fade duration so the mesh stays visible while the fade-out plays.
    DOVirtual.DelayedCall(animationDuration, _ball.HideView).Play();
  }

  void Fade(bool isFadeIn)
  {
    InitRenderers();
    foreach (var material in _meshRenderer.materials)
    {
      material.DOFade(isFadeIn ? fadeTo : 0, animationDuration).Play();
    }
  }
}
