/*
 * Broadcasts EnableCollider to this object and its children when it enters a vertical band around
 * the main camera, and DisableCollider when it leaves. Each message is sent only on a change of
 * state. The camera transform is set in OnSpawned, so spawning must come before FixedUpdate.
 */
using UnityEngine;

public class ColliderManager : MonoBehaviour
{
	private float _shift;
	private bool _isEnabled;
	private Transform _cameraTransform;

	private void Start()
	{
		// Orthographic size is half the view height, so the band is the view plus 2 units each
		// way. Size 5 with the camera at y 10 gives y strictly between 3 and 17.
		_shift = Camera.main.orthographicSize + 2;
	}

	private bool IsInCameraArea()
	{
		float cameraY = _cameraTransform.position.y;
		float upY = cameraY + _shift;
		float bottomY = cameraY - _shift;
		return (transform.position.y < upY) && (transform.position.y > bottomY);
	}

	private void FixedUpdate()
	{
		if (!_isEnabled && IsInCameraArea())
		{
			_isEnabled = true;
			BroadcastMessage("EnableCollider", SendMessageOptions.DontRequireReceiver);
		}
		else if (_isEnabled && !IsInCameraArea())
		{
			_isEnabled = false;
			BroadcastMessage("DisableCollider", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnSpawned()
	{
		_cameraTransform = Camera.main.transform;
	}

	/// <summary>
	/// Resetting the flag makes the next spawn broadcast EnableCollider again once the object is in
	/// the band.
	/// </summary>
	private void OnDespawned()
	{
		_isEnabled = false;
	}
}
