using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// What a player does in the menu and in a level, played in the example's scenes, frame by frame.
/// </summary>
public class Game_Tests
{
	Game_Controller G;
	static SoundController Sounds => SoundController.instance;

	static void Wait (float Seconds) => Program.Wait (Seconds);

	public Game_Tests ()
	{
		Unity_Host.Scene_Builder = Scenes.Build;
		PlayerPrefs.DeleteAll ();
		// Level_Complete and Game_Over leave timeScale at 0, which would freeze every later test's
		// timers.
		Time.timeScale = 1;
		// The GameController is kept across loads and so across tests; without this its flag would
		// carry over.
		Singleton<GameController>.Instance?.IsLevelSelection = false;
	}

	// A freshly loaded menu after its first frame.
	static UIScreensHandler Menu ()
	{
		Application.LoadLevel (0);
		Wait (0.02f);
		return Object.FindObjectOfType<UIScreensHandler> ();
	}

	// The level loaded from the menu, after its first frame.
	void Level (int Level, int Mission = 1)
	{
		Menu ();
		MissionSelectionUI.instance.Mission_No = Mission;
		PlayerPrefs.SetInt ("Level", Level);
		Application.LoadLevel (1);
		G = Object.FindObjectOfType<Game_Controller> ();
		Wait (0.02f);
	}

	static GameObject[] Guards () => GameObject.FindGameObjectsWithTag ("Enemy");
	static Enemy_Behaviour Guard (int i) => Guards () [i].GetComponent<Enemy_Behaviour> ();
	/// <summary>
	/// Drop prefabs are out of the scene, so only clones match; the last one made is returned.
	/// </summary>
	static string Drop () => Object.FindObjectsOfType (typeof (GameObject)).Last (o => o.name.StartsWith ("Drop_")).name;

	[Fact]
	public void Level_Setup ()
	{
		PlayerPrefs.SetInt ("WeaponPicked", 1);
		// Level 3 is index 2: five guards and a 50 s timer, shown as 49 after the first frame.
		Level (3);
		Assert.Equal ("3", G.GameUI_Texts [1].text);
		Assert.Equal (new Vector3 (0, 0, -10), G.Player.transform.position);
		Assert.Equal ("49 Secs", G.GameUI_Texts [3].text);
		Assert.Equal ("5", G.T_E.text);
		Assert.True (Guard (0).First_Enemy);
		Assert.False (Guard (1).First_Enemy);
		Assert.Equal (Enemy_Behaviour.Enemy_StartState.Walk2D, Guard (1).StartState);
		Assert.False (Guard (0).Enemy_E.activeSelf);
		Assert.Equal ("InGameMusic", Sounds.Music.clip.name);
		Assert.True (G.WC_Btn.activeSelf);
	}

	[Fact]
	public void Setup_Rules ()
	{
		PlayerPrefs.SetInt ("Music", 0);
		// Mission 2, level 3 shows as (2 - 1) * 15 + 3 = 18.
		Level (3, 2);
		Assert.Equal ("18", G.GameUI_Texts [1].text);
		// AttackType "Sword" matches no case and keeps the prefab's Pistol.
		Assert.Equal (EnemyCommonBehaviour.State.Pistol, Guard (4).EnemyType);
		Assert.Equal ("MainMenuMusic", Sounds.Music.clip.name);
		Assert.False (G.WC_Btn.activeSelf);
	}

	[Fact]
	public void Guards_Attack_Walk_And_Alert ()
	{
		Level (3);
		// Guard 1 walks at speed 2: the 5 units to z = 5 take 2.5 s, and the next second brings it
		// about 2 units back toward z = -5.
		Wait (3.5f);
		Assert.Equal (new[] { "Punch", "BatAttack", "PistolFire", "RifleFire" }, Enumerable.Range (0, 4).Select (i => Guard (i).Enemy_Attack));
		// Guard 1 walked to (60, 0, 5) and is on its way back to (60, 0, -5); guard 0 stands.
		Assert.InRange (Guards () [1].transform.position.z, 2.5f, 3.5f);
		Assert.Equal (new Vector3 (30, 0, 0), Guards () [0].transform.position);
		Guards () [0].SendMessage ("Alert");
		Assert.True (Guard (0).Enemy_E.activeSelf);
	}

	[Fact]
	public void Timer_Alarm_And_Time_Out ()
	{
		Level (1);
		// Level 1 has a 30 s timer; just under 10 s in, it shows 20.
		Wait (9.9f);
		Assert.Equal ("20 Secs", G.GameUI_Texts [3].text);
		Assert.Equal ("", G.GO_Msg.text);
		Wait (0.2f);
		Assert.All (Guards (), g => Assert.True (g.GetComponent<Enemy_Behaviour> ().Enemy_E.activeSelf));
		Assert.True (G.GameUI_Texts [3].GetComponent<Animator> ().enabled);
		Assert.True (G.GetComponent<AudioSource> ().enabled);
		// The timer ends near 30 s, yet the failed panel shows only about 2 s later, and the
		// cleared GO_Msg stays empty.
		G.GO_Msg.text = "";
		Wait (21);
		Assert.Equal ("", G.GO_Msg.text);
		Assert.False (G.Lvl_Failed.activeSelf);
		Wait (2);
		Assert.True (G.Lvl_Failed.activeSelf);
		// Msg_Txt keeps the value written after the panel opened, so the panel fills it only once.
		G.Msg_Txt.text = "once";
		Wait (1);
		Assert.Equal ("once", G.Msg_Txt.text);
	}

	[Fact]
	public void Kill_And_Drop ()
	{
		Level (3);
		Wait (0.6f);
		GameObject First = Guards () [0];
		G.Enemy_Count (First);
		Assert.Equal ("1", G.GameUI_Texts [0].text);
		Assert.DoesNotContain (First, G.indicat.GetComponent<Indicator> ().Enemies);
		Assert.Equal ("Drop_4(Clone)", Drop ());
		// The killed guard is still active 1.4 s on and destroyed by 1.6 s, so == null holds.
		Wait (1.4f);
		Assert.True (First.activeInHierarchy);
		Wait (0.2f);
		Assert.True (First == null);
	}

	/// <summary>
	/// Guard i with Weapon i - 1 drops Drop_(i - 1); with Weapon i it drops Drop_4, as guard 0 does
	/// in Kill_And_Drop.
	/// </summary>
	[Theory]
	[InlineData (1, 0, "Drop_0")]
	[InlineData (1, 1, "Drop_4")]
	[InlineData (2, 1, "Drop_1")]
	[InlineData (2, 2, "Drop_4")]
	[InlineData (3, 2, "Drop_2")]
	[InlineData (3, 3, "Drop_4")]
	public void Drop_Follows_Weapon_Tier (int Guard_Index, int Weapon, string Expected)
	{
		PlayerPrefs.SetInt ("Weapon", Weapon);
		Level (3);
		Wait (0.02f);
		G.Enemy_Count (Guards () [Guard_Index]);
		Assert.Equal (Expected + "(Clone)", Drop ());
	}

	[Fact]
	public void Last_Guard_Drops_Objs_3 ()
	{
		Level (3);
		Wait (0.02f);
		GameObject[] All = Guards ();
		foreach (GameObject E in All.Take (4))
			G.Enemy_Count (E);
		// None of the first four kills drops Drop_3; the fifth, the last guard, does.
		Assert.NotEqual ("Drop_3(Clone)", Drop ());
		G.Enemy_Count (All [4]);
		Assert.Equal ("Drop_3(Clone)", Drop ());
		Assert.Equal ("5", G.GameUI_Texts [0].text);
		Wait (2);
		Assert.Empty (Guards ());
	}

	[Fact]
	public void Health_Shown ()
	{
		Level (1);
		// Health is a percent: 75 gives 75% and a fill of 0.75.
		G.Count_Health (75);
		Assert.Equal ("75%", G.GameUI_Texts [2].text);
		Assert.Equal (0.75f, G.HealthBar.fillAmount);
	}

	[Fact]
	public void Level_Complete ()
	{
		Level (3);
		G.Level_Complete ();
		// The sound plays at once; the panel follows about 2 s later, with time then frozen.
		Assert.Equal ("GameUp", Sounds.Sound.clip.name);
		Wait (1.9f);
		Assert.False (G.Lvl_Completed.activeSelf);
		Wait (0.2f);
		Assert.True (G.Lvl_Completed.activeSelf);
		Assert.Equal ("2 Secs", G.T.text);
		Assert.InRange (int.Parse (G.Acc.text.TrimEnd ('%')), 70, 89);
		// 1_4 is what UnlockNextStage stores for Next = 3: 3 / 15 + 1 = 1 and 3 % 15 + 1 = 4.
		Assert.Equal ("1_4", PlayerPrefs.GetString ("unlockedMissions"));
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void Unlock_Rules ()
	{
		Level (15);
		G.Level_Complete ();
		// Level 15 gives Next = 15: 15 / 15 + 1 = 2 and 15 % 15 + 1 = 1.
		Assert.Equal ("2_1", PlayerPrefs.GetString ("unlockedMissions"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Once"));
		// 1_9 stands for index (1 - 1) * 15 + 9 - 1 = 8, above Next = 3, so it is kept.
		PlayerPrefs.SetString ("unlockedMissions", "1_9");
		Level (3);
		G.Level_Complete ();
		Wait (2.1f);
		Assert.Equal ("1_9", PlayerPrefs.GetString ("unlockedMissions"));
	}

	[Fact]
	public void Pause_And_Resume ()
	{
		Level (1);
		G.Level_Paused ();
		Assert.True (G.Lvl_Paused.activeSelf);
		// While paused the shown timer stays at 29; after resuming, 3 s take it to 26.
		Wait (3);
		Assert.Equal ("29 Secs", G.GameUI_Texts [3].text);
		G.ResumeBtn ();
		Assert.True (G.Gameplay_Panel.activeSelf);
		Wait (3);
		Assert.Equal ("26 Secs", G.GameUI_Texts [3].text);
	}

	[Fact]
	public void Game_Over ()
	{
		PlayerPrefs.SetInt ("Cash", 300);
		PlayerPrefs.SetFloat ("Xp", 0.5f);
		Level (1);
		G.Level_GameOver ();
		Assert.Equal ("GameOver", Sounds.Sound.clip.name);
		Assert.Equal ("300", G.Cash_Txt.text);
		Assert.Equal (0.5f, G.Xp_Img.fillAmount);
		Assert.True (G.ContinueBtns [1].activeSelf);
		Wait (2.1f);
		Assert.True (G.Lvl_Failed.activeSelf);
		Assert.Equal (0, Time.timeScale);
	}

	[Fact]
	public void Continue_By_Cash ()
	{
		PlayerPrefs.SetInt ("Cash", 1200);
		Level (1);
		Vector3 Camera = Object.FindObjectOfType<ActionCameraOnEnd> ().transform.position;
		// 33 s runs out the 30 s timer and the panel delay; a cash continue then takes 500, from
		// 1200 to 700.
		Wait (33);
		G.Cash_Continue_Btn ();
		Assert.Equal ("700", G.Cash_Txt.text);
		Assert.True (G.ContinueBtns [2].activeSelf);
		G.Count_Health (10);
		// Continue restores full health, puts the camera back and restarts the clock, shown as 99
		// after a frame; 103 s later the level fails again.
		G.Continue ();
		Wait (0.02f);
		Assert.Equal ("100%", G.GameUI_Texts [2].text);
		Assert.Equal (Camera, Object.FindObjectOfType<ActionCameraOnEnd> ().transform.position);
		Assert.False (G.Lvl_Failed.activeSelf);
		Assert.Equal ("99 Secs", G.GameUI_Texts [3].text);
		Wait (103);
		Assert.True (G.Lvl_Failed.activeSelf);
	}

	[Fact]
	public void Continue_Rules ()
	{
		PlayerPrefs.SetInt ("Cash", 300);
		// Level 15 is index 14, whose timer is 30 + 10 * 14 = 170 s.
		Level (15);
		G.Cash_Continue_Btn ();
		Assert.Equal ("SORRY,NOT ENOUGH CASH!", G.Msg_Txt.text);
		Assert.Equal (300, PlayerPrefs.GetInt ("Cash"));
		G.Continue ();
		Wait (0.02f);
		Assert.Equal ("169 Secs", G.GameUI_Texts [3].text);
		// The placement is ready only around this game over and is cleared at once, so no other
		// test sees it.
		Advertisement.Ready.Add ("rewardedVideoZone");
		G.Level_GameOver ();
		Advertisement.Ready.Clear ();
		Assert.True (G.ContinueBtns [0].activeSelf);
		G.Vid_Continue_Btn ();
		Assert.False (G.ContinueBtns [0].activeSelf);
	}

	[Fact]
	public void Restart_And_Menu ()
	{
		Level (2);
		G.Level_Paused ();
		G.RestartBtn ();
		Assert.Equal (1, Time.timeScale);
		Wait (0.02f);
		Assert.NotSame (G, Game_Controller.Instance);
		Game_Controller.Instance.MenuBtn ();
		Assert.Equal (0, Application.loadedLevel);
		Assert.NotNull (Object.FindObjectOfType<UIScreensHandler> ());
	}

	[Fact]
	public void Cash_Picked ()
	{
		Level (1);
		G.Cash_Picked ();
		// The cash message is hidden about 1.5 s after the pick-up.
		Wait (1.46f);
		Assert.True (G.Cash_Msg.activeSelf);
		Wait (0.06f);
		Assert.False (G.Cash_Msg.activeSelf);
	}

	[Fact]
	public void Alert_All_Cruisers ()
	{
		Level (1);
		G.Alert_AllCrusiers ();
		Assert.All (G.P_Cruiser, c => Assert.False (c.GetComponent<Collider> ().enabled));
	}

	[Fact]
	public void Indicator_Points_At_Nearest ()
	{
		Level (2);
		Wait (0.4f);
		Indicator I = G.indicat.GetComponent<Indicator> ();
		Assert.Null (I.Target);
		Wait (0.2f);
		// From the player at (0, 0, -10) the guards are about 31.6, 60.8, 90.6 and 120.4 units
		// away.
		GameObject[] All = Guards ();
		Assert.Same (All [0], I.Target);
		G.Enemy_Count (All [0]);
		Wait (2);
		Assert.Same (All [1], I.Target);
		// Guard 3 is 120 units away: never the target, and the target stays.
		G.Enemy_Count (All [1]);
		G.Enemy_Count (All [2]);
		Wait (2);
		Assert.Same (All [1], I.Target);
	}

	[Fact]
	public void Menu_Start ()
	{
		Menu ();
		PlayerPrefs.SetInt ("Cash", 250);
		PlayerPrefs.SetFloat ("Xp", 0.3f);
		// The second load, with the flag set, opens screen 2 and shows the saved Cash and Xp.
		Singleton<GameController>.Instance.IsLevelSelection = true;
		UIScreensHandler UI = Menu ();
		Assert.Equal ("MainMenuMusic", Sounds.Music.clip.name);
		Assert.Equal ("250", UI.Score_Txt.text);
		Assert.Equal (0.3f, UI.XP_IMG.fillAmount);
		Assert.Equal (2, UI.screenId);
		Assert.True (UI.allScreens [2].activeSelf);
	}

	[Fact]
	public void Screens_And_Back_Key ()
	{
		UIScreensHandler UI = Menu ();
		UI.setScreen (3);
		Assert.False (UI.allScreens [0].activeSelf);
		UI.setScreen (0);
		// From screen 0 the back key goes to screen 4, hides Objs_toShow and plays the click.
		Unity_Host.Press (KeyCode.Escape);
		Wait (0.02f);
		Assert.Equal (4, UI.screenId);
		Assert.False (UI.Objs_toShow.activeSelf);
		Assert.Equal ("ButtonClick", Sounds.Sound.clip.name);
	}

	[Theory]
	[InlineData (1, 0)]
	[InlineData (2, 1)]
	[InlineData (3, 0)]
	[InlineData (4, 0)]
	[InlineData (5, 5)]
	[InlineData (6, 0)]
	[InlineData (7, 0)]
	public void Back_Key_From_Each_Screen (int From, int To)
	{
		UIScreensHandler UI = Menu ();
		UI.setScreen (From);
		Unity_Host.Press (KeyCode.Escape);
		Wait (0.02f);
		Assert.True (UI.allScreens [To].activeSelf);
		Assert.True (UI.Objs_toShow.activeSelf);
	}

	[Fact]
	public void Cash_Panel ()
	{
		UIScreensHandler UI = Menu ();
		UI.OpenCashPanel ("Level");
		Assert.Equal (6, UI.screenId);
		UI.Check_Status ();
		Assert.Equal (2, UI.screenId);
		// Other leaves the Mission flag set, so Check_Status returns to screen 1.
		UI.OpenCashPanel ("Mission");
		UI.OpenCashPanel ("Other");
		UI.Check_Status ();
		Assert.Equal (1, UI.screenId);
		UI.OpenCashPanel ("Mission");
		// Clearing the flag makes Check_Status stay on the cash screen, 6.
		UI.MissionDisabled ();
		UI.Check_Status ();
		Assert.Equal (6, UI.screenId);
		UI.OpenCashPanel ("Level");
		UI.LevelDisabled ();
		UI.Check_Status ();
		Assert.Equal (6, UI.screenId);
	}

	[Fact]
	public void Check_Status_Rules ()
	{
		UIScreensHandler UI = Menu ();
		// Both flags set: Mission wins.
		UI.OpenCashPanel ("Level");
		typeof (UIScreensHandler).GetField ("IsMission", BindingFlags.Instance | BindingFlags.NonPublic).SetValue (UI, true);
		UI.Check_Status ();
		Assert.Equal (1, UI.screenId);
	}

	[Fact]
	public void In_App_Screen ()
	{
		UIScreensHandler UI = Menu ();
		UI.ActiveInAppScreen (true);
		Assert.True (UI.InAppScreen.activeSelf);
		Assert.Equal (new[] { false, true, false }, Enumerable.Range (0, 3).Select (i => UI.InAppScreen.transform.GetChild (i).gameObject.activeSelf));
		UI.ActiveInAppScreen (false);
		Assert.True (UI.InAppScreen.transform.GetChild (2).gameObject.activeSelf);
	}
}
