/*
 * Lets a popup switch a CanvasGroup's input off and on: disabling clears both raycast blocking and
 * interactability, and enabling sets both.
 */
using UnityEngine;

public class CanvasGroupUIInteractionGroup : MonoBehaviour, IUIInteractionGroup
{
    public CanvasGroup _canvasGroup;

    public void DisableInteractables()
    {
        _canvasGroup.blocksRaycasts = false;
        _canvasGroup.interactable = false;
    }

    public void EnableInteractables()
    {
        _canvasGroup.blocksRaycasts = true;
        _canvasGroup.interactable = true;
    }
}
