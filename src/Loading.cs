using UnityEngine;
using DG.Tweening;

public class Loading : MonoBehaviour
{
	// Fields
	CanvasGroup _canvasGroup;
    GameObject _loader;

    void Start() {
        InitComponents();
    }

    /// <summary>
    /// Requires a child named "Loader" and a CanvasGroup on this object; Show or Hide before Start
    /// would hit null fields.
    /// </summary>
    void InitComponents() {
		_canvasGroup = GetComponent<CanvasGroup>();
        _loader = transform.Find("Loader").gameObject;
    }

	/// <summary>
	/// Raycasts are blocked at once, before the 0.25 s fade ends, so input stops immediately.
	/// </summary>
	public void Show()
	{
        _loader.SetActive(true);
		_canvasGroup.blocksRaycasts = true;
		_canvasGroup.DOFade(1, .25f);
	}

	/// <summary>
	/// Hide is instant, with no tween, and stops an unfinished Show fade so it cannot push alpha
	/// back up.
	/// </summary>
	public void Hide()
	{
		_canvasGroup.blocksRaycasts = false;
		_canvasGroup.DOKill();
		_canvasGroup.alpha = 0;
        _loader.SetActive(false);
    }
}
