/*
 * Owns one Ball. The constructor creates it just below the main camera and subscribes to its
 * collision, trigger and blow-animation events, translating collider tags into this class's
 * events. Spike or Obstacle collisions, and BottomObstacle triggers, hide the pause button and
 * blow the ball; BallBlowedEvent fires only once the blow animation has ended. RemoveBall
 * unsubscribes before destroying the ball.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Welnora.Jump
{
	public class BallManager
	{
		public const float BallIdleStateDuration = 0.5f;
		#region Events
		/// <summary>
		/// Every event starts with an empty delegate so it can be raised without subscribers.
		/// </summary>
		public event Action BallBlowedEvent = () => { };
		public event Action BallPassedCheckpointEvent = () => { };
		public event Action<Transform> BallCollidedWithGemEvent = (a) => { };
		public event Action<Transform> BallCollidedWithChestEvent = (a) => { };
		public event Action BallCollideWithGlassEvent = () => { };
		#endregion
		public BallManager(bool isRevivedBall = false)
		{
			CreateBall(isRevivedBall);
		}

		public Ball Ball                      { get; private set; }

		private void CreateBall(bool isRevivedBall)
		{
			// Spawns 0.8 units below the camera centre at depth -4.76.
			var screenPosition = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y - 0.8f, -4.76f);
			Ball = BallFactory.CreateBall(screenPosition, isRevivedBall);
			AddBallListeners();
		}
        

        public void FallBall()
		{
			// Turning off kinematic mode hands the ball to the physics engine, so gravity starts
			// moving it.
			Ball.rigid.isKinematic = false;
		}

		private void OnBallCollisionEnter(Ball ball, Collision2D other)
		{
			var otherTag = other.collider.tag;
			if (otherTag == "Tutorial")
            {
				UIManager.Instance.PopupHint.Reset();
            }
            if (otherTag == "Spike" || otherTag == "Obstacle")
			{
				// The obstacle is shaken before the ball blows, so the shake tween is queued even
				// though the ball is being destroyed.
				ShakePart(ball, other.transform);
				PerformBallBlowing(ball);
			}
		}

		void ShakePart(Ball ball, Transform part)
        {
			int direction;
			if(part.position.x > 0)
            {
				direction = 1;
            }
			else
            {
				direction = -1;
            }
			// A falling ball gives -1, so the part first moves 0.2 up, away from the ball, then
			// back; a rising ball pushes it 0.2 down.
			int dirBall = Math.Sign(ball.rigid.velocity.y);
			var seq = DOTween.Sequence();
			seq.Append(part.DOLocalMove(part.localPosition - new Vector3(0, 0.2f * dirBall), 0.15f));
			seq.Join(part.DOScale(0.9f, 0.15f));
			// localPosition is read while the sequence is built, before any movement, so this step
			// returns the part to where it started.
			seq.Append(part.DOLocalMove(part.localPosition, 0.15f));
			seq.Join(part.DOScale(1f, 0.15f));
		}

		private void OnBallTriggerEnter(Ball ball, Collider2D other)
		{
			switch (other.gameObject.tag)
			{
				case "BottomObstacle":
					PerformBallBlowing(ball);
					break;
				case "Gem":
					// The gem's collider is disabled so the same gem cannot fire the event again.
					other.enabled = false;
					BallCollidedWithGemEvent(other.transform);
					break;
				case "Chest":
					BallCollidedWithChestEvent(other.transform);
					break;
				case "Glass":
					ball.InvertRotatingDirection();
					BallCollideWithGlassEvent();
					break;
			}
		}

        private void OnBallTriggerExit(Ball ball, Collider2D other)
        {
            switch (other.gameObject.tag)
            {
                case "ObstacleCheckLine":
                    // Disabling the check line stops one line from counting as more than one
                    // checkpoint.
                    other.enabled = false;
                    BallPassedCheckpoint(ball);
                    other.enabled = false;
                    break;
            }
        }

        private void BallPassedCheckpoint(Ball ball)
		{
			BallPassedCheckpointEvent();
		}

		private void PerformBallBlowing(Ball ball)
		{
			UIManager.Instance.ScoreUI.HidePauseButton();
			ball.Blow();
		}

		private void OnBallBlowAnimationEnded(Ball ball)
		{
			BallBlowedEvent();
		}

		private void AddBallListeners()
		{
			Ball.TriggerExitEvent += OnBallTriggerExit;
			Ball.TriggerEnterEvent += OnBallTriggerEnter;
			Ball.ColliderEnterEvent += OnBallCollisionEnter;
			Ball.BlowAnimationEndedEvent += OnBallBlowAnimationEnded;
        }

		private void RemoveBallListeners()
		{
			Ball.TriggerExitEvent -= OnBallTriggerExit;
			Ball.TriggerEnterEvent -= OnBallTriggerEnter;
			Ball.TriggerExitEvent -= OnBallTriggerExit;
			Ball.ColliderEnterEvent -= OnBallCollisionEnter;
			Ball.BlowAnimationEndedEvent -= OnBallBlowAnimationEnded;
		}

		public void RemoveBall()
		{
			// Listeners are removed before destruction so no handler runs for a ball that is being
			// torn down.
			RemoveBallListeners();
			Ball.DestroyBall();
		}
	}
}
