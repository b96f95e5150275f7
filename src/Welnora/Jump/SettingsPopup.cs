/*
 * Runs the settings popup: sound and music toggles, rate, back, and a header button. Awake finds
 * scene singletons by name and controls by child path, then wires their listeners. Show hides the
 * banner and syncs the toggles to the AudioPlayer mute flags, where on means muted. Rate tries the
 * native dialog first and otherwise opens RatePopup with this popup locked until it closes. Every
 * hide re-shows PreviousPopup and then clears it.
 */
using Welnora.Core.UI;
using Welnora.Jump;
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump
{
    public class SettingsPopup : Popup
    {
        public const string BtnBackGOName = "Buttons/BtnBack";
        public const string BtnRateGOName = "Buttons/BtnRate";

        private const string TglSoundGOName = "Buttons/TglSound";
        private const string TglMusicGOName = "Buttons/TglMusic";

        /// <summary>
        /// _btnFooter is found at this path.
        /// </summary>
        private const string FooterGOName = "Header";

        public const string ViewGOName = "View";
        public const string TitleGOName = "Title";

        public Popup PreviousPopup { get; set; }

        private AdsManager _adsManager;

        private Toggle _tglSound;
        private Toggle _tglMusic;

        private Button _btnRate;
        private Button _btnBack;
        private Button _btnFooter;

        private AudioPlayer _audioPlayer;
        private UIManager _uiManager;

        public override void Awake()
        {
            base.Awake();

            InitAdsManager();
            InitAudioPlayer();
            // Controls must be found before InitListeners attaches to them; _uiManager is only
            // read later, inside callbacks.
            InitUIElements();
            InitListeners();
            InitUIManager();
        }

        private void InitAdsManager()
        {
            _adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
        }

        private void InitAudioPlayer()
        {
            _audioPlayer = GameObject.Find("AudioPlayer").GetComponent<AudioPlayer>();
        }

        private void InitUIManager()
        {
            _uiManager = GameObject.Find("UI").GetComponent<UIManager>();
        }

        private void InitUIElements()
        {
            InitButtons();
        }

        private void InitListeners()
        {
            _btnBack.onClick.AddListener(OnBtnBackTap);
            _btnRate.onClick.AddListener(OnBtnRate);
            _tglSound.onValueChanged.AddListener(OnToggleSoundChanged);
            _tglMusic.onValueChanged.AddListener(OnToggleMusicChanged);
            _btnFooter.onClick.AddListener(OnBtnFooterTap);

            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
        }

        private void OnAndroidBackButtonClick()
        {
            if (Status == StatusShown)
            {
                // Back does nothing here while RatePopup is shown.
                if (_uiManager.RatePopup.Status != StatusShown)
                {
                    Hide("close");
                }
            }
        }

        private void InitButtons()
        {
            _tglSound = transform.Find(TglSoundGOName).GetComponent<Toggle>();
            _tglMusic = transform.Find(TglMusicGOName).GetComponent<Toggle>();

            _btnRate = transform.Find(BtnRateGOName).GetComponent<Button>();
            _btnBack = transform.Find(BtnBackGOName).GetComponent<Button>();
            _btnFooter = transform.Find(FooterGOName).GetComponent<Button>();
        }

        private void UpdateTogglesState()
        {
            // Setting isOn can raise onValueChanged, which writes the same mute value back to the
            // AudioPlayer.
            _tglMusic.isOn = _audioPlayer.MusicMute;
            _tglSound.isOn = _audioPlayer.SoundMute;
        }

        private void OnBtnFooterTap()
        {
            // A GameManager flag picks between the cheats popup and an external web page.
            if (GameManager.isCheatsPopupEnable)
            {
                _uiManager.CheatsPopup.Show();
            }
            else
            {
                Application.OpenURL("https://studio-page.example/");
            }
        }

        public override void Show()
        {
            base.Show();

            // Banners are blocked while settings are open; nothing in this class sets the flag
            // back.
            _adsManager.allowBannerShow = false;
            _adsManager.HideBanner();

            UpdateTogglesState();
        }

        private void OnToggleSoundChanged(bool isOn)
        {
            _audioPlayer.MuteSounds(isOn);
        }

        private void OnToggleMusicChanged(bool isOn)
        {
            _audioPlayer.MuteMusic(isOn);
        }

        private void OnBtnBackTap()
        {
            Hide("close");
        }

        private void OnBtnRate()
        {
            // The custom RatePopup is the fallback when ShowNativeRate returns false.
            if (!_uiManager.ShowNativeRate())
            {
                DisableInteractables();
                // Subscribed on each fallback and removed in the handler, so one rate close
                // unlocks this popup once.
                _uiManager.RatePopup.HideEndEvent += OnRatePopupHid;
                _uiManager.RatePopup.Show();
            }
        }

        private void OnRatePopupHid(string exitCode)
        {
            _uiManager.RatePopup.HideEndEvent -= OnRatePopupHid;
            EnableInteractables();
        }

        public override void HideComplete()
        {
            base.HideComplete();

            // The back button is made interactable again after each hide.
            _btnBack.interactable = true;

            ShowPrevious();
        }

        private void ShowPrevious()
        {
            // Unity's bool check is also false for a destroyed popup, which is then skipped.
            if (PreviousPopup)
            {
                // Returning to LevelStartPopup also restores the level visuals before it shows.
                if (PreviousPopup is LevelStartPopup)
                {
                    VisualStatesEventsDispatcher.DispatchLevelShowEvent();
                }

                PreviousPopup.Show();
            }

            // Cleared so the next close does not reopen a stale popup.
            PreviousPopup = null;
        }

        private void OnDestroy()
        {
            // Removes the back-button subscription added in InitListeners.
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
        }
    }
}
