/*
 * Holds references to the game's UI popups and widgets, found by name when the UI object wakes,
 * and exposes them through a static Instance. It also ties UI input to game pause. Pausing the
 * GameManager turns the blocker and EventSystem on, and unpausing turns them off. When the app
 * goes to background, the pause popup opens if the level allows it. Dev mode shows or hides an FPS
 * meter and the level-name label. The end of an interstitial ad step hides the ads background and
 * may restart the game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump
{
  public class UIManager : MonoBehaviour
  {
    /// <summary>
    /// These names must match objects in the hierarchy. Most are looked up as direct children of
    /// this object, and ScoreUI and FPSMeter anywhere in the scene.
    /// </summary>
    public const string GOName = "UI";
    public const string PopupSkinsGOName = "PopupSkins";
    public const string PopupLevelEndGOName = "PopupLevelEnd";
    public const string PopupLevelStartGOName = "PopupLevelStart";
    public const string PopupRewardGOName = "PopupReward";
    public const string PopupVideoGOName = "PopupVideo";
    public const string PopupReviveGOName = "PopupRevive";
    public const string PopupNewHeroGOName = "PopupNewHero";
    public const string PopupSettingsGOName = "PopupSettings";
    public const string PopupPauseGOName = "PopupPause";
    public const string ChestPopupGOName = "PopupChest";
    public const string HeroUnlockPopupGoName = "PopupHeroUnlock";
    public const string ScoreUIGOName = "ScoreUI";
    public const string UIBlockerGOName = "PopupBlocker";
    public const string LoadingGOName = "Loading";
    public const string PopupRateGOName = "PopupRate";
    public const string PopupCheatsGOName = "PopupCheats";
    public const string FpsMeterGOName = "FPSMeter";
    public const string BoardGOName = "TxtLevelName";
    public const string HintPopup = "HintPopup";

    private GameObject _fpsMeter;
    private GameObject _boardName;
    private GameManager _gameManager;
    private Image _adsBackground;

    public LevelStartPopup LevelStartPopup { get; private set; }
    public LevelEndPopup LevelEndPopup { get; private set; }
    public RewardPopup RewardPopup { get; private set; }
    public VideoPopup VideoPopup { get; private set; }
    public SkinPopup SkinPopup { get; private set; }
    public SettingsPopup SettingsPopup { get; private set; }
    public PausePopup PausePopup { get; private set; }
    public ScoreUI ScoreUI { get; private set; }
    public GameObject UIBlocker { get; private set; }
    public Loading Loading { get; private set; }
    public RatePopup RatePopup { get; private set; }
    public CheatsPopup CheatsPopup { get; private set; }
    public PopupMemoryError PopupMemory;
    public PauseContDown PauseCountdown { get; private set; }
    public RevivePopup RevivePopup { get; set; }
    public ChestPopup PopupChest { get; set; }
    public HintPopup PopupHint { get; set; }
    public HeroUnlockPopup HeroUnlockPopup { get; set; }
    public QuitPopup QuitPopup { get; set; }

    /// <summary>
    /// Assigned in Awake, so the most recent UIManager to wake replaces any earlier one.
    /// </summary>
    public static UIManager Instance { get; set; }

    /// <summary>
    /// transform.Find with a plain name searches only direct children, so each of these objects
    /// must sit right under this one, or the following GetComponent call throws. GameObject.Find
    /// searches the whole scene but returns only active objects.
    /// </summary>
    private void Awake()
    {
      Instance = this;
      LevelStartPopup = transform.Find(PopupLevelStartGOName).GetComponent<LevelStartPopup>();
      RewardPopup = transform.Find(PopupRewardGOName).GetComponent<RewardPopup>();
      VideoPopup = transform.Find(PopupVideoGOName).GetComponent<VideoPopup>();
      LevelEndPopup = transform.Find(PopupLevelEndGOName).GetComponent<LevelEndPopup>();
      SkinPopup = transform.Find(PopupSkinsGOName).GetComponent<SkinPopup>();
      SettingsPopup = transform.Find(PopupSettingsGOName).GetComponent<SettingsPopup>();
      PausePopup = transform.Find(PopupPauseGOName).GetComponent<PausePopup>();
      RatePopup = transform.Find(PopupRateGOName).GetComponent<RatePopup>();
      CheatsPopup = transform.Find(PopupCheatsGOName).GetComponent<CheatsPopup>();

      ScoreUI = GameObject.Find(ScoreUIGOName).GetComponent<ScoreUI>();
      UIBlocker = transform.Find(UIBlockerGOName).gameObject;
      Loading = transform.Find(LoadingGOName).GetComponent<Loading>();
      PopupChest = transform.Find(ChestPopupGOName).GetComponent<ChestPopup>();
      // The HintPopup constant holds the child's name; inside GetComponent<HintPopup> the same
      // name resolves to the popup type.
      PopupHint = transform.Find(HintPopup).GetComponent<HintPopup>();
      PauseCountdown = transform.Find("PauseCountDown").GetComponent<PauseContDown>();
      _adsBackground = transform.Find("AdsBackground").GetComponent<Image>();
      RevivePopup = transform.Find(PopupReviveGOName).GetComponent<RevivePopup>();
      PopupMemory=transform.Find("PopupMemoryError").GetComponent<PopupMemoryError>();
      QuitPopup = transform.Find("PopupQuitGame").GetComponent<QuitPopup>();
      HeroUnlockPopup = transform.Find(HeroUnlockPopupGoName).GetComponent<HeroUnlockPopup>();

      _fpsMeter = GameObject.Find(FpsMeterGOName).gameObject;
      _boardName = transform.Find(BoardGOName).gameObject;

      // Runs after all lookups because SwitchDevMode needs the FPS meter and label, and
      // ScoreUI.Init needs ScoreUI.
      SwitchDevMode();
      InitGameManager();
      ScoreUI.Init();
    }

    private void OnDestroy()
    {
      // Removes the handlers added in InitGameManager so the GameManager stops calling into a
      // destroyed UI.
      _gameManager.GamePausedEvent -= OnGamePaused;
      _gameManager.GameUnPausedEvent -= OnGameUnPaused;
    }

    private void InitGameManager()
    {
      // Needs an object named GameManager in the scene with a GameManager component.
      _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
      _gameManager.GamePausedEvent += OnGamePaused;
      _gameManager.GameUnPausedEvent += OnGameUnPaused;
    }

    private void OnGamePaused()
    {
      // The blocker and EventSystem are active while paused and off during play, so UI gets no
      // input between an unpause and the next pause.
      EnableComponentsNotNeededDuringGameplay();
    }

    private void OnGameUnPaused()
    {
      DisableComponentsNotNeededDuringGameplay();
    }

    public void SwitchDevMode()
    {
      // Reads the static flag at call time, so calling again after GameManager.isDevMode changes
      // updates both objects.
      if (GameManager.isDevMode)
      {
        _fpsMeter.SetActive(true);
        _boardName.SetActive(true);
      }
      else
      {
        _fpsMeter.SetActive(false);
        _boardName.SetActive(false);
      }
    }

    // ===Pause|Unpause==================================================
    private void OnApplicationPause(bool paused)
    {
      // Opens the popup only when the app moves to background, the current level allows pausing
      // and the game is not already paused. On resume nothing happens here.
      if (paused == true && //application goes to pause
          _gameManager.Level.IsPauseAllowed &&
          !_gameManager.IsPaused)
      {
        PausePopup.Show();
      }
    }

    // === NATIVE RATE ==========================
    public bool ShowNativeRate()
    {
      // Always returns false, so callers never get a native rate prompt from here.
      return false;
    }

    public void ShowAdsBackground()
    {
      _adsBackground.gameObject.SetActive(true);
    }

    private void HideAdsBackground()
    {
      _adsBackground.gameObject.SetActive(false);
    }

    public void DisableComponentsNotNeededDuringGameplay()
    {
      UIBlocker.gameObject.SetActive(false);
      // The EventSystem is found by name on each call, so a direct child named EventSystem must
      // exist.
      transform.Find("EventSystem").gameObject.SetActive(false);
    }

    public void EnableComponentsNotNeededDuringGameplay()
    {
      UIBlocker.gameObject.SetActive(true);
      transform.Find("EventSystem").gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the ads background that ShowAdsBackground turned on. The game restarts only when the
    /// level-end popup's status is hidden and its exit code is start; otherwise the game state is
    /// left as it is.
    /// </summary>
    public void IntersitialStepFinished()
    {
      HideAdsBackground();
      if (LevelEndPopup.Status == "hidden" &&
          LevelEndPopup.ExitCode == "start")
      {
        _gameManager.RestartGame();
      }
    }
  }
}
