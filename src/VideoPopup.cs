using Welnora.Core.UI;
using Welnora.Jump;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewarded-video offer after every fourth game. A completed video opens the reward popup; a
/// refusal, or a video that does not complete, lets the level go on to its other end popups.
/// </summary>
public class VideoPopup : Popup
{
    private const string ExitCodeWatch = "watch";

    public GameObject GemIcon { get; private set; }

    private Button _btnWatch;
    private Button _btnCancel;
    private Level _level;

    public override void Awake()
    {
        base.Awake();

        GemIcon = transform.Find("GemIcon").gameObject;
        _btnWatch = transform.Find("Buttons/BtnWatch").GetComponent<Button>();
        _btnCancel = transform.Find("Buttons/BtnCancel").GetComponent<Button>();
        _level = GameObject.Find("Game/CameraObject/Level").GetComponent<Level>();

        _btnWatch.onClick.AddListener(OnBtnWatchClick);
        _btnCancel.onClick.AddListener(OnBtnCancelClick);
        AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
    }

    private void OnDestroy()
    {
        AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
    }

    private void OnAndroidBackButtonClick()
    {
        if (Status == StatusShown)
        {
            Hide("close");
        }
    }

    private void OnBtnWatchClick()
    {
        BallAnalytics.Instance.TrackOfferVideoWatched();
        Hide(ExitCodeWatch);
    }

    private void OnBtnCancelClick()
    {
        Hide("close");
    }

    public override void HideComplete()
    {
        base.HideComplete();

        if (ExitCode == ExitCodeWatch)
        {
            AdsManager.Instance.IncentivizedAdCloseEvent += OnIncentivizedAdClose;
            AdsManager.Instance.ShowIncentivizedAd(AdsManager.IV_VideoChestUnlockOfferPopup);
        }
        else
        {
            ShowLevelEnd();
        }
    }

    private void OnIncentivizedAdClose(IncentivizedAdStatus status)
    {
        AdsManager.Instance.IncentivizedAdCloseEvent -= OnIncentivizedAdClose;
        if (status == IncentivizedAdStatus.Completed)
        {
            UIManager.Instance.RewardPopup.Show();
        }
        else
        {
            ShowLevelEnd();
        }
    }

    /// <summary>
    /// The offer is spent, so the level goes on to its next end popup.
    /// </summary>
    private void ShowLevelEnd()
    {
        _level.isForthGameplay = false;
        _level.ShowLevelEndPopupCo();
    }
}
