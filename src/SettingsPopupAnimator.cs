/*
 * Fades a child canvas group and every SettingsHero in on the show step, and out when
 * FadeOutViews_ANIMATOR is called; Initialize must first find the child named CanvasGroup.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Welnora.Core.UI;
using Welnora.Jump;

public class SettingsPopupAnimator : UnityAnimationBasedPopupAnimator
{
    public List<SettingsHero> heroes;

    private CanvasGroup _heroesCanvasGroup;

    private static float Delay = 0.2f;
    private static float Duration = 0.75f;

    protected override void Initialize()
    {
        base.Initialize();
        InitViews();
    }

    private void InitViews()
    {
        _heroesCanvasGroup = transform.Find("CanvasGroup").GetComponent<CanvasGroup>();
    }

    protected override void ShowStart_ANIMATOR()
    {
        base.ShowStart_ANIMATOR();
        FadeViews(true);
    }

    private void FadeOutViews_ANIMATOR()
    {
        FadeViews(false);
    }

    private void FadeViews(bool fadeIn)
    {
        // Alpha is set to the start value before tweening, so each fade runs the full range; on
        // fade in the group stays hidden through the 0.2 s delay and is fully shown at 0.95 s.
        _heroesCanvasGroup.alpha = fadeIn ? 0 : 1;
        _heroesCanvasGroup.DOFade(fadeIn ? 1 : 0, Duration).Play().SetDelay(fadeIn ? Delay : 0);

        foreach (SettingsHero settingsHero in heroes)
        {
            if (fadeIn)
                settingsHero.Show();
            else
                settingsHero.Hide();
        }
    }
}
