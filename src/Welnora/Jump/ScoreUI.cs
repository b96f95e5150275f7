/*
 * Runs the in-game score display: Init looks up children under Container, the pause button and the
 * GameManager, and has to run before any method that uses those cached references. UpdateScoreText
 * sets the score and fires the Bounce trigger. ShowAddedFloater adds to the number already shown
 * and animates a "+count" label with DOTween. A pause click opens the pause popup and hides the
 * button until ShowPauseButton or EnablePauseButton brings it back.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Welnora.Jump
{
    public class ScoreUI : MonoBehaviour
    {
        public const string TriggerAnimationName = "Bounce";
        public const string AnimationNameTriggerHighscore = "Highscore";
        private const string ContainerGOName = "Container";

        /// <summary>
        /// Switched on to play the highscore effect, and nothing in this class switches it off
        /// again.
        /// </summary>
        private Transform _hitAnim;
        private Text _textScore;
        private Animator _timerAnimator;
        private Text _textAdded;
        /// <summary>
        /// Captured at Init so every floater restarts from the same spot, however far the last
        /// tween moved it.
        /// </summary>
        private Vector3 _textAddedPosition;

        private GameObject _btnPause;
        private GameManager _gameManager;

        public void Init()
        {
            Transform container = transform.Find(ContainerGOName);

            _hitAnim = container.Find("HitAnim");
            _textScore = container.Find("Score").GetComponent<Text>();
            _timerAnimator = GetComponent<Animator>();

            _textAdded = container.Find("TxtAdded").GetComponent<Text>();
            _textAdded.color = new Color(1,1,1,0);
            _textAddedPosition = _textAdded.transform.localPosition;

            _btnPause = transform.Find("PauseButton").gameObject;
            // Clicks reach OnPauseButtonClicked through this sprite's ClickEvent.
            _btnPause.transform.Find("Sprite").GetComponent<PauseButtonScript>().ClickEvent += OnPauseButtonClicked;

            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        private void OnPauseButtonClicked()
        {
            // A click while the game already counts as paused does nothing.
            if (!_gameManager.IsPaused)
            {
                UIManager.Instance.PausePopup.Show();
                EnablePauseButton(false);
            }
        }

        public void EnablePauseButton(bool active)
        {
            _btnPause.gameObject.SetActive(active);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void UpdateScoreText(int score)
        {
            // The font only shrinks here and is never set back, so it stays at 75 once a score of
            // 100 or more is shown.
            if (score > 99)
            {
                _textScore.fontSize = 75;
            }

            _textScore.text = score.ToString();
            _timerAnimator.SetTrigger(TriggerAnimationName);
        }

        public void Highscore()
        {
            HighscoreParticlesPlay();
        }

        public void HighscoreParticlesPlay()
        {
            _hitAnim.gameObject.SetActive(true);
            // The colour change takes 0.25 s and starts 0.55 s after the call.
            _textScore.DOColor(new Color(0, 0.83529f, 0.12941f), .25f).SetDelay(0.55f);
        }

        public void ShowAddedFloater(int count)
        {
            // The shown text is the running total, so "12" with a count of 3 becomes "15". Unlike
            // UpdateScoreText, this fires no animator trigger.
            int total = int.Parse(_textScore.text);
            total += count;
            _textScore.text = total.ToString();

            // The floater starts fully transparent, where it stood at Init, and only shows once
            // the fade to 1 runs.
            _textAdded.color = new Color(1, 1, 1, 0);
            _textAdded.transform.localPosition = _textAddedPosition;
            _textAdded.text = "+" + count;

            Sequence seq = DOTween.Sequence();
            // Both move targets are computed here from the reset position x0. The label moves to
            // x0+0.5 over 0.35 s while it fades in over 0.15 s, then goes back to x0+0.3 in 0.1 s
            // and fades out in 0.1 s, for 0.55 s in all.
            seq.Append(_textAdded.transform.DOMoveX(_textAdded.transform.position.x + 0.5f, 0.35f));
            seq.Join(_textAdded.DOFade(1, 0.15f));
            seq.Append(_textAdded.transform.DOMoveX(_textAdded.transform.position.x + 0.3f, 0.1f));
            seq.Append(_textAdded.DOFade(0, 0.1f));
            seq.Play();
            
        }

        public void ShowPauseButton()
        {
            // Returns early if Init has not set the button yet.
            if (_btnPause == null)
            {
                return;
            }

            _btnPause.gameObject.SetActive(true);
        }

        public void HidePauseButton()
        {
            _btnPause.gameObject.SetActive(false);
        }

    }
}
