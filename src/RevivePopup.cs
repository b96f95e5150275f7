/*
 * Offers the player a revive after a failed run, with the current hero skin shown inside the
 * popup. Show spawns that skin from the "Skins" pool into heroContainer and fades it in. The OK
 * button shrinks the buttons and then plays an incentivized ad. If the ad completes, the popup
 * hides with the "Hide" trigger and the level revives. Any other ad result, or a cancel, ends the
 * level instead. The choice rests on the _revive flag, which is set before each hide and read in
 * HideComplete, where the spawned mesh is also returned to the pool.
 */
using DG.Tweening;
using PathologicalGames;
using Welnora.Core.UI;
using Welnora.Jump;
using UnityEngine;
using UnityEngine.UI;

public class RevivePopup : Popup
{
	/// <summary>
	/// Written to CustomStatus when OK is tapped, so the back button stops cancelling once the ad
	/// flow has begun.
	/// </summary>
	private const string CUSTOM_STATUS_OK_CLICKED = "OkClicked";

	public Transform heroContainer;

	private Transform heroMesh;

	public CanvasGroup canvasGroup;

	private Button _btnOk;

	private Button _btnCancel;

	private Level _level;

	private MeshRenderer _heroMeshRenderer;

	private MeshRenderer _starsMeshRenderer;

	/// <summary>
	/// Set on every path before hiding and read by HideComplete to choose between reviving and
	/// ending the level; Show resets it to false.
	/// </summary>
	private bool _revive;

	private ScoreUI _scoreUI;

	public Text bestGemsText;

	public ParticleSystem particle;

	public override void Awake()
	{
		base.Awake();

		// These lookups go by scene path, so renaming or moving these objects breaks the popup at
		// Awake.
		_scoreUI = GameObject.Find("ScoreUI").GetComponent<ScoreUI>();
		_level = GameObject.Find("Game/CameraObject/Level").GetComponent<Level>();
		_starsMeshRenderer = transform.Find("HeadStars/Stars").GetComponent<MeshRenderer>();
		_level = GameObject.Find("Game/CameraObject/Level").GetComponent<Level>();

		InitUIElements();

		AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
	}

	private void OnAndroidBackButtonClick()
	{
		// Back cancels only while the popup is shown and OK has not been tapped.
		if (Status == StatusShown)
		{
			if (CustomStatus != CUSTOM_STATUS_OK_CLICKED)
			{
				PerformCancel();
			}
		}
	}

	private void PlayParticle_ANIMATOR()
	{
		particle.Play();
	}

	private void InitUIElements()
	{
		_btnOk = transform.Find("Buttons/BtnOk").GetComponent<Button>();
		_btnCancel = transform.Find("Buttons/BtnCancel").GetComponent<Button>();

		_btnCancel.onClick.AddListener(OnBtnCancelClick);
		_btnOk.onClick.AddListener(OnBtnWatchClick);
	}

	private void OnBtnWatchClick()
	{
		CustomStatus = CUSTOM_STATUS_OK_CLICKED;

		heroContainer.parent.GetComponent<Animator>().SetTrigger("Exit");
		heroContainer.parent.GetComponent<Animator>().enabled = false;
		DisableButtons();

		((UnityAnimationBasedPopupAnimator)ActiveAnimator).enableAnimator(false);

		HideBestScoreGem3D();

		this.canvasGroup.DOFade(0, 0.4f);

		// Both buttons grow to 1.2 together over 0.1s and then shrink to 0 over 0.3s, so the ad is
		// requested 0.4s later, as the canvas fade ends.
		Sequence seq = DOTween.Sequence();
		seq.Append(_btnOk.transform.DOScale(1.2f, 0.1f)).Join(_btnCancel.transform.DOScale(1.2f, 0.1f));
		seq.Append(_btnOk.transform.DOScale(0f, 0.3f)).Join(_btnCancel.transform.DOScale(0f, 0.3f));

		seq.Play().OnComplete(() =>
		{
			// Added just before the ad and removed on its first close, so each revive offer
			// handles one ad result.
			AdsManager.Instance.IncentivizedAdCloseEvent += OnIncentivizedAdClose;
			AdsManager.Instance.ShowIncentivizedAd(AdsManager.IV_VideoRevive);
		});

		BallAnalytics.Instance.TrackReviveVideoWatched();
	}

	private void DisableButtons()
	{
		_btnCancel.interactable = false;
		_btnOk.interactable = false;
	}

	private void HideBestScoreGem3D()
	{
		// Fades every material on the first MeshRenderer found under the best-score text's parent.
		Material[] gemMaterials = bestGemsText.transform.parent.GetComponentInChildren<MeshRenderer>().materials;
		foreach (Material m in gemMaterials)
		{
			m.DOFade(0, 0.2f);
		}
	}

	private void OnIncentivizedAdClose(IncentivizedAdStatus status)
	{
		AdsManager.Instance.IncentivizedAdCloseEvent -= OnIncentivizedAdClose;

		// Only a completed ad revives; every other status is treated as declining.
		if (status == IncentivizedAdStatus.Completed)
		{
			DOVirtual.DelayedCall(0.7f, () =>
			{
				foreach (Material material in _starsMeshRenderer.materials)
				{
					material.DOFade(0, 0.2f);
				}
			});

			heroContainer.DORotate(new Vector3(30f, -24f, -6.42f), 0.5f, RotateMode.Fast);

			((UnityAnimationBasedPopupAnimator)ActiveAnimator).enableAnimator(true);
			((UnityAnimationBasedPopupAnimator)ActiveAnimator).hideTriggerName = "Hide";
			// Must be true before Hide so that HideComplete takes the revive branch.
			_revive = true;

			Hide("close");
			// The pause button comes back 2.3s later, after the popup's hide.
			DOVirtual.DelayedCall(2.3f, _scoreUI.ShowPauseButton);
		}
		else
		{
			//Do not revive, instantly show "Level failed" animation
			_revive = false;
			// Calls HideComplete directly, so the level-end flow starts without a hide animation.
			HideComplete();
		}
	}

	public override void HideComplete()
	{
		if (!_revive)
		{
			_level.GameEnd();
			gameObject.SetActive(false);
		}
		else
		{
			VisualStatesEventsDispatcher.DispatchLevelShowEvent();
			_level.Revive();
			AdsManager.Instance.ShowBanner("banner_gameplay_bottom");
		}

		// The mesh spawned in CreateHeroMesh goes back to the pool on both branches.
		PoolUtils.Despawn(heroMesh, "Skins", true);

		base.HideComplete();
	}

	private void CancelRevive()
	{
		// Alpha is zeroed at once, so the hero and stars vanish immediately rather than over the
		// 1s tween.
		foreach (Material material in _heroMeshRenderer.materials)
		{
			material.color = new Color(material.color.r, material.color.g, material.color.b, 0f);
			material.DOFade(0, 1f);
		}

		foreach (Material material in _starsMeshRenderer.materials)
		{
			material.color = new Color(material.color.r, material.color.g, material.color.b, 0f);
			material.DOFade(0, 1f);
		}

		((UnityAnimationBasedPopupAnimator)ActiveAnimator).hideTriggerName = "HideWithoutScale";
		_revive = false;
		Hide("close");
	}

	private void PerformCancel()
	{
		DisableButtons();

		CancelRevive();
	}

	private void OnBtnCancelClick()
	{
		PerformCancel();
	}

	private void UpdateBestScore()
	{
		bestGemsText.text = "BEST: " + PlayerPrefsUtils.GetBestScore();
	}

	public override void Show()
	{
		// Banner, pause button and level visuals are hidden before base.Show; the hero mesh is
		// spawned last, once the popup is up.
		_revive = false;
		AdsManager.Instance.HideBanner();
		UpdateBestScore();
		_scoreUI.HidePauseButton();
		VisualStatesEventsDispatcher.DispatchLevelHideEvent();

		base.Show();
		UIManager.Instance.EnableComponentsNotNeededDuringGameplay();

		CreateHeroMesh();
	}

	/// <summary>
	/// The pool must hold a prefab named after CurrentSkinId. Each call overwrites heroMesh, so
	/// only the latest spawn is despawned on hide.
	/// </summary>
	public void CreateHeroMesh()
	{
		string skineName = HeroSkinManager.Instance.CurrentSkinId.ToString();

		heroMesh = PoolManager.Pools["Skins"].Spawn(skineName);
		heroMesh.name = "UnlockHeroMesh";
		// Passing false keeps the local rotation and scale set below relative to heroContainer.
		heroMesh.SetParent(heroContainer, false);
		heroMesh.localEulerAngles = new Vector3(-6.42f, -66.9f, 30f);
		heroMesh.localScale = new Vector3(1, 1, 1);

		_heroMeshRenderer = heroMesh.GetComponent<MeshRenderer>();

		foreach (Material material in _heroMeshRenderer.materials)
		{
			material.color = new Color(material.color.r, material.color.g, material.color.b, 0f);
			material.DOFade(1, 0.6f);
		}
	}

	private void SwooshSound_ANIMATOR()
	{
		AudioPlayer.Instance.PlaySound(GameSound.Swoosh);
	}
}
