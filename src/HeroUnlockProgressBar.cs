/*
 * Animates the gem progress bar toward the next hero unlock, unless every hero is already
 * unlocked. On each enable, the fill starts at the gems held before the level divided by the next
 * hero's price. If gems changed, the "count/price" text counts up by the gems earned, the fill
 * brightens, tweens to the gems after the level divided by the price, and dims again two seconds
 * later. ClaimButtonPressed reuses the same counting routine to count unlockCounter down by the
 * price. UpdateHintText reads the current number out of a text field, selecting it by separator.
 */
using System.Collections;
using System;
using static BallSaltr;
using DG.Tweening;
using Welnora.Jump;
using Soomla;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;


public class HeroUnlockProgressBar : MonoBehaviour
{
    public float totalDuration = 0.7f;
    public float oneTimeDuration = 0.05f;
    public float oneUnitDuration;
    public float afterUlock = 0.0f;

    public float brightnes;

    private float nextHeroPrice;

    private string _lastHeroId;
    public float startValue;
    private Color _fillAreaColor;

    public Image fillArea;
    public Text unlockGaugeCount;
    public Text unlockCounter;
    public GameObject progressBarGauge;
    public Button progressBarHeroes;

    private Transform _nextHero;
    private Transform _lastHero;
    public Transform progressBarDots;
    private CanvasGroup canvasGroup;


    private void OnEnable()
    {
        Init();
    }

    IEnumerator ManageProgressBar()  //ProgressBar exist all heroes unloacked then it should not appear at all
    {
        nextHeroPrice = HeroSkinManager.Instance.GetPriceOfNextHeroToUnlock();
        unlockGaugeCount.text = ScoreManager.Instance.GemsBefore + "/" + HeroSkinManager.Instance.GetPriceOfNextHeroToUnlock();
        // A fraction of the price, for example 30 gems against a price of 100 gives a fill of 0.3.
        var amount = ScoreManager.Instance.GemsBefore / nextHeroPrice;
        fillArea.fillAmount = amount;
        _fillAreaColor = fillArea.color;

        if (ScoreManager.Instance.GemsChanged())
        {

            StartCoroutine(UpdateHintText(unlockGaugeCount, ScoreManager.Instance.GemsEarned, '/'));
            AdjustGuageBrightnes(brightnes);
            TweenGaugeGrowUp();
            yield return new WaitForSeconds(2);
            // Passing the negated amount undoes the earlier boost, because both calls change the
            // same cached color.
            AdjustGuageBrightnes(-brightnes);
        }
    }
    private void AdjustGuageBrightnes(float brightnes)
    {
        // Adds the same amount to green and blue, then tweens the fill to the new color over one
        // second.
        _fillAreaColor.g += brightnes; // add white color back, the more it back, the more bright we get
        _fillAreaColor.b += brightnes;
        fillArea.DOColor(_fillAreaColor, 1);
    }
    private void TweenGaugeGrowUp()
    {
        fillArea.DOFillAmount(CalculateGaugePercentage(), 1);
    }


    void Init()
    {
        if (!PurchaseController.Instance.AreAllHeroesUnlocked())
            StartCoroutine(ManageProgressBar());
    }


    public IEnumerator UpdateHintText(Text textField, int gemCount, char separator = ' ')
    {
        // There are totalDuration/oneTimeDuration steps, about 14 with the defaults, each adding
        // gemCount divided by that count. For example, "30/100" with 7 gems climbs by 0.5 per
        // tick.
        var stepValue = GetStepValue(gemCount);
        float textValue = SeparateText(textField.text, separator);

        var startValue = (int)textValue;
        for (var i = 0; i < GetStepCount(); i++)
        {
            yield return new WaitForSeconds(oneTimeDuration);
            textValue += stepValue;
            SetTextField(textField, (int)textValue, separator);
            // Plays at most one tick sound per gem, so counting 5 gems plays 5 ticks.
            if (i < Math.Abs(gemCount))
                PlayCountingSound();
        }
        // Writes exactly the start value plus gemCount, which cancels any float drift from the
        // steps.
        var difference = startValue + gemCount - textValue;
        SetTextField(textField, (int)(textValue + difference), separator);
    }

    public float GetStepValue(float gemCount)
    {
        return gemCount / GetStepCount();
    }

    private float GetStepCount()
    {
        return totalDuration / oneTimeDuration;
    }



    private int SeparateText(string text, char separator)
    {
        var parts = text.Split(separator);

        var stringValue = string.Empty;

        // '/' reads the part before the slash, '+' the part after the plus, and ' ' the whole
        // text. With any other separator the string stays empty and int.Parse throws.
        if (separator.Equals('/'))
        {
            stringValue = parts[0];
        }
        else if (separator.Equals('+'))
        {
            stringValue = parts[1];
        }
        else if (separator.Equals(' '))
        {
            stringValue = text;
        }

        return int.Parse(stringValue);
    }

    private void SetTextField(Text textField, int textValue, char separator)
    {
        if (separator.Equals('/'))
        {
            textField.text = textValue + "/" + nextHeroPrice;
        }
        else if (separator.Equals('+'))
        {
            textField.text = "+" + textValue;
        }
        else if (separator.Equals(' '))
        {
            textField.text = textValue.ToString();
        }
    }

    void PlayCountingSound()
	{
		AudioPlayer.Instance.PlaySound(GameSound.LevelEndCounting, false);
	}

	public void ClaimButtonPressed() {
		oneUnitDuration = 0.05f;
		// The negative count makes the counter run down by the price of the hero just claimed.
		StartCoroutine (UpdateHintText (unlockCounter, -((int)nextHeroPrice), ' '));

	}



    private float CalculateGaugePercentage()
    {
        nextHeroPrice = HeroSkinManager.Instance.GetPriceOfNextHeroToUnlock();
        // Re-reads the price so the fill targets the current next hero. For example, 75 gems after
        // the level against 100 gives 0.75.
        return ScoreManager.Instance.GemsAfter / nextHeroPrice;
    }

    private void KillTweenReference()
    {
        fillArea.DOKill();
    }

    private void OnDisable()
    {
        // Stops fill tweens so they do not keep running on a disabled bar.
        KillTweenReference();
    }

}
