/*
 * Runs the intro sequence: Start plays and blends legacy Animation clips and shows the skip button
 * after one second. The handlers suffixed _ANIMATOR move the camera, blend the hero clip, destroy
 * listed objects and, at the end, hide the button, remove the Animation component and spin the
 * pank transform. When the spin completes, pank shrinks into place and the Level scene loads.
 * Skipping goes straight to that load. Each tween started along the way is stored so it can be
 * killed before the scene changes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroAnimator : MonoBehaviour
{
    public Button _btnSkip;
    public Animation anim;
    public Animator buttonsAnimator;

    public Transform mainCamera;
    public Transform pank;

    public Tween rotationTween;

    public List<GameObject> gameObjectsToDelete;

    /// <summary>
    /// Created in Start, so no tween may be added before Start runs.
    /// </summary>
    private List<Tween> _allStartedTweens;

    private float _cameraMoveDuration = 1.45f;

    public int animationSpeed = 100;

    private void Start()
    {
        InitListners();
        anim.Play("ArmAction");
        anim.Blend("AmoredAction");
        anim.Blend("BurgerAction");
        anim.Blend("FaceAction");

        _allStartedTweens = new List<Tween>();
        ButtonsShowAnimation();

    }

    private void InitListners()
    {
        _btnSkip.onClick.AddListener(OnSkipBtnTap);
    }

    private void ReloadScene()
    {
        // Set at once, so the flag is stored even though the load itself waits 0.6 s.
        PlayerPrefsUtils.SetIsIntroDisplayed(true); 
        // The 0.6 s delay outlasts the 0.3 s closing tweens; anything still running is killed just
        // before the load.
        DOVirtual.DelayedCall(0.6f, () =>
        {
            KillStartedTweens(); 
            SceneManager.LoadScene("Level");
        });
    }

    private void OnSkipBtnTap()
    {
        // Disabling the button stops a second tap from scheduling another load.
        _btnSkip.interactable = false;
        ReloadScene();
    }

    private void KillStartedTweens()
    {
        foreach (var startedTween in _allStartedTweens)
        {
            if (startedTween != null)
            {
                startedTween.Kill();
            }
        }
        _allStartedTweens.Clear();
    }
    private void ButtonsShowAnimation()
    {
        DOVirtual.DelayedCall(1f, () =>
        {
            buttonsAnimator.SetTrigger("BtnSkipShow");
        });
    }

    private void ButtonsEndAnimation()
    {
        buttonsAnimator.SetTrigger("BtnSkipHide");
    }
    

    private void StartCameraMove_ANIMATOR()
    {
        var cameraEndPosition = new Vector3(0, 0, -10);
        _allStartedTweens.Add(mainCamera.DOMove(cameraEndPosition, _cameraMoveDuration));
    }

    private void StartMoveHeroes_ANIMATOR()
    {
        anim.Blend("HeroesMove");
    }

    private void ArmoredGlassIsOutOfScreen_ANIMATOR()
    {
        DestroyGameObjectsToDelete();
    }

    private void DestroyGameObjectsToDelete()
    {
        foreach (var gameObjectToDelete in gameObjectsToDelete)
        {
            Destroy(gameObjectToDelete);
        }
    }

    public void EndAnimation_ANIMATOR()
    {
        ButtonsEndAnimation();
        // Removes the Animation component, which stops every clip before pank is repositioned.
        Destroy(anim);
        
        StartIdleRotating();
    }

    private void StartIdleRotating()
    {
        DOVirtual.DelayedCall(0.1f, () =>
        {
            Debug.Log("StartIdleRotating");
            pank.localPosition = new Vector3(0, 8.6f, 0);
            pank.eulerAngles = new Vector3(0, -75, 10);
            pank.localScale = new Vector3(2, 2, 2);
            // pank.rotation.y is a quaternion component between -1 and 1, not an angle, so the
            // added local rotation is about -364 to -366 degrees, a little over one full turn.
            rotationTween = pank.DORotate(new Vector3(0, pank.rotation.y - 365, 0f), 0.8f, RotateMode.LocalAxisAdd)
                .SetEase(Ease.OutQuint).OnComplete(DoLastAnimationAndStartTheGame);
            _allStartedTweens.Add(rotationTween);
        });
    }

    private void DoLastAnimationAndStartTheGame()
    {
        // These three 0.3 s tweens run alongside the 0.6 s delay in ReloadScene.
        _allStartedTweens.Add( pank.DOLocalMove(new Vector3(0f, 8f, 0f), 0.3f));
        _allStartedTweens.Add(pank.DORotate(new Vector3(0, -90), 0.3f));
        _allStartedTweens.Add(pank.DOScale(0.55f, 0.3f));
        ReloadScene();
    }
}
