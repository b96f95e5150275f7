/*
 * Drives an end-of-run popup: Start caches its own Animator, wires the Play On and Share buttons,
 * then looks up the scene objects named "GameManager", "ShareActivity" and "UI". Play On only
 * fires the Animator's "Hide" trigger. HideComplete_ANIMATOR, which nothing in this class calls,
 * clears the skin popup's hero views and then restarts the game.
 */
using Welnora.Jump;
using UnityEngine;
using UnityEngine.UI;

public class BurgerPopup : MonoBehaviour
{
    private GameManager _gameManager;
    private Welnora.Jump.UIManager _uiManager;
    private Animator _burgerEndAnimator;
    private ShareActivity _shareActivity;

    public Button btnPlayOn;
    public Button btnShare;

    private void Start()
    {
        InitUIElements();
        InitListeners();
        InitGameManager();
        InitShareActivity();
        InitUIManager();
    }

    private void InitShareActivity()
    {
        _shareActivity = GameObject.Find("ShareActivity").GetComponent<ShareActivity>();
    }

    private void InitUIElements()
    {
        _burgerEndAnimator = GetComponent<Animator>();
    }

    private void InitListeners()
    {
        btnPlayOn.onClick.AddListener(OnBtnPlayOnClick);
        btnShare.onClick.AddListener(OnBtnShareClick);
    }

    private void InitGameManager()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void InitUIManager()
    {
        _uiManager = GameObject.Find("UI").GetComponent<Welnora.Jump.UIManager>();
    }

    private void OnBtnPlayOnClick()
    {
        _burgerEndAnimator.SetTrigger("Hide");
    }

    private void OnBtnShareClick()
    {
        // Passes ScoreManager's GemsEarned count to the share call, then logs the tap for
        // analytics.
        _shareActivity.Share(ScoreManager.Instance.GemsEarned);
        BallAnalytics.Instance.TrackShareTapped();
    }

    /// <summary>
    /// Needs InitGameManager and InitUIManager to have run in Start, or both cached references are
    /// null here.
    /// </summary>
    private void HideComplete_ANIMATOR()
    {
        _uiManager.SkinPopup.DespawnHeroViewItems();
        _gameManager.RestartGame();
    }
}
