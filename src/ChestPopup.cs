/*
 * Runs a rewarded chest popup as a chain of timed tweens. Show rolls a chest type, spawns its
 * prefab and the gem explosion, hides gameplay UI, and fades in the Watch/Miss-out offer after 1.6
 * s. Watch rotates the question shape and then requests an incentivized ad. Only a Completed
 * result credits the reward and plays the unlock, after which Open reveals the chest and Countdown
 * counts the reward up before the gems explode and the popup hides. Miss out, the back button or
 * an unfinished ad hide it early, and HideComplete hands control back to the level.
 */
using static BallSaltr;
using DG.Tweening;
using Welnora.Jump;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChestPopup : Welnora.Core.UI.Popup
{
    public const string CUSTOM_STATUS_WATCH_CLICKED = "WatchClicked";

    private ScoreUI _scoreUI; 

    public Button btnWatch;
    public Button btnMissout;
    public Button btnOpen;

    public Button btnChest;

    public CanvasGroup beforeUnlockCanvasGroup;
    public CanvasGroup afterUnlockCanvasGroup;
    public CanvasGroup offerCanvasGroup;
    public CanvasGroup rootCanvasGroup;

    public GameObject gemExplodeAnimation;

    public Animator questionAnimator;

    public Transform questionShape;

    public Text txtChestName;

    public Text txtYouWon;

    private MeshRenderer _questionChestMesh;

    public ParticleSystem chestOpenParticle;
    public ParticleSystem gemExplodeParticle;

    private GameObject _initialChestMesh;

    private Transform _chestContainer;

    private Transform _generatedChest;

    private Animator _rewardedChestAnimator;

    public GameObject gemMesh;

    /// <summary>
    /// Token rolled by GenerateChestType on each Show; it selects both the display name and the
    /// chest prefab that is loaded.
    /// </summary>
    private string _chestType;
    
    /// <summary>
    /// Gems for this chest; set only when the ad completes, and credited to ScoreManager before
    /// Countdown displays it.
    /// </summary>
    private int _rewardAmount;
    private Text _rewardText;
    private Welnora.Jump.Level _level;

    public override void Awake()
    {
        base.Awake();
        InitUIElements();
        InitListeners();
    }

    private void InitUIElements()
    {
        _scoreUI = GameObject.Find("ScoreUI").GetComponent<ScoreUI>();
        _rewardText = transform.Find("AfterUnlockPart/Panel/Reward").GetComponent<Text>();
        _chestContainer = transform.Find("ChestPart/ChestContainer");
        _questionChestMesh = _chestContainer.Find("QuestionChest/Shape").GetComponent<MeshRenderer>();
        _level = GameObject.Find("Game/CameraObject/Level").GetComponent<Level>();
    }
    
    void InitListeners()
    {
        btnMissout.onClick.AddListener(OnBtnMissoutClick);
        btnWatch.onClick.AddListener(OnBtnWatchClick);
        btnOpen.onClick.AddListener(OnBtnOpenClick);
        btnChest.onClick.AddListener(OnBtnWatchClick);
        AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClicked;
    }

    private void OnDestroy()
    {
        AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClicked;
    }

    private void OnAndroidBackButtonClicked()
    {
        // Ignored while the popup isn't shown or after Watch was tapped, so the back button cannot
        // dismiss the popup during the ad flow.
        if (Status == StatusShown && CustomStatus != CUSTOM_STATUS_WATCH_CLICKED)
        {
            PerformMissout();
        }
    }

    IEnumerator Countdown()
    {
        int shownAmount = 0;
        // Counts up in ten equal integer steps and then writes the exact total, because integer
        // division can fall short: for 125 gems each step is 12, the loop reaches 120, and the
        // final line shows "+ 125".
        int stepAmount = _rewardAmount / 10;

        for (int i = 0; i < 10; i++)
        {
            shownAmount += stepAmount;
            _rewardText.text = "+ " + shownAmount;
            AudioPlayer.Instance.PlaySound(GameSound.LevelEndCounting);
            yield return new WaitForSeconds(0.05f);
        }

        _rewardText.text = "+ " + _rewardAmount;
        // After a one-second pause the pile explodes, and ExplodeGemPile also schedules the hide.
        yield return new WaitForSeconds(1f);
        ExplodeGemPile();
        yield return null;
    }

    private void OnBtnOpenClick()
    {
        chestOpenParticle.Play();
        // Removing a handler that isn't attached has no effect in C#, so this line does nothing if
        // OnIncentivizedAdClose already removed itself.
        AdsManager.Instance.IncentivizedAdCloseEvent -= OnIncentivizedAdClose;
        _rewardedChestAnimator.SetTrigger("Open");
        AudioPlayer.Instance.PlaySound(GameSound.ChestOpening);
        questionAnimator.enabled = false;
        beforeUnlockCanvasGroup.interactable = false;
        EnableBeforeUnlockPart(false, true);

         // The reveal runs as a chain: a 0.15 s rotation, then the explosion object is activated,
         // then 1.2 s later the reward panel appears and the count-up starts, so about 1.35 s pass
         // before any number shows.
         questionShape.DOLocalRotate(new Vector3(-90f, 0f, 90f), 0.15f).OnComplete(delegate {
             gemExplodeAnimation.SetActive(true);

            DOVirtual.DelayedCall(1.2f, delegate () {
                EnableAfterUnlockPart(true);
                StartCoroutine(Countdown());
            });

         });

        
    }

    /// <summary>
    /// Makes Open tappable. Nothing in this class calls this method, and EnableBeforeUnlockPart
    /// only changes the button's scale.
    /// </summary>
    public void QuestionChestUnlockEnd()
    {
        btnOpen.interactable = true;
    }

    void ExplodeGemPile()
    {
        afterUnlockCanvasGroup.interactable = false;
        // The panel fades over 0.3 s and the gem mesh turns off when that fade ends; the hide is
        // scheduled separately at 0.5 s, after the fade.
        afterUnlockCanvasGroup.DOFade(0f, 0.3f).OnComplete(delegate{
            gemMesh.SetActive(false);
        });
      
        gemExplodeAnimation.GetComponent<Animator>().SetTrigger("Start");
        AudioPlayer.Instance.PlaySound(GameSound.ChestGemExplode);
        DOVirtual.DelayedCall(0.5f, delegate () {
            Hide("close");
        });

        gemExplodeParticle.Play();
    }

    void PerformMissout()
    {
        questionAnimator.enabled = false;
        // Reading .materials gives this renderer its own material instances, so fading them leaves
        // any shared copies opaque.
        foreach(Material material in _questionChestMesh.materials)
        {
            material.DOFade(0, 0.1f);
        }
        DisableOfferUIWithAnimation();

        // The 0.3 s delay lets the 0.1 s mesh fade and the button pop-and-shrink (0.09 s + 0.2 s)
        // finish before the popup hides.
        DOVirtual.DelayedCall(0.3f, delegate () {
            Hide("close");
        });
    }

    void OnBtnMissoutClick()
    {
        PerformMissout();
    }

    void OnBtnWatchClick()
    {
        // Disables interstitials while the rewarded flow runs, and marks CustomStatus so the
        // back-button handler stops acting.
        AdsManager.Instance.allowInterstitial = false;
        CustomStatus = CUSTOM_STATUS_WATCH_CLICKED;
       
        DisableOfferUIWithAnimation();
        questionAnimator.enabled = false;
        questionShape.DOLocalRotate(new Vector3(-90f, 0f, 90f), 0.3f).OnComplete(delegate {
            // The close handler is attached only after the 0.3 s rotation, just before the ad is
            // requested, and it removes itself on the first close.
            AdsManager.Instance.IncentivizedAdCloseEvent += OnIncentivizedAdClose;
            AdsManager.Instance.ShowIncentivizedAd(AdsManager.IV_VideoChestUnlockPopup);
        });
        BallAnalytics.Instance.TrackChestVideoWatched();
    }

    void GenerateRewardAmount()
    {
        // The reward is rolled and added to the player's gems as soon as the ad completes, before
        // the chest is opened; the label starts at "0" for Countdown.
        _rewardAmount = BallSaltr.FeatureChests.GetRewardBasedOnRange(_chestType);
        ScoreManager.Instance.UpdateExtraGems(_rewardAmount);
        _rewardText.text = "0";
    }

    void GenerateChestType()
    {
        _chestType = BallSaltr.FeatureChests.ChestTokenBasedOnAppearRate;
    }

    private void OnIncentivizedAdClose(IncentivizedAdStatus status)
    {
        AdsManager.Instance.IncentivizedAdCloseEvent -= OnIncentivizedAdClose;
        if (status == IncentivizedAdStatus.Completed)
        {
            GenerateRewardAmount();
            EnableOfferCanvasGroup(false);
            questionAnimator.enabled = true;
            questionAnimator.SetTrigger("Unlock");
            // The Open part appears 2.36 s after the Unlock trigger fires.
            DOVirtual.DelayedCall(2.36f, delegate() {
                EnableBeforeUnlockPart(true);
            });
        }
        else
        {
            // Any status other than Completed closes the popup with no reward.
            Hide("close");
        }

    }

    void DisableOfferUIWithAnimation()
    {
        btnMissout.transform.DOScale(1.1f, 0.09f).SetEase(Ease.OutSine).OnComplete(delegate() {
            btnMissout.transform.DOScale(0f, 0.2f).SetEase(Ease.InSine);
        });

        btnWatch.transform.DOScale(1.1f, 0.09f).SetEase(Ease.OutSine).OnComplete(delegate () {
            btnWatch.transform.DOScale(0f, 0.2f).SetEase(Ease.InSine);
        });

        offerCanvasGroup.DOFade(0f, 0.35f);
        offerCanvasGroup.interactable = false;
        offerCanvasGroup.blocksRaycasts = false;
        
    }

    void EnableOfferCanvasGroup(bool enable, bool fadeWithTween = false)
    {
        if (fadeWithTween)
        {
            offerCanvasGroup.DOFade(enable ? 1 : 0, 0.25f);
        }
        else
        {
            offerCanvasGroup.alpha = enable ? 1 : 0;
        }

        offerCanvasGroup.interactable = enable;
        offerCanvasGroup.blocksRaycasts = enable;

        // Both buttons are zeroed first, so enabling always grows them from scale 0 to 1 over 0.2
        // s.
        btnMissout.transform.localScale = Vector3.zero;
        btnWatch.transform.localScale = Vector3.zero;

        if (enable)
        {
            btnWatch.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine);
            btnMissout.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine);
        }
        else
        {
            btnWatch.transform.localScale = Vector3.zero;
            btnMissout.transform.localScale = Vector3.zero;
        }
    }

    void EnableAfterUnlockPart(bool enable, bool fadeWithTween = false)
    {
        if (fadeWithTween)
        {
            afterUnlockCanvasGroup.DOFade(enable ? 1 : 0, 0.4f);
        }
        else
        {
            afterUnlockCanvasGroup.alpha = enable ? 1 : 0;
        }

        gemMesh.SetActive(enable);
        afterUnlockCanvasGroup.interactable = enable;
        afterUnlockCanvasGroup.blocksRaycasts = enable;
    }

    void EnableBeforeUnlockPart(bool enable, bool fadeWithTween = false)
    {
        if (fadeWithTween)
        {
            beforeUnlockCanvasGroup.DOFade(enable ? 1 : 0, 0.4f);
        }
        else
        {
            beforeUnlockCanvasGroup.alpha = enable ? 1 : 0;
        }
        
        beforeUnlockCanvasGroup.blocksRaycasts = enable;
        beforeUnlockCanvasGroup.interactable = enable;

        // Hiding pops Open to 1.1 and then shrinks it to 0; showing only scales it back to 1 and
        // leaves its interactable state untouched.
        if (!enable)
        {
            btnOpen.transform.DOScale(1.1f, 0.09f).SetEase(Ease.OutSine).OnComplete(delegate () {
                btnOpen.transform.DOScale(0f, 0.2f).SetEase(Ease.InSine);
            });

        }
        else
        {
            btnOpen.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine);
        }

    }

    string GetChestNameForUI()
    {
        string name = string.Empty;
        // An unrecognized token leaves the name empty, which SetChestName treats as the "a" case.
        switch (_chestType)
        {
            case FeatureChests.LargeChestToken:
                name = "Large Chest";
                break;
            case FeatureChests.RareChestToken:
                name = "Rare Chest";
                break;
            case FeatureChests.SuperRareChestToken:
                name = "Ultimate Chest";
                break;
        }

        return name;
    }
    string GetChestPrefabName()
    {
        // Defaults to "LargeChest", so an unrecognized token still yields a prefab name.
        string name = "LargeChest";
        switch (_chestType)
        {
            case FeatureChests.LargeChestToken:
                name = "LargeChest";
                break;
            case FeatureChests.RareChestToken:
                name = "RareChest";
                break;
            case FeatureChests.SuperRareChestToken:
                name = "SuperRareChest";
                break;
        }

        return name;
    }

    void CreateGemExplodeAnimation()
    {
        // A new explosion object is loaded from Resources on every Show; SetParent with false
        // keeps its local transform values under the chest container.
        gemExplodeAnimation = (GameObject)Instantiate(Resources.Load("Prefabs/GemExplodeAnimation"));
        gemExplodeAnimation.transform.SetParent(_chestContainer, false);
    }

    void SetChestName()
    {
        txtChestName.text = GetChestNameForUI();
        // Compares the displayed name, so "an" is used only when the name is exactly "Ultimate
        // Chest".
        if(txtChestName.text == "Ultimate Chest")
        {
            txtYouWon.text = "You won an";
        }
        else
        {
            txtYouWon.text = "You won a";
        }
    }

    public override void Show()
    {
        CreateGemExplodeAnimation();
        GenerateChestType();
        SetChestName();

        // Parenting under questionShape's RewardedChestContainer makes the chest follow that
        // shape's rotations; its Animator later receives the "Open" trigger.
        GameObject _generatedChest = (GameObject)Instantiate(Resources.Load("Prefabs/Chests/" + GetChestPrefabName()));
        _rewardedChestAnimator = _generatedChest.GetComponent<Animator>();
        _generatedChest.transform.SetParent(questionShape.Find("RewardedChestContainer"), false);

        Welnora.Jump.UIManager.Instance.ScoreUI.Hide();
        EnableAfterUnlockPart(false);
        EnableBeforeUnlockPart(false);
        questionAnimator.enabled = false;
        AdsManager.Instance.HideBanner();
        _scoreUI.HidePauseButton();
        VisualStatesEventsDispatcher.DispatchLevelHideEvent();
        Welnora.Jump.UIManager.Instance.EnableComponentsNotNeededDuringGameplay();

        // Show's timeline: the offer is hidden at once, the fast rotation starts at 0.2 s, and
        // Watch/Miss-out scale in at 1.6 s.
        DOVirtual.DelayedCall(1.6f, delegate ()
        {
                EnableOfferCanvasGroup(true);
        });

        DOVirtual.DelayedCall(0.2f, StartRotating);

        questionAnimator.enabled = true;
        questionAnimator.SetTrigger("RBounce");
        EnableOfferCanvasGroup(false);

        base.Show();
    }

    private void StartRotating()
    {
        questionAnimator.enabled = true;
        questionAnimator.SetTrigger("FastRotate");
        AudioPlayer.Instance.PlaySound(GameSound.ChestTransform);
    }

    /// <summary>
    /// Deactivates the explosion and clears the level's hasCollectedChest and isForthGameplay flags
    /// before ShowLevelEndPopupCo hands control back to the level.
    /// </summary>
    public override void HideComplete()
    {
        base.HideComplete();
        gemExplodeAnimation.SetActive(false);
        _level.hasCollectedChest = false;
        _level.isForthGameplay = false;
        _level.ShowLevelEndPopupCo();
    }
}
