/*
 * Holds popups chosen by a subclass from its child objects and looks them up by type or by id.
 * Subclasses implement RegisterPopups, which Start calls after creating the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Welnora.Core.UI {
    public abstract class PopupManager : MonoBehaviour
    {
        protected List<Popup> popups;
        
        private void Start()
        {
            popups = new List<Popup>();
            RegisterPopups();
        }
        
        protected abstract void RegisterPopups();
        
        protected void RegisterPopup(String name) {
            // Finds the child with this name and sets the name as the popup's Id. A child without
            // a Popup is skipped.
            Popup popup = this.transform.Find(name).GetComponent<Popup>();
            if(popup){
                popup.Id = name;
                popups.Add(popup);
            } 
        }

        public T GetPopup<T>() where T: Popup {
            foreach (var popup in this.popups) {
                // Returns the first registered popup assignable to T, and throws if there is none.
                if (popup is T) {
                    return (T) popup;
                }
            }
            throw new System.Exception("There is no such popup");
        }

        public Popup GetPopupById(string id) {
            foreach (var popup in this.popups) {
                if(popup.Id == id)
                    return popup;
            }
            throw new System.Exception("There is no popup with id = " + id);
        }
    }
}
