/*
 * Runs the chest-reward popup: opening the chest, crediting gems, and counting the reward up on
 * screen. Show hides the UI, sets up a fresh gem-explosion prefab under chestContainer, and
 * triggers the chest opening after 0.3s. It rolls the reward and credits it at once, then fades
 * the UI in and counts up after 1.6s. Tapping OK fades the UI out and plays the explosion, then
 * hides 0.5s later. HideComplete destroys the prefab instance and hands control back to the
 * level's end popup.
 */
using System.Collections;
using static BallSaltr;
using DG.Tweening;
using Welnora.Core.UI;
using Welnora.Jump;
using UnityEngine;
using UnityEngine.UI;

public class RewardPopup : Popup
{
	private Button _btnOk;
	private Level _level;

	public int currentReward { get; set; }

	public Transform chestContainer;
	public GameObject gemExplodeAnimation;
	public Animator chestAnimator;
	public Text rewardText;

	private int _rewardAmount;
	public GameObject gemExplodingParticle;

	public ParticleSystem chestOpeningParticle;

	public CanvasGroup rootCanvasGroup;

	public MeshRenderer gemMesh;

	public override void Awake()
	{
		base.Awake();

		InitUIElements();
		InitListeners();
	}

	//===============================================================

	private void SetUIDefaultAlpha()
	{
		foreach (Material m in gemMesh.materials)
		{
			m.color = new Color(m.color.r, m.color.g, m.color.b, 0);
		}

		rootCanvasGroup.alpha = 0;
		rootCanvasGroup.interactable = false;
	}

	public override void Show()
	{
		base.Show();

		SetUIDefaultAlpha();

		CreateGemExplodeAnimation();
		DOVirtual.DelayedCall(0.3f, () =>
		{
			chestAnimator.SetTrigger("Open");
			AudioPlayer.Instance.PlaySound(GameSound.ChestOpening);
			chestOpeningParticle.Play();
		});

		// The gems are credited here, before the player sees or taps anything; the counter below
		// only displays the amount.
		_rewardAmount = BallSaltr.FeatureChests.GetRewardBasedOnRange(FeatureChests.CommonChestToken);
		ScoreManager.Instance.UpdateExtraGems(_rewardAmount);

		DOVirtual.DelayedCall(1.6f, GenerateRewardAmount);
	}

	public void EnableUI(bool enable)
	{
		rootCanvasGroup.DOFade(enable ? 1 : 0, 0.35f);

		foreach (Material m in gemMesh.materials)
		{
			m.DOFade(enable ? 1 : 0, 0.3f);
		}

		if (enable)
		{
			// The button pops from scale 0 to 1; on hide it bounces to 1.1 and then shrinks to 0.
			_btnOk.transform.localScale = Vector3.zero;
			_btnOk.transform.DOScale(1, 0.2f).SetEase(Ease.OutSine);
		}
		else
		{
			_btnOk.transform.DOScale(1.1f, 0.09f).SetEase(Ease.OutSine).OnComplete(() =>
			{
				_btnOk.transform.DOScale(0, 0.2f).SetEase(Ease.InSine);
			});
		}

		// Interactability changes at once, while the fade takes 0.35s.
		rootCanvasGroup.interactable = enable;
	}

	private void CreateGemExplodeAnimation()
	{
		// A new instance is made on each Show and destroyed in HideComplete.
		gemExplodeAnimation = Instantiate(Resources.Load("Prefabs/GemExplodeAnimation")) as GameObject;
		gemExplodeAnimation.transform.SetParent(chestContainer, false);
		gemExplodeAnimation.transform.localPosition = Vector3.zero;
		gemExplodeAnimation.transform.localScale = Vector3.one;
		gemExplodeAnimation.SetActive(false);
		DOVirtual.DelayedCall(0.3f, () =>
		{
			gemExplodeAnimation.SetActive(true);
		});
	}

	private IEnumerator Countdown()
	{
		int shownAmount = 0;
		// Integer division: for 57 the step is 5, so the text shows +5 up to +50 before the last
		// line sets +57; below 10 the step is 0.
		int stepAmount = _rewardAmount / 10;

		for (int i = 0; i < 10; i++)
		{
			shownAmount += stepAmount;
			this.rewardText.text = "+ " + shownAmount;

			AudioPlayer.Instance.PlaySound(GameSound.LevelEndCounting);
			yield return new WaitForSeconds(0.05f);
		}

		this.rewardText.text = "+ " + _rewardAmount;

		yield return null;
	}

	private void GenerateRewardAmount()
	{
		EnableUI(true);

		rewardText.text = "0";
		StartCoroutine(Countdown());
	}

	private void InitUIElements()
	{
		_btnOk = transform.Find("Panel/BtnOk").GetComponent<Button>();
		_level = GameObject.Find("Game/CameraObject/Level").GetComponent<Level>();
	}

	private void InitListeners()
	{
		_btnOk.onClick.AddListener(OnBtnOkTap);
	}

	private void OnBtnOkTap()
	{
		EnableUI(false);
		rootCanvasGroup.interactable = false;

		gemExplodeAnimation.GetComponent<Animator>().SetTrigger("Start");
		gemExplodingParticle.SetActive(true);
		AudioPlayer.Instance.PlaySound(GameSound.WatchReward);

		// The 0.5s delay lets the explosion play before the hide animation starts.
		DOVirtual.DelayedCall(0.5f, () =>
		{
			Hide("submit");
		});
	}

	public override void HideComplete()
	{
		base.HideComplete();

		gemExplodingParticle.SetActive(false);
		if (gemExplodeAnimation != null)
			Destroy(gemExplodeAnimation);

		// The flag is cleared before the level's end popup is requested.
		_level.isForthGameplay = false;
		_level.ShowLevelEndPopupCo();
	}
}
