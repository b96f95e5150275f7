/*
 * Saves the screen's autorotation flags and a fixed orientation when constructed, limits
 * autorotation to portrait, landscape or all orientations on request, and puts the saved state
 * back on restore. The saved orientation is inferred from the current size: 1920 by 1080 gives
 * LandscapeLeft and 1080 by 1920 gives Portrait, so a restore ends on a fixed orientation rather
 * than AutoRotation.
 */
using UnityEngine;

public class PublishingSDKOrientationHelper {

  public enum Orientation
  {
    All = 0,
    Portrait,
    Landscape,
  }
	
	public void LockOrientation (Orientation val)
	{
		switch (val) {
		case Orientation.All:
			LockAll ();
			break;
		case Orientation.Portrait:
			LockPortrait ();
			break;
		case Orientation.Landscape:
			LockLandscape ();
			break;
		}
	}
	
	public void RestoreOrientation ()
	{
		Screen.autorotateToLandscapeLeft = m_autorotateToLandscapeLeft;
		Screen.autorotateToLandscapeRight = m_autorotateToLandscapeRight;
		Screen.autorotateToPortrait = m_autorotateToPortrait;
		Screen.autorotateToPortraitUpsideDown = m_autorotateToPortraitUpsideDown;
		
		Screen.orientation = m_orientation;
	}

	private void LockAll ()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;

		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	private void LockLandscape ()
	{
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;

		// Setting a concrete orientation first turns the screen to landscape. AutoRotation then
		// lets it turn only between the two landscape sides, as the flags above allow.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	private void LockPortrait ()
	{
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;

		// Same two steps as LockLandscape: the screen first moves to portrait, then autorotation
		// is limited to the two portrait sides.
		Screen.orientation = ScreenOrientation.Portrait;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	public PublishingSDKOrientationHelper()
	{
		this.m_autorotateToLandscapeLeft = Screen.autorotateToLandscapeLeft;
		this.m_autorotateToLandscapeRight = Screen.autorotateToLandscapeRight;
		this.m_autorotateToPortrait = Screen.autorotateToPortrait;
		this.m_autorotateToPortraitUpsideDown = Screen.autorotateToPortraitUpsideDown;

		// Equal width and height count as portrait.
		if (Screen.width > Screen.height) {
			this.m_orientation = ScreenOrientation.LandscapeLeft;
		} else {
			this.m_orientation = ScreenOrientation.Portrait;
		}
	}

	private bool m_autorotateToLandscapeLeft;
	private bool m_autorotateToLandscapeRight;
	private bool m_autorotateToPortrait;
	private bool m_autorotateToPortraitUpsideDown;
	private ScreenOrientation m_orientation;

}
