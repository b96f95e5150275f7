/*
 * Drives the ball's fade effects on its mesh materials, which are looked up on every call through
 * a fixed child path. Setting an Animator trigger starts the blow animation, and that clip's
 * events call back here to fade the materials and then raise BlowAnimationEndedEvent. A separate
 * invisible mode makes each material blink and then tells the Ball component to finish invisible
 * mode.
 */
using DG.Tweening;
using Welnora.Core;
using Welnora.Core.Utils;
using UnityEngine;

public class BallFader : MonoBehaviour
{
    public const float BallFadeDuration = 0.23f;

    private const string FadeOutTrigger = "FadeOut";
    private const float BallFadeEndValue = 0.1f;
    
    /// <summary>
    /// The empty default delegate lets the event be raised without a null check when nothing
    /// subscribes.
    /// </summary>
    public event System.Action BlowAnimationEndedEvent = () => { };

    private Sequence _ballMeshFadeOutSequence;
    private Sequence _particlesFadeOutSequence;
    private Animator _animator;
    
    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    public void StartBlowAnimation()
    {
        _animator.SetTrigger(FadeOutTrigger);
    }
    
    public void StartInvisibleModeAnimation()
    {
        // Visible materials first snap to 0.5 alpha, and the tweens below then take them from
        // there to 0.45.
        SetMaterialsAlpha(0.5f);
        _ballMeshFadeOutSequence = DOTween.Sequence();
        var ball = GetComponent<Welnora.Jump.Ball>();
        var ballMesh = gameObject.GetChild<MeshRenderer>("BallView/BallMesh/BallMesh");

        var fadeDuration = 0.15f;
        foreach (var material in ballMesh.materials)
        {
            var item = material;
            // Each material fades to 0.45, holds 4 s, returns to 1, then blinks three more times,
            // which takes about 4 + 8 × 0.15 = 5.2 s. FinishInvisibleMode runs once per material,
            // at the end of that material's chain.
            item.DOFade(0.45f, fadeDuration).OnComplete(() =>
                item.DOFade(1f, fadeDuration).SetDelay(4f).OnComplete(() =>
                    item.DOFade(0.45f, fadeDuration).OnComplete(() =>
                        item.DOFade(1f, fadeDuration).OnComplete(() =>
                            item.DOFade(0.45f, fadeDuration).OnComplete(() =>
                                item.DOFade(1f, fadeDuration).OnComplete(() =>
                                    item.DOFade(0.45f, fadeDuration).OnComplete(() =>
                                        item.DOFade(1f, fadeDuration).OnComplete(() =>
                                        {
                                                if (ball != null)
                                                {
                                                    ball.FinishInvisibleMode();
                                                }
                                        }))))))));
        }
    }
    public void SetMaterialsAlpha(float alpha)
    {
        var ballMesh = gameObject.GetChild<MeshRenderer>("BallView/BallMesh/BallMesh");
        foreach (var material in ballMesh.materials)
        {
            // Materials that are already fully transparent are skipped, so they stay hidden.
            if (material.color.a > 0)
            {
                material.color = new Color(material.color.r, material.color.g, material.color.b, alpha);
            }
        }
    }
    // Animation method
    public void FadeOutBallMaterials_ANIMATOR()
    {
        FadeOutMaterials();
    }

    private void FadeOutMaterials()
    {
        _ballMeshFadeOutSequence = DOTween.Sequence();
        var ballMesh = gameObject.GetChild<MeshRenderer>("BallView/BallMesh/BallMesh");
        foreach (var material in ballMesh.materials)
        {
            if (material.color.a > 0)
            {
                // Because every tween is inserted at time 0, they run in parallel, and the whole
                // fade lasts 0.23 s and stops at 0.1 alpha instead of zero.
                _ballMeshFadeOutSequence.Insert(0, material.DOFade(BallFadeEndValue, BallFadeDuration));
            }
        }

        _ballMeshFadeOutSequence.Play();

    }
    
    // Animation method
    public void AnimationEnded_ANIMATOR()
    {
        BlowAnimationEndedEvent();
    }
}
