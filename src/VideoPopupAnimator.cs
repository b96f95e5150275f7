/*
 * Show and hide fire the matching trigger on the Flapper/FlapperAnimation animator, found anew on
 * each call, and fade the VideoPopup's gem icon material to alpha 0.9 or 0 over 0.25 s.
 */
using UnityEngine;
using DG.Tweening;
using Welnora.Core.UI;

public class VideoPopupAnimator : UnityAnimationBasedPopupAnimator
{
    protected override void ShowStart_ANIMATOR()
    {
		base.ShowStart_ANIMATOR();
		
		Animator flapper = transform.Find("Flapper/FlapperAnimation").GetComponent<Animator>();
		flapper.SetTrigger("Show");

		((VideoPopup)_popup).GemIcon.GetComponent<MeshRenderer>().material.DOFade(0.9f, 0.25f).Play();
    }

    protected override void HideStart_ANIMATOR()
    {
		base.HideStart_ANIMATOR();
		
		Animator flapper = transform.Find("Flapper/FlapperAnimation").GetComponent<Animator>();
		flapper.SetTrigger("Hide");

		((VideoPopup)_popup).GemIcon.GetComponent<MeshRenderer>().material.DOFade(0, 0.25f).Play();
	}
}
