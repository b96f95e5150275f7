/*
 * Drives the SkinPopup's hero items: Initialize hides them all, showing recomputes each item's
 * scroll snap position and fades it in, and hiding recomputes positions and fades them out.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Welnora.Core.UI;
using Welnora.Jump;

public class SkinPopupAnimator : UnityAnimationBasedPopupAnimator
{
    private List<HeroViewItem> _heroViewItems;

    protected override void Initialize()
    {
        base.Initialize();

        _heroViewItems = (_popup as Welnora.Jump.SkinPopup).HeroViewItemsList;

        if (_heroViewItems != null)
        {
            foreach (HeroViewItem heroViewItem in _heroViewItems)
            {
                heroViewItem.Hide();
            }
        }
    }

    public override void StartShowAnimation()
    {
        base.StartShowAnimation();

        // The list is read again here, so one set after Initialize is used; unlike Initialize
        // there is no null check, and each item needs a ScrollSnapItem component.
        _heroViewItems = (_popup as Welnora.Jump.SkinPopup).HeroViewItemsList;
        foreach (HeroViewItem heroViewItem in _heroViewItems)
        {
            heroViewItem.GetComponent<ScrollSnapItem>().CalculatePositionAndApply();
            heroViewItem.FadeIn(false);
        }
    }

    public override void StartHideAnimation()
    {
        base.StartHideAnimation();

        foreach (HeroViewItem heroViewItem in _heroViewItems)
        {
            heroViewItem.GetComponent<ScrollSnapItem>().CalculatePositionAndApply();
            heroViewItem.FadeOut();
        }
    }
}
