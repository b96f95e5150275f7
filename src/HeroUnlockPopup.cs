/*
 * Runs the post-level hero unlock screen. Show counts down the gems just earned, spawns the
 * current hero, picks the next hero's glass (armored if it is a boss), and spawns the next hero
 * inside that glass. Tapping claim grants the hero and charges its price, breaks the glass, and
 * starts the buttons' hide animation. That animation's event calls ClaimBtnHideEnd_ANIMATOR, which
 * starts the looping hero spin and shows OK. Tapping OK equips the hero and hides the popup. For a
 * boss, a burger prefab is also spawned before the popup hides again. HideComplete resets state
 * and may open the level end and rate popups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using static BallSaltr;
using DG.Tweening;
using Welnora.Core.UI;
using Welnora.Jump;
using PathologicalGames;
using Soomla;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

public class HeroUnlockPopup : Popup
{
    /// <summary>
    /// Exit codes passed to Hide. HideComplete only reacts to the level end code.
    /// </summary>
    public const string ExitCodeLevelEndStart = "LevelEndStart";
    public const string ExitCodeBurgerAnimStart = "BurgerAnimStart";


    // GameObjects names
    private string currentHeroContainerGoName = "CurrentHeroContainer";
    private string newHeroContainerGoName = "NewHeroContainer";
    private string unlockTextGoName = "UnlockText";
    private string unlockParticlesGoName = "UnlockParticles";
    private string btnClaimGoName = "Buttons/BtnClaim"; //Claim is "Song Unlock" btn
    private string btnSkipGoName = "Buttons/BtnSkip";
    private string btnOkGoName = "Buttons/BtnOk"; //Ok is "OK" btn
    private string txtGemCounterGoName = "GemCount";
    public const string _addedGemCounterAnimatorGoName = "AddedGemCounter";

    private UIManager _uiManager;
    private PurchaseController _purchaseController;

    private HeroUnlockProgressBar _progressBar;
    private HeroUnlockButtonsController _buttonsController;
    private bool _isNextHeroBoss;

    private string _nextHeroId;

    // Canvas References
    private Transform _currentHeroMesh;
    private Transform _currentHeroContainer;

    private Transform _newHeroMesh;
    private Transform _newHeroContainer;
    private GameObject _burgerEatEnd;

    private Text _unlockText;
    private Text _gemCounter;
    private Text _btnClaimText;
    private Text _addedGemsCountText; // End of Level Added gems text

    private Button _btnClaim;
    private Button _btnOk;

    public RuntimeAnimatorController glassAnim;
    public RuntimeAnimatorController glassArmoredAnim;


    private ParticleSystem _particles;


    private Animator _addedGemCounterAnimator;
    private Animator _buttonsControllerAnimator;
    private Animator _unlockAnimator;

    private MeshRenderer _glassMesh;
    private Sequence _heroUnlockShow;
    /// <summary>
    /// Values compared against the unlocked skin count minus one when deciding whether to offer the
    /// rate popup.
    /// </summary>
    private List<int> _heroesIndexesForShowRatePopup;

    public override void Awake()
    {
        base.Awake();
        Init();
        InitUIElements();
        InitUIManager();
        InitControllers();
        // The UI elements must be found before SubscripeToEvents adds the button listeners.
        SubscripeToEvents();
    }

    public override void Show()
    {
        base.Show();
        AddedGemsAnimation();
        // CreateGlass has to run before CreateNewHero, because it sets _nextHeroId and _glassMesh,
        // which CreateNewHero uses.
        CreateCurrentHero();
        CreateGlass();
        CreateNewHero();
        _buttonsController.ClaimBtnShow();
        _gemCounter.text = ScoreManager.Instance.GemsAfter.ToString();
    }

    public override void HideComplete()
    {
        base.HideComplete();
        // Restoring the glass name here matters because CreateGlass looks the glass up by its
        // original name on the next Show.
        ResetToInitialValues();
        ScoreManager.Instance.ResetGemStates();

        if (ExitCode == ExitCodeLevelEndStart)
        {
            _uiManager.LevelEndPopup.Show();

            // The native rating prompt is tried first. The in-game rate popup appears only when
            // ShowNativeRate returns false.
            if (ShoudShowRatePopup() && !PlayerPrefsUtils.IsRateUsPopupShowed())
            {
                if (!_uiManager.ShowNativeRate())
                {
                    _uiManager.RatePopup.Show();
                }
                    
            }
        }
    }

    private bool ShoudShowRatePopup()
    {
        // Uses the number of unlocked skins minus one as an index. For example, with 4 skins
        // unlocked the list must contain 3.
        return _heroesIndexesForShowRatePopup.Contains(
                    HeroSkinManager.Instance.GetUnlockedSkins()
                    .Count - 1);
    }

    #region Initialization

    private void Init()
    {
        _heroesIndexesForShowRatePopup = BallSaltr.FeatureRateUs.PopupFrequency;
    }

    private void InitUIElements()
    {
        _currentHeroContainer = transform.Find(currentHeroContainerGoName).transform;
        _newHeroContainer = transform.Find(newHeroContainerGoName).transform;
        _particles = transform.Find(unlockParticlesGoName).GetComponent<ParticleSystem>();

        _progressBar = GetComponent<HeroUnlockProgressBar>();
        _unlockText = transform.Find(unlockTextGoName).GetComponent<Text>();
        _btnClaim = transform.Find(btnClaimGoName).GetComponent<Button>();
        _btnOk = transform.Find(btnOkGoName).GetComponent<Button>();

        _btnClaimText = _btnClaim.transform.Find("Reflection/Text").GetComponent<Text>();

        _buttonsControllerAnimator = transform.Find("Buttons").GetComponent<Animator>();

        _gemCounter = transform.Find(txtGemCounterGoName).GetChild(0).GetComponent<Text>();

        _addedGemCounterAnimator = transform.Find(_addedGemCounterAnimatorGoName).GetComponent<Animator>();
        _addedGemsCountText =
            _addedGemCounterAnimator.transform.Find("Text").GetComponent<Text>();
    }

    private void InitUIManager()
    {
        _uiManager = GameObject.Find("UI").GetComponent<UIManager>();
    }

    private void InitControllers()
    {
        _purchaseController = PurchaseController.Instance;
        // Passing true lets the search also find the controller on an inactive child.
        _buttonsController = GetComponentInChildren<HeroUnlockButtonsController>(true);
    }

    private void SubscripeToEvents()
    {
        // The handler subscribes to a static event, so OnDestroy must remove it, or the event
        // would keep calling into a destroyed popup.
        UITouchRotator.TouchedEvent += TouchedEventHandler;
        _btnClaim.onClick.AddListener(OnBtnClaimTap);
        _btnOk.onClick.AddListener(OnBtnOkTap);
    }

    #endregion

    public void UnlockNextHero(string heroName)
    {
        // Adds one unit of the hero item to the Soomla inventory, then deducts that hero's gem
        // price through the purchase controller.
        StoreInventory.GiveItem(heroName, 1);
        _purchaseController.TakeCurrency(Soomla.Product.CurrencyType.Gem, FeatureHeroes.GetHeroPrice(heroName));
    }

    // SPAWN CURRENT HERO
    public void CreateCurrentHero() 
    {
        var currentHeroId = HeroSkinManager.Instance.CurrentSkinId.ToString();
        _currentHeroMesh = PoolManager.Pools["Skins"].Spawn(currentHeroId);
        _currentHeroMesh.name = "CurrentHeroMesh";
        _currentHeroMesh.SetParent(_currentHeroContainer.transform);
        _currentHeroMesh.localPosition = new Vector3(0, 0, 0);
        _currentHeroMesh.localScale = new Vector3(500f, 500f, 500f);
        // These are world angles, not local ones. ApplyCustomAngleForSomeHeroes then replaces them
        // for the two hero ids it checks.
        _currentHeroMesh.eulerAngles = new Vector3(0, 270, 10);

        ApplyCustomAngleForSomeHeroes(currentHeroId);


        foreach (var material in _currentHeroMesh.GetComponent<MeshRenderer>().materials)
        {
            // Tweens every material's alpha to fully opaque over one second.
            material.DOFade(1, 1f);
        } 
    }

    private void ApplyCustomAngleForSomeHeroes(string currentHeroId)
    {
        if (currentHeroId == "Lemon")
        {
            _currentHeroMesh.eulerAngles = new Vector3(340,215,30);
        }

        else if (currentHeroId == "Soldier")
        {
            _currentHeroMesh.eulerAngles = new Vector3(0, -50f, 0);
        }
    }

    public void CreateNewHero() // SPAWN NEW HERO
    {
        _newHeroMesh = PoolManager.Pools["Skins"].Spawn(_nextHeroId);
        _newHeroMesh.name = "NewHeroMesh";
        // Passing false keeps the local values below relative to the glass rather than keeping the
        // hero's world pose.
        _newHeroMesh.SetParent(_glassMesh.transform, false);
        _newHeroMesh.localPosition = new Vector3(0f, 0f, 2.7f);
        _newHeroMesh.localEulerAngles = new Vector3(180f, 90f, 90f);
        _newHeroMesh.localScale = new Vector3(3f, 3f, 3f);

        foreach (var material in _newHeroMesh.GetComponent<MeshRenderer>().materials)
        {
            material.DOFade(1, 1f);
        }
    }

    public void CreateGlass()
    {
        _nextHeroId = HeroSkinManager.Instance.GetNextToUnlockHeroId();
        _isNextHeroBoss = PurchaseController.Instance.IsBoss(_nextHeroId);
        // The boss flag picks both the glass object and its animator controller, and
        // ResetToInitialValues reuses it to restore the name.
        var glassContainerName = _isNextHeroBoss ? "glass_ball_armored" : "glass_ball_normal";
        _glassMesh = _newHeroContainer.Find(glassContainerName).GetComponent<MeshRenderer>();
        // The renamed glass is restored to its container name in ResetToInitialValues.
        _glassMesh.gameObject.name = "glass_ball";


        // GLASS ANIM
        _unlockAnimator = transform.Find("NewHeroContainer").GetComponent<Animator>();
        _unlockAnimator.runtimeAnimatorController = _isNextHeroBoss ? glassArmoredAnim : glassAnim;
        _unlockAnimator.enabled = true;

        _glassMesh.gameObject.SetActive(true);
        // The claim button text shows the gem price of the next hero.
        _btnClaimText.text = HeroSkinManager.Instance.GetPriceOfNextHeroToUnlock().ToString();
    }

    private void HideGlass()
    {
        // Deactivating the glass would also hide its children, so the hero is moved back under the
        // container and given container-space scale, position and rotation.
        _glassMesh.gameObject.SetActive(false);
        _newHeroMesh.SetParent(_newHeroContainer);
        _newHeroMesh.localScale = new Vector3(300f, 300f, 300f);
        _newHeroMesh.localPosition = new Vector3(0, 250, 0);
        _newHeroMesh.localEulerAngles = new Vector3(0, 270f, 0);
    }

    private void OnBtnClaimTap() // This is Claim Button in Hero Panel
    {
        // Disabled first so a second tap cannot grant the hero and charge for it twice;
        // ResetToInitialValues re-enables it.
        _btnClaim.interactable = false;

        UnlockNextHero(_nextHeroId);
        _particles.Play();

        _unlockAnimator.SetTrigger("RayExplosion");

        HideGlass();

        // When this hide animation ends, its event reaches ClaimBtnHideEnd_ANIMATOR through
        // HeroUnlockButtonsController.
        _buttonsControllerAnimator.SetTrigger("ClaimBtnHide");
        
        _progressBar.ClaimButtonPressed();

        // Enum.Parse throws if _nextHeroId is not a SkinId name. The display name is split into
        // words, so "FireBall" becomes "Fire Ball" on the first line.
        var heroName = HeroSkinManager.Instance.GetSkinName((SkinId)Enum.Parse(typeof(SkinId), _nextHeroId));
        var heroNameStylized = SplitCamelCase(heroName);

        _unlockText.text = heroNameStylized + "\nunlocked" ;
        BallAnalytics.Instance.TrackCharacterUnlock(_nextHeroId);
    }

    // ANIMATOR_EVENTS
    public void ClaimBtnHideEnd_ANIMATOR()
    {
        AnimateHeroShow();
        _buttonsControllerAnimator.SetTrigger("OkBtnShow");
    }

    private void OnBtnOkTap() // OK Button in Hero Panel
    {
        _buttonsController.OkBtnHide();
        // Equips the hero that was just unlocked before the popup hides.
        HeroSkinManager.Instance.ChangeHeroSkin((SkinId)
            Enum.Parse(typeof(SkinId), _nextHeroId));
        Hide(ExitCodeLevelEndStart);

        var isBossJustUnlocked = PurchaseController.Instance.IsBoss(_nextHeroId);
        if (isBossJustUnlocked)
        {
            // The looping spin is stopped before the boss rotates back to zero. Otherwise both
            // tweens would drive its rotation.
            _heroUnlockShow.Kill(); //remove HeroUnloackshow Tween
            _newHeroMesh.DORotate(Vector3.zero, 0.3f)
            .OnComplete(() =>
                {
                    _newHeroContainer.gameObject.SetActive(false);
                    // The burger prefab is loaded from Resources and placed under the UI root at a
                    // fixed local pose.
                    _burgerEatEnd = Instantiate(Resources.Load("Prefabs/UI/Popups/BurgerEat")) as GameObject;
                    _burgerEatEnd.transform.SetParent(_uiManager.transform, false);
                    _burgerEatEnd.transform.localPosition = new Vector3(0f, -1480.1f, -110f);
                    _burgerEatEnd.transform.localEulerAngles = new Vector3(90f, 180f, 0f);

                    _burgerEatEnd.GetComponent<Animator>().enabled = true;

                    // The boss path calls Hide a second time, this time with the burger exit code,
                    // once the rotation has finished.
                    Hide(ExitCodeBurgerAnimStart);
                }
            );
        }
        else
            AnimateHeroHide();
    }

    // ANIMATE NEW HERO SHOW
    public void AnimateHeroShow()
    {
        var leftRotate = new Vector3(0, -150, 0);
        var rightRotate = new Vector3(0, -90, 0);

        AudioPlayer.Instance.PlaySound(GameSound.HeroUnlock, false);

        var rotationTime = 0.3f;

        _heroUnlockShow = DOTween.Sequence();
        // The scale tween runs on its own, outside the sequence, so it plays once while only the
        // rotation loops.
        _newHeroMesh.DOScale(420f, rotationTime);

        _heroUnlockShow.Append(_newHeroMesh.DOLocalRotate(leftRotate, 2f));
        _heroUnlockShow.Append(_newHeroMesh.DOLocalRotate(rightRotate, 2f));

        // Swings between Y angles of -150 and -90, two seconds each way. With -1 loops it repeats
        // until killed by a touch, the OK tap, or AnimateHeroHide.
        _heroUnlockShow.SetLoops(-1).Play();
    }

    // ANIMATE NEW HERO HIDE
    public void AnimateHeroHide()
    {
        // Kills the spin before shrinking the hero to zero scale over 0.3 seconds.
        _heroUnlockShow.Kill(); //remove HeroUnloackshow Tween
        
        var heroHide = DOTween.Sequence();
        heroHide.Join(_newHeroMesh.DOScale(0, 0.3f));
        heroHide.SetEase(Ease.InOutSine);
        heroHide.Play();
    }

    private string SplitCamelCase(string text)
    {
        // Each match is one uppercase letter followed by lowercase letters. Anything else, such as
        // digits or a leading lowercase run, does not appear in the result.
        var wordPattern = new Regex(@"[A-Z]{1}[a-z]*");

        var wordMatches = wordPattern.Matches(text);

        var matches = new List<string>();
        foreach (Match match in wordMatches)
        {
            matches.Add(match.Value);
        }

        return string.Join(" ", matches.ToArray());
    }

    #region Touch Pause ongoing Heroshow

    private void TouchedEventHandler()
    {
        if (_heroUnlockShow != null)
            _heroUnlockShow.Kill();
    }

    #endregion
    #region Added Coins Counting

    private void AddedGemsAnimation()
    {
        _addedGemsCountText.text = "+" + ScoreManager.Instance.GemsEarned;

        // The counter trigger depends on whether the camera is at the wide orthographic size.
        var countingAnimatorName = Camera.main.orthographicSize == CameraScript.WideOrthographicSize
            ? "CountingShowWide"
            : "CountingShowTall";

        _addedGemCounterAnimator.SetTrigger(countingAnimatorName);

        StartCoroutine(AnimateCountDown());
    }

    IEnumerator AnimateCountDown()
    {
        // After one second, the earned amount is cut by 1/14 every 0.05 seconds while it is at
        // least 1. For example, 28 earned shows 26, 24, and so on down to 0, then the text is
        // cleared. With 0 earned the loop is skipped.
        yield return new WaitForSeconds(1);

        float startingScore = ScoreManager.Instance.GemsEarned;
        var stepValue = startingScore / 14f;

        while (startingScore >= 1)
        {
            yield return new WaitForSeconds(0.05f);
            startingScore -= stepValue;
            _addedGemsCountText.text = "+" + (int) startingScore;
        }

        _addedGemsCountText.text = string.Empty;
    }

    

    #region Helper Methods

    /// <summary>
    /// Called by an animation event. It hides the earned gem counter and plays the unlock sound.
    /// </summary>
    private void HeroSpin_ANIMATOR()
    {
        _addedGemCounterAnimator.SetTrigger("Hide");
        AudioPlayer.Instance.PlaySound(GameSound.CurrentHeroUnlock, false);
    }

    private void ResetToInitialValues()
    {
        _btnClaim.interactable = true;
        _unlockAnimator.runtimeAnimatorController = null;
        var glassContainerName = _isNextHeroBoss ? "glass_ball_armored" : "glass_ball_normal";
        _glassMesh.gameObject.name = glassContainerName;
    }

    private void DespawnHero()
    {
        // Both meshes go back to the "Skins" pool only when both were spawned.
        if (_newHeroMesh != null && _currentHeroMesh != null)
        {
            PoolUtils.Despawn(_newHeroMesh, "Skins");
            PoolUtils.Despawn(_currentHeroMesh, "Skins");
        }
    }

    private void OnDisable()
    {
        DespawnHero();
    }

    private void OnDestroy()
    {
        // Removes the static event subscription added in SubscripeToEvents.
        UITouchRotator.TouchedEvent -= TouchedEventHandler;
    }

    #endregion
    #endregion
}
