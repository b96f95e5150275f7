/*
 * Keeps a 2D collider off until an EnableCollider message arrives after OnSpawned has allowed
 * enabling. RestrictEnable blocks later enables but leaves an already enabled collider on.
 */
using UnityEngine;

public class ColliderEnabler : MonoBehaviour
{
	private Collider2D _collider;
	private bool _enableAllowed;

	private void Awake()
	{
		_collider = GetComponent<Collider2D>();
		_collider.enabled = false;
	}

	private void EnableCollider()
	{
		if (_enableAllowed)
		{
			_collider.enabled = true;
		}
	}

	private void DisableCollider()
	{
		_collider.enabled = false;
	}

	private void OnSpawned()
	{
		_collider.enabled = false;
		_enableAllowed = true;
	}

	public void RestrictEnable()
	{
		_enableAllowed = false;
	}
}
