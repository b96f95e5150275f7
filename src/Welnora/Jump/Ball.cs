/*
 * Drives the player ball. Init finds its collaborators by scene object name, applies mass, gravity
 * and flap force from BallSaltr.FeatureGameSettings, and leaves the body kinematic until the first
 * tap. Each tap in Update sets an upward velocity with gravity at zero, and a DOTween delayed call
 * restores gravity afterwards; every new flap, resume or death kills the pending call first. Blow
 * handles death and forwards BallFader's blow-end signal. Revive sets a non-colliding layer and
 * starts invisible mode, and FinishInvisibleMode restores collisions and physics. Unity collision
 * and trigger callbacks are re-raised as events carrying this ball.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Welnora.Jump
{
	public class Ball : MonoBehaviour
	{
		public event Action<Ball, Collider2D> TriggerEnterEvent = delegate { };
		public event Action<Ball, Collider2D> TriggerExitEvent = delegate { };
		
		public event Action<Ball, Collision2D> ColliderEnterEvent = delegate { };
		public event Action<Ball, Collision2D> ColliderExitEvent = delegate { };

		public event Action<Ball> BlowAnimationEndedEvent = delegate { };

		public Rigidbody2D rigid;
		private const string BallViewGOName = "BallView";

		/// <summary>
		/// True only until the first flap, which plays the Exit animation and uses
		/// _firstTapVelocity; Revive clears it so a revived ball flaps normally at once.
		/// </summary>
		private bool _isFirstFlap = true;
		private AudioPlayer _audioPlayer;
		private Tween _flyCancellationTween;
		private Collider2D _collider;
		private ParticleSystem _dieParticle;
		private float _lastPosY;
		private bool _isPlayedBounceSound;
		private BallFader _ballFader;
		private BallSkin _ballSkin;
		private HeroSkinManager _skinManager;
		private RectTransform _btnPauseTransform;
		private GameManager _gameManager;
		private Vector2 _velocity;
		private Vector2 _firstTapVelocity;
		private float _cancellationTime;
		private Transform _ballViewTransform;
		private int _rotationDirection = 1;
		private Animator _ballAnimator;

		public void FinishInvisibleMode()
		{
			ChangeToCollidingLayer();
			rigid.isKinematic = false;
		}

		private void ChangeToCollidingLayer()
		{
			// Layer 9 is the one restored after invisible mode; ChangeToNotCollidingLayer uses 20
			// while reviving.
			gameObject.layer = 9;
		}

		private void ChangeToNotCollidingLayer()
		{
			gameObject.layer = 20;
		}

		public void EnableColider(bool isEnable)
		{
			_collider.enabled = isEnable;
		}

		public void Revive()
		{
			_isFirstFlap = false;
			InvertRotatingDirection();
			ChangeToNotCollidingLayer();
			_ballFader.StartInvisibleModeAnimation();
		}

		/// <summary>
		/// Must run before Update or OnDestroy, which use the managers found here. Scene objects
		/// named HeroSkinManager, AudioPlayer and GameManager must exist, and the parent needs a
		/// BallArchetype/DieParticle child.
		/// </summary>
		public void Init(Vector3 position, bool isRevivedBall)
		{
			_skinManager = GameObject.Find("HeroSkinManager").GetComponent<HeroSkinManager>();
			_ballFader = GetComponent<BallFader>();
			_ballFader.BlowAnimationEndedEvent += OnBlowAnimationEnded;
			_audioPlayer = GameObject.Find("AudioPlayer").GetComponent<AudioPlayer>();
			rigid = GetComponent<Rigidbody2D>();
			_collider = GetComponent<Collider2D>();
			_ballViewTransform = transform.Find(BallViewGOName);
			_dieParticle = transform.parent.Find("BallArchetype/DieParticle").GetComponent<ParticleSystem>();
			_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
			_gameManager.GameUnPausedEvent += OnGameResumed;
			// The parent is moved, not the ball itself, and DestroyBall removes that parent along
			// with everything under it.
			transform.parent.position = position;

			_ballAnimator = GetComponent<Animator>();

			_ballSkin = GetComponent<BallSkin>();
			_ballSkin.SetBallSkin(_skinManager.CurrentSkinId);
			_skinManager.SkinChangedEvent += OnSkinChanged;
			_cancellationTime = BallSaltr.FeatureGameSettings.CancellationTime;
			InitFlapVelocityValues();
			rigid.mass = BallSaltr.FeatureGameSettings.Mass;
			rigid.gravityScale = BallSaltr.FeatureGameSettings.Gravity;
			rigid.isKinematic = true;

			if (!isRevivedBall)
			{
				PlayInitialAnimation();
			}
			else
			{
				PlayReviveIdleAnimation();
			}
		}

		void PlayInitialAnimation()
		{

			_ballAnimator.SetTrigger("Initial");
		}

		void PlayReviveIdleAnimation()
		{
			_ballAnimator.SetTrigger("Idle");
		}

		void PlayExitAnimation()
		{
			_ballAnimator.SetTrigger("Exit");
		}

		private void InitFlapVelocityValues()
		{
			_velocity = new Vector2(0, BallSaltr.FeatureGameSettings.Force);
			_firstTapVelocity = _velocity;
		}

		void OnSkinChanged(SkinId newSkin)
		{
			_ballSkin.SetBallSkin(newSkin);
		}

		public void Blow()
		{
			// The pending gravity restore, after a flap or a resume, must not fire after death and
			// undo StopMovement.
			if (_flyCancellationTween != null)
			{
				_flyCancellationTween.Kill();
			}
			_dieParticle.Play();
			// Clearing this flag makes Update ignore taps from now on.
			Level.IsGameStarted = false;
			StopMovement();
			_collider.enabled = false;
			_audioPlayer.PlaySound(GameSound.Crash);
			_ballFader.StartBlowAnimation();
		}

		public void HideView()
		{
			_ballViewTransform.gameObject.SetActive(false);
		}

		public void ShowView()
		{
			_ballViewTransform.gameObject.SetActive(true);
		}

		public void DestroyBall()
		{
			Destroy(transform.parent.gameObject);
		}

		void OnDestroy()
		{
			if (_flyCancellationTween != null)
			{
				_flyCancellationTween.Kill();
			}
			_skinManager.SkinChangedEvent -= OnSkinChanged;
			_gameManager.GameUnPausedEvent -= OnGameResumed;
		}

		private void OnBlowAnimationEnded()
		{
			BlowAnimationEndedEvent(this);
		}

		private void OnGameResumed()
		{
			// The ball hangs still for one second after a resume, then the delayed call restores
			// gravity; killing the old call first keeps only one restore pending.
			StopMovement();
			if (_flyCancellationTween != null)
			{
				_flyCancellationTween.Kill();
			}
			_flyCancellationTween = DOVirtual.DelayedCall(1f, AddGravity);
		}

		private void StopMovement()
		{
			rigid.gravityScale = 0;
			rigid.velocity = Vector2.zero;
		}

		private void AddGravity()
		{
			rigid.gravityScale = BallSaltr.FeatureGameSettings.Gravity;
		}

		void Update()
		{
			if (_gameManager.IsPaused)
			{
				return;
			}

			if (Input.GetMouseButtonDown(0) && Level.IsGameStarted)
			{
				Flap();
			}

			if (!rigid.isKinematic)
			{
				// The spin is applied per frame and not scaled by Time.deltaTime, so its speed
				// follows the frame rate.
				_ballViewTransform.Rotate(new Vector3(2 * _rotationDirection, UnityEngine.Random.Range(3f, 4.1f) * _rotationDirection, 0));
			}
		}

		/// <summary>
		/// With gravity at zero, the ball rises at the set speed until the delayed call fires: a
		/// force of 8 and a cancellation time of 0.3 lift it about 2.4 units before gravity
		/// returns, ignoring drag. Mass does not matter here because velocity is assigned directly.
		/// </summary>
		private void Flap()
		{
			if (rigid.isKinematic)
			{
				rigid.isKinematic = false;
			}
			_audioPlayer.PlaySound(GameSound.Tap);

			rigid.gravityScale = 0;

			// Killing the pending call restarts the timer, so taps at 0 and 0.2 with a 0.3
			// cancellation time bring gravity back at 0.5.
			if (_flyCancellationTween != null)
			{
				_flyCancellationTween.Kill();
			}

			if (_isFirstFlap)
			{
				PlayExitAnimation();
				_isFirstFlap = false;
				rigid.velocity = _firstTapVelocity;
			}
			else
			{
				rigid.velocity = _velocity;
			}

			_flyCancellationTween = DOVirtual.DelayedCall(_cancellationTime, AddGravity);
		}

		void OnCollisionExit2D(Collision2D other)
		{
			ColliderExitEvent(this, other);
			_isPlayedBounceSound = false;
		}

		void OnCollisionEnter2D(Collision2D other)
		{
			ColliderEnterEvent(this, other);
			if (!_isPlayedBounceSound)
			{
				_isPlayedBounceSound = true;
			}
		}

		public void InvertRotatingDirection()
		{
			_rotationDirection *= -1;
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			TriggerEnterEvent(this, other);
		}

		void OnTriggerExit2D(Collider2D other)
		{
			TriggerExitEvent(this, other);
		}
	}
}
