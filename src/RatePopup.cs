/*
 * A rate prompt. Awake finds the background and its three buttons by name, wires them and the
 * Android back event, and caches the HeroSkinManager. Show spawns the current skin's model from
 * the "Skins" pool as a child and places the background before showing. HideComplete returns that
 * model to the pool. "Yes" records that the prompt was shown, opens the store page and hides with
 * "submit"; "No", "Close" and the back button hide with "cancel".
 */
using UnityEngine;
using Welnora.Core.UI;
using UnityEngine.UI;

public class RatePopup : Popup
{
    private HeroSkinManager _heroSkinManager;

    public RectTransform Background { get; private set; }
    public Transform Hero { get; private set; }

    private Button _btnNo;
    private Button _btnYes;
    private Button _btnClose;

    public override void Awake ()
    {
        base.Awake ();

        this.InitUIElements ();
        this.InitListeners ();
        this.InitHeroManager ();
    }

    private void InitUIElements ()
    {
        Background = transform.Find ("Background").GetComponent<RectTransform> ();

        _btnNo = Background.Find ("BtnNo").GetComponent<Button> ();
        _btnYes = Background.Find ("BtnYes").GetComponent<Button> ();
        _btnClose = Background.Find ("BtnClose").GetComponent<Button> ();
    }

    private void InitHeroManager ()
    {
        _heroSkinManager = GameObject.Find (HeroSkinManager.GOName).GetComponent<HeroSkinManager> ();
    }

    private void InitListeners ()
    {
        _btnNo.onClick.AddListener (OnBtnNoTapped);
        _btnYes.onClick.AddListener (OnBtnYesTapped);
        _btnClose.onClick.AddListener (OnBtnNoTapped);
        // The dispatcher is a shared instance, so OnDestroy must remove this handler or it would
        // keep calling into a destroyed popup.
        AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;
    }

    private void OnDestroy()
    {
        AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
    }

    private void OnAndroidBackButtonClick()
    {
        // The back button is ignored unless the popup is shown.
        if(this.Status == StatusShown)
        {
            Hide("cancel");
        }
    }

    private void OnBtnNoTapped ()
    {
        Hide("cancel");
    }

    private void OnBtnYesTapped ()
    {
        PlayerPrefsUtils.SetRateUsPopupShowed ();

        OpenRateUsPage ();
        Hide("submit");
    }

    public override void Show ()
    {
        InitHero ();
        // The background is placed 2000 units below its anchor before base.Show runs.
        Background.anchoredPosition = new Vector3 (0, -2000f, 0);
        base.Show ();
    }

    public override void HideComplete ()
    {
        base.HideComplete ();

        // Each Show spawns one hero and each completed hide returns it, so every spawn has a
        // matching despawn.
        PoolUtils.Despawn (Hero, "Skins");
    }

    public static void OpenRateUsPage ()
    {
        Application.OpenURL ("market://details?id=APP_PACKAGE_ID");
    }

    /// <summary>
    /// The pool entry is looked up by the current skin id as a string. The model's materials are
    /// forced to full opacity, as in the progress bar.
    /// </summary>
    private void InitHero () {
        string name = _heroSkinManager.CurrentSkinId.ToString ();
        Hero = PathologicalGames.PoolManager.Pools["Skins"].Spawn(name, transform);

        Hero.localScale = new Vector3(250f, 250f, 250f);
        Hero.localPosition = new Vector3(-1300f, 420f, 0f);
        Hero.eulerAngles = new Vector3(0f, -120f, 20f);

        foreach (Material material in Hero.GetComponent<MeshRenderer>().materials) {
            material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
        }
    }
}
