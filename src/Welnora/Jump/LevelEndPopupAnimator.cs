/*
 * Animates the LevelEndPopup found on the same object. The show step fades its six score texts in,
 * starts the popup's top element coroutine on this component and pops the six buttons in. The hide
 * step fades the texts out, fades the TopPart glow, hides the special stripe and middle bar,
 * removes the hero and pops the buttons out. Both button animations are DOTween sequences in which
 * all six buttons move together, overshooting to 1.1 before settling, and Initialize must run
 * before either step since every method reads _levelEndPopup.
 */
using DG.Tweening;
using UnityEngine;
using Welnora.Core.UI;

namespace Welnora.Jump
{
	public class LevelEndPopupAnimator : UnityAnimationBasedPopupAnimator
	{
		private LevelEndPopup _levelEndPopup;
		/// <summary>
		/// Overshoot scale reached in the first phase of both the show and the hide button
		/// animations.
		/// </summary>
		private static readonly Vector3 OnePointOne = new Vector3(1.1f, 1.1f, 1.1f);

		/// <summary>
		/// Show: 0 to 0.2 s grow to 1.1, then 0.2 to 0.25 s settle to 1. Hide: 0 to 0.08 s grow to
		/// 1.1, then 0.08 to 0.33 s shrink to zero.
		/// </summary>
		private static readonly float ShowFirstPartDuration = 0.2f;
		private static readonly float ShowSecondPartDuration = 0.05f;
		private static readonly float HideFirstPartDuration = 0.08f;
		private static readonly float HideSecondPartDuration = 0.25f;

		protected override void Initialize()
		{
			base.Initialize();

			_levelEndPopup = GetComponent<LevelEndPopup>();

		}

		protected override void ShowStart_ANIMATOR()
		{
			base.ShowStart_ANIMATOR();

			FadeTexts(1f);

            // The coroutine runs on this component, so it stops if this object is deactivated or
            // destroyed.
            StartCoroutine(_levelEndPopup.ShowTopElement());

            ShowButtons();
		}

		private void ShowButtons()
		{
            // Every button is set to zero first so the pop always starts from nothing, whatever
            // scale a previous hide or an interrupted show left.
            _levelEndPopup.BtnSettings.transform.localScale = Vector3.zero;
            _levelEndPopup.BtnShare.transform.localScale = Vector3.zero;
            _levelEndPopup.BtnLeaderboard.transform.localScale = Vector3.zero;
            _levelEndPopup.BtnMoreGames.transform.localScale = Vector3.zero;
            _levelEndPopup.BtnSkins.transform.localScale = Vector3.zero;
            _levelEndPopup.BtnRestart.transform.localScale = Vector3.zero;

            // Insert places each tween at an absolute time in the sequence, so the inserts at 0
            // run together and those at ShowFirstPartDuration start as the growth ends.
            Sequence seq = DOTween.Sequence();
            seq.Insert(0, _levelEndPopup.BtnSettings.transform.DOScale(OnePointOne, ShowFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnShare.transform.DOScale(OnePointOne, ShowFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnLeaderboard.transform.DOScale(OnePointOne, ShowFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnMoreGames.transform.DOScale(OnePointOne, ShowFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnSkins.transform.DOScale(OnePointOne, ShowFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnRestart.transform.DOScale(OnePointOne, ShowFirstPartDuration));

            seq.Insert(ShowFirstPartDuration, _levelEndPopup.BtnSettings.transform.DOScale(Vector3.one, ShowSecondPartDuration));
            seq.Insert(ShowFirstPartDuration, _levelEndPopup.BtnShare.transform.DOScale(Vector3.one, ShowSecondPartDuration));
            seq.Insert(ShowFirstPartDuration, _levelEndPopup.BtnLeaderboard.transform.DOScale(Vector3.one, ShowSecondPartDuration));
            seq.Insert(ShowFirstPartDuration, _levelEndPopup.BtnMoreGames.transform.DOScale(Vector3.one, ShowSecondPartDuration));
            seq.Insert(ShowFirstPartDuration, _levelEndPopup.BtnSkins.transform.DOScale(Vector3.one, ShowSecondPartDuration));
            seq.Insert(ShowFirstPartDuration, _levelEndPopup.BtnRestart.transform.DOScale(Vector3.one, ShowSecondPartDuration));

            seq.Play();
        }

		protected override void HideStart_ANIMATOR()
		{
			base.HideStart_ANIMATOR();
			FadeTexts(0f);
            HideHero();
			HideButtons();
		}

        private void HideButtons()
        {
            // No reset to zero here: the hide grows each button from its current scale, which is 1
            // after a finished show.
            Sequence seq = DOTween.Sequence();
            seq.Insert(0, _levelEndPopup.BtnSettings.transform.DOScale(OnePointOne, HideFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnShare.transform.DOScale(OnePointOne, HideFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnLeaderboard.transform.DOScale(OnePointOne, HideFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnMoreGames.transform.DOScale(OnePointOne, HideFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnSkins.transform.DOScale(OnePointOne, HideFirstPartDuration));
            seq.Insert(0, _levelEndPopup.BtnRestart.transform.DOScale(OnePointOne, HideFirstPartDuration));

            seq.Insert(HideFirstPartDuration, _levelEndPopup.BtnSettings.transform.DOScale(Vector3.zero, HideSecondPartDuration));
            seq.Insert(HideFirstPartDuration, _levelEndPopup.BtnShare.transform.DOScale(Vector3.zero, HideSecondPartDuration));
            seq.Insert(HideFirstPartDuration, _levelEndPopup.BtnLeaderboard.transform.DOScale(Vector3.zero, HideSecondPartDuration));
            seq.Insert(HideFirstPartDuration, _levelEndPopup.BtnMoreGames.transform.DOScale(Vector3.zero, HideSecondPartDuration));
            seq.Insert(HideFirstPartDuration, _levelEndPopup.BtnSkins.transform.DOScale(Vector3.zero, HideSecondPartDuration));
            seq.Insert(HideFirstPartDuration, _levelEndPopup.BtnRestart.transform.DOScale(Vector3.zero, HideSecondPartDuration));

            seq.Play();
        }

		/// <summary>
		/// All six texts fade over 0.3 s; the default alpha of 0 means a call with no argument
		/// fades them out.
		/// </summary>
		private void FadeTexts(float alpha = 0f)
		{
			_levelEndPopup.BestScoreCount.DOFade(alpha, 0.3f).Play();
			_levelEndPopup.BestScoreText.DOFade(alpha, 0.3f).Play();
			_levelEndPopup.ScoreText.DOFade(alpha, 0.3f).Play();
            _levelEndPopup.ScoreCount.DOFade(alpha, 0.3f).Play();
            _levelEndPopup.NewHighscoreCount.DOFade(alpha, 0.3f).Play();
            _levelEndPopup.NewHighscoreText.DOFade(alpha, 0.3f).Play();
        }

        public void HideHero()
		{
            _levelEndPopup.TopPart.GetComponent<BallGlow>().FadeOut();
            _levelEndPopup.HideSpecialStripe();
            _levelEndPopup.HideMiddleBarContainer();

            // Leaving for the skin popup removes the hero at once, with alpha 0, scale zero and
            // ResetHero in the same frame; any other exit animates first.
            if (_levelEndPopup.ExitCode == "SkinPopupClicked")
            {
                // Renderer.materials returns this renderer's own material instances, so these
                // alpha changes leave shared materials untouched.
                foreach (Material material in _levelEndPopup.CurrentHeroSkinMeshRenderer.materials)
                {
                    material.color = new Color(material.color.r, material.color.g, material.color.b, 0f);
                }

                _levelEndPopup.CurrentHeroSkinMeshRenderer.transform.localScale = Vector3.zero;
                _levelEndPopup.ResetHero();
            }
            else
            {
                foreach (Material material in _levelEndPopup.CurrentHeroSkinMeshRenderer.materials)
                {
                    material.DOFade(0, 0.2f).Play();
                }

                // The 0.3 s scale tween outlasts the 0.2 s material fades, so ResetHero runs only
                // once the hero is both invisible and scaled to zero.
                _levelEndPopup.CurrentHeroSkinMeshRenderer.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutFlash).Play().OnComplete(()=> { _levelEndPopup.ResetHero(); });
            }
		}
	}
}
