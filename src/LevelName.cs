using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The board name shown in dev mode. The object may be inactive, so the Text is looked up on use.
/// </summary>
public class LevelName : MonoBehaviour
{
    public void SetText(string text)
    {
        GetComponent<Text>().text = text;
    }
}
