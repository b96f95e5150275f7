/*
 * Relies on the base popup animator; the two private methods here have no body.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Welnora.Core.UI;

public class RewardPopupAnimator : UnityAnimationBasedPopupAnimator
{
    private void StartHideANIMATOR()
    {
       
    }

    private void HideEndAnimation()
    {
       
    }
}
