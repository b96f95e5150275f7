/*
 * A popup whose life cycle runs hidden, showing, shown, hiding, hidden. Show and Hide turn off
 * input on every IUIInteractionGroup on the object and start the active PopupAnimator. When the
 * animator finishes, it calls ShowComplete or HideComplete, which set the final status.
 * ShowComplete restores input and raises ShowEndEvent; HideComplete raises HideEndEvent with the
 * exit code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welnora.Core.UI {
    [RequireComponent(typeof(PopupAnimator))]
    public class Popup : MonoBehaviour
    {
        /// <summary>
        /// Both events start with empty handlers, so raising them never meets a null delegate.
        /// </summary>
        public event Action ShowEndEvent = () => { };
        public event Action<string> HideEndEvent = (string a) => { };

        public const string StatusShowing = "showing";
        public const string StatusShown = "shown";
        public const string StatusHiding = "hiding";
        public const string StatusHidden = "hidden";
        public static string DefaultAnimatorId = "Default";
        
        public string AnimatorId { get; set; }

        public string Id { get; set; }

        public string ExitCode { get; private set; }
        public string Status { get; private set; }

        protected string CustomStatus { get; set; }
        
        protected Dictionary<string, PopupAnimator> _animators;
        protected IList<IUIInteractionGroup> _interactionGroup;

        public PopupAnimator ActiveAnimator {
            // Throws KeyNotFoundException if no animator on the object has AnimatorId as its id.
            get { return _animators[AnimatorId]; }
        }
        
        public virtual void Awake() 
        {
            AnimatorId = DefaultAnimatorId;
            Initialize();

			// The popup starts inactive, and Show reactivates it.
			gameObject.SetActive(false);

            Status = StatusHidden;
        }
        
        private void Initialize() {
            InitAnimators();
            _interactionGroup = GetComponents<IUIInteractionGroup>();
        }
        
        private void InitAnimators() {
            this._animators = new Dictionary<string, PopupAnimator>();

            var animators = GetComponents<PopupAnimator>();
            
            foreach (var animator in animators) {
                // Dictionary.Add throws if two animators share the same id.
                this._animators.Add(animator.id, animator);
			}
        }

        public virtual void Show()
        {
            Status = StatusShowing;
            gameObject.SetActive(true);
            // Input stays off until the show animation ends and ShowComplete runs.
            DisableInteractables();

            _animators[AnimatorId].StartShowAnimation();
        }
        
        /// <summary>
        /// The exit code is kept so that HideComplete can pass it to HideEndEvent. The default
        /// matches PopupController.ExitCodeClose.
        /// </summary>
        public virtual void Hide(string exitCode = "close") {
            Status = StatusHiding;
            ExitCode = exitCode;

            DisableInteractables();
            ActiveAnimator.StartHideAnimation();

            // CustomStatus is reset every time hiding starts.
            CustomStatus = String.Empty;
        }
        
        /// <summary>
        /// HideEndEvent fires before the object is deactivated; a listener that shows it again
        /// keeps it active.
        /// </summary>
        public virtual void HideComplete()
        {
            Status = StatusHidden;
            HideEndEvent(ExitCode);
            if (Status == StatusHidden) gameObject.SetActive(false);
        }

        public virtual void ShowComplete()
        {
            // Input is restored before listeners run, so they already see a usable popup.
            Status = StatusShown;
            EnableInteractables();
            ShowEndEvent();
        }

        protected virtual void EnableInteractables()
        {
            foreach (var interactionGroup in _interactionGroup)
            {
                interactionGroup.EnableInteractables();
            }
        }
        protected virtual void DisableInteractables()
        {
            foreach (var interactionGroup in _interactionGroup)
            {
                interactionGroup.DisableInteractables();
            }
        }
    }
}
