/*
 * Each frame after movement, passes this object's world height to the Background3D part so the
 * background tracks it; low-end devices skip the lookup and never update it.
 */
using UnityEngine;

public class BGCameraChanger : MonoBehaviour
{
	private BackgroundPart backgroundPart;

	private void Start()
	{
		if (!LowEndDeviceDetector.Instance.IsLowEndDevice)
		{
			backgroundPart = GameObject.Find("Background3D").GetComponent<BackgroundPart>();
		}
	}
	void LateUpdate()
	{
		if (backgroundPart != null)
		{
			backgroundPart.ChangeBGPartPosition(transform.position.y);
		}
	}
}
