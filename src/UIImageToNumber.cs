using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one digit as an image: digits holds the sprites for 0 to 9.
/// </summary>
public class UIImageToNumber : MonoBehaviour
{
    public Sprite[] digits;

    public void SetDigit(int digit)
    {
        GetComponent<Image>().sprite = digits[digit];
    }
}
