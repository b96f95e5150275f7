/*
 * Moves the camera holder with the ball during play, following it upward only and never down.
 * Before the ball has touched its first glass, while the ball falls near the collider object, the
 * camera instead eases back toward y = 0 and is clamped there. Start finds that collider and the
 * Level by scene path, so both must exist. JumpToPosition tweens to a given height at a constant
 * speed.
 */
using UnityEngine;
using DG.Tweening;
using Welnora.Jump;

public class CameraMover : MonoBehaviour
{
    Level _level;
	Transform _colliderTransform;

	/// <summary>
	/// Speed in units per second for JumpToPosition; moving from y 0 to 50 takes 50 / 25 = 2
	/// seconds.
	/// </summary>
	float velocity = 25f;
	Transform target
    {
        get    { return _level.BallManager.Ball.transform; }
    }

	void Start()
	{
        _colliderTransform = transform.parent.Find("ColliderForNoDieAfterFirstFall");
        _level = GameObject.Find("Game/CameraObject/Level").GetComponent<Welnora.Jump.Level>();
    }

    public void JumpToPosition(float positionY, bool followable)
	{
		transform.DOMoveY(positionY, Mathf.Abs(positionY - transform.position.y) / velocity).SetEase(Ease.Linear).Play();
	}

	void Update()
    {
        if(!Level.IsGameStarted)
        {
            return;
        }
		// Once the ball has hit the first glass, only the upward-follow rule applies.
		if (_level.ballWasCollidedWithFirstGlass)
		{
			if (target.position.y > transform.position.y)
			{
				transform.position = new Vector3(0, target.position.y, 0);
			}
		}
		else
		{
			float yDelta = target.position.y - _colliderTransform.position.y;
			// The camera drops back only while the ball is not rising and is less than 1.1 units
			// above the collider object.
			if ((_level.BallManager.Ball.rigid.velocity.y <= 0) && (yDelta < 1.1f))
			{
				// Each frame removes one eleventh of the current height, e.g. 11 → 10, so the drop
				// slows as it nears 0.
				float delayValue = transform.position.y / 11;
				Vector3 cameraPosition = new Vector3(0, transform.position.y - delayValue, 0);
				if(cameraPosition.y < 0)
                {
					cameraPosition = new Vector3(cameraPosition.x, 0, 0);
                }
				transform.position = cameraPosition;
			}
			else
			{
				if (target.position.y > transform.position.y)
				{
					transform.position = new Vector3(0, target.position.y, 0);
				}
			}
		}
	}
}
