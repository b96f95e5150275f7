/*
 * Base class for popup animations. It finds the Popup and the interaction groups on its own
 * GameObject. Subclasses start the show or hide animation and must call ShowAnimationEnd or
 * HideAnimationEnd when it is done.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace Welnora.Core.UI {
    public class PopupAnimator : MonoBehaviour
    {
        public string id = Popup.DefaultAnimatorId;
        protected Popup _popup;
        protected IList<IUIInteractionGroup> _interactionGroup;
        
        void Awake () 
        {
            Initialize();
        }

        protected virtual void Initialize()
        {
            _popup = GetComponent<Popup>();
            _interactionGroup = GetComponents<IUIInteractionGroup>();
            _interactionGroup = _interactionGroup ?? new List<IUIInteractionGroup>();
        }

        /// <summary>
        /// These do nothing here. Without an override that ends the animation, the popup stays in
        /// showing or hiding.
        /// </summary>
        public virtual void StartShowAnimation() { }
        public virtual void StartHideAnimation() { }

        protected virtual void ShowAnimationEnd()
        {
            _popup.ShowComplete();
        }

        protected virtual void HideAnimationEnd()
        {
            _popup.HideComplete();
        }

    }
}
