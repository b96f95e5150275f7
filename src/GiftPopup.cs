/*
 * A popup whose claim button sets the reward popup's current reward to 200 and then hides this
 * popup with the exit code "submit". On wake it finds the game manager and UI manager by scene
 * object name, then finds its claim button and wires it up. Showing it also hides the score
 * display. StartRewardPopup shows the reward popup, but nothing in this class calls it.
 */
using Welnora.Core;
using Welnora.Core.UI;
using Welnora.Jump;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GiftPopup : Popup
{
    // Canvas GameObject names
    private const string BtnFreespaceGOName = "FreeSpace";

    // Canvas References
    private UIManager _uiManager;

    // UI elements
    private Button _btnClaim;

    // Base scripts
    private GameManager _gameManager;

    // Methods
    public override void Awake()
    {
        // Base setup runs first, and InitUIElements has to run before InitListeners, which
        // subscribes to the button it finds.
        base.Awake();
        InitGameManager();
        InitUIManager();
        InitUIElements();
        InitListeners();
    }

    public override void Show()
    {
        base.Show();
        _uiManager.ScoreUI.Hide();
    }

    private void InitGameManager()
    {
        _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    private void InitUIManager()
    {
        _uiManager = GameObject.Find("UI").GetComponent<UIManager>();
    }

    private void InitUIElements()
    {
        _btnClaim = transform.Find("BtnClaim").GetComponent<Button>();
    }

    private void InitListeners()
    {
        _btnClaim.onClick.AddListener(() => OnBtnClaimTap());
    }

    private void OnBtnClaimTap()
    {
        // Only the reward amount is set here; the reward popup itself is not opened by this
        // handler.
        _uiManager.RewardPopup.currentReward = 200;

        Hide("submit");
        
    }

    public override void HideComplete()
    {
        base.HideComplete();
        
    }

    public void StartRewardPopup()
    {
        _uiManager.RewardPopup.Show();
    }
}
