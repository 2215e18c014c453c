using UnityEngine;

/// <summary>
/// The menu's mission choice; Game_Controller reads Mission_No to find the level.
/// </summary>
public class MissionSelectionUI : MonoBehaviour
{
	public static MissionSelectionUI instance;
	public int Mission_No = 1;

	void Awake ()
	{
		instance = this;
	}
}
