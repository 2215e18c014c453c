/*
 * Switches among the menu screens in allScreens by the index screenId, and on Start shows the
 * saved cash and XP from PlayerPrefs. Escape moves from the current screen to a fixed earlier one.
 * OpenCashPanel calls StoreClicked on screen 6 and remembers whether it came from missions or
 * levels, so Check_Status can return there. The two Disabled methods clear those flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIScreensHandler : MonoBehaviour
{
	public List<GameObject> allScreens;
	public int screenId;
	public int Score;
	private float XP;
	private bool IsLevel;
	private bool IsMission;
	public GameObject InAppScreen;
	public GameObject Objs_toShow;
	public Text Score_Txt;
	public Image XP_IMG;
	public GameObject my_camvas;
	int rand;

	private void Start ()
	{
		Singleton<GameController>.Instance.soundController.PlayMainMenuMusic ();
		IntegrationManager.Instance.SetCanvas (my_camvas);
		Score_Txt.text = PlayerPrefs.GetInt ("Cash").ToString ();
		XP_IMG.fillAmount = PlayerPrefs.GetFloat ("Xp");
	}

	private void OnEnable ()
	{
		if (Singleton<GameController>.Instance.IsLevelSelection) {
			setScreen (2);
		}
	}

	private void Show_Banner ()
	{
	}

	public void setScreen (int id)
	{
		// The screen at the old screenId is hidden before the index changes, so screenId must
		// match the visible screen. An id outside allScreens throws.
		allScreens [screenId].SetActive (false);
		screenId = id;
		allScreens [screenId].SetActive (true);
	}

	private void Update ()
	{
		
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Singleton<GameController>.Instance.soundController.PlayButtonClick ();
			Objs_toShow.SetActive (true);
			// Screen 2 goes back to 1, screen 0 goes to 4, and screens 1, 3, 4, 6 and 7 go to 0.
			// Objs_toShow stays shown except after screen 0.
			switch (screenId) {
			case 0:

				setScreen (4);
				rand = Random.Range (0, 10);
				if (rand > 6) {
				}
				Objs_toShow.SetActive (false);
				break;
			case 1:
				setScreen (0);		
				rand = Random.Range (0, 10);
				if (rand > 6) {
				}
				break;
			case 2:
				setScreen (1);
				break;
			case 3:
				setScreen (0);
				rand = Random.Range (0, 10);
				if (rand > 6) {
				}
				break;
			case 4:
				setScreen (0);				
				rand = Random.Range (0, 10);
				if (rand > 6) {
				}
				break;

			case 6:
				setScreen (0);				
				rand = Random.Range (0, 10);
				if (rand > 6) {
				}
				break;
			case 7:
				setScreen (0);
				rand = Random.Range (0, 10);
				if (rand > 6) {
				}
				break;
			}
		}
	}

	public void OpenCashPanel (string type)
	{
		allScreens [6].GetComponent<StoreUIController> ().StoreClicked ();
		print ("name is : " + allScreens [6].name);
		if (type == "Mission") {
			IsMission = true;
			IsLevel = false;
		} else if (type == "Level") {
			IsLevel = true;
			IsMission = false;
		}

	}

	public void MissionDisabled ()
	{
		IsMission = false;
	}

	public void LevelDisabled ()
	{
		IsLevel = false;
	}

	public void Check_Status ()
	{
		// Missions (screen 1) take priority over levels (screen 2). With neither flag set, the
		// screen does not change.
		if (IsMission) {
			setScreen (1);
		} else if (IsLevel) {
			setScreen (2);
		}
	}

	public void ActiveInAppScreen (bool isinapp)
	{
		InAppScreen.SetActive (true);

		if (isinapp) {
			InAppScreen.transform.GetChild (1).gameObject.SetActive (true);
		} else {
			InAppScreen.transform.GetChild (2).gameObject.SetActive (true);
		}
	}
}
