/*
 * Relays animator triggers for the hero unlock buttons and forwards the animation event that marks
 * the end of the claim button's hide animation to the parent HeroUnlockPopup.
 */
using UnityEngine;

public class HeroUnlockButtonsController : MonoBehaviour
{
    private HeroUnlockPopup _heroUnlockPopup;
    private Animator _animator;

    private void Awake()
    {
        _heroUnlockPopup = GetComponentInParent<HeroUnlockPopup>();
        _animator = GetComponent<Animator>();
    }

    public void ClaimBtnShow()
    {
        _animator.SetTrigger("ClaimBtnShow");
    }

    public void OkBtnHide()
    {
        _animator.SetTrigger("OkBtnHide");
    }

    // ANIMATOR_EVENTS
    private void ClaimBtnHideEnd_ANIMATOR()
    {
        // This event fires from the animation clip. It is what makes the popup show the OK button
        // and start the hero display loop.
        _heroUnlockPopup.ClaimBtnHideEnd_ANIMATOR();
    }
}
