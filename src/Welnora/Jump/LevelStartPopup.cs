/*
 * The popup shown before a level starts. Awake finds the Level, UIManager and AdsManager by scene
 * path, looks up the logo digits and the freespace button, and subscribes to tap and back events.
 * Show may open the low-memory popup, then shows the hint popup, the count of locked heroes as two
 * digits (or hides that row) and the gameplay banner. Tapping the freespace starts the level once
 * and hides the popup with "start". HideComplete opens the skin or settings popup based on the
 * exit code and records this popup as the one to return to.
 */
using UnityEngine;
using Welnora.Core.UI;
using Welnora.Jump;
using Welnora.Core;
using Soomla;
using UnityEngine.UI;

namespace Welnora.Jump
{
    public class LevelStartPopup : Popup {

        public RuntimeAnimatorController runtimeSkinsButtonAnimator;

        public Image TextLogoSmall { get; set; }

        private Level _level;
        private UIManager _uiManager;
        private AdsManager _adsManager;

        // Logo
        private RectTransform LogoBottomRow;
        private Button _btnFreeSpace;
        private ButtonTap _freeSpaceTap;
        private bool _nextHeroUnlocked = false;
        private UIImageToNumber _logoDigit1;
        private UIImageToNumber _logoDigit2;
        /// <summary>
        /// Cleared on the first freespace tap, so later taps cannot call StartGame again.
        /// </summary>
        private bool _isFreespaceEnabled = true;

        public override void Awake()
        {
            base.Awake();

            InitLevel();
            InitUIManager();
            InitAdsManager();
            InitUIElements ();
            // InitListeners must run after InitUIElements, because it subscribes to the ButtonTap
            // found there.
            InitListeners();
        }

        private void InitLevel()
        {
            _level = GameObject.Find("Game/CameraObject/Level").GetComponent<Level>();
        }

        private void InitUIManager()
        {
            _uiManager = GameObject.Find("UI").GetComponent<UIManager>();
        }

        private void InitAdsManager()
        {
            _adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
        }

        private void InitListeners()
        {
            // Freespace
            _freeSpaceTap.TapEvent += OnFreeSpaceTap;

            // Android Hardware Buttons
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
        }

        private void InitUIElements()
        {
            // Logo
            LogoBottomRow = transform.Find ("Logo/BottomRow").GetComponent<RectTransform> ();
            TextLogoSmall = LogoBottomRow.Find("TitleSmall").GetComponent<Image>();
            _logoDigit1 = LogoBottomRow.Find("Digits/Digit1").GetComponent<UIImageToNumber>();
            _logoDigit2 = LogoBottomRow.Find("Digits/Digit2").GetComponent<UIImageToNumber>();

            // Freespace
            _btnFreeSpace = transform.Find ("FreeSpaceLevelStart").GetComponent<Button> ();
            _freeSpaceTap = _btnFreeSpace.GetComponent<ButtonTap>();
        }

        private void OnAndroidBackButtonClick ()
        {
            if (this.Status == StatusShown)
            {
                // While this popup is shown, back toggles the quit popup on or off.
                _uiManager.QuitPopup.ShowHide();
            }
        }

        public override void Show ()
        {
            // Low Memory
            if (SystemInfo.systemMemorySize < 20)
            {
                _uiManager.PopupMemory.Show();
            }

            base.Show ();

            _uiManager.PopupHint.Show();

            this.ManageBottomRow();

            // Banners
            _adsManager.allowBannerShow = true;
            _adsManager.ShowBanner ("banner_gameplay_bottom");
        }

		// Bottom Row
        private void ManageBottomRow()
        {
            int leftCount = PurchaseController.Instance.LockedHeroesCount;

            // With no locked heroes left, the whole bottom row is hidden rather than showing 00.
            if (leftCount == 0)
            {
                this.DisableLogoBottomRow();
            }
            else
            {
                this.UpdateBottomRowLogoDigits(leftCount);
            }
        }

        private void DisableLogoBottomRow()
        {
            LogoBottomRow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Example: 23 gives ten = 2 and one = 3. Counts of 100 or more give a tens value above 9.
        /// </summary>
        private void UpdateBottomRowLogoDigits(int leftCount)
        {
            int ten = leftCount / 10;
            int one = leftCount - 10 * ten;

            _logoDigit1.SetDigit(ten);
            _logoDigit2.SetDigit(one);
        }

        public override void HideComplete()
        {
            base.HideComplete();

            // Only these two exit codes open another popup. Any other exit code, including
            // "start", leaves nothing more to show.
            if (this.ExitCode == "SkinPopupClicked")
            {
                _uiManager.SkinPopup.PreviousPopup = this;
                _uiManager.SkinPopup.Show();

                VisualStatesEventsDispatcher.DispatchLevelHideEvent();
            }
            else if (this.ExitCode == "SettingsPopupClicked")
            {
                _uiManager.SettingsPopup.PreviousPopup = this;
                _uiManager.SettingsPopup.Show();

                VisualStatesEventsDispatcher.DispatchLevelHideEvent();
            }
        }

        private void OnFreeSpaceTap()
        {
            if (_isFreespaceEnabled)
            {
                _isFreespaceEnabled = false;

                // The level is started before the hide begins, so the game is already running when
                // HideComplete fires.
                _level.StartGame();
                Hide("start");
            }
        }

        private void OnDestroy ()
        {
            // Android Hardware Buttons
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
        }

    }

}
