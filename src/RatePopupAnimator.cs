/*
 * Shows the RatePopup by sliding its background to anchored Y 0 and only then bringing the hero
 * in; hiding spins the hero out and then moves it away.
 */
using UnityEngine;
using DG.Tweening;
using Welnora.Core.UI;

public class RatePopupAnimator : UnityAnimationBasedPopupAnimator
{
	protected override void ShowStart_ANIMATOR() 
	{
		base.ShowStart_ANIMATOR ();
	
		(_popup as RatePopup).Background.DOAnchorPosY(0, 0.2f)
			.SetEase(Ease.OutBack)
			.OnComplete(()=> {
				(_popup as RatePopup).Hero.DOLocalMoveX(-420,0.2f);
				(_popup as RatePopup).Hero.DOLocalRotate (new Vector3 (0, -480f, 20), 0.4f)
					.SetEase(Ease.OutBack)
					.SetDelay(0.2f);
			});
	}

	protected override void HideStart_ANIMATOR() 
	{
		base.HideStart_ANIMATOR ();

		(_popup as RatePopup).Hero.DOLocalRotate (new Vector3 (0, -840f, 20), 0.4f)
			.SetEase(Ease.InBack);

		((RatePopup)_popup).Hero.DOLocalMoveX(-1300,0.2f).SetDelay(0.4f);
	}
}
