using UnityEngine;

/// <summary>
/// Kept across scene loads: the sound controller, the menu's level selection flag and the
/// unlocked stage.
/// </summary>
public class GameController : Singleton<GameController>
{
	public SoundController soundController;
	public bool IsLevelSelection;

	void Awake ()
	{
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// Stores the level after the one just completed in "unlockedMissions" as "mission_level"
	/// (15 levels a mission, so index 15 is "2_1"), unless a later one is stored already.
	/// </summary>
	public void UnlockNextStage ()
	{
		int Next = Game_Controller.Instance.LevelNo + 1;
		string[] Stored = PlayerPrefs.GetString ("unlockedMissions", "1_1").Split ('_');
		if (Next > (int.Parse (Stored [0]) - 1) * 15 + int.Parse (Stored [1]) - 1)
			PlayerPrefs.SetString ("unlockedMissions", (Next / 15 + 1) + "_" + (Next % 15 + 1));
	}
}
