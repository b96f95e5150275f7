/*
 * Shows progress toward unlocking the next hero when the object is enabled. Awake caches child
 * elements found by fixed names, and OnEnable relies on them. If any hero is still locked, it
 * spawns that hero's model from the "Skins" pool and starts a coroutine. The coroutine sets the
 * gauge and the "gems/price" counter to the gems held before, then animates both toward the gems
 * held after. If every hero is unlocked, it hides the gauge and hero view and moves the unlock
 * label instead. OnDisable returns spawned models to the pool and stops tweens on the fill image,
 * so the next enable starts fresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Welnora.Jump;
using Welnora.Core;
using Soomla;
using PathologicalGames;

public class ProgressBarManager : MonoBehaviour {

    public const float totalDuration = 0.7f;
    /// <summary>
    /// The counter animates in _stepCount steps of this length: 14 steps of 0.05 s take 0.7 s, the
    /// value of totalDuration.
    /// </summary>
    public const float oneTimeDuration = 0.05f;
    private const float _stepCount = 14;

    public float oneUnitDuration;
    public float fillAreaBrightnes;
    /// <summary>
    /// Pause after the starting values are shown and before the gauge and counter begin to change.
    /// </summary>
    private float _beforeUnlockDuration = 1f;

    private float _nextHeroPrice;
    private string _nextHeroId;

    public float startValue;

    private Color _fillAreaColor;

    public Image fillArea;

    private Text _unlockGemCount;
    public Text unlockCounter;

    private GameObject _progressBarGauge;

    private RectTransform _progressBarHeroes;
    
    private Transform _nextHero;
    private Transform _lastHero;

    private CanvasGroup canvasGroup;

    public void Awake () {
        this.SetInitalValues();
    }
    void OnEnable () {
        this.Init();
    }

    /// <summary>
    /// Each lookup chains GetComponent onto Find, so a renamed or missing child makes Awake throw a
    /// NullReferenceException.
    /// </summary>
    private void SetInitalValues () {
        _progressBarHeroes = transform.Find("HeroesView").GetComponent<RectTransform>();

        _progressBarGauge = transform.Find("Gauge").gameObject;
        fillArea = _progressBarGauge.transform.Find("FillArea").GetComponent<Image>();
        _unlockGemCount = _progressBarGauge.transform.Find("GemCount").GetComponentInChildren<Text>();

        canvasGroup = transform.parent.GetComponent<CanvasGroup> ();
    }


    /// <summary>
    /// Runs on every enable, so the hero, prices and gauge are rebuilt each time the bar appears.
    /// </summary>
    private void Init () {
        if (!PurchaseController.Instance.AreAllHeroesUnlocked()) {
            CreateHeroesBreadCrumb ();
            StartCoroutine(ManageProgressBar ());
        }
        else {
            HideProgressBar();
            RectTransform unlockLabel = _unlockGemCount.transform.parent.GetComponent<RectTransform>();

            unlockLabel.offsetMax = new Vector2(331.5F, 39F);
            unlockLabel.offsetMin = new Vector2(332.5F, -45F);
        }
    }

    /// <summary>
    /// Example: 30 gems before and a price of 100 give the text "30/100" and a fill of 0.3. If the
    /// gem count changed, the counter coroutine and the 1 s fill tween run at the same time. The
    /// gauge is brightened for 2 s and then returned to its colour.
    /// </summary>
    private IEnumerator ManageProgressBar () {
        _nextHeroPrice = HeroSkinManager.Instance.GetPriceOfNextHeroToUnlock();

        _unlockGemCount.text = ScoreManager.Instance.GemsBefore + "/" + _nextHeroPrice;
        fillArea.fillAmount = CalculateGaugePercentage(ScoreManager.Instance.GemsBefore);

        // The base colour is captured here so that AdjustGuageBrightnes works relative to it.
        _fillAreaColor = fillArea.color;

        yield return new WaitForSeconds(_beforeUnlockDuration);

        if (ScoreManager.Instance.GemsChanged()) {

            StartCoroutine(UpdateHintText(_unlockGemCount, ScoreManager.Instance.GemsEarned, '/'));
            
            this.AdjustGuageBrightnes(fillAreaBrightnes);

            this.TweenGaugeGrowUp();

            yield return new WaitForSeconds(2f);

            this.AdjustGuageBrightnes(-fillAreaBrightnes);

        }
    }

    /// <summary>
    /// Shifts green and blue in the stored colour and tweens to it over 1 s. The shifts accumulate
    /// in _fillAreaColor, so a call with +x followed by one with -x restores the starting colour.
    /// </summary>
    private void AdjustGuageBrightnes (float brightnes) {
        _fillAreaColor.g += brightnes;
        _fillAreaColor.b += brightnes;

        fillArea.DOColor(_fillAreaColor, 1f);
    }

    private void TweenGaugeGrowUp () {
        fillArea.DOFillAmount(CalculateGaugePercentage(ScoreManager.Instance.GemsAfter), 1f);
    }

    private void HideProgressBar () {
        _progressBarHeroes.gameObject.SetActive(false);
        _progressBarGauge.SetActive(false);
    }

    private void CreateHeroesBreadCrumb () {
        Vector3 nextHeroPos = new Vector3(18, 0f, 0f);

        _nextHeroId = HeroSkinManager.Instance.GetNextToUnlockHeroId ();
        _nextHero = CreateHero (_nextHeroId);
        SetHeroPosition (_nextHero, nextHeroPos, 140);
    }

    /// <summary>
    /// Parses the current number from the text and adds gemCount/14 per step, pausing 0.05 s before
    /// each step. Example: "30/100" with 7 gems gives a step of 0.5, so the display reads 30, 31,
    /// 31, 32 … and ends at 37.
    /// </summary>
    public IEnumerator UpdateHintText (Text textField, int gemCount, char separator = ' ') {
        float stepValue = this.GetStepValue(gemCount);

        float textValue = this.SeparateText(textField.text, separator);
        int startValue = (int)textValue;

        for (int i = 0; i < _stepCount; i++) {

                yield return new WaitForSeconds(oneTimeDuration);
                textValue += stepValue;
                SetTextField(textField, (int)textValue, separator);

                // A tick sound plays only while i is below gemCount, so earning 3 gems plays 3
                // ticks and earning 14 or more plays 14.
                if (i < gemCount) {
                	this.PlayCountingSound();
        		}
        }

        // This corrects float accumulation so the final text is exactly the start value plus
        // gemCount.
        float difference = startValue + gemCount - textValue;

        SetTextField (textField, (int) (textValue + difference), separator);
    }

    public float GetStepValue (float gemCount) {
        return gemCount / _stepCount;
    }

    /// <summary>
    /// '/' takes the part before the slash, '+' takes the part after it ("+12" gives "12"), and ' '
    /// parses the whole text. Any other separator leaves an empty string, and int.Parse then throws
    /// a FormatException.
    /// </summary>
    private int SeparateText (string text, char separator) {
        string[] parts = text.Split(separator);
        string valueString = string.Empty;

        if (separator.Equals('/')) {
            valueString = parts[0];
        }
        else if (separator.Equals('+')) {
            valueString = parts[1];
        }
        else if (separator.Equals(' ')) {
            valueString = text;
        }

        return int.Parse(valueString);
    }

    /// <summary>
    /// Writes the number back in the same format that SeparateText reads. Any other separator
    /// leaves the text unchanged.
    /// </summary>
    private void SetTextField (Text textField, int textValue, char separator) {
        if (separator.Equals('/')) {
            textField.text = textValue + "/" + _nextHeroPrice;
        }
        else if (separator.Equals('+')) {
            textField.text = "+" + textValue;
        }
        else if (separator.Equals(' ')) {
            textField.text = textValue.ToString ();
        }
    }

    private void PlayCountingSound () {
		AudioPlayer.Instance.PlaySound (GameSound.LevelEndCounting, false);
    }

    /// <summary>
    /// Forces alpha to 1 on every material of the spawned model so that it renders fully opaque
    /// under the heroes view.
    /// </summary>
    private Transform CreateHero (string name) {
        Transform hero = PoolManager.Pools["Skins"].Spawn(name);
        hero.parent = _progressBarHeroes.transform;
        foreach (Material material in hero.GetComponent<MeshRenderer>().materials) {
            material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
        }

        return hero;
    }

    /// <summary>
    /// The parameter named transform shadows the component's own transform. eulerAngles sets a
    /// world-space rotation of 300° about Y.
    /// </summary>
    private void SetHeroPosition (Transform transform, Vector3 position, int scale) {
        transform.localPosition = position;
        transform.localScale = new Vector3(scale, scale, scale);
        transform.eulerAngles = new Vector3(0, 300, 0);
    }

    /// <summary>
    /// Float division by the price: 50 gems at a price of 100 gives a fill amount of 0.5.
    /// </summary>
    private float CalculateGaugePercentage (int gemsAmount) {
        return gemsAmount / _nextHeroPrice;
    }

    void KillTweenReference () {

        fillArea.DOKill(false);
    }

    /// <summary>
    /// DOKill(false) stops tweens on the fill image without jumping them to their end values.
    /// </summary>
    void OnDisable () {

        DestroyHeroes ();
        KillTweenReference ();
    }

    void DestroyHeroes () {

        if (_lastHero != null) {
            PoolUtils.Despawn(_lastHero, "Skins");
        }

        if (_nextHero != null) {
            PoolUtils.Despawn(_nextHero, "Skins");
            _nextHero = null;
        }
    }
}
