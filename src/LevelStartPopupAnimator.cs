/*
 * Extends the base popup hide so it also calls StopPlayback on the child Logo's Animator and fades
 * the popup's small logo text to transparent over 0.25 s; Initialize must cache both first.
 */
using UnityEngine;
using DG.Tweening;
using Welnora.Core.UI;
using Welnora.Jump;
using UnityEngine.UI;

public class LevelStartPopupAnimator : UnityAnimationBasedPopupAnimator
{
	private LevelStartPopup _levelStartPopup;
	private Animator _logoAnimator;

	protected override void Initialize()
	{
		base.Initialize();

		_logoAnimator = transform.Find("Logo").GetComponent<Animator>();
		_levelStartPopup = GetComponent<LevelStartPopup>();
	}

	public override void StartHideAnimation()
	{
		base.StartHideAnimation();
		_logoAnimator.StopPlayback();
		HideHintTexts();
	}

	private void HideHintTexts()
	{
		_levelStartPopup.TextLogoSmall.DOFade(0, 0.25f).Play();
	}
}
