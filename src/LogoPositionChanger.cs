/*
 * On every enable, moves digitsContainer to (-145, -12.6) if the next hero to unlock is Doctor,
 * Panda or Burger; otherwise its position is left untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogoPositionChanger : MonoBehaviour
{
    public RectTransform digitsContainer;

    private void OnEnable()
    {
        string nextHeroId = HeroSkinManager.Instance.GetNextToUnlockHeroId();

        if (nextHeroId == "Doctor" || nextHeroId == "Panda" || nextHeroId == "Burger")
        {
            digitsContainer.anchoredPosition = new Vector2(-145, -12.6f);
        }
    }
}
