using System;
using System.Collections.Generic;
using Soomla;
using Soomla.Product.Parser;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welnora.GamePlatform;
using Welnora.Jump;

/// <summary>
/// The boot object of the "Menu" scene. It keeps itself and the shared objects across scene
/// loads, sets up the store and the remote data, then leads on to the licence, the intro or the
/// level. It also holds the pause state and the rate-us and like schedules.
/// </summary>
public class GameManager : MonoBehaviour
{
    private const string TotalPlayCountKey = "TotalPlayCount";

    public static bool IsPassed;
    public static bool isDevMode;
    public static bool isRealoadSaltrLevel;
    public static bool isCheatsMode;
    public static bool isCheatsPopupEnable = Debug.isDebugBuild;

    /// <summary>
    /// The objects the later scenes find by name (audio, ads, skins, pools, ...), kept with this
    /// one across scene loads.
    /// </summary>
    public List<GameObject> persistentObjects = new List<GameObject>();
    public GameObject licensePopup;

    public event Action GamePausedEvent = () => { };
    public event Action GameUnPausedEvent = () => { };

    private RateUsSchedule _rateUsSchedule;
    private FbLikeSchedule _fbLikeSchedule;

    public bool IsPaused { get; private set; }
    public Level Level { get; set; }
    public BallSaltr BallSaltr { get; private set; }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        foreach (var persistentObject in persistentObjects)
        {
            DontDestroyOnLoad(persistentObject);
        }
        BallSaltr = GetComponent<BallSaltr>();
        _rateUsSchedule = new RateUsSchedule();
        _fbLikeSchedule = new FbLikeSchedule();
    }

    /// <summary>
    /// Runs once every Awake is done, so the features read from the SDK's data and the "Skins"
    /// pool exist when the store is set up.
    /// </summary>
    private void Start()
    {
        PurchaseController.Instance.Init(new List<AbstractCurrencyPackParser>(), new List<AbstractVirtualGoodParser> { new HeroSkinParser() });
        BallSaltr.DataLoadedEvent += OnDataLoaded;
        BallSaltr.InitBallSaltr();
    }

    private void OnDataLoaded()
    {
        BallSaltr.DataLoadedEvent -= OnDataLoaded;
        GameAchievementManager.Instance.Init();
        IsPassed = true;

        if (!PlayerPrefsUtils.IsLicenseShowed())
        {
            licensePopup.SetActive(true);
        }
        else if (!PlayerPrefsUtils.GetIsIntroDisplayed())
        {
            SceneManager.LoadScene("InitScene");
        }
        else
        {
            SceneManager.LoadScene("Level");
        }
    }

    public void Pause(bool isPaused)
    {
        IsPaused = isPaused;
        Time.timeScale = isPaused ? 0f : 1f;
        if (isPaused)
        {
            GamePausedEvent();
        }
        else
        {
            GameUnPausedEvent();
        }
    }

    /// <summary>
    /// The level data is loaded again first when the cheats popup asks for it.
    /// </summary>
    public void RestartGame()
    {
        BallSaltr.DataLoadedEvent += OnLevelDataLoaded;
        BallSaltr.InitBallSaltr();
    }

    private void OnLevelDataLoaded()
    {
        BallSaltr.DataLoadedEvent -= OnLevelDataLoaded;
        SceneManager.LoadScene("Level");
    }

    public bool IsRateUsAllowed()
    {
        return _rateUsSchedule.IsAvailable(PlayerPrefs.GetInt(TotalPlayCountKey, 0));
    }

    public bool IsFbLikeAllowed()
    {
        return _fbLikeSchedule.IsAvailable(PlayerPrefs.GetInt(TotalPlayCountKey, 0));
    }
}
