/*
 * Binds one gem-pack shop button, found under the container as "BtnGem" plus the index, to a
 * currency pack. The constructor writes the amount label, fills in the sale percent only when the
 * pack has a sale, and attaches the click handler. A click disables the button and starts the
 * purchase through the purchase controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Soomla.Product.SoomlaVirtualProduct;
using Soomla;
using Welnora.Jump;

namespace UI.Popups
{
    class CurrencyPackUI
    {
        private Button _btnPack;
        private PurchaseController _purchaseController;
        private VirtualCurrencyPackWithSale _currencyPack;

        public CurrencyPackUI(Transform buttonsContainer, VirtualCurrencyPackWithSale currencyPack, int index)
        {
            _currencyPack = currencyPack;
            _purchaseController = PurchaseController.Instance;

            _btnPack = buttonsContainer.Find("BtnGem" + index).GetComponent<Button>();
            Text txtAmount = _btnPack.transform.Find("Button/TxtAmount").GetComponent<Text>();
            txtAmount.text = _currencyPack.CurrencyAmount.ToString() + " Gems";
            
            if (_currencyPack.HasSale)
            {
                Transform save = _btnPack.transform.Find("Save/TxtPercent");
                Text txtSave = save.GetComponent<Text>();
                txtSave.text = _currencyPack.SalePercent + "%";
            }

            AddEventListeners();
        }

        private void AddEventListeners()
        {
            _btnPack.onClick.AddListener(OnBuyPackClicked);
        }

        private void OnBuyPackClicked()
        {
            UpdateButtonInteractability(false);
            _purchaseController.BuyItem(_currencyPack.ItemId);
            
        }

        /// <summary>
        /// Toggles the ButtonAcoustic and ButtonAnimate components together with interactable, so a
        /// disabled button also loses their feedback. Both components must exist on the button, or
        /// GetComponent returns null and this throws. Callers use this public method to re-enable
        /// the button after a purchase.
        /// </summary>
        public void UpdateButtonInteractability(bool isInteractable)
        {
            _btnPack.interactable = isInteractable;
            _btnPack.GetComponent<ButtonAcoustic>().enabled = isInteractable;
            _btnPack.GetComponent<ButtonAnimate>().enabled = isInteractable;
        }
    }
}
