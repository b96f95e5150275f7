/*
 * Shows a "tap to jump" hint during the first jump. Show finds the level and resets the tap count.
 * Each frame the popup hides itself once the ball has hit the first glass. On exactly the third
 * tap while it is shown, the text changes and a highlight starts: the text pulses for 100 loops,
 * and half a second in, the glass sprite flickers three times. SetHintGlass must run before Reset,
 * since resetting writes to the glass renderer.
 */
using static BallSaltr;
using DG.Tweening;
using Welnora.Core.UI;
using Welnora.Jump;
using UnityEngine;
using UnityEngine.UI;

public class HintPopup : Popup
{
    public Color textNormalColor;
    public Color textWhiteColor;
    public CanvasGroup canvasGroup;
    public Text text;

    public bool IsHintGlassSet { get; private set; }

    private int _tapCounter;
    private Level _level;
    private SpriteRenderer _glassRenderer;
    private Sequence _highlightSequence;

    public override void Show()
    {
        _level = GameObject.Find("Game/CameraObject/Level").GetComponent<Level>();
        _tapCounter = 0;
        base.Show();
    }

    public void Reset()
    {
        text.text = "tap to jump";
        _tapCounter = 0;
        StopHighlighting();
    }

    public void SetHintGlass(Transform glassTransform)
    {
        _glassRenderer = glassTransform.Find(@"View/Body").GetComponent<SpriteRenderer>();
        IsHintGlassSet = true;
    }

    private void StopHighlighting()
    {
        KillHighlightSequence();
        text.color = textNormalColor;
        // Restores the glass sprite to opaque white after any fade.
        _glassRenderer.color = new Color(1, 1, 1, 1);
    }

    private void StartHighlighting()
    {
        _highlightSequence = DOTween.Sequence();
        _highlightSequence.Insert(0, CreateTextHighlightSequnce());
        // The glass flicker is inserted at 0.5 seconds, so it starts after the text pulse has
        // begun.
        _highlightSequence.Insert(0.5f, CreateGlassHighlightSequence());
        _highlightSequence.Play();
    }

    private Sequence CreateGlassHighlightSequence()
    {
        var shineSequence = DOTween.Sequence();

        shineSequence.Append(_glassRenderer.DOFade(0.3f, 0.08f).SetDelay(0.05f));
        shineSequence.Append(_glassRenderer.DOFade(1f, 0.08f));
        shineSequence.SetLoops(3);

        return shineSequence;
    }

    private Sequence CreateTextHighlightSequnce()
    {
        var textSequence = DOTween.Sequence();

        textSequence.Append(text.DOColor(textWhiteColor, 0.2f).SetDelay(0.05f));
        textSequence.Append(text.DOColor(textNormalColor, 0.2f));
        textSequence.SetLoops(100);

        return textSequence;
    }

    private void KillHighlightSequence()
    {
        if (_highlightSequence != null)
        {
            _highlightSequence.Kill();
            _highlightSequence = null;
        }
    }

    public override void Hide(string exitCode = "close")
    {
        KillHighlightSequence();
        base.Hide(exitCode);
    }

    private void Update()
    {
        if (_level.ballWasCollidedWithFirstGlass && Status == StatusShown)
        {
            Hide("close");
        }

        // Taps are counted only after the level has started.
        if (Input.GetMouseButtonDown(0) && Level.IsGameStarted)
        {
            _tapCounter++;

            if (ShouldHighlight() && Status == StatusShown)
            {
                text.text = "Smash the glass";
                StartHighlighting();
            }
        }
    }

    private bool ShouldHighlight()
    {
        // The check is an exact match, so the highlight starts once, on the third tap, and later
        // taps do not restart it.
        return _tapCounter == 3;
    }
}
