/*
 * In Awake, gives this object's Image the androidImage sprite, resizes it to the sprite's native
 * size and places it at anchored position (0, 2.4).
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardButtonImageChanger : MonoBehaviour
{
	public Sprite androidImage;
	public Sprite iosImage;

	void Awake()
	{
		Image buttonImg = GetComponent<Image>();

		buttonImg.sprite = androidImage;
		buttonImg.SetNativeSize();
		buttonImg.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 2.4f);
	}
}
