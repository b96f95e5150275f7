/*
 * Shows or hides a more-games button based on AdsManager's status, which is read once at Start,
 * and opens the more-games view when clicked. InitUIElements must run first because CheckBtnStatus
 * writes the Image sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using Welnora.Jump;
using PublishingSDK;

public class MoreGamesButton : MonoBehaviour
{
	private Button _btnMoreGames;
	private Image _imgMoreGames;
	public Sprite moreGamesWithtNotif;
	public Sprite moreGamesWithoutNotif;


	void Start()
	{
		InitUIElements();
		CheckBtnStatus();
		AddListners();
	}

	void InitUIElements()
	{
		this._btnMoreGames = GetComponent<Button>();
		this._imgMoreGames = GetComponent<Image>();
	}

	void AddListners()
	{
		_btnMoreGames.onClick.AddListener(OnBtnMoreGamesClick);
	}

	void OnBtnMoreGamesClick()
	{
		AdsManager.Instance.ShowMoreFreeGames();
	}

	void CheckBtnStatus()
	{
		switch (AdsManager.Instance.MoreGamsesShowStatus)
		{
			case MoreFreeGamesStatus.NOT_AVAILABLE:
				// Deactivating the whole object hides the button, and this class never re-enables
				// it.
				gameObject.SetActive(false);
				break;
			case MoreFreeGamesStatus.AVAILABLE:
				_imgMoreGames.sprite = moreGamesWithoutNotif;
				break;
			case MoreFreeGamesStatus.AVAILABLE_WITH_NEW_GAMES:
				_imgMoreGames.sprite = moreGamesWithtNotif;
				break;
		}
	}
}
