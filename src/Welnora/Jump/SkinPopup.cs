/*
 * Runs the hero skin picker popup: it spawns one view item per hero skin from a pool, stacks them
 * vertically in a snap scroller, and sets the buttons, gauge, lock and unlock hint for whichever
 * item the scroller selects. Awake wires everything once, and each Show/Hide pair subscribes and
 * unsubscribes the purchase callback. Unlocks come from purchases, from a like or follow link that
 * is granted when the app's pause state next changes, or from a hidden repeated-tap gesture in
 * cheats mode. Scroll indices are looked up in a separate hero id order list, so that list must be
 * in the same order as the spawned items.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using PathologicalGames;
using Welnora.Core.UI;
using Welnora.Core.Utils;
using Soomla;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump {
    public class SkinPopup : Popup {
        /// <summary>
        /// Vertical spacing between stacked items, used both to place them and to initialise the
        /// scroll snap, so the two stay in step.
        /// </summary>
        public const float ItemsDistance = 2.2f;
        private const string HeroItemFullName = "Prefabs/UI/Popups/PopupSkins/HeroViewItem";
        /// <summary>
        /// Alpha restored on the 3D gem icon whenever the unlock hint is visible.
        /// </summary>
        private const float Gem3DIconAlpha = 0.9f;

        private AdsManager _adsManager;
        private Transform _scrollSnapTrans;
        private Transform _itemsContainer;
        private Vector3 _itemsContainerInitPos;
        private Vector3 _itemsContainerInitRot;
        private Image _lock;
        public Image _fillArea;
        private Button _btnPlay;
        private Button _btnBack;
        private GameObject _gauge;
        private Button _btnLike;
        private Button _btnFollow;
        private Button _btnCenter;
        private Button _btnNext;
        private Button _btnPrev;
        private Button _btnSaveHero;
        private Image _btnPlayImage;
        private Image _btnLikeImage;
        private Image _btnFollowImage;
        /// <summary>
        /// Set by the like and follow buttons and consumed in OnApplicationPause, which grants this
        /// skin once the app's pause state changes.
        /// </summary>
        private HeroViewItem _itemToUnlockAfterGameReturnsFromBackground;
        private ColorChanger _nameTextColorChanger;
        private Text _nameText;
        private CanvasGroup _unlockHintCanvas;
        private Text _unlockHintTxt;
        private Material _unlockHint3DIcon;

        private HeroSkinManager _skinManager;
        private ScrollSnap _scrollSnap;
        /// <summary>
        /// Cleared shortly after a back hide and set again by Show, so selection events fired while
        /// the popup is closing do not update the selection.
        /// </summary>
        private bool _isSelectedHeroUpdateAllowed = true;
        public HeroViewItem SelectedHeroItem { get; set; }
        public List<HeroViewItem> HeroViewItemsList { get; set; }
        public ScrollSnap ScrollSnap {
            get { return _scrollSnap; }
        }

        private GameManager _gameManager;
        private PurchaseController _purchaseController;
        private ParticleSystem _unlockAnimator;
        private List<string> _heroIdList;

        public Popup PreviousPopup { get; set; }

        /// <summary>
        /// The last centred hero that was tapped; _touchCounter counts further taps on that same
        /// hero for the cheat gesture.
        /// </summary>
        private HeroViewItem touchedHero;
        private int _touchCounter;
        public bool focusToLastHero;
        /// <summary>
        /// Link stored by UpdateButtonsStates for the like or follow item currently shown, and
        /// opened by those buttons.
        /// </summary>
        private string _urlToOpen;
        /// <summary>
        /// False while the tap bounce animation runs; it blocks the like button as well as being
        /// reset when the bounce ends.
        /// </summary>
        private bool _isBtnCenterAllowed = true;
        /// <summary>
        /// Current bounce tween, kept so a new tap can kill it before starting another.
        /// </summary>
        private Tween _tapTween;

        /// <summary>
        /// The purchase controller is set up before the UI because InitUIElements calls
        /// CreateItems, which reads the goods list from it.
        /// </summary>
        public override void Awake() {
            base.Awake();

            InitPurchaseController();
            InitSkinManager();
            InitUIElements();
            InitGameManager();
            InitAdsManager();

            _heroIdList = BallSaltr.FeatureHeroOrder.OrderList;
            InitListeners();
        }

        private void InitListeners() {
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
        }

        /// <summary>
        /// Back presses are ignored unless the popup is fully shown, so a press during show or hide
        /// does nothing.
        /// </summary>
        private void OnAndroidBackButtonClick() {
            if (Status == StatusShown) {
                PerformHide();
            }
        }

        private void InitGameManager() {
            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        private void InitAdsManager() {
            _adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
        }

        private void InitPurchaseController() {
            _purchaseController = PurchaseController.Instance;
        }

        private void InitSkinManager() {
            _skinManager = GameObject.Find("HeroSkinManager").GetComponent<HeroSkinManager>();
        }

        /// <summary>
        /// Looks up every child by name, so renaming a child in the prefab breaks this at startup.
        /// The container's starting pose is saved here so OnSaveHeroClick can tween back to it.
        /// </summary>
        public void InitUIElements() {
            _itemsContainer = transform.Find("Container");
            _itemsContainerInitPos = _itemsContainer.localPosition;
            _itemsContainerInitRot = _itemsContainer.eulerAngles;

            _scrollSnapTrans = _itemsContainer.Find("Scroll");
            _scrollSnap = _scrollSnapTrans.GetComponent<ScrollSnap>();

            _nameText = gameObject.GetChild<Text>("NameText");
            _nameTextColorChanger = _nameText.GetComponent<ColorChanger>();

            _gauge = gameObject.GetChild("Gauge");
            _lock = gameObject.GetChild<Image>("Lock");

            _btnPlay = gameObject.GetChild<Button>("BtnPlay");
            _btnPlay.onClick.AddListener(OnBtnPlayClick);
            _btnPlayImage = _btnPlay.gameObject.GetChild<Image>("Content");

            _btnBack = gameObject.GetChild<Button>("BtnBack");
            _btnBack.onClick.AddListener(OnBtnBackClick);

            _btnLike = gameObject.GetChild<Button>("BtnLike");
            _btnLike.onClick.AddListener(OnBtnLikeClicked);
            _btnLikeImage = _btnLike.gameObject.GetChild<Image>("Content");

            _btnFollow = gameObject.GetChild<Button>("BtnFollow");
            _btnFollow.onClick.AddListener(OnFollowClick);
            _btnFollowImage = _btnFollow.gameObject.GetChild<Image>("Content");

            _btnCenter = gameObject.GetChild<Button>("BtnCenter");
            _btnCenter.onClick.AddListener(OnCenterClick);

            _btnNext = gameObject.GetChild<Button>("BtnNext");
            _btnNext.onClick.AddListener(OnNextClick);

            _btnPrev = gameObject.GetChild<Button>("BtnPrev");
            _btnPrev.onClick.AddListener(OnPrevClick);

            _btnSaveHero = gameObject.GetChild<Button>("BtnSaveHero");
            _btnSaveHero.onClick.AddListener(OnSaveHeroClick);

            _unlockAnimator = transform.Find("UnlockAnimation").GetComponent<ParticleSystem>();

            _unlockHintCanvas = _gauge.transform.Find("HintText").GetComponent<CanvasGroup>();
            _unlockHintTxt = _unlockHintCanvas.transform.Find("TxtUnlockHint").GetComponent<Text>();
            _unlockHint3DIcon = _unlockHintCanvas.transform.Find("Icon/gem3D").GetComponent<MeshRenderer>().material;

            CreateItems();

        }

        /// <summary>
        /// Spawns one pooled item per skin in goods-list order, so list index, scroll index and
        /// vertical position all match. Last() throws on an empty goods list, so at least one skin
        /// is required.
        /// </summary>
        private void CreateItems() {
            HeroViewItemsList = new List<HeroViewItem>();

            List<HeroSkin> goodsList = _purchaseController.ProductsController.GetGoodsList<HeroSkin>();
            var lastItem = goodsList.Last();

            foreach (HeroSkin heroSkin in goodsList) {
                var heroViewItem = PoolManager.Pools["Skins"].Spawn("HeroViewItem").GetComponent<HeroViewItem>();
                heroViewItem.name = "HeroViewItem";

                HeroViewItemsList.Add(heroViewItem);
                // Added to the list before positioning because SetHeroItemPosition uses the item's
                // list index to compute its height.
                _scrollSnapTrans.AddChild(heroViewItem.transform, false);

                SetHeroItemPosition(heroViewItem);

                // Only the final skin in the goods list is flagged as the last hero.
                var isLastHero = heroSkin.Equals(lastItem);
                heroViewItem.Init(heroSkin, isLastHero);

                heroViewItem.GetComponent<ScrollSnapItem>().SelectedEvent += OnHeroItemSelected;
            }

            // The scroller gets the same count and spacing used to place the items, so its snap
            // points line up with them.
            _scrollSnap.Init(goodsList.Count, ItemsDistance);
        }

        /// <summary>
        /// Handles both store purchases and link unlocks. A null purchasedItem means the call came
        /// from OnApplicationPause, so the pending link item's id is used instead. On success only
        /// the first matching item plays the unlock effect, and its buttons and glow are refreshed
        /// 0.1 seconds later. The loading overlay is hidden whether or not the purchase succeeded.
        /// </summary>
        private void OnPurchaseFinished(PurchasableVirtualItem purchasedItem, bool isPurchased) {
            foreach (HeroViewItem item in HeroViewItemsList) {
                var currentItemId = purchasedItem != null
                    ? purchasedItem.ItemId
                    : _itemToUnlockAfterGameReturnsFromBackground.HeroSkin.SkinId.ToString();

                if (isPurchased) {
                    if (item.HeroSkin.SkinId.ToString() == currentItemId) {
                        _unlockAnimator.gameObject.SetActive(true);
                        _unlockAnimator.Play();
                        item.GlassHide(true);

                        DOVirtual.DelayedCall(0.1F, () => {
                            ShowCorrectButton(item);
                            item.SetCorrectGlowColor();
                        });
                        break;
                    }
                }
            }

            UIManager.Instance.Loading.Hide();

        }

        /// <summary>
        /// Hides the banner, removes the glass from unlocked items, then chooses where to focus.
        /// Priority is the last hero if requested, then the next hero to unlock, otherwise the
        /// selected or current skin with the hint hidden.
        /// </summary>
        public override void Show() {
            base.Show();
            _adsManager.allowBannerShow = false;
            _adsManager.HideBanner();

            foreach (HeroViewItem item in HeroViewItemsList) {
                if (item.HeroSkin.IsUnlocked) {
                    item.GlassHide(true);
                    item.SetCorrectGlowColor();
                }
            }
            if (focusToLastHero) {
                FocusToLastItem();
                UpdateHintText();
                _unlockHint3DIcon.color = new Color(_unlockHint3DIcon.color.r,
                    _unlockHint3DIcon.color.g, _unlockHint3DIcon.color.b, Gem3DIconAlpha);
            }
            else if (HeroSkinManager.Instance.GetNextToUnlockHeroId() != null) {
                FocusToNextAvailableItem();
                UpdateHintText();
                _unlockHint3DIcon.color = new Color(_unlockHint3DIcon.color.r,
                    _unlockHint3DIcon.color.g, _unlockHint3DIcon.color.b, Gem3DIconAlpha);
            }
            else {
                _unlockHintCanvas.alpha = 0F;
                _unlockHint3DIcon.color = new Color(_unlockHint3DIcon.color.r,
                    _unlockHint3DIcon.color.g, _unlockHint3DIcon.color.b, 0F);
                FocusToSelectedItem();
            }

            // Subscribed here and unsubscribed in Hide, so purchase results only reach this popup
            // while it is open.
            _purchaseController.PurchaseFinishedEvent += OnPurchaseFinished;
            HideUnnecessaryButtons();
            _isSelectedHeroUpdateAllowed = true;
            // focusToLastHero applies to a single Show and is then reset.
            focusToLastHero = false;
        }

        /// <summary>
        /// Shows the gem balance against the next hero's price, for example a balance of 40 and a
        /// price of 100 gives "40/100". The text is left unchanged when no hero is next to unlock.
        /// </summary>
        private void UpdateHintText() {
            if (HeroSkinManager.Instance.GetNextToUnlockHeroId() != null) {
                var currentGems = _purchaseController.GetCurrencyBalance(Soomla.Product.CurrencyType.Gem);
                var gemsForNextHero = HeroSkinManager.Instance.GetPriceOfNextHeroToUnlock();

                _unlockHintTxt.text = "" + currentGems + "/" + gemsForNextHero;
            }
        }

        /// <summary>
        /// "start" restarts the game and returns all items to the pool. "back" reopens the previous
        /// popup, raising the level-show event first for a LevelStartPopup, then clears the
        /// reference so it is not shown again.
        /// </summary>
        public override void HideComplete() {
            base.HideComplete();
            if (ExitCode == "start") {
                _gameManager.RestartGame();
                DespawnHeroViewItems();
            }
            else if (ExitCode == "back" && PreviousPopup) {
                if (PreviousPopup is LevelStartPopup) {
                    VisualStatesEventsDispatcher.DispatchLevelShowEvent();
                }
                PreviousPopup.Show();
                PreviousPopup = null;
            }
        }

        public override void Hide(string exitCode = "close") {
            base.Hide(exitCode);

            if (HeroSkinManager.Instance.GetNextToUnlockHeroId() != null) {
                HideUnlockHint();
            }

            _purchaseController.PurchaseFinishedEvent -= OnPurchaseFinished;
        }

        /// <summary>
        /// Applies the selected skin before hiding with "start", which then restarts the game in
        /// HideComplete.
        /// </summary>
        private void OnBtnPlayClick() {
            _skinManager.ChangeHeroSkin(SelectedHeroItem.HeroSkin.SkinId);

            Hide("start");
        }

        /// <summary>
        /// Each item's mesh is despawned before the item itself is returned to the "Skins" pool.
        /// </summary>
        public void DespawnHeroViewItems() {
            foreach (HeroViewItem heroViewItem in HeroViewItemsList) {
                heroViewItem.DespawnMesh();
                heroViewItem.transform.Despawn("Skins");
            }
        }

        /// <summary>
        /// Unlocked items show the Play button. A locked item shows its unlock controls only when
        /// it is the next hero to unlock; otherwise it shows the lock. Ids are compared as strings.
        /// </summary>
        private void ShowCorrectButton(HeroViewItem selectedItem) {
            if (selectedItem.HeroSkin.IsUnlocked) {
                UpdateButtonsStates(UnlockType.Free, string.Empty, false);
            }
            else {
                // if item is next to unlock so is not locked
                var isLocked = HeroSkinManager.Instance.GetNextToUnlockHeroId() != selectedItem.HeroSkin.SkinId.ToString();

                UpdateButtonsStates(selectedItem.HeroSkin.UnlockType,
                    selectedItem.HeroSkin.URL,
                    isLocked);
            }
        }

        /// <summary>
        /// Hides every control first, then shows exactly one set: the lock, the gauge for Buy, the
        /// gauge plus a link button for Like or Follow, or Play for Free and any other type. The
        /// gauge fill is refreshed whenever a next-to-unlock hero exists, even when the gauge stays
        /// hidden.
        /// </summary>
        private void UpdateButtonsStates(UnlockType unlockType = UnlockType.Free, string url = "", bool isLocked = true) {
            _btnPlay.gameObject.SetActive(false);
            _gauge.SetActive(false);
            _btnLike.gameObject.SetActive(false);
            _btnFollow.gameObject.SetActive(false);
            _lock.gameObject.SetActive(false);

            if (isLocked) {
                _lock.gameObject.SetActive(true);
            }
            else {
                switch (unlockType) {
                    case UnlockType.Buy:
                        _gauge.SetActive(true);
                        break;
                    case UnlockType.Like:
                        _urlToOpen = url;
                        _btnLike.gameObject.SetActive(true);
                        ChangeButtonColor(_btnLikeImage);
                        _gauge.SetActive(true);
                        break;
                    case UnlockType.Follow:
                        _urlToOpen = url;
                        _btnFollow.gameObject.SetActive(true);
                        ChangeButtonColor(_btnFollowImage);
                        _gauge.SetActive(true);
                        break;
                    default:
                        _btnPlay.gameObject.SetActive(true);
                        ChangeButtonColor(_btnPlayImage);
                        break;
                }

                if (HeroSkinManager.Instance.GetNextToUnlockHeroId() != null) {
                    _fillArea.fillAmount = CalculateGaugePercentage();
                }
            }
        }

        /// <summary>
        /// Returns the fill fraction as balance over price, for example 30 gems toward a 60-gem
        /// hero gives 0.5. Because the balance can exceed the price, the value can go above 1.
        /// </summary>
        private float CalculateGaugePercentage() {
            float gemBalance = _purchaseController.GetCurrencyBalance(Soomla.Product.CurrencyType.Gem);
            return gemBalance / HeroSkinManager.Instance.GetPriceOfNextHeroToUnlock();
        }

        /// <summary>
        /// Starts from orange for the button and blue for the name. Like and Follow items turn the
        /// button blue, and an unlocked selection turns both green, overriding the blue. With no
        /// image passed, the name colour is handed to its ColorChanger instead.
        /// </summary>
        private void ChangeButtonColor(Image button = null) {
            Color btnColor = new Color(1.0f, 0.549019623f, 0.105882354f);
            Color infoColor = new Color(0.462745112f, 0.552941203f, 1);

            if (SelectedHeroItem) {
                // change color to button if item type is CALL TO ACTION
                if (SelectedHeroItem.HeroSkin.UnlockType == UnlockType.Follow
                    || SelectedHeroItem.HeroSkin.UnlockType == UnlockType.Like
                ) {
                    btnColor = new Color(0.274509817f, 0.392156869f, 0.960784316f);
                }
            }

            if (SelectedHeroItem && HeroSkinManager.Instance.IsSkinUnlocked(SelectedHeroItem.HeroSkin)) {
                btnColor = new Color(0.443137258f, 0.807843149f, 0.176470593f);
                infoColor = new Color(0.443137258f, 0.807843149f, 0.176470593f);
            }

            if (button != null) {
                button.color = btnColor;
                _nameText.color = infoColor;
            }
            else {
                _nameTextColorChanger.UpdateColor();
            }
        }

        /// <summary>
        /// Unlike UpdateButtonsStates, this leaves the Play button untouched.
        /// </summary>
        private void HideUnnecessaryButtons() {
            _gauge.gameObject.SetActive(false);
            _btnLike.gameObject.SetActive(false);
            _btnFollow.gameObject.SetActive(false);
            _lock.gameObject.SetActive(false);
        }

        /// <summary>
        /// The item is remembered before leaving the app so the unlock can be granted in
        /// OnApplicationPause.
        /// </summary>
        private void OnFollowClick() {
            _itemToUnlockAfterGameReturnsFromBackground = SelectedHeroItem;
            Application.OpenURL(_urlToOpen);
        }

        private void OnBtnLikeClicked() {
            if (!_isBtnCenterAllowed) {
                return;
            }
            _itemToUnlockAfterGameReturnsFromBackground = SelectedHeroItem;
            FBPage.Open(_urlToOpen);
        }

        /// <summary>
        /// Treats the item scaled to at least 1.85 as the centred hero. The first tap on a hero
        /// sets the counter to 0 and each further tap adds 1, so in cheats mode the fifth
        /// consecutive tap (counter 4) triggers the cheat. It relocks all heroes if this one is
        /// unlocked, or unlocks up to it otherwise. Every tap also plays a 0.15 s out-and-back
        /// bounce that blocks dragging until it finishes.
        /// </summary>
        private void OnCenterClick() {
            for (int i = 0; i < HeroViewItemsList.Count; i++) {
                HeroViewItem hero = HeroViewItemsList[i];
                if (hero.transform.localScale.x >= 1.85f) {
                    if (touchedHero == null) {
                        touchedHero = hero;
                    }
                    else if (touchedHero == hero) {
                        _touchCounter++;
                    }
                    else {
                        touchedHero = hero;
                        _touchCounter = 0;
                    }

                    if (_touchCounter == 4 && GameManager.isCheatsMode) {
                        _touchCounter = 0;

                        if (hero.HeroSkin.IsUnlocked) {
                            ResetHeroes();
                        }
                        else {
                            UnlockToSelectedHero(hero);
                        }
                    }

                    _scrollSnap.dragAllowed = false;
                    _isBtnCenterAllowed = false;

                    // Play animation to make bounce effect to hero on effect

                    // Items rest at x 0 (SetHeroItemPosition), so a bounce cut short by a new
                    // tap still returns there.
                    var startPosition = new Vector3(0F, hero.transform.localPosition.y, hero.transform.localPosition.z);
                    // Bounce target is 0.2 units to the right of the rest position.
                    var endPosition = new Vector3(
                        startPosition.x + 0.2F,
                        hero.transform.localPosition.y,
                        hero.transform.localPosition.z);

                    if (_tapTween != null) _tapTween.Kill();

                    _tapTween = hero.transform.DOLocalMove(endPosition, 0.15F).OnComplete(() => {
                        _tapTween = hero.transform.DOLocalMove(startPosition, 0.15F).OnComplete(() => {
                            _scrollSnap.dragAllowed = true;
                            _isBtnCenterAllowed = true;
                        });
                    });
                }
            }
        }

        /// <summary>
        /// Walks the list in order, unlocking every locked item up to and including the matching
        /// hero. The match sets isFind but is still processed in that pass, and the loop stops on
        /// the next iteration. The buttons are then refreshed for the first item in the list.
        /// </summary>
        private void UnlockToSelectedHero(HeroViewItem hero) {
            var isFind = false;

            for (int i = 0; i < HeroViewItemsList.Count; i++) {
                if (isFind) {
                    break;
                }

                HeroViewItem currentItem = HeroViewItemsList[i];

                if (currentItem.HeroSkin.SkinId.ToString() == hero.HeroSkin.SkinId.ToString()) {
                    isFind = true;
                }

                if (!currentItem.HeroSkin.IsUnlocked) {
                    currentItem.GlassHide(true);
                    currentItem.HeroSkin.Unlock();
                    currentItem.SetCorrectGlowColor();
                }
            }

            ShowCorrectButton(HeroViewItemsList[0]);
        }

        /// <summary>
        /// Relocks every unlocked item from index 1 onward, restores its glass, and then refreshes
        /// the buttons for the first item.
        /// </summary>
        private void ResetHeroes() {
            // start from 1 hero because 0 hero is always unlocked

            for (int i = 1; i < HeroViewItemsList.Count; i++) {
                HeroViewItem currentItem = HeroViewItemsList[i];
                if (currentItem.HeroSkin.IsUnlocked) {
                    currentItem.GlassHide(false);
                    currentItem.HeroSkin.Lock();
                    currentItem.SetCorrectGlowColor();
                }
            }

            ShowCorrectButton(HeroViewItemsList[0]);
        }

        private void OnNextClick() {
            FocusToNextItem();
        }

        private void OnPrevClick() {
            FocusToPrevItem();
        }

        /// <summary>
        /// The save button is made non-interactive before it fades so it cannot be pressed twice.
        /// The container tweens back to the pose saved in InitUIElements over one second, then the
        /// scroller animates to the first hero.
        /// </summary>
        private void OnSaveHeroClick() {
            var btnSaveHeroCanvasGroup = _btnSaveHero.GetComponent<CanvasGroup>();
            btnSaveHeroCanvasGroup.interactable = false;
            btnSaveHeroCanvasGroup.blocksRaycasts = false;
            btnSaveHeroCanvasGroup.DOFade(0F, 0.25F).Play();
            _itemsContainer.DORotate(_itemsContainerInitRot, 1f, RotateMode.Fast).Play();
            _itemsContainer.DOLocalMove(_itemsContainerInitPos, 1f).Play().OnComplete(() => {
                FocusToIndex(0, true);
            });

        }

        /// <summary>
        /// Unity calls this on both pause and resume. Whenever a link item is pending, it is
        /// granted through the store inventory, the purchase handler runs with a null item, and the
        /// pending item is cleared so the unlock is given once.
        /// </summary>
        public void OnApplicationPause(bool pause) {
            if (_itemToUnlockAfterGameReturnsFromBackground != null) {
                StoreInventory.GiveItem(_itemToUnlockAfterGameReturnsFromBackground.HeroSkin.SkinId.ToString(), 1);
                OnPurchaseFinished(null, true);
                _itemToUnlockAfterGameReturnsFromBackground = null;
            }
        }

        /// <summary>
        /// Reacts only when the selection actually changes. It toggles the unlock hint, moves the
        /// idle animation to the new item, updates the name and refreshes the buttons.
        /// </summary>
        private void OnHeroItemSelected(ScrollSnapItem item) {
            var heroItem = item.GetComponent<HeroViewItem>();
            if (!_isSelectedHeroUpdateAllowed) {
                return;
            }

            if (SelectedHeroItem == null || heroItem != SelectedHeroItem) {
                AudioPlayer.Instance.PlaySound(GameSound.Scroll);

                if (HeroSkinManager.Instance.GetNextToUnlockHeroId() == heroItem.HeroSkin.SkinId.ToString()) {
                    ShowUnlockHint();
                }
                else {
                    HideUnlockHint();
                }

                if (SelectedHeroItem != null) {
                    SelectedHeroItem.StopIdleAnimation();
                }

                SelectedHeroItem = heroItem;
                SelectedHeroItem.StartIdleAnimations();

                string heroName = SelectedHeroItem.HeroSkin.SkinName.ToUpper();

                if (heroName.Equals("BURGER")) {
                    heroItem.ScaleAnimation();
                }

                // Item 0 shows just its name, and later items are numbered by list index, for
                // example index 3 named "ace" shows "3. ACE".
                int heroIndex = HeroViewItemsList.IndexOf(SelectedHeroItem);
                if (heroIndex > 0) {
                    _nameText.text = "" + heroIndex + ". " + heroName;
                }
                else {
                    _nameText.text = heroName;
                }
                ShowCorrectButton(SelectedHeroItem);
            }
        }

        /// <summary>
        /// Existing fades on the canvas are killed first so a show and a hide in quick succession
        /// do not fight. Nothing is tweened when the hint is already at the target alpha.
        /// </summary>
        private void ShowUnlockHint() {
            if (_unlockHintCanvas.alpha != 1) {
                DOTween.Kill(_unlockHintCanvas);
                _unlockHintCanvas.DOFade(1F, 0.15F).Play();
                _unlockHint3DIcon.DOFade(Gem3DIconAlpha, 0.15f).Play();
            }
        }

        private void HideUnlockHint() {
            if (_unlockHintCanvas.alpha != 0) {
                DOTween.Kill(_unlockHintCanvas);
                _unlockHintCanvas.DOFade(0F, 0.15F).Play();
                _unlockHint3DIcon.DOFade(0F, 0.15f).Play();
            }
        }

        /// <summary>
        /// Selection is disabled and cleared 0.03 s after the hide starts, so the next Show's
        /// FocusToSelectedItem falls back to the current skin id.
        /// </summary>
        private void PerformHide() {
            DOVirtual.DelayedCall(0.03F, () => {
                _isSelectedHeroUpdateAllowed = false;
                SelectedHeroItem = null;
            });

            Hide("back");
        }

        private void OnBtnBackClick() {
            PerformHide();
        }

        /// <summary>
        /// Relies on the item already being in the list, for example the third item gets index 2
        /// and y = 2 × 2.2 = 4.4.
        /// </summary>
        private void SetHeroItemPosition(HeroViewItem heroItem) {
            var index = HeroViewItemsList.IndexOf(heroItem);

            heroItem.transform.localPosition = new Vector3(0F, index * ItemsDistance, 0F);
        }

        /// <summary>
        /// When an item is selected, its buttons are refreshed after 0.5 s, reading
        /// SelectedHeroItem at that time so the item selected by the new focus is used. With no
        /// selection, the Play state is shown.
        /// </summary>
        private void FocusToIndex(int index, bool withAnim = false) {
            if (withAnim) {
                _scrollSnap.FocusToIndexWithAnim(index);
            }
            else {
                _scrollSnap.FocusToIndex(index);
            }

            if (SelectedHeroItem) {
                DOVirtual.DelayedCall(0.5F, () => {
                    ShowCorrectButton(SelectedHeroItem);
                });
            }
            else {
                UpdateButtonsStates(UnlockType.Free, string.Empty, isLocked: false);
            }
        }

        /// <summary>
        /// Uses the equipped skin when nothing is selected. An id missing from the order list gives
        /// index -1.
        /// </summary>
        private void FocusToSelectedItem() {
            SkinId currentHeroId = SelectedHeroItem == null ? _skinManager.CurrentSkinId : SelectedHeroItem.HeroSkin.SkinId;
            var index = _heroIdList.IndexOf(currentHeroId.ToString());

            FocusToIndex(index);
        }

        private void FocusToNextAvailableItem() {
            int index = _heroIdList.IndexOf(HeroSkinManager.Instance.GetNextToUnlockHeroId());

            FocusToIndex(index);
        }

        /// <summary>
        /// Steps one position in the order list and stops at the end. An id that is not found gives
        /// -1 + 1 = 0, so it jumps to the first hero.
        /// </summary>
        private void FocusToNextItem() {
            var currentHero = SelectedHeroItem == null ? _skinManager.CurrentSkinId : SelectedHeroItem.HeroSkin.SkinId;
            var index = _heroIdList.IndexOf(currentHero.ToString()) + 1;

            if (index < _heroIdList.Count) {
                FocusToIndex(index, true);
            }
        }

        /// <summary>
        /// Steps back one position and does nothing at the first hero.
        /// </summary>
        private void FocusToPrevItem() {
            var currentHero = SelectedHeroItem == null ? _skinManager.CurrentSkinId : SelectedHeroItem.HeroSkin.SkinId;
            var index = _heroIdList.IndexOf(currentHero.ToString()) - 1;

            if (index >= 0) {
                FocusToIndex(index, true);
            }
        }

        private void FocusToLastItem() {
            FocusToIndex(_heroIdList.Count - 1);
        }

        /// <summary>
        /// Detaches every handler attached in Awake, CreateItems and Show so the singletons and
        /// items do not call into this destroyed popup.
        /// </summary>
        public void OnDestroy() {
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
            _purchaseController.PurchaseFinishedEvent -= OnPurchaseFinished;
            foreach (HeroViewItem heroViewItem in HeroViewItemsList) {
                heroViewItem.GetComponent<ScrollSnapItem>().SelectedEvent -= OnHeroItemSelected;
            }
        }

    }
}
