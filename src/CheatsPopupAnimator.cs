/*
 * On show, slides the CheatsPopup background to anchored Y 0 over 0.2 s with an overshooting
 * OutBack ease; hide adds nothing to the base step.
 */
using UnityEngine;
using DG.Tweening;
using Welnora.Core.UI;

public class CheatsPopupAnimator : UnityAnimationBasedPopupAnimator
{
    protected override void ShowStart_ANIMATOR() 
	{
		base.ShowStart_ANIMATOR ();

		(_popup as CheatsPopup).Background.DOAnchorPosY(0, 0.2f)
			.SetEase(Ease.OutBack)
			.OnComplete(()=> {});
	}

	protected override void HideStart_ANIMATOR() 
	{
		base.HideStart_ANIMATOR ();
	}
}
