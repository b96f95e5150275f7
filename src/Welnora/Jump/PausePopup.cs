using UnityEngine;
using Welnora.Core.UI;
using UnityEngine.UI;

namespace Welnora.Jump
{
    /// <summary>
    /// The pause screen. Show pauses the game, resets the pause countdown, syncs the sound and
    /// music toggles from the AudioPlayer and subscribes to the countdown's finish event. The
    /// resume button, the freespace and the back button all hide the popup with "close" and show
    /// the countdown. The game stays paused until the countdown finishes; then it unpauses, the
    /// handler unsubscribes itself and the pause button is re-enabled. A toggle that is on means
    /// that channel is muted.
    /// </summary>
    public class PausePopup : Popup {

        /// <summary>
        /// Child paths relative to this popup, passed to transform.Find.
        /// </summary>
        public const string FreespaceGOName = "Freespace";
        public const string BtnResumeGOName = "Buttons/BtnResume";

        private const string TglMusicGOName = "Buttons/TglMusic";
        private const string TglSoundGOName = "Buttons/TglSound";

        private const string TglMusicTextGOName = "Buttons/TglMusic/Text";
        private const string TglSoundTextGOName = "Buttons/TglSound/Text";

        GameManager _gameManager;
        ScoreUI _scoreUI;

        Button _freespace;
        Button _btnResume;

        Toggle _tglMusic;
        Toggle _tglSound;

        Text _tglSoundText;
        Text _tglMusicText;

        AudioPlayer _audioPlayer;

        public override void Awake()
        {
            base.Awake();
            
            InitAudioPlayer();
            InitUIElements();
            // InitListeners uses _btnResume and _freespace, so it must follow InitUIElements.
            InitListeners();
            InitGameManager();
            InitScoreUI();
        }

        private void InitScoreUI()
        {
            _scoreUI = GameObject.Find("ScoreUI").GetComponent<ScoreUI>();
        }

        private void InitGameManager()
        {
            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        private void InitAudioPlayer()
        {
            _audioPlayer = GameObject.Find("AudioPlayer").GetComponent<AudioPlayer>();
        }

        private void InitUIElements()
        {
            InitButtons();
            InitTexts();
        }

        private void InitTexts()
        {
            _tglSoundText = transform.Find(TglSoundTextGOName).GetComponent<Text>();
            _tglMusicText = transform.Find(TglMusicTextGOName).GetComponent<Text>();
        }

        private void InitButtons()
        {
            _tglSound = transform.Find(TglSoundGOName).GetComponent<Toggle>();
            _tglMusic = transform.Find(TglMusicGOName).GetComponent<Toggle>();
            _freespace = transform.Find(FreespaceGOName).GetComponent<Button>();
            _btnResume = transform.Find(BtnResumeGOName).GetComponent<Button>();

        }

        void SetToggleState(Toggle toggle, bool isMuted)
        {
            toggle.isOn = isMuted;
        }

        private void AddToggleListners()
        {
            _tglSound.onValueChanged.AddListener(OnToggleSoundChanged);
            _tglMusic.onValueChanged.AddListener(OnToggleMusicChanged);
        }

        private void RemoveToggleListners()
        {
            // RemoveAllListeners drops only listeners added from code, not ones set in the
            // inspector.
            _tglSound.onValueChanged.RemoveAllListeners();
            _tglMusic.onValueChanged.RemoveAllListeners();
        }

        private void InitListeners()
        {
            _btnResume.onClick.AddListener(OnBtnResumeTapped);
            _freespace.onClick.AddListener(OnBtnResumeTapped);
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
        }

        private void OnDestroy()
        {
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
        }

        private void OnAndroidBackButtonClick()
        {
            if(this.Status == StatusShown)
            {
                Resume();
            }
        }

        /// <summary>
        /// Hiding does not unpause. The game resumes only when the countdown raises its finish
        /// event.
        /// </summary>
        private void Resume()
        {
            Hide("close");
            UIManager.Instance.PauseCountdown.Show();
        }

        private void OnBtnResumeTapped()
        {
            Resume();
        }

        private void OnToggleSoundChanged(bool state)
        {
            _audioPlayer.MuteSounds(state);
            UpdateToggleTexts();
        }

        private void OnToggleMusicChanged(bool state)
        {
            _audioPlayer.MuteMusic(state);
            UpdateToggleTexts();
        }

        private void UpdateToggles()
        {
            this.UpdateToggleStates();
            this.UpdateToggleTexts();
        }

        private void UpdateToggleStates()
        {
            _tglMusic.isOn = _audioPlayer.MusicMute;
            _tglSound.isOn = _audioPlayer.SoundMute;
        }

        private void UpdateToggleTexts()
        {
            // isOn true means muted, so the label reads OFF.
            _tglSoundText.text = _tglSound.isOn ? "SOUNDS OFF" : "SOUNDS ON";
            _tglMusicText.text = _tglMusic.isOn ? "MUSIC OFF" : "MUSIC ON";
        }

        /// <summary>
        /// Listeners are removed before the toggles are set from the AudioPlayer, so setting isOn
        /// does not call MuteSounds or MuteMusic back. Re-adding them at the end also keeps
        /// repeated Shows from registering duplicates.
        /// </summary>
        public override void Show ()
        {
            base.Show ();
            RemoveToggleListners();
            UIManager.Instance.PauseCountdown.Reset();

            UpdateToggles();
            _gameManager.Pause(true);
            // The handler unsubscribes itself when the countdown ends, so each pause holds one
            // subscription until it is resumed.
            UIManager.Instance.PauseCountdown.PauseCountDownFinishEvent += OnPauseCountDownFinished;
            AddToggleListners();
        }

        private void OnPauseCountDownFinished()
        {
            _gameManager.Pause(false);
            // Unsubscribing here keeps a later countdown from triggering this handler again.
            UIManager.Instance.PauseCountdown.PauseCountDownFinishEvent -= OnPauseCountDownFinished;
            _scoreUI.EnablePauseButton(true);
        }
    }
}
