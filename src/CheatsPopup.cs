/*
 * A developer cheats popup. Its Awake caches the purchase controller and the UI manager, finds
 * each button and label by fixed child paths, then attaches click handlers. InitControllers must
 * run first because InitUIElements reads the gem balance through the controller. Each toggle flips
 * a static GameManager flag, or the ads manager's isEnabled, and rewrites its label from the
 * matching on/off string pair. The three GameManager toggles also call the UI manager's
 * SwitchDevMode. OnEnable rebuilds the gem gauge each time the popup becomes active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using Welnora.Jump;
using Soomla;
using Soomla.Store;

public class CheatsPopup : Welnora.Core.UI.Popup
{
    public RectTransform Background { get; private set; }

    Welnora.Jump.UIManager _uiManager;
    PurchaseController _purchaseController;
    /// <summary>
    /// Gem balance read from the purchase controller in InitUIElements and again on each OnEnable;
    /// it is only used to build the gauge text.
    /// </summary>
    private int _currentBalance;
    private Text _btnGaugeText;
    private Text _adsText;
    private Text _fpsText;
    private Text _reloadText;
    private Text _cheatsText;
    private Button _btnReset;
    private Button _btnAdd;
    private Button _btnAdOnOff;
    private Button _btnFpsOnOff;
    private Button _btnRealoadSaltr;
    private Button _btnCheatsMode;
    private Button _btnClose;
    private Button _btnFreespace;

    /// <summary>
    /// Label pairs for the toggle buttons; each handler writes the label first and then flips the
    /// matching flag.
    /// </summary>
    string _adsOn = "Ads on";
    string _adsOff = "Ads off";
    string _fpsOn = "Fps on";
    string _fpsOff = "Fps off";
    string _reloadOff = "Parsing off";
    string _reloadOn = "Parsing on";
    string _cheatsOn = "Cheats on";
    string _cheatsOff = "Cheats off";

    public override void Awake()
    {
        base.Awake();
        InitControllers();
        InitUIElements();
        InitListeners();
    }

    void OnEnable()
    {
        _currentBalance = _purchaseController.GetCurrencyBalance(Soomla.Product.CurrencyType.Gem);
        // While some hero is still locked, the gauge reads balance/price, e.g. "120/300". When
        // GetNextToUnlockHeroId returns null, it shows only the balance.
        if (HeroSkinManager.Instance.GetNextToUnlockHeroId() != null)
        {
            _btnGaugeText.text = _currentBalance + "/" + HeroSkinManager.Instance.GetPriceOfNextHeroToUnlock();
        }
        else
        {
            _btnGaugeText.text = _currentBalance.ToString();
        }
    }

    void InitUIElements()
    {
        // Every lookup below dereferences the result of Find directly, so a renamed child in the
        // prefab throws a NullReferenceException during Awake.
        Background = transform.Find("Background").GetComponent<RectTransform>();
        _btnGaugeText = Background.Find("Gauge/GemCount").GetComponent<Text>();
        _btnReset = Background.Find("BtnReset").GetComponent<Button>();
        _btnAdd = Background.Find("BtnAdd").GetComponent<Button>();
        _btnAdOnOff = Background.Find("BtnAd").GetComponent<Button>();
        _adsText = _btnAdOnOff.transform.Find("Text").GetComponent<Text>();

        _btnFpsOnOff = Background.Find("BtnFps").GetComponent<Button>();
        _fpsText = _btnFpsOnOff.transform.Find("Text").GetComponent<Text>();
        _btnRealoadSaltr = Background.Find("BtnRealoadSatr").GetComponent<Button>();
        _reloadText = _btnRealoadSaltr.transform.Find("Text").GetComponent<Text>();

        _btnCheatsMode = Background.Find("BtnCheatsMode").GetComponent<Button>();
        _cheatsText = _btnCheatsMode.transform.Find("Text").GetComponent<Text>();
        _btnClose = Background.Find("BtnClose").GetComponent<Button>();
        // The Blocker sits outside Background and is also a button, so tapping it closes the popup
        // the same way BtnClose does.
        _btnFreespace = transform.Find("Blocker").GetComponent<Button>();

        _currentBalance = _purchaseController.GetCurrencyBalance(Soomla.Product.CurrencyType.Gem);

        // Labels are set from the flags as they stand at Awake; after that, only the toggle
        // handlers below rewrite them.
        _fpsText.text = GameManager.isDevMode ? _fpsOn : _fpsOff;
        _reloadText.text = GameManager.isRealoadSaltrLevel ? _reloadOn : _reloadOff;
        _adsText.text = AdsManager.Instance.isEnabled == true ? _adsOn : _adsOff;
        _cheatsText.text = GameManager.isCheatsMode ? _cheatsOn : _cheatsOff;
    }
    void InitListeners()
    {
        _btnReset.onClick.AddListener(OnBtnResetTapped);
        _btnAdd.onClick.AddListener(OnBtnAddTapped);
        _btnClose.onClick.AddListener(OnBtnCloseTapped);
        _btnFreespace.onClick.AddListener(OnBtnCloseTapped);
        _btnAdOnOff.onClick.AddListener(OnBtnAdOnOffTaped);
        _btnFpsOnOff.onClick.AddListener(OnBtnFpsOnOffTaped);
        _btnRealoadSaltr.onClick.AddListener(OnBtnReloadTaped);
        _btnCheatsMode.onClick.AddListener(OnBtnCheatsTaped);

    }
    void InitControllers()
    {
        _uiManager = GameObject.Find("UI").GetComponent<Welnora.Jump.UIManager>();
        _purchaseController = PurchaseController.Instance;
    }

    void OnBtnCloseTapped()
    {
        Hide("cancel");
    }

    void OnBtnResetTapped()
    {
        // Wipes every saved PlayerPrefs key; this handler neither reloads anything nor closes the
        // popup.
        PlayerPrefs.DeleteAll();
    }

    void OnBtnAddTapped()
    {
        // Adds 50 gems, then updates the gauge by parsing its own text instead of rereading the
        // balance: "120/300" becomes "170/300" and "120" becomes "170". The part before '/' must
        // parse as an integer, which holds for text written by OnEnable.
        ScoreManager.Instance.UpdateExtraGems(50);
        string[] parts = _btnGaugeText.text.Split('/');
        int current = int.Parse(parts[0]) + 50;
        if (parts.Length > 1)
        {
            _btnGaugeText.text = current + "/" + parts[1];
        }
        else
        {
            _btnGaugeText.text = current.ToString();
        }
    }

    void OnBtnAdOnOffTaped()
    {
        // Only the ads manager's flag changes here; unlike the other three toggles, this one does
        // not call SwitchDevMode.
        if (AdsManager.Instance.isEnabled == true)
        {
            _adsText.text = _adsOff;
            AdsManager.Instance.isEnabled = false;
        }
        else
        {
            _adsText.text = _adsOn;
            AdsManager.Instance.isEnabled = true;
        }
    }
    /// <summary>
    /// Flips GameManager.isDevMode, which the "Fps" label tracks, and lets the UI manager react
    /// through SwitchDevMode. The reload and cheats toggles below follow the same pattern on their
    /// own flags.
    /// </summary>
    void OnBtnFpsOnOffTaped()
    {
        if (GameManager.isDevMode == true)
        {
            _fpsText.text = _fpsOff;
            GameManager.isDevMode = false;
        }
        else
        {
            _fpsText.text = _fpsOn;
            GameManager.isDevMode = true;
        }
        _uiManager.SwitchDevMode();

    }
    void OnBtnReloadTaped()
    {
        if (GameManager.isRealoadSaltrLevel == true)
        {
            _reloadText.text = _reloadOff;
            GameManager.isRealoadSaltrLevel = false;
        }
        else
        {
            _reloadText.text = _reloadOn;
            GameManager.isRealoadSaltrLevel = true;
        }
        _uiManager.SwitchDevMode();

    }

    void OnBtnCheatsTaped()
    {
        if (GameManager.isCheatsMode == true)
        {
            _cheatsText.text = _cheatsOff;
            GameManager.isCheatsMode = false;
        }
        else
        {
            _cheatsText.text = _cheatsOn;
            GameManager.isCheatsMode = true;
        }

       _uiManager.SwitchDevMode();
    }

    public override void Show()
    {
        // Each showing first puts the panel 2000 units below its anchor, so it starts from the
        // same offset whatever position the previous showing left.
        Background.anchoredPosition = new Vector3(0f, -2000f, 0f);

        base.Show();
    }
}
