/*
 * Shows a countdown number and drives its Animator through the Start and Idle triggers; when
 * AnimationEnd_ANIMATOR is called, the canvas group goes transparent and PauseCountDownFinishEvent
 * fires, its empty default handler keeping Invoke non-null.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using UnityEngine.UI;
using Welnora.Jump;

public class PauseContDown : MonoBehaviour
{
    public event Action PauseCountDownFinishEvent = () => { };

	public Text text;
	public CanvasGroup canvasGroup;
	public Animator animator;

	public void SetCount(int count)
	{
		text.text = count.ToString();
	}

	public void Show()
	{
		animator.SetTrigger("Start");
	}

	public void Reset()
	{
		animator.SetTrigger("Idle");
	}

	public void AnimationEnd_ANIMATOR()
	{
		canvasGroup.alpha = 0f;
		PauseCountDownFinishEvent.Invoke();
	}
}
