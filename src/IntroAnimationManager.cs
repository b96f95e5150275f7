/*
 * Holds two intro hooks: EndAnimation loads the "Level" scene, and StartCmeraMove tweens the main
 * camera to a fixed point over 1.45 seconds.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Welnora.Jump;

public class IntroAnimationManager : MonoBehaviour {

	[SpineAnimation]public string animationName;

	public Transform mainCamera;
	public Transform backgeoundCamera;

	SkeletonAnimation burgerAnimation;

	Level _level;

	public void EndAnimation()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("Level");
	}

    void StartCmeraMove()
    {
		var cameraDestination = new Vector3(0f, 7.6f, -10f);
		mainCamera.DOMove(cameraDestination, 1.45f);
    }
}
