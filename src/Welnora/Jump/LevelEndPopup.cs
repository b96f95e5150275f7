/*
 * Drives the end-of-round popup: it tallies score and gems, shows the current hero and a preview
 * of the next one to unlock, offers one promotional stripe, and routes the player to the next
 * screen. Awake looks up scene managers and child widgets by name and wires the listeners. Show,
 * ShowTopElement and OnEnable then fill the screen. Every button handler only sets an exit code
 * and calls Hide. HideComplete then reads that code to open the skins, settings or reward popup,
 * play a rewarded video, or restart the game. Pooled meshes on the skins button and the hero
 * container are spawned on show and returned to the "Skins" pool on the matching exit paths.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using static BallSaltr;
using Welnora.GamePlatform;
using Welnora.Core.UI;
using PathologicalGames;
using Soomla;
using Soomla.Store;
using Welnora.Core.Utils;
using Welnora.Jump;

namespace Welnora.Jump
{
	public class LevelEndPopup : Popup
	{
		/// <summary>
		/// Skin id shown on the skins button. It is the next hero to unlock, or a random hero once
		/// none are left; it stays null only if that lookup returns null.
		/// </summary>
		private string _nextHeroId;
		private GameManager _gameManager;
		private UIManager _uiManager;
		
		private AdsManager _adsManager;
		private PurchaseController _purchaseController;
		
		private RectTransform _heroContainer;
		private HeroSkinManager _heroSkinManager;
		private ShareActivity _shareActivity;
		private ProgressBarManager _progressBar;
		
		/// <summary>
		/// Exit codes passed to Hide; HideComplete compares ExitCode against them to choose what
		/// opens next.
		/// </summary>
		public const string ExitCodeVideoComplete						= "VideoComplete";
		public const string ExitCodeSkinPopupClicked					= "SkinPopupClicked";
		public const string ExitCodeSettingsPopupClicked				= "SettingsPopupClicked";
		public const string ExitCodeShowReward                          = "ShowReward";
		
		private const string TopPartGOName								= "TopPart";
		private const string TopButtonsPartGOName						= "TopButtons";
		private const string BottomButtonsPartGOName					= "BottomButtons";
		
		private const string BtnSettingsGOName							= "BtnSettings";
		private const string BtnShareGOName								= "BtnShare";
		private const string BtnSkinsGOName								= "BtnSkins";
		private const string BtnLeaderboardGOName						= "BtnLeaderboard";
		private const string BtnMoreGamesGOName							= "BtnMoreGames";
		private const string BtnRestartGOName							= "BtnRestart";
		private const string BtnFreespaceGOName							= "Freespace";
       
        private const string ScoreCountGOName							= "ScoreCount";
		private const string BestScoreCountGOName						= "BestScoreCount";
		private const string ScoreTextGOName							= "ScoreText";
		private const string BestScoreTextGOName						= "BestScoreText";
        private const string ShareActivityGOName						= "ShareActivity";
        
        private const string HeroContainerGOName						= "HeroContainer";
        
        private const string NewHighscoreTextGOName                     = "NewHighScoreText";
        private const string NewHighscoreCountGOName                    = "NewHighScoreCount";
        
        /// <summary>
        /// Target uniform scale of the big hero mesh, used by the bounce sequence in
        /// ShowCurrentHero, and the anchored Y offset of its container.
        /// </summary>
        private const int HeroScaleSpecial								= 330;
        private const int HeroPosYSpecial								= -65;
        
        /// <summary>
        /// Alpha written into each stripe gem material in InitUIElements.
        /// </summary>
        private const float Gem3DIconAlpha								= 0.9f;
        
        /// <summary>
        /// Controller given to the Animator that AddSkinsButtonAnimator adds to the spawned preview
        /// mesh on the skins button.
        /// </summary>
        public RuntimeAnimatorController runtimeSkinsButtonAnimator;
        
        public RectTransform TopPart {get; private set;}
		public Button BtnSettings {get; private set;}
		public Button BtnShare {get; private set;}
		public Button BtnLeaderboard {get; private set;}
		public Button BtnMoreGames {get; private set;}
		public Button BtnSkins {get; private set;}
		public Button BtnRestart {get; private set;}
		public MeshRenderer CurrentHeroSkinMeshRenderer { get; private set; }
		
		public Text BestScoreCount {get; private set;}
		public Text ScoreCount {get; private set;}
		public Text BestScoreText {get; private set;}
		public Text ScoreText {get; private set;}
		
		public Text NewHighscoreText {get; private set;}
		public Text NewHighscoreCount {get; private set;}
		
		private GameObject _skinsGlassArmored;
		
		private Transform newHeroContainer;
		
		private Transform _currentHeroSkinMeshTransform;
		private Transform _btnSkinMesh;
		private Transform _btnSkinsRotator;
		private Transform _btnSkinsView;
		private Transform _MiddleBarContainer;
		
		private Transform _specialContainer;
		private Transform _burgerEatEnd;
		
		private RectTransform _topButtonsPart;
		private RectTransform _bottomButtonsPart;
		private RectTransform _gemCounter;
		
		private Material _stripeWelnoraVideo3DIcon;
		private Material _stripeWhatGamesLike3DIcon;
		private Material _stripeVideo3DIcon;
        
		private Button _btnStripeRate;
		private Button _btnStripeLikeWelnora;
		private Button _btnStripeLikeWhatGames;
		private Button _btnStripeVideo;
		private RectTransform _btnStripeNoAds;
		private Button _btnMiddleBar;
		
		private Button _freespace; 
		
		private Animator _stripeVideoAnimator;
		private Animator _progressAnimator;
		private Animator _scoreCounterAnimator;
		
		private Text _addedGemsCountText;
		private Text _txtUnlockHint;
		private Text _fbLikeGemsCount;
		private Text _rateUsOnText;
		private Text _txtNoAds;
        private Text _scoreCounterText;

        #region Awake & Init
        /// <summary>
        /// Initialization order matters. InitUIElements must run before InitListeners, because the
        /// listeners attach to the buttons it finds. It must also run before InitProgressBar,
        /// because it is the step that assigns _progressBar.
        /// </summary>
        public override void Awake()
		{
			base.Awake();
			
			InitGameManager();
			InitUIManager();
			InitPurchaseController();
			InitAdsManager();
			InitHeroManager();
			InitUIElements();
			InitListeners();
			InitShareActivity();
			InitProgressBar();
			
		}
		
		private void InitGameManager()
		{
			_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
		
		private void InitUIManager()
		{
			_uiManager = GameObject.Find("UI").GetComponent<UIManager>();
		}
		
		private void InitPurchaseController()
		{
			_purchaseController = PurchaseController.Instance;
		}
		
		private void InitProgressBar()
		{
			// Calls the progress bar's Awake by hand, right after InitUIElements has located the
			// component.
			_progressBar.Awake();
		}
		
		private void InitAdsManager()
		{
			_adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
		}
		
		private void InitHeroManager()
		{
			_heroSkinManager = GameObject.Find("HeroSkinManager").GetComponent<HeroSkinManager>();
		}
		
		/// <summary>
		/// Finds every widget by its path in the popup hierarchy. A missing or renamed child makes
		/// the chained GetComponent call throw, so the prefab layout and these names must stay in
		/// sync.
		/// </summary>
		private void InitUIElements()
		{
			_topButtonsPart = transform.Find(TopButtonsPartGOName).GetComponent<RectTransform>();
			_bottomButtonsPart = transform.Find(BottomButtonsPartGOName).GetComponent<RectTransform>();
			BtnSettings = _topButtonsPart.Find(BtnSettingsGOName).GetComponent<Button>();
			BtnShare = _topButtonsPart.Find(BtnShareGOName).GetComponent<Button>();
			BtnSkins = _bottomButtonsPart.Find(BtnSkinsGOName).GetComponent<Button>();
			_btnSkinsView = BtnSkins.transform.Find("View");
			_btnSkinsRotator = _btnSkinsView.transform.Find("Rotator");
			
			_MiddleBarContainer = transform.Find("MiddleBar").transform;
			_progressBar = _MiddleBarContainer.Find("ProgressBar").GetComponent<ProgressBarManager>();
			_scoreCounterAnimator = _MiddleBarContainer.Find("ScoreCounter").GetComponent<Animator>();
			_btnMiddleBar = _MiddleBarContainer.Find("BtnMiddleBar").GetComponent<Button>();
			
			_gemCounter = transform.Find("GemCounter").GetComponent<RectTransform>();
			_scoreCounterText = _scoreCounterAnimator.transform.Find("Score").GetComponent<Text>();
					
			_skinsGlassArmored = _btnSkinsView.transform.Find("ItemPrizeSkins/glass_ball_armored").gameObject;
					
			BtnLeaderboard = _topButtonsPart.Find(BtnLeaderboardGOName).GetComponent<Button>();
			BtnMoreGames = _topButtonsPart.Find(BtnMoreGamesGOName).GetComponent<Button>();
			BtnRestart = _bottomButtonsPart.Find(BtnRestartGOName).GetComponent<Button>();
			_freespace = transform.Find(BtnFreespaceGOName).GetComponent<Button>();
			TopPart = transform.Find(TopPartGOName).GetComponent<RectTransform>();
			
			_specialContainer = transform.Find("Special/Container");
			
			_addedGemsCountText = TopPart.transform.Find("AddedGemsCount").GetComponent<Text>();
			// Collapses the stripe container vertically so it starts hidden; ShowSpecialStripe
			// later tweens its Y scale back to 1.
			_specialContainer.localScale = new Vector3(1, 0, 1);
			_btnStripeRate = _specialContainer.Find("Rate").GetComponent<Button>();
			_rateUsOnText = 	_btnStripeRate.transform.Find("TextStore").GetComponent<Text>();
			
			_btnStripeLikeWelnora = _specialContainer.Find("LikeWelnora").GetComponent<Button>();
			_btnStripeNoAds = _specialContainer.Find("NoAds").GetComponent<RectTransform>();
			_txtNoAds = _btnStripeNoAds.Find("TxtNoAds").GetComponent<Text>();
			
			// Reading .material gives this renderer its own material instance, so the alpha change
			// affects only this gem.
			_stripeWelnoraVideo3DIcon = _btnStripeLikeWelnora.transform.Find("Gem/gem3D").GetComponent<MeshRenderer>().material;
			_stripeWelnoraVideo3DIcon.color = new Color(_stripeWelnoraVideo3DIcon.color.r, _stripeWelnoraVideo3DIcon.color.g, _stripeWelnoraVideo3DIcon.color.b, Gem3DIconAlpha);
			
			_btnStripeLikeWhatGames = _specialContainer.Find("LikeWhatGames").GetComponent<Button>();
			_stripeWhatGamesLike3DIcon = _btnStripeLikeWhatGames.transform.Find("Gem/gem3D").GetComponent<MeshRenderer>().material;
			_stripeWhatGamesLike3DIcon.color = new Color(_stripeWhatGamesLike3DIcon.color.r, _stripeWhatGamesLike3DIcon.color.g, _stripeWhatGamesLike3DIcon.color.b, Gem3DIconAlpha);
			
			// The label on the like stripe is filled once, at init, from the configured stripe
			// reward.
			_fbLikeGemsCount = _btnStripeLikeWelnora.transform.Find("Value/Text").GetComponent<Text>();
			_fbLikeGemsCount.text = BallSaltr.FeatureFbLike.StripeReward.ToString();
			
			_btnStripeVideo = _specialContainer.Find("Video").GetComponent<Button>();
			_stripeVideo3DIcon = _btnStripeVideo.transform.Find("GemPanel/Gem").GetComponent<MeshRenderer>().material;
			_stripeVideo3DIcon.color = new Color(_stripeVideo3DIcon.color.r, _stripeVideo3DIcon.color.g, _stripeVideo3DIcon.color.b, Gem3DIconAlpha);

			_btnStripeVideo = _specialContainer.Find("Video").GetComponent<Button>();
			_stripeVideoAnimator = _btnStripeVideo.transform.Find("FlapperAnimation").GetComponent<Animator>();
			
			ScoreCount = TopPart.Find(ScoreCountGOName).GetComponent<Text>();
			BestScoreCount = TopPart.Find(BestScoreCountGOName).GetComponent<Text>();
			NewHighscoreCount = TopPart.Find(NewHighscoreCountGOName).GetComponent<Text>();
			
			NewHighscoreText = TopPart.Find(NewHighscoreTextGOName).GetComponent<Text>();
			ScoreText = TopPart.Find(ScoreTextGOName).GetComponent<Text>();
			BestScoreText = TopPart.Find(BestScoreTextGOName).GetComponent<Text>();
						
			_heroContainer = TopPart.Find(HeroContainerGOName).GetComponent<RectTransform>();
		}
		
		private void InitListeners()
		{
			// Subscribes to static events. They keep a reference to this instance, which is why
			// OnDestroy removes both handlers.
			UITouchRotator.heroClickEvent += OnHeroClicked;
			
			BtnSettings.onClick.AddListener(OnBtnSettingsTap);
			BtnShare.onClick.AddListener(OnBtnShareTap);
			BtnSkins.onClick.AddListener(OnBtnSkinsTap);
			BtnLeaderboard.onClick.AddListener(OnBtnLeaderboardTap);
			_btnStripeRate.onClick.AddListener(OnStripeRateTap);
			_btnStripeLikeWelnora.onClick.AddListener(OnBtnWelnoraLikeTap);
			_btnStripeLikeWhatGames.onClick.AddListener(OnBtnWhatGamesLikeTap);
			_btnStripeVideo.onClick.AddListener(OnBtnWatchVideoTap);
			BtnRestart.onClick.AddListener(OnBtnRestartTap);
			// Tapping the empty space behind the popup restarts the game, the same as the restart
			// button.
			_freespace.onClick.AddListener(OnBtnRestartTap);
			_btnMiddleBar.onClick.AddListener(OnBtnProgressBarTap);
			AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;

		}

		/// <summary>
		/// The back button only acts while this popup is fully shown; it toggles the quit popup
		/// instead of closing this one.
		/// </summary>
		private void OnAndroidBackButtonClick ()
		{
			if (Status == StatusShown) {
				_uiManager.QuitPopup.ShowHide();
			}
		}
		
		/// <summary>
		/// Opens the page and saves the liked flag, so ShowTopElement never offers this stripe
		/// again. It then hides the button and exits with ExitCodeShowReward, which makes
		/// HideComplete open the reward popup.
		/// </summary>
		private void OnBtnWhatGamesLikeTap ()
		{

			FBPage.Open ("FACEBOOK_PAGE_ID_WHAT_GAMES");
			
			PlayerPrefsUtils.SetWhatGamesLiked (true);
			_btnStripeLikeWhatGames.gameObject.SetActive (false);
			Hide (ExitCodeShowReward);

		}

		//Like Welnora action
		private void OnBtnWelnoraLikeTap ()
		{
			// Same flow as OnBtnWhatGamesLikeTap, but for the other page and its own saved flag.
			FBPage.Open ("FACEBOOK_PAGE_ID_STUDIO");
			
			PlayerPrefsUtils.SetWelnoraLiked (true);
			_btnStripeLikeWelnora.gameObject.SetActive (false);
			Hide(ExitCodeShowReward);
		}
		

		
		
		private void InitShareActivity()
		{
			_shareActivity = GameObject.Find(ShareActivityGOName).GetComponent<ShareActivity>();
		}
		#endregion
		
		#region Button handlers
		private void OnBtnSettingsTap()
		{
			// _progressAnimator is assigned only in Show, so this handler, like the other "Hide"
			// triggers, expects Show to have run first.
			_progressAnimator.SetTrigger("Hide");
			Hide(ExitCodeSettingsPopupClicked);
		}
		
		/// <summary>
		/// Sharing needs external-storage write permission. If it is missing, permission is
		/// requested and sharing continues in RequestPermissionCallback.
		/// </summary>
		private void OnBtnShareTap()
		{
            BallAnalytics.Instance.TrackShareTapped();

			if (global::Utils.AndroidPermissionManager.Instance.HasPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE))
			{
				Share();
			}
			else
			{
                global::Utils.AndroidPermissionManager.Instance.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, RequestPermissionCallback);
			}
		}
	
		private void RequestPermissionCallback(bool isPermissonAllow)
		{
			// A denied permission ends the flow silently, with no share and no message.
			if (isPermissonAllow)
			{
				Share();
			}
		}		

        
		private void Share()
		{
			// The shared content is built from the gems earned this round.
			_shareActivity.Share(ScoreManager.Instance.GemsEarned);
		}
		
		private void OnBtnSkinsTap()
		{
			// Only the skins button sets this flag; the progress bar path opens the same popup
			// without it.
			_uiManager.SkinPopup.focusToLastHero = true;
            ShowSkinsPopup();
		}
		
		private void OnBtnProgressBarTap()
		{
            ShowSkinsPopup();
		}
		
		private void ShowSkinsPopup()
		{
            // Plays the progress bar's hide animation, then exits with ExitCodeSkinPopupClicked;
            // HideComplete opens the skin popup.
            _progressAnimator.SetTrigger("Hide");
			Hide(ExitCodeSkinPopupClicked);
		}

		
		private void OnBtnLeaderboardTap()
		{	
			// Calls authentication first and then shows the leaderboard, in that order, on each
			// tap.
			GameAchievementManager.Instance.AuthenticateAndShowLeaderboard();
			GameAchievementManager.Instance.ShowLeaderBoard();
		}
		
		/// <summary>
		/// Reached from HideComplete after the video stripe is tapped. It subscribes a one-shot
		/// close handler before requesting the ad, so the result can't be missed, and then
		/// re-centres the loading spinner.
		/// </summary>
		private void ShowRewardedVideo()
		{
			_adsManager.IncentivizedAdCloseEvent += OnIncentivizedAdCloseEvent;
			_adsManager.ShowIncentivizedAd("video_chest_unlock_stripe");
			SetLoadingPopupPosition();
		}
		
		// Video stripe action
		private void OnBtnWatchVideoTap()
		{
			// Hides with ExitCodeVideoComplete; the ad itself starts only in HideComplete, after
			// the hide animation ends.
			_progressAnimator.SetTrigger("Hide");
            BallAnalytics.Instance.TrackStripeVideoWatched();
			Hide(ExitCodeVideoComplete);
		}
		
		// Rate stripe action
		private void OnStripeRateTap()
		{
            // Tries the native rating dialog first and falls back to opening the store page when
            // ShowNativeRate returns false.
            if (_uiManager.ShowNativeRate() == false)
            {
                RatePopup.OpenRateUsPage();
            }

			HideSpecialStripe();
            HideMiddleBarContainer();
            // The collapse tweens take 0.1 s, so after 0.5 s both bars are closed before a video
            // stripe may reopen them; if no video is available, they stay closed.
            DOVirtual.DelayedCall(0.5f, () => { ShowVideoStripeIfIncentivizedVideoIsAvailable(); });
		}
		
		private void SetLoadingPopupPosition()
		{
			// Finds the loader by name on each call and moves it to the centre of its parent.
			GameObject go = GameObject.Find("Loading");
			RectTransform loader = go.transform.Find("Loader").GetComponent<RectTransform>();
			loader.transform.localPosition = Vector3.zero;
		}
		
		/// <summary>
		/// Tapping the hero mesh behaves like the restart button.
		/// </summary>
		private void OnHeroClicked()
		{
			OnBtnRestartTap();
		}
		
		private void OnBtnRestartTap()
		{
			_progressAnimator.SetTrigger("Hide");
			// "start" is the restart exit code checked in HideComplete.
			Hide("start");
		}
		#endregion
		
		#region Show/hide functions
		
		public override void ShowComplete()
		{
			base.ShowComplete();
			
			// The interstitial is disallowed before it is shown, so it plays at most once per
			// allowance.
			if (_adsManager.IsInterstitialShowAllowed())
			{
				_adsManager.SetInterstitialShowState(false);				
				_adsManager.ShowInterstitialAd("interstitial_after_lose");
			}
		}

		public override void Hide(string exitCode = "close")
		{
			base.Hide(exitCode);
				
			// Shrinks the gem counter only when all heroes are unlocked, the one case where
			// OnEnable shows it.
			if(_purchaseController.AreAllHeroesUnlocked())
			{
				_gemCounter.DOScale(Vector3.zero,0.2f);
			}
		}
		
		public override void HideComplete()
		{
			// Gem state is reset before the base class finishes hiding and before any follow-up
			// screen opens.
			ScoreManager.Instance.ResetGemStates();
			base.HideComplete();
			
			if (ExitCode == ExitCodeVideoComplete)
			{
				ShowRewardedVideo();
			}
			else if (ExitCode == ExitCodeSkinPopupClicked)
			{
				_uiManager.SkinPopup.PreviousPopup = this;
				_uiManager.SkinPopup.Show();
				
				// Hides the big hero mesh and returns the button preview to the pool. The rotator
				// is then empty, so the next Show spawns a fresh preview.
				CurrentHeroSkinMeshRenderer.gameObject.SetActive(false);
				
				DespawnSkinsButtonMesh();
			}
			else if (ExitCode == ExitCodeSettingsPopupClicked)
			{
				ShowSettingsPopup();
			}
			else if(ExitCode == "start")
			{
				DespawnSkinsButtonMesh();
				_uiManager.SkinPopup.DespawnHeroViewItems();
				
				// When an interstitial is scheduled, only the loading screen is shown and
				// RestartGame is not called here.
				if (_adsManager.InterstitialScheduled)
				{
					UIManager.Instance.Loading.Show();
				}
				else
				{
					_gameManager.RestartGame();
				}
			}
			else if (ExitCode == ExitCodeShowReward)
            {
                _uiManager.RewardPopup.Show();
            }

		}
		
		private void DespawnSkinsButtonMesh()
		{
			// Removes the Animator added by AddSkinsButtonAnimator before the mesh goes back to
			// the pool. This way a reused instance doesn't keep it, and the next AddComponent
			// doesn't meet an existing Animator.
			Destroy(_btnSkinMesh.GetComponent<Animator>());
			PoolUtils.Despawn(_btnSkinMesh, "Skins");
			_btnSkinMesh = null;
		}
		
		private void ShowSettingsPopup()
		{
			_uiManager.SettingsPopup.PreviousPopup = this;
			_uiManager.SettingsPopup.Show();
		}
		
		/// <summary>
		/// Adds one unit of the hero item to the store inventory and deducts its gem price. No
		/// balance check is made here before the deduction.
		/// </summary>
		public void UnlockNextHero(string heroName)
		{
			StoreInventory.GiveItem(heroName, 1);
			PurchaseController.Instance.TakeCurrency(Soomla.Product.CurrencyType.Gem, FeatureHeroes.GetHeroPrice(heroName));
		}
		
		// Show level end popup
		public override void Show()
		{
			base.Show();
			
				// The progress bar animator is cached here on every show; the button handlers'
				// "Hide" triggers depend on it.
				_progressAnimator = _progressBar.GetComponent<Animator>();
				_progressAnimator.SetTrigger("Show");
				ShowMiddleBarContainer();
				
				_nextHeroId = HeroSkinManager.Instance.GetNextToUnlockHeroId();
				bool isUnlockedAllHeroes = false;
				
        		_uiManager.ScoreUI.Hide();
				
				// A preview is spawned only while the rotator has no child, so showing again, for
				// example after a skipped video, keeps the existing preview. The score texts and
				// restart button are also refreshed only in this branch.
				if(_btnSkinsRotator.childCount == 0)
				{
					// The armored glass ball shows only while there is still a hero to unlock.
					// When none is left, a random hero is previewed instead, at scale 1.5 rather
					// than 1.
					_skinsGlassArmored.SetActive(_nextHeroId != null);
					
					if(_nextHeroId == null)
					{
						isUnlockedAllHeroes = true;
						_nextHeroId = HeroSkinManager.Instance.GetRandomHero();
					}
                    float scale = isUnlockedAllHeroes ? 1.5f : 1;
                    
					_btnSkinMesh = PoolManager.Pools["Skins"].Spawn(_nextHeroId);
					_btnSkinMesh.parent = _btnSkinsRotator;
					_btnSkinMesh.localScale = new Vector3(scale,scale,scale);
					_btnSkinMesh.localPosition = Vector3.zero;
					_btnSkinMesh.eulerAngles = new Vector3(0, 0, 0);
					// The mesh is reset to zero rotation and the fixed angle is put on the
					// rotator, so the Animator added next moves the mesh inside a constant pose.
					_btnSkinsRotator.eulerAngles = new Vector3(340,300,20);
		
					foreach(var mat in _btnSkinMesh.GetComponent<MeshRenderer>().materials)
					{
						// Forces every material fully opaque, since a pooled mesh may come back
						// from an earlier fade.
						mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1);
					}
					AddSkinsButtonAnimator();
					
                    UpdateScoreUI();
                    
					BtnRestart.gameObject.SetActive(true);
				}
	
				if(_nextHeroId != null)
				{
					// The skin id string must match a SkinId enum member name, or Enum.Parse
					// throws.
					TopPart.GetComponent<BallGlow>().UpdateGlowColor((SkinId)Enum.Parse(typeof(SkinId), _nextHeroId));
				}
		}
		
		/// <summary>
		/// Coroutine that waits 0.3 s and then picks at most one stripe, in priority order. The
		/// rate stripe comes first. Next is a like stripe, when a page is still unliked and likes
		/// are allowed. Last comes the video stripe, with the no-ads stripe as fallback when no
		/// video is ready. Neither rate nor like is offered on a new high score. The current hero
		/// is shown last in every case.
		/// </summary>
		public IEnumerator ShowTopElement()
		{
			// time between score and play end screen
            yield return new WaitForSeconds(0.3f);
			
			bool welnoraLiked = PlayerPrefsUtils.GetWelnoraLiked ();
			bool whatGamesLiked = PlayerPrefsUtils.GetWhatGamesLiked ();

			if(_gameManager.IsRateUsAllowed() && !ScoreManager.Instance.IsHighScore)
			{
				ShowRateUsStripe();
				_addedGemsCountText.text = "+" + BallSaltr.FeatureFbLike.StripeReward;
			}
			else if(((!welnoraLiked) || (!whatGamesLiked)) && _gameManager.IsFbLikeAllowed() && (!ScoreManager.Instance.IsHighScore))
			{
				//Welnora LIKE
				List<string> page = new List<string>();
                    
                // Only pages not yet liked go into the list. The branch condition ensures at least
                // one entry, so the index below is always valid.
                if(!welnoraLiked)
                {
                    page.Add("welnora");
                }
                if(!whatGamesLiked)
                {
                    page.Add("what");
                }
                    
                // The integer Range excludes its upper bound: with both pages unliked, the index
                // is 0 or 1, and with one page it is always 0.
                int randomIndex = UnityEngine.Random.Range(0, page.Count); 
                string randomName = page[randomIndex];
                    
                if(randomName == "welnora")
                {
                    ShowWelnoraLikeStripe();
                }
				else
				{
				    ShowWhatGamesLikeStripe();
				}
                _addedGemsCountText.text = "+" + BallSaltr.FeatureFbLike.StripeReward;
               }
			else if(!ShowVideoStripeIfIncentivizedVideoIsAvailable())
			{
				ShowNoAdsStripe();
			}
			
			
			
			ShowCurrentHero();
		}
		
		public void ShowCurrentHero()
		{
			// Reuses a mesh already parented as "HeroMesh" in the container. Otherwise it spawns
			// the current skin from the pool and renames it, so later calls find it.
			// DespawnCurrentHero restores the skin-id name before returning it.
			_currentHeroSkinMeshTransform = _heroContainer.Find("HeroMesh");
			string heroId = _heroSkinManager.CurrentSkinId.ToString();

			if(_currentHeroSkinMeshTransform == null)
			{
				_currentHeroSkinMeshTransform = PoolManager.Pools["Skins"].Spawn(heroId);
				_currentHeroSkinMeshTransform.name = "HeroMesh";
				
				
				foreach(var mat in _currentHeroSkinMeshTransform.GetComponent<MeshRenderer>().materials)
				{
					mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1);
				}
			}
			
			_currentHeroSkinMeshTransform.gameObject.SetActive(true);
			_currentHeroSkinMeshTransform.SetParent(_heroContainer.transform);
			_currentHeroSkinMeshTransform.localPosition = Vector2.zero;
			
			// The rigidbody has no gravity and an angular drag of 1.5, so the hero floats and a
			// spin from touch slows down.
			_currentHeroSkinMeshTransform.gameObject.AddComponent<Rigidbody>();
			Rigidbody heroRigidbody = _currentHeroSkinMeshTransform.GetComponent<Rigidbody>();
			heroRigidbody.useGravity = false;
			heroRigidbody.angularDrag = 1.5f;

			// big avatar in level end screen
			_currentHeroSkinMeshTransform.localScale = new Vector3(225f, 225f, 225f);
			_currentHeroSkinMeshTransform.eulerAngles = new Vector3(340, 310, 30);
		
			CurrentHeroSkinMeshRenderer = _currentHeroSkinMeshTransform.GetComponent<MeshRenderer>();
			
			// These two skins get their own angle; the Soldier yaw is 310 - 360 = -50 degrees,
			// with no pitch or roll.
			if(heroId == "Lemon")
			{
				_currentHeroSkinMeshTransform.eulerAngles = new Vector3(340, 215, 30);
			}
			else if(heroId == "Soldier")
			{
				_currentHeroSkinMeshTransform.eulerAngles = new Vector3(0, 310-360, 0);
			}
		
			foreach(var mat in CurrentHeroSkinMeshRenderer.materials)
			{
				// Each material starts transparent and fades to opaque over 0.4 s.
				mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0);
				mat.DOFade(1, 0.4f).Play();
			}
			
			
			// Bounce from the starting 225 scale: up to 355 in 0.25 s, down to 315 in 0.15 s, then
			// to 330 in 0.15 s, for 0.55 s in total.
			var seq = DOTween.Sequence();
				seq.Insert(0.0f, _currentHeroSkinMeshTransform.DOScale(new Vector3(HeroScaleSpecial + 25,HeroScaleSpecial + 25,HeroScaleSpecial + 25),0.25f).SetEase(Ease.Linear));
				seq.Append(_currentHeroSkinMeshTransform.DOScale(new Vector3(HeroScaleSpecial - 15,HeroScaleSpecial - 15,HeroScaleSpecial - 15),0.15f).SetEase(Ease.InFlash));
				seq.Append(_currentHeroSkinMeshTransform.DOScale(new Vector3(HeroScaleSpecial,HeroScaleSpecial,HeroScaleSpecial),0.15f).SetEase(Ease.InFlash));
				
			_heroContainer.anchoredPosition = new Vector3(0, HeroPosYSpecial, 0);
		}
		
		private void AddSkinsButtonAnimator()
		{
			Animator skinsButtonAnimator = _btnSkinMesh.gameObject.AddComponent<Animator>();
			
			skinsButtonAnimator.runtimeAnimatorController = runtimeSkinsButtonAnimator;
			skinsButtonAnimator.enabled = true;
		}
		
		/// <summary>
		/// Expects ShowCurrentHero to have run, since it uses CurrentHeroSkinMeshRenderer and the
		/// cached hero transform.
		/// </summary>
		public void ResetHero()
		{			
			CurrentHeroSkinMeshRenderer.gameObject.SetActive(false);
			_heroContainer.transform.eulerAngles = Vector3.zero;
			DespawnCurrentHero();
		}
		
		private void DespawnCurrentHero()
		{	
			SkinId heroId = _heroSkinManager.CurrentSkinId;
			// Puts the skin id back as the object name in place of "HeroMesh", then removes the
			// rigidbody added in ShowCurrentHero before returning the mesh to the pool.
			_currentHeroSkinMeshTransform.name = heroId.ToString();
			
			Destroy(_currentHeroSkinMeshTransform.GetComponent<Rigidbody>());
			PoolUtils.Despawn(_currentHeroSkinMeshTransform, "Skins");
			_currentHeroSkinMeshTransform = null;
		}
		#endregion
        
		#region Events
		private void OnIncentivizedAdCloseEvent(IncentivizedAdStatus status)
		{
			// Unsubscribes first, so each ShowRewardedVideo call gets exactly one callback.
			_adsManager.IncentivizedAdCloseEvent -= OnIncentivizedAdCloseEvent;
			
			// A completed ad opens the reward popup. Any other status reopens this popup; its Show
			// keeps the existing skins preview, because the rotator still holds it.
			if (status.Equals(IncentivizedAdStatus.Completed))
			{
				_uiManager.RewardPopup.Show();
			}
			else
			{
				Show();				
			}
		}
		#endregion
		
		#region Actions
		private void ShowSpecialStripe()
		{
			// Stripes open with a 0.25 s vertical tween and close with a faster 0.1 s tween; the
			// middle bar uses the same timings.
			_specialContainer.DOScaleY(1f, 0.25f).Play();
		}
		
		public void HideSpecialStripe()
		{
			_specialContainer.DOScaleY(0f, 0.1f).Play();
		}
        
        private void ShowMiddleBarContainer()
        {
            _MiddleBarContainer.DOScaleY(1, 0.25f).Play();
        }
        
        public void HideMiddleBarContainer()
        {
            _MiddleBarContainer.DOScaleY(0, 0.1f).Play();
        }
		#endregion
		
		#region Show/hide stripe functions

		/// <summary>
		/// Deactivates all five stripe variants, so the Show helpers below can enable exactly one.
		/// </summary>
		private void HideAllSpecialItems()
		{
			_btnStripeRate.gameObject.SetActive(false);
			_btnStripeLikeWelnora.gameObject.SetActive(false);
			_btnStripeLikeWhatGames.gameObject.SetActive(false);
			_btnStripeVideo.gameObject.SetActive(false);
			_btnStripeNoAds.gameObject.SetActive(false);
		}
		
		private void ShowRateUsStripe()
		{
			// The rate label is rewritten each time this stripe is shown.
			_rateUsOnText.text = "Rate us on\nPlay store";
			HideAllSpecialItems();
			_btnStripeRate.gameObject.SetActive(true);
			ShowSpecialStripe();
            ShowMiddleBarContainer();
			
		}
		
		private void ShowWelnoraLikeStripe()
		{
			HideAllSpecialItems();
            _btnStripeLikeWelnora.gameObject.SetActive(true);
			ShowSpecialStripe();
            ShowMiddleBarContainer();
		}
		private void ShowWhatGamesLikeStripe()
		{
			HideAllSpecialItems();
			_btnStripeLikeWhatGames.gameObject.SetActive(true);
			ShowSpecialStripe();
            ShowMiddleBarContainer();
		}
		
		
		private void ShowVideoStripe()
		{
			_btnStripeVideo.gameObject.SetActive(true);
			_stripeVideoAnimator.SetTrigger("Idle");
			ShowSpecialStripe();
            ShowMiddleBarContainer();
        }
        
        /// <summary>
        /// Unlike the other stripe helpers, it neither clears other items nor opens the middle bar.
        /// It is reached only after ShowVideoStripeIfIncentivizedVideoIsAvailable has already
        /// hidden all items.
        /// </summary>
        private void ShowNoAdsStripe()
        {
			_btnStripeNoAds.gameObject.SetActive(true);
			ShowSpecialStripe();
			
			int lockedHeroes = PurchaseController.Instance.LockedHeroesCount;
			
			if (lockedHeroes > 0)
			{
				// For example, 3 locked heroes give "3 smashies to go"; 0 gives the unlocked
				// message.
				_txtNoAds.text = lockedHeroes + " smashies to go";
			}
			else
			{
				_txtNoAds.text = "Burger unlocked!";
			}
        }
        
        /// <summary>
        /// Always clears the stripe items first, so when it returns false nothing is left showing;
        /// the caller then decides on a fallback.
        /// </summary>
        private bool ShowVideoStripeIfIncentivizedVideoIsAvailable()
		{
			HideAllSpecialItems();
			
			if (_adsManager.IsIncentivizedVideoAvailable("video_chest_unlock_stripe"))
			{
				ShowVideoStripe();
				return true;
			}
			
			return false;
		}
		#endregion
        
        #region Level end score animations
        /// <summary>
        /// After 1 s, counts the displayed gems down in 14 equal steps, 0.05 s apart. For example,
        /// 28 gems give a step of 2 and show 26, 24, ... down to 0, after which the text is
        /// cleared. With 0 gems the step is 0, the loop never runs, and the text is cleared at
        /// once.
        /// </summary>
        private IEnumerator AnimateCountDown()
        {
            UpdateScoreCounterFontSize();
            yield return new WaitForSeconds(1.0f);
            
            float startingScore = ScoreManager.Instance.GemsEarned;
            float stepValue = startingScore / 14;  
		    
            while(startingScore >= 1)
            {
                yield return new WaitForSeconds(0.05f);
                
                startingScore -= stepValue;
			    _scoreCounterText.text = "+" + (int)startingScore;
		    }
		    
		    _scoreCounterText.text = string.Empty;
        }
        
        private void UpdateScoreCounterFontSize()
        {
            // OnEnable writes "+N" just before this runs, so a text longer than 3 characters means
            // 100 or more gems; e.g. "+150" shrinks the font to 40.
            if (_scoreCounterText.text.Length > 3)
            {
			    _scoreCounterText.fontSize = 40;
			    _scoreCounterText.GetComponent<LayoutElement>().preferredHeight = 62;
            }
        }
        #endregion
        
		#region Score & highscore
        /// <summary>
        /// On a new high score the "new highscore" pair is shown and the regular best-score pair is
        /// hidden; otherwise the reverse. Both count labels hold the same best score.
        /// </summary>
        private void UpdateBestScoreText(bool isHighScore)
        {
            int bestScore = ScoreManager.Instance.BestScore;

            BestScoreCount.text = bestScore.ToString();
            
            //new highscore text
            NewHighscoreCount.gameObject.SetActive(isHighScore);
            NewHighscoreText.gameObject.SetActive(isHighScore);
            NewHighscoreCount.text = bestScore.ToString();

            BestScoreCount.gameObject.SetActive(!isHighScore);
            BestScoreText.gameObject.SetActive(!isHighScore);
        }

        private void UpdateScoreUI()
        {
            bool isHighScore = ScoreManager.Instance.IsHighScore;
            
            // The score label shows gameplay gems, which can differ from the GemsEarned total used
            // by the counter and share. It is hidden on a high score, where the highscore texts
            // take its place.
            ScoreCount.text = ScoreManager.Instance.GameplayEarnedGems.ToString();
            ScoreCount.gameObject.SetActive(!isHighScore);
            ScoreText.gameObject.SetActive(!isHighScore);
            
            UpdateBestScoreText(isHighScore);
        }
        #endregion
        
        #region Unity lifecycle
        void OnDestroy()
        {
			AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
            UITouchRotator.heroClickEvent -= OnHeroClicked;
        }
        
        void OnEnable()
        {
         	// While heroes remain locked, the earned-gems counter animates only if the gem count
         	// changed. Once all are unlocked, the counter and progress-bar button are disabled,
         	// and the gem counter starts from the pre-round total. Hide shrinks it again in that
         	// same case.
         	if (_purchaseController.AreAllHeroesUnlocked() == false)
           	{
                if (ScoreManager.Instance.GemsChanged())
                {
				    _scoreCounterText.text = "+" + ScoreManager.Instance.GemsEarned;
                    StartCoroutine(AnimateCountDown());
                }
			    else
			    {
				    _scoreCounterText.text = string.Empty;
			    }
            }
            else
            {
                _scoreCounterAnimator.gameObject.SetActive(false);
                _btnMiddleBar.interactable = false;

                Text gemCounter = _gemCounter.GetChild(0).GetComponent<Text>();
			    gemCounter.text = ScoreManager.Instance.GemsBefore.ToString();
			   
			    StartCoroutine(_progressBar.UpdateHintText(gemCounter, ScoreManager.Instance.GemsEarned));
                
                _gemCounter.gameObject.SetActive(true);
                _gemCounter.DOScale(Vector3.one,0.2f);
            }
        }
        #endregion
    }
}
