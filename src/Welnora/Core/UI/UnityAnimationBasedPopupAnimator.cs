/*
 * Drives popup animations with an Animator. StartShowAnimation and StartHideAnimation set the show
 * or hide trigger and record the direction in _isShowing. The end methods report completion to the
 * Popup only if the direction still matches.
 */
using UnityEngine;
namespace Welnora.Core.UI {
    [RequireComponent (typeof (Animator))]
    public class UnityAnimationBasedPopupAnimator : PopupAnimator
    {
        public string showTriggerName = "Show";
        public string hideTriggerName = "Hide";
        protected bool _isShowing;
        private Animator _animator;

        private bool _hasIdleState;
        public void enableAnimator (bool enable)
        {
            _animator.enabled = enable;
        }



        protected override void Initialize()
        {
            base.Initialize();

            _animator = GetComponent<Animator>();
        }

        public override void StartShowAnimation()
        {
            base.StartShowAnimation();
            _isShowing = true;
            _animator.SetTrigger(showTriggerName);
        }

        public override void StartHideAnimation()
        {
            base.StartHideAnimation();
            _isShowing = false;
            _animator.SetTrigger(hideTriggerName);
        }

        protected virtual void ShowStart_ANIMATOR() { }
        protected virtual void HideStart_ANIMATOR() { }

        /// <summary>
        /// If Show is followed by Hide before the show clip ends, _isShowing becomes false. This
        /// late show end is then ignored, and only the hide end completes the popup.
        /// </summary>
        protected virtual void ShowEnd_ANIMATOR () 
        {
            if (_isShowing) {
                ShowAnimationEnd ();
            }
        }

        protected virtual void HideEnd_ANIMATOR () 
        {
            if (!_isShowing) {
                HideAnimationEnd ();
            }
        }
    }
}
