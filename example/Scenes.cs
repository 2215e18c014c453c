/*
 * Build runs on every scene load. It makes the GameController only when Singleton finds none, then
 * makes the menu's or the level's objects and wires them straight into the public fields of the
 * game's components. Obj, Txt, Point, Prefab and Clip are the shared helpers. Prefab and
 * Make_Prefab take an object out of the scene, so only Instantiate copies of it are found. Each
 * later read by index, such as the screen list, the UI text arrays and ContinueBtns, depends on
 * the order in which objects are added here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the game's two scenes hold, as Unity loads them: scene 0 the
/// menu, scene 1 the level. The GameController with its SoundController is made once and kept.
/// </summary>
public static class Scenes
{
	public static void Build (int Scene)
	{
		// The GameController outlives scene loads, so a later Build finds it here and no second
		// one is made.
		if (Singleton<GameController>.Instance == null)
			Make_GameController ();
		// Any number other than 0 builds the level.
		if (Scene == 0)
			Menu ();
		else
			Level ();
	}

	static void Make_GameController ()
	{
		GameObject Root = new GameObject ("GameController");
		// The chained assignment stores the one SoundController both in S and in the
		// GameController's soundController field.
		SoundController S = Root.AddComponent<GameController> ().soundController = Root.AddComponent<SoundController> ();
		S.Music = Obj ("Music", Root).AddComponent<AudioSource> ();
		S.Sound = Obj ("Sound", Root).AddComponent<AudioSource> ();
		S.MainMenuMusic = Clip ("MainMenuMusic");
		S.InGameMusic = Clip ("InGameMusic");
		S.GameUp = Clip ("GameUp");
		S.GameOver = Clip ("GameOver");
		S.ButtonClick = Clip ("ButtonClick");
	}

	static void Menu ()
	{
		GameObject Canvas = new GameObject ("Canvas");
		UIScreensHandler UI = Obj ("UIScreensHandler", Canvas).AddComponent<UIScreensHandler> ();
		UI.allScreens = new List<GameObject> ();
		// Only Screen_0 starts active; the store controller goes on index 6.
		for (int i = 0; i < 8; i++)
			UI.allScreens.Add (Obj ("Screen_" + i, Canvas, i == 0));
		UI.allScreens [6].AddComponent<StoreUIController> ();
		UI.InAppScreen = Obj ("InAppScreen", Canvas, false);
		for (int i = 0; i < 3; i++)
			Obj ("InApp_" + i, UI.InAppScreen, false);
		UI.Objs_toShow = Obj ("Objs_toShow", Canvas);
		UI.Score_Txt = Txt ("Score_Txt", Canvas);
		UI.XP_IMG = Obj ("XP_IMG", Canvas).AddComponent<Image> ();
		UI.my_camvas = Canvas;
		new GameObject ("MissionSelectionUI").AddComponent<MissionSelectionUI> ();
	}

	static void Level ()
	{
		GameObject Player = new GameObject ("Player");
		Player.AddComponent<Player_BehaviourController> ();
		Player.AddComponent<Animator> ();
		new GameObject ("Main Camera").AddComponent<ActionCameraOnEnd> ().transform.position = new Vector3 (0, 10, -30);
		GameObject Root = new GameObject ("Game_Controller");
		Game_Controller G = Root.AddComponent<Game_Controller> ();
		AudioSource Alarm = Root.AddComponent<AudioSource> ();
		Alarm.clip = G.Alarm = Clip ("Alarm");
		Alarm.enabled = false;
		// A child of Player, so its position follows the player's.
		G.indicat = Obj ("Indicator", Player);
		G.indicat.AddComponent<Indicator> ().Enemies = new List<GameObject> ();

		GameObject Canvas = new GameObject ("Canvas");
		GameObject Panel = G.Gameplay_Panel = Obj ("Gameplay_Panel", Canvas);
		// The order gives the indexes read later: 0 kills, 1 level, 2 health, 3 timer.
		G.GameUI_Texts = new[] { Txt ("Kills_Txt", Panel), Txt ("Level_Txt", Panel), Txt ("Health_Txt", Panel), Txt ("Timer_Txt", Panel) };
		G.GameUI_Texts [3].gameObject.AddComponent<Animator> ().enabled = false;
		G.T_E = Txt ("Guards_Txt", Panel);
		G.GO_Msg = Txt ("GO_Msg", Panel);
		G.HealthBar = Obj ("HealthBar", Panel).AddComponent<Image> ();
		G.WC_Btn = Obj ("WC_Btn", Panel, false);
		G.Cash_Msg = Obj ("Cash_Msg", Panel, false);
		Panel = G.Lvl_Completed = Obj ("Lvl_Completed", Canvas, false);
		G.T = Txt ("T", Panel);
		G.Acc = Txt ("Acc", Panel);
		Panel = G.Lvl_Failed = Obj ("Lvl_Failed", Canvas, false);
		G.Cash_Txt = Txt ("Cash_Txt", Panel);
		G.Msg_Txt = Txt ("Msg_Txt", Panel);
		G.Xp_Img = Obj ("Xp_Img", Panel).AddComponent<Image> ();
		// Index 0 is video, 1 cash, 2 plain continue.
		G.ContinueBtns = new[] { Obj ("Video_Continue", Panel, false), Obj ("Cash_Continue", Panel, false), Obj ("Continue", Panel, false) };
		G.Lvl_Paused = Obj ("Lvl_Paused", Canvas, false);

		G.P_Cruiser = new GameObject [2];
		for (int i = 0; i < 2; i++) {
			G.P_Cruiser [i] = new GameObject ("Cruiser_" + i);
			G.P_Cruiser [i].AddComponent<Collider> ();
			G.P_Cruiser [i].AddComponent<Enemy_FrontView> ();
		}
		// The tag lets FindGameObjectsWithTag find the guards; the template is made a prefab
		// below, so it and its Enemy_E are not among them.
		G.Enemy = new GameObject ("Enemy") { tag = "Enemy" };
		Enemy_Behaviour Guard = G.Enemy.AddComponent<Enemy_Behaviour> ();
		// A copy keeps Pistol when its level's AttackType matches no case.
		Guard.EnemyType = EnemyCommonBehaviour.State.Pistol;
		Guard.Enemy_E = Obj ("Enemy_E", G.Enemy);
		Unity_Host.Make_Prefab (G.Enemy);
		G.Drop_Objs = new GameObject [5];
		for (int i = 0; i < 5; i++)
			G.Drop_Objs [i] = Prefab ("Drop_" + i);

		// 15 levels a mission. Guard i stands 30 (i + 1) units from the start, so a fourth is over
		// 100 units away; the fifth's AttackType matches no case; odd guards walk.
		GameObject Points = Obj ("Level_Points", null, false);
		string[] Types = { "Unarmed", "Knife", "Pistol", "Rifle", "Sword" };
		G.Levels = new Game_Controller.Level_Design [30];
		for (int l = 0; l < 30; l++) {
			// Levels cycle through 3, 4 and 5 guards: index 0 has 3, index 2 has 5, index 3 has 3
			// again.
			int Count = 3 + l % 3;
			// The timer grows 10 s a level and restarts each mission: index 2 and index 17 both
			// get 30 + 10 * 2 = 50 s.
			Game_Controller.Level_Design L = G.Levels [l] = new Game_Controller.Level_Design {
				E_NotAlert = 1,
				Timer = 30 + 10 * (l % 15),
				PlayerStartPosition = Point (Points, 0, -10),
				EnemyPostions = new GameObject [Count],
				E_Pos = new Game_Controller.Enemy_Move_Points [Count]
			};
			for (int i = 0; i < Count; i++) {
				// Posts stand at x = 30, 60, 90, 120 and 150.
				L.EnemyPostions [i] = Point (Points, 30 * (i + 1), 0);
				L.E_Pos [i] = new Game_Controller.Enemy_Move_Points {
					AttackType = Types [i],
					Walk = i % 2 == 1,
					Move_Pos = new[] { Point (Points, 30 * (i + 1), 5), Point (Points, 30 * (i + 1), -5) }
				};
			}
		}
	}

	static GameObject Obj (string Name, GameObject Parent, bool Active = true)
	{
		GameObject O = new GameObject (Name);
		O.transform.parent = Parent?.transform;
		O.SetActive (Active);
		return O;
	}

	static GameObject Prefab (string Name)
	{
		GameObject O = new GameObject (Name);
		Unity_Host.Make_Prefab (O);
		return O;
	}

	static GameObject Point (GameObject Parent, float X, float Z)
	{
		// Points sit under the inactive Level_Points, so they are never active but still give
		// positions.
		GameObject O = Obj ("Point", Parent);
		O.transform.position = new Vector3 (X, 0, Z);
		return O;
	}

	static Text Txt (string Name, GameObject Parent)
	{
		return Obj (Name, Parent).AddComponent<Text> ();
	}

	static AudioClip Clip (string Name)
	{
		// A blank placeholder for the clip.
		return new AudioClip { name = Name };
	}
}
