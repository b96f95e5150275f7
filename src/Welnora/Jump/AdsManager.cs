/*
 * Wraps one shared PublishingSDK instance for banner, interstitial and incentivized ads and turns
 * its listener callbacks into game reactions. StartSDK creates the SDK once with this manager as
 * listener. After SDKReady, availability is requested for four fixed locations and stored in
 * IVAvailability as answers return. Showing an ad goes through the SDK. The display, reward and
 * close callbacks then mute and restore music, freeze and restore time, pause gameplay and report
 * outcomes through IncentivizedAdCloseEvent. Unity lifecycle calls are forwarded to the SDK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PublishingSDK;
using Soomla.Store;
using UnityEngine;

namespace Welnora.Jump
{
    public class AdsManager : MonoBehaviour, IPublishingListener
    {
        #region Constants

        /// <summary>
        /// Location names passed to the SDK for incentivized ads and used as the keys of
        /// IVAvailability.
        /// </summary>
        public const string IV_VideoChestUnlockStripe = "video_chest_unlock_stripe";
        public const string IV_VideoRevive = "video_revive";
        public const string IV_VideoChestUnlockOfferPopup = "video_chest_unlock_offer_popup";
        public const string IV_VideoChestUnlockPopup = "video_chest_unlock_popup";
        public const string GOName = "AdsManager";
        public const string NoAdsItemId = "NoAds";

        static readonly string IxtaRexIOSGameKey = "IOS_GAME_KEY_PLACEHOLDER";
        static readonly string IxtaRexAndroidGameKey = "ANDROID_GAME_KEY_PLACEHOLDER";

        #endregion

        #region Keys

        /// <summary>
        /// PlayerPrefs key holding 1 or 0 for whether interstitials are allowed. An absent key
        /// counts as not allowed.
        /// </summary>
        const string PPInterstitialShow = "PPInterstitialShow";

        #endregion

        #region Events

        /// <summary>
        /// Raised with Completed or Failed when an incentivized ad ends, cannot display, errors, or
        /// is skipped while the manager is disabled.
        /// </summary>
        public event Action<IncentivizedAdStatus> IncentivizedAdCloseEvent = delegate { };
        public event Action NoAdsPurchaseSatartedEvent = delegate { };
        public event Action<bool> NoAdsPurchasedEvent = delegate { };

        #endregion

        #region Variables

        public bool allowInterstitial;
        public bool allowBannerShow;
        /// <summary>
        /// Reset to NOT_AVAILABLE for the four locations by StartSDK and updated by
        /// ReceivedAdAvailableStatus.
        /// </summary>
        public Dictionary<string, AdAvailableStatus> IVAvailability = new Dictionary<string, AdAvailableStatus>();

        /// <summary>
        /// Cleared when an incentivized ad is about to display and set by AdReward. AdWasClosed
        /// reads it to choose between Completed and Failed.
        /// </summary>
        bool _giveAdReward;
        /// <summary>
        /// Static so that only one SDK instance exists, even if the manager object is created
        /// again; StartSDK then hands that instance's callbacks to the new manager.
        /// </summary>
        static PublishingSDK.PublishingSDK sdk;
        /// <summary>
        /// Set in SDKReady. Being static, it stays set for a manager created later around the same
        /// SDK.
        /// </summary>
        static bool _sdkReady;

        #endregion

        #region Properties

        public MoreFreeGamesStatus MoreGamsesShowStatus { get; set; }
        public bool isEnabled { get; set; }
        public bool InterstitialScheduled { get; set; }

        bool IsNoAdsPurchased
        {
            get { return StoreInventory.GetItemBalance(NoAdsItemId) > 0; }
        }

        public bool IsSdkReady
        {
            // True only once the SDK exists and has reported ready.
            get { return sdk != null && _sdkReady; }
        }

        #endregion

        #region Singleton

        public static AdsManager Instance { get; set; }

        #endregion

        #region SystemMethods

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // Clears the one-shot flag that LevelStarted turns into the persisted interstitial
            // permission.
            allowInterstitial = false;
            StartSDK();
        }

        private void Update()
        {
            if (sdk != null)
            {
                // The SDK relies on this per-frame call.
                sdk.Update();
            }
        }

        /// <summary>
        /// Pauses the SDK when the app goes to the background and resumes it on return.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (sdk == null)
            {
                return;
            }
            if (pauseStatus)
            {
                sdk.Pause();
            }
            else
            {
                sdk.Resume();
            }
        }

        private void OnApplicationQuit()
        {
            if (sdk != null)
            {
                sdk.Close();
            }
        }

        #endregion

        #region Publics

        /// <summary>
        /// Every call resets availability and re-enables the manager. If an SDK already exists,
        /// only the listener is rebound to this manager and availability is rechecked. Otherwise
        /// the SDK is created with this manager as listener, and the check waits for SDKReady.
        /// </summary>
        public void StartSDK()
        {
            InitIVAvailabilityDictionary();
            isEnabled = true;
            if (sdk != null)
            {
                Listener.SetListener(this);
                CheckIncentivizedAvailabilityForAllLocations();
                return;
            }
            string gameKey = IxtaRexAndroidGameKey;
            string gameVersion = "1.0.3";
            bool isDebug = false;
            GameLanguage language = GetPublishingLanguageCode();
            sdk = PublishingSDK.PublishingSDK.CreateInstance(gameKey, gameVersion, language, isDebug, this);
        }

        /// <summary>
        /// Does nothing before SDKReady. Results arrive later through ReceivedAdAvailableStatus.
        /// </summary>
        public void CheckIncentivizedAvailabilityForAllLocations()
        {
            if (IsSdkReady)
            {
                sdk.CheckIncentivizedAdAvailable(IV_VideoChestUnlockOfferPopup);
                sdk.CheckIncentivizedAdAvailable(IV_VideoChestUnlockStripe);
                sdk.CheckIncentivizedAdAvailable(IV_VideoRevive);
                sdk.CheckIncentivizedAdAvailable(IV_VideoChestUnlockPopup);
            }
        }

        /// <summary>
        /// Calls the SDK directly, so StartSDK must already have created it.
        /// </summary>
        public void CheckIncentivizedAvailability(string location)
        {
            sdk.CheckIncentivizedAdAvailable(location);
        }

        /// <summary>
        /// The loading overlay is shown first and later hidden by AdWillNotDisplay or AdWasClosed.
        /// When the manager is disabled, Completed is reported after 0.5 seconds without an ad. The
        /// true argument lets that delay run even while Time.timeScale is 0.
        /// </summary>
        public void ShowIncentivizedAd(string location)
        {
            UIManager.Instance.Loading.Show();
            if (!isEnabled)
            {
                DOVirtual.DelayedCall(0.5f, () => IncentivizedAdCloseEvent(IncentivizedAdStatus.Completed), true);
                UIManager.Instance.Loading.Hide();
                return;
            }
            if (sdk != null)
            {
                sdk.ShowIncentivizedAd(location);
            }
        }

        /// <summary>
        /// Mutes music while a banner is expanded. During play it also opens the pause popup and
        /// hides the pause button. BannerWasMinimized undoes the mute.
        /// </summary>
        public void BannerWillExpand()
        {
            AudioPlayer.Instance.TemporaryMuteMusic();
            if (Level.IsGameStarted)
            {
                UIManager.Instance.PausePopup.Show();
                UIManager.Instance.ScoreUI.HidePauseButton();
            }
        }

        public void BannerWasMinimized()
        {
            AudioPlayer.Instance.ResetTemporaryMute();
        }

        public void ShowInterstitialAd(string location, float delaySeconds = 0f)
        {
            if (!isEnabled)
            {
                return;
            }
            // A zero delay shows the ad at once. Otherwise a coroutine waits in scaled time, so
            // the wait stalls while Time.timeScale is 0.
            if (delaySeconds == 0f)
            {
                ShowInterstitialAdInternal(location);
            }
            else
            {
                StartCoroutine(ShowInterstitialAdCo(location, delaySeconds));
            }
        }

        public void ShowBanner(string location)
        {
            if (!isEnabled)
            {
                return;
            }
            if (sdk != null)
            {
                // Banners are placed bottom-centre with zero offsets.
                sdk.ShowBanner(location, 0, 0, AdAlign.BOTTOM_CENTER);
            }
        }

        public void HideBanner()
        {
            if (sdk == null)
            {
                return;
            }
            sdk.HideBanner();
        }

        public void DestroyBanner()
        {
        }

        public void SetInterstitialShowState(bool allowed)
        {
            PlayerPrefs.SetInt(PPInterstitialShow, allowed ? 1 : 0);
        }

        public bool IsInterstitialShowAllowed()
        {
            return PlayerPrefs.GetInt(PPInterstitialShow, 0) != 0;
        }

        /// <summary>
        /// Turns the one-shot allowInterstitial flag into the persisted permission and clears the
        /// flag, so this happens once each time the flag is set.
        /// </summary>
        public void LevelStarted()
        {
            if (allowInterstitial)
            {
                allowInterstitial = false;
                SetInterstitialShowState(true);
            }
        }

        internal bool IsInterstitialAvailable()
        {
            return true;
        }

        public bool IsIncentivizedVideoAvailable(string location)
        {
            // Unknown locations count as unavailable.
            return IVAvailability.ContainsKey(location) && IVAvailability[location] == AdAvailableStatus.AVAILABLE;
        }

        public void ShowMoreFreeGames()
        {
            sdk.ShowMoreFreeGames();
        }

        #endregion

        #region Publishing listener

        /// <summary>
        /// Each ready callback subscribes the back-button handler and then asks for availability,
        /// now that the SDK can answer.
        /// </summary>
        public void SDKReady()
        {
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
            _sdkReady = true;
            CheckIncentivizedAvailabilityForAllLocations();
        }

        /// <summary>
        /// For interstitials, shows the ad backdrop, mutes music and pauses a running game. For
        /// incentivized ads, clears the reward flag, mutes music and sets Time.timeScale to 0 until
        /// AdWasClosed restores it.
        /// </summary>
        public void AdWillDisplay(string location, PublishingSDK.AdType adType)
        {
            if (adType == PublishingSDK.AdType.INTERSTITIAL)
            {
                UIManager.Instance.ShowAdsBackground();
                AudioPlayer.Instance.TemporaryMuteMusic();
                if (Level.IsGameStarted)
                {
                    UIManager.Instance.PausePopup.Show();
                }
            }
            if (adType == PublishingSDK.AdType.INCENTIVIZED)
            {
                _giveAdReward = false;
                AudioPlayer.Instance.TemporaryMuteMusic();
                Time.timeScale = 0f;
            }
        }

        /// <summary>
        /// Clears InterstitialScheduled and lets the UI finish its interstitial step. An
        /// incentivized ad that cannot show reports Failed.
        /// </summary>
        public void AdWillNotDisplay(string location, AdNotDisplayReason reason, PublishingSDK.AdType adType)
        {
            if (adType == PublishingSDK.AdType.INTERSTITIAL)
            {
                InterstitialScheduled = false;
                UIManager.Instance.IntersitialStepFinished();
            }
            if (adType == PublishingSDK.AdType.INCENTIVIZED)
            {
                IncentivizedAdCloseEvent(IncentivizedAdStatus.Failed);
            }
            UIManager.Instance.Loading.Hide();
        }

        /// <summary>
        /// An incentivized ad reports Completed only if AdReward arrived between AdWillDisplay and
        /// this close. For example, closing a video without a reward callback reports Failed. Time
        /// scale, music mute and the loading overlay are restored here.
        /// </summary>
        public void AdWasClosed(string location, PublishingSDK.AdType adType)
        {
            if (adType == PublishingSDK.AdType.INTERSTITIAL)
            {
                InterstitialScheduled = false;
                UIManager.Instance.IntersitialStepFinished();
            }
            if (adType == PublishingSDK.AdType.INCENTIVIZED)
            {
                Time.timeScale = 1f;
                IncentivizedAdCloseEvent(_giveAdReward ? IncentivizedAdStatus.Completed : IncentivizedAdStatus.Failed);
            }
            AudioPlayer.Instance.ResetTemporaryMute();
            UIManager.Instance.Loading.Hide();
        }

        public void AdReward(string location)
        {
            _giveAdReward = true;
        }

        /// <summary>
        /// Stores any location, including ones InitIVAvailabilityDictionary did not set up.
        /// </summary>
        public void ReceivedAdAvailableStatus(string location, AdAvailableStatus status)
        {
            IVAvailability[location] = status;
        }

        public void MoreFreeGamesStatusChanged(MoreFreeGamesStatus status)
        {
            MoreGamsesShowStatus = status;
        }

        /// <summary>
        /// Any SDK error is reported as a failed incentivized ad, without checking which request
        /// caused it.
        /// </summary>
        public void OnError(SDKErrorCode errorCode, string errorMessage)
        {
            IncentivizedAdCloseEvent(IncentivizedAdStatus.Failed);
        }

        #endregion

        #region Privates

        void InitIVAvailabilityDictionary()
        {
            AdAvailableStatus status = AdAvailableStatus.NOT_AVAILABLE;
            IVAvailability[IV_VideoChestUnlockOfferPopup] = status;
            IVAvailability[IV_VideoChestUnlockStripe] = status;
            IVAvailability[IV_VideoRevive] = status;
            IVAvailability[IV_VideoChestUnlockPopup] = status;
        }

        /// <summary>
        /// Maps the device language to the SDK's language. Any language not listed falls back to
        /// English.
        /// </summary>
        GameLanguage GetPublishingLanguageCode()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    return GameLanguage.ENGLISH;
                case SystemLanguage.French:
                    return GameLanguage.FRENCH;
                case SystemLanguage.German:
                    return GameLanguage.GERMAN;
                case SystemLanguage.Italian:
                    return GameLanguage.ITALIAN;
                case SystemLanguage.Spanish:
                    return GameLanguage.SPANISH;
                case SystemLanguage.Portuguese:
                    return GameLanguage.PORTUGUESE;
                case SystemLanguage.Japanese:
                    return GameLanguage.JAPANESE;
                case SystemLanguage.Korean:
                    return GameLanguage.KOREAN;
                case SystemLanguage.Russian:
                    return GameLanguage.RUSSIAN;
                case SystemLanguage.Turkish:
                    return GameLanguage.TURKISH;
                case SystemLanguage.Arabic:
                    return GameLanguage.ARABIC;
                case SystemLanguage.ChineseTraditional:
                    return GameLanguage.CHINESE_TRADITIONAL;
                case SystemLanguage.ChineseSimplified:
                    return GameLanguage.CHINESE_SIMPLIFIED;
                case SystemLanguage.Thai:
                    return GameLanguage.THAI;
                case SystemLanguage.Indonesian:
                    return GameLanguage.INDONESIAN;
                default:
                    return GameLanguage.ENGLISH;
            }
        }

        IEnumerator ShowInterstitialAdCo(string location, float delaySeconds)
        {
            yield return new WaitForSeconds(delaySeconds);
            ShowInterstitialAdInternal(location);
        }

        /// <summary>
        /// InterstitialScheduled stays true until AdWillNotDisplay or AdWasClosed clears it.
        /// </summary>
        void ShowInterstitialAdInternal(string location)
        {
            if (sdk != null)
            {
                InterstitialScheduled = true;
                sdk.ShowInterstitial(location);
            }
        }

        /// <summary>
        /// Forwards the Android back button to the SDK.
        /// </summary>
        void OnAndroidBackButtonClick()
        {
            sdk.OnBackPressed();
        }

        #endregion
    }
}
