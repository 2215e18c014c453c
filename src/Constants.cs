using UnityEngine;

public static class Constants
{
	// Music and sound are on unless set to 0.
	public static bool isMusicOn ()
	{
		return PlayerPrefs.GetInt ("Music", 1) != 0;
	}

	public static bool isSoundOn ()
	{
		return PlayerPrefs.GetInt ("Sound", 1) != 0;
	}
}
