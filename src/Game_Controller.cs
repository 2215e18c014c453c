/*
 * Runs one level. Start reads the saved level number, moves the player to the start point and
 * spawns one enemy per configured position, setting its weapon, patrol route and alert flag from
 * the level data. Update counts the level timer down, alerts every tagged enemy once when under 20
 * seconds remain, and starts the game-over camera when time runs out. Enemy_Count is called on
 * each kill to spawn a drop, and the last enemy drops a different object. The remaining methods
 * switch panels, freeze or restore Time.timeScale and report to IntegrationManager, while Continue
 * undoes a failure and tops the timer back up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;

public class Game_Controller : MonoBehaviour
{
    [Serializable]
    public class Enemy_Move_Points
    {
        public GameObject[] Move_Pos;
        public bool Walk;
        /// <summary>
        /// Start matches this against exactly "Unarmed", "Knife", "Pistol" or "Rifle"; any other
        /// text leaves the enemy's EnemyType as the prefab set it.
        /// </summary>
        public string AttackType;
        public enum AT
        {
            Unarmed,
            Knife,
            Pistol,
            Rifle
        }

    }
    [Serializable]    
    public class Level_Design
    {
        public string Level_name;
        public int E_NotAlert;
        public GameObject PlayerStartPosition;
        public GameObject[] EnemyPostions;
        public GameObject[] CCTVS;
        public Enemy_Move_Points[] E_Pos;
        public float Timer;
    }
    public int LevelNo;
    /// <summary>
    /// Assigned in Start only when still null, so the first controller to start keeps the slot.
    /// </summary>
    public static Game_Controller Instance;
    [HideInInspector]
    public GameObject Player;
    public Level_Design[] Levels;
    public GameObject[] Drop_Objs;
    public GameObject[] P_Cruiser;
    public GameObject[] ContinueBtns;
    public Text[] GameUI_Texts;
    public Text Acc;
    public Text T;
    public Text GO_Msg;
    public Text T_E;
    public Text Cash_Txt;
    public Text Msg_Txt;
    float TotalTime;
    bool Time_Chk;
    bool Alarm_Chk;
    public GameObject Enemy;
    public GameObject Lvl_Completed;
    public GameObject Lvl_Failed;
    public GameObject Lvl_Paused;
    public GameObject Gameplay_Panel;
    public GameObject Cam;
    public GameObject Pk_Msg;
    public GameObject Medkit;
    public GameObject indicat;
    public GameObject WC_Btn;
    public GameObject Cash_Msg;
    int EnemyKilled;
    public GameObject[] All_Enemies;
    public Image Xp_Img;
    public AudioClip GamePlayMusic;
    public AudioClip Alarm;
    public Image HealthBar;
    void Start()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        Player = GameObject.Find("Player");
		// The saved "Level" is 1-based and mission 2 levels follow the first 15 entries of Levels,
		// so saved level 3 gives index 17 in mission 2 and index 2 otherwise.
		if(MissionSelectionUI.instance.Mission_No == 2)
			LevelNo = PlayerPrefs.GetInt("Level")-1 + 15;
		else
        	LevelNo=PlayerPrefs.GetInt("Level")-1;
        GameUI_Texts[1].text = (LevelNo + 1).ToString();
        Player.transform.position = Levels[LevelNo].PlayerStartPosition.transform.position;
        TotalTime = Levels[LevelNo].Timer;
		
        T_E.text = Levels[LevelNo].EnemyPostions.Length.ToString();
        // Spawn index i also selects E_Pos[i], so position order decides each enemy's weapon and
        // patrol.
        for (int i = 0; i <= Levels[LevelNo].EnemyPostions.Length - 1; i++)
        {
            GameObject E = Instantiate(Enemy, Levels[LevelNo].EnemyPostions[i].transform.position, Quaternion.identity);
            E.GetComponent<Enemy_Behaviour>().Enemy_E.SetActive(false);
            switch (Levels[LevelNo].E_Pos[i].AttackType)
            {
                case "Unarmed":
                    E.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Unarmed;
                    break;
                case "Knife":
                    E.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Knife_Or_Rod;
                    break;
                case "Pistol":
                    E.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Pistol;
                    break;
                case "Rifle":
                    E.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Rifle;
                    break;
            }

            switch (Levels[LevelNo].E_Pos[i].Walk)
            {
                case false:
                    E.GetComponent<Enemy_Behaviour>().StartState = Enemy_Behaviour.Enemy_StartState.Idle;
                    break;
                case true:
                    E.GetComponent<Enemy_Behaviour>().StartState = Enemy_Behaviour.Enemy_StartState.Walk2D;
                    // Walking enemies get their own array of the same length, filled with the
                    // configured patrol points in order.
                    E.GetComponent<Enemy_Behaviour>().Enemy_Destinations = new GameObject[Levels[LevelNo].E_Pos[i].Move_Pos.Length];
                    for (int j = 0; j <= Levels[LevelNo].E_Pos[i].Move_Pos.Length - 1; j++)
                    {
                        E.GetComponent<Enemy_Behaviour>().Enemy_Destinations[j] = Levels[LevelNo].E_Pos[i].Move_Pos[j];
                    }
                    break;
            }
            // The first E_NotAlert spawns are flagged; with E_NotAlert 2, enemies 0 and 1 get
            // First_Enemy.
            if (i < Levels[LevelNo].E_NotAlert)
            {
                E.GetComponent<Enemy_Behaviour>().First_Enemy = true;
            }

        }
        if (Constants.isMusicOn())
        {
            SoundController.instance.PlayInGameMusic();
        }
        // WC_Btn is shown only after a weapon has been picked up, as recorded in "WeaponPicked".
        if (PlayerPrefs.GetInt("WeaponPicked", 0) >= 1)
        {
            WC_Btn.SetActive(true);
        }
    }
	
    public void Alert_AllCrusiers()
    {
        for (int i = 0; i <= P_Cruiser.Length - 1; i++)
        {
            P_Cruiser[i].GetComponent<Enemy_FrontView>().Kill_Colliders();
        }
    }
    /// <summary>
    /// Called once per killed enemy. EnemyKilled counts kills against the number of spawn
    /// positions, and the final kill takes the else branch.
    /// </summary>
    public void Enemy_Count(GameObject E)
    {
        Enemy_Behaviour EB = E.GetComponent<Enemy_Behaviour>();
        GameObject Drop;
        // With 4 positions, the first three kills (EnemyKilled 0, 1, 2) pass this test; on the
        // fourth, 3 > 3 is false, so that enemy drops Drop_Objs[3].
        if (Levels[LevelNo].EnemyPostions.Length - 1 > EnemyKilled)
        {
            EnemyKilled++;
            indicat.GetComponent<Indicator>().Enemies.Remove(E);
            StartCoroutine(Destroy_E(E));
            // The drop depends on the enemy's attack. If the saved "Weapon" tier already reaches
            // that weapon (1 bat, 2 pistol, 3 rifle), Drop_Objs[4] is spawned instead; a punch
            // always drops Drop_Objs[4], and an unmatched attack drops nothing.
            switch (EB.Enemy_Attack)
            {
                case "Punch":
                    Drop = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    Drop.transform.position = Drop.transform.position + Vector3.up;
                    break;
                case "BatAttack":
                    if (PlayerPrefs.GetInt("Weapon") >= 1)
                    {
                        Drop = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        Drop = Instantiate(Drop_Objs[0], E.transform.position, Quaternion.identity);
                    }
                    Drop.transform.position = Drop.transform.position + Vector3.up;
                    break;
                case "PistolFire":
                    if (PlayerPrefs.GetInt("Weapon") >= 2)
                    {
                        Drop = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        // Only the pistol drop is rotated, 90 degrees about Z.
                        Drop = Instantiate(Drop_Objs[1], E.transform.position, Quaternion.Euler(0, 0, 90));
                    }
                    Drop.transform.position = Drop.transform.position + Vector3.up;
                    break;
                case "RifleFire":
                    if (PlayerPrefs.GetInt("Weapon") >= 3)
                    {
                        Drop = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        Drop = Instantiate(Drop_Objs[2], E.transform.position, Quaternion.identity);
                    }
                    Drop.transform.position = Drop.transform.position + Vector3.up;
                    break;
            }

        }
        else
        {
            Drop = Instantiate(Drop_Objs[3], E.transform.position, Quaternion.identity);
            Drop.transform.position = Drop.transform.position + Vector3.up;
            EnemyKilled++;
            // The last enemy is destroyed directly after 2 seconds, not through the 1.5 second
            // Destroy_E coroutine.
            Destroy(E,2);

            indicat.GetComponent<Indicator>().Enemies.Remove(E);
        }
        Count_EnemyKilled();
    }
    IEnumerator Destroy_E(GameObject En)
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(En);
    }
    void Update()
    {
        // Time.deltaTime follows timeScale, so the timer stops while paused or while a result
        // panel has set timeScale to 0.
        TotalTime -= Time.deltaTime;
        // The int cast truncates toward zero, so -0.5 still reads as 0 and game over starts only
        // once TotalTime reaches -1.
        if ((int)TotalTime >= 0)
        {

            GameUI_Texts[3].text = ((int)TotalTime).ToString() + " Secs";


            // Alarm_Chk is never cleared, not even by Continue, so this alarm runs only once per
            // scene load.
            if ((int)TotalTime < 20 && !Alarm_Chk)
            {
                if (GameObject.FindGameObjectWithTag("Enemy") != null)
                {
                    All_Enemies = GameObject.FindGameObjectsWithTag("Enemy");
                    for (int i = 0; i <= All_Enemies.Length - 1; i++)
                    {
                        All_Enemies[i].SendMessage("Alert");
                    }
                }
                // Enabling the Animator starts the countdown text's animation, which Continue
                // turns off again.
                GameUI_Texts[3].GetComponent<Animator>().enabled = true;
                GO_Msg.text = "There is no place to Run!,All Guards are Alert,now";
				if(Constants.isSoundOn()){
                	// The alarm AudioSource is enabled only when sound is on.
                	this.gameObject.GetComponent<AudioSource>().enabled=true;
				}
                Alarm_Chk = true;
            }
        }
        else
        {
            // Time_Chk makes the game-over camera action start only once until a Continue.
            if (!Time_Chk)
            {
                FindObjectOfType<ActionCameraOnEnd>()._startAction("GameOver");
            }
            Time_Chk = true;
        }
    }
    public void Count_EnemyKilled()
    {
        GameUI_Texts[0].text = EnemyKilled.ToString();
    }
    /// <summary>
    /// Life is a percentage; 50 shows "50%" and fills the bar to 0.5.
    /// </summary>
    public void Count_Health(float Life)
    {
        GameUI_Texts[2].text = Life.ToString() + "%";
        HealthBar.fillAmount = Life / 100;
    }
    /// <summary>
    /// Level 15 (index 14) ends mission 1, so completing it unlocks "2_1"; the "Once" key keeps
    /// this block to a single run.
    /// </summary>
    public void Level_Complete()
    {
        Gameplay_Panel.SetActive(false);
        Player.GetComponent<Player_BehaviourController>().PlayerBehaviour_OnBtnReleased();
        StartCoroutine(Call_Lvl_Cpanel());
        this.gameObject.GetComponent<AudioSource>().enabled=false;
        IntegrationManager.Instance.GameCompletePanel();
        IntegrationManager.Instance.UpdateAnalytics("Completed Screen");
        IntegrationManager.Instance.UpdateAnalytics("level"+(LevelNo+1).ToString()+"Completed");
        if (LevelNo == 14 && PlayerPrefs.GetInt("Once", 0) == 0)
        {
            PlayerPrefs.SetString("unlockedMissions", "2_1");
            PlayerPrefs.SetInt("Once", 1);
        }
		if(Constants.isSoundOn()){
        	this.gameObject.GetComponent<AudioSource>().enabled = false;
		}
        SoundController.instance.PlayGameUp();
    }
    /// <summary>
    /// The delay uses scaled time, so the panel appears 2 seconds later and only then is time
    /// frozen.
    /// </summary>
    IEnumerator Call_Lvl_Cpanel()
    {
        yield return new WaitForSeconds(2);
        // Elapsed time is the level Timer minus what is left: Timer 120 with 45.7 left shows "74
        // Secs".
        T.text = ((int)(Levels[LevelNo].Timer - TotalTime)).ToString() + " Secs";
        // The integer Range excludes its maximum, so the accuracy shown is 70 to 89 percent.
        Acc.text = UnityEngine.Random.Range(70, 90) + "%";
        Lvl_Completed.SetActive(true);
         Singleton<GameController>.Instance.UnlockNextStage();
        if (LevelNo == 14)
        {
            PlayerPrefs.SetString("unlockedMissions", "2_1");
        }
        Time.timeScale = 0;
    }
    /// <summary>
    /// Freezing timeScale stops the countdown and scaled coroutines until ResumeBtn sets it back to
    /// 1.
    /// </summary>
    public void Level_Paused()
    {
        Gameplay_Panel.SetActive(false);
        Lvl_Paused.SetActive(true);
        Time.timeScale = 0f;
        IntegrationManager.Instance.GamePausePanel();
        IntegrationManager.Instance.UpdateAnalytics("Pause screen");

    }
    public void Level_GameOver()
    {
        Gameplay_Panel.SetActive(false);
        Player.GetComponent<Player_BehaviourController>().PlayerBehaviour_OnBtnReleased();
        StartCoroutine(Call_Lvl_Gpanel());
        IntegrationManager.Instance.GameFailPanel();
        IntegrationManager.Instance.UpdateAnalytics("Gamefail Screen");
        IntegrationManager.Instance.UpdateAnalytics("Level"+(LevelNo+1).ToString()+"failed");
        Msg_Txt.text = string.Empty;
        Cash_Txt.text = PlayerPrefs.GetInt("Cash").ToString();
        Xp_Img.fillAmount = PlayerPrefs.GetFloat("Xp");
        // Only one continue option is offered: ContinueBtns[0] (video) when the
        // "rewardedVideoZone" ad is ready, otherwise ContinueBtns[1] (cash).
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            ContinueBtns[0].SetActive(true);
        }
        else
        {
            ContinueBtns[1].SetActive(true);
        }
		if(Constants.isSoundOn()){
           	this.gameObject.GetComponent<AudioSource>().enabled=false;
		}
        SoundController.instance.PlayGameOver();
    }
    /// <summary>
    /// Scaled wait, so the fail panel shows 2 seconds later, and gameplay then freezes behind it.
    /// </summary>
    IEnumerator Call_Lvl_Gpanel()
    {
        yield return new WaitForSeconds(2);
        Gameplay_Panel.SetActive(false);
        Lvl_Failed.SetActive(true);
        Time.timeScale = 0;
    }
    public void ResumeBtn()
    {
        Gameplay_Panel.SetActive(true);
        Lvl_Paused.SetActive(false);
        Time.timeScale = 1f;
    }
    public void RestartBtn()
    {
        // timeScale is reset before loading, since it carries over across scene loads and the fail
        // or complete panels leave it at 0.
        Time.timeScale = 1;
        IntegrationManager.Instance.ReplayButton();
        IntegrationManager.Instance.UpdateAnalytics("Replay Button");
        Application.LoadLevel(Application.loadedLevel);
    }
    public void MenuBtn()
    {
        Time.timeScale = 1;
        IntegrationManager.Instance.HomeButton();
        IntegrationManager.Instance.UpdateAnalytics("Home Scrren");
        Application.LoadLevel(0);

    }
    public void Vid_Continue_Btn()
    {
        ContinueBtns[0].SetActive(false);

    }
    /// <summary>
    /// A continue costs 500 cash; a balance of exactly 500 is accepted and leaves 0.
    /// </summary>
    public void Cash_Continue_Btn()
    {
        ContinueBtns[1].SetActive(false);
        if (PlayerPrefs.GetInt("Cash") >= 500)
        {
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 500);
            Cash_Txt.text = PlayerPrefs.GetInt("Cash").ToString();
            Active_Continue_btn();
        }
        else
        {
            Msg_Txt.text = "SORRY,NOT ENOUGH CASH!";
        }
    }
    /// <summary>
    /// Shows the final continue button (ContinueBtns[2]), which calls Continue.
    /// </summary>
    public void Active_Continue_btn()
    {
        ContinueBtns[2].SetActive(true);
        Msg_Txt.text = "PRESS CONTINUE BUTTON TO RETURN TO GAME";
    }
    /// <summary>
    /// Revives the player, resets the end camera and hides the fail panel. The timer is raised to
    /// at least 100 seconds, so 30 becomes 100 and 150 stays. Clearing Time_Chk lets the game-over
    /// camera start again the next time time runs out.
    /// </summary>
    public void Continue()
    {
		ContinueBtns[2].SetActive(false);

        Player.GetComponent<Player_BehaviourController>().Return_Back_toLife();
        FindObjectOfType<ActionCameraOnEnd>().resetCamera();
        Gameplay_Panel.SetActive(true);
        Lvl_Failed.SetActive(false);
        GameUI_Texts[3].GetComponent<Animator>().enabled = false;
        Time.timeScale = 1;
        if (TotalTime <= 100)
        {
            TotalTime = 100;
        }
        Time_Chk = false;
		    if(Constants.isSoundOn()){
       		this.gameObject.GetComponent<AudioSource>().enabled=false;
			}
    }
	
		/// <summary>
		/// Shows the cash message for 1.5 seconds. Every pickup starts its own coroutine, so an
		/// earlier pickup's coroutine can hide the message before a later pickup's 1.5 seconds are
		/// up.
		/// </summary>
		public void Cash_Picked(){
		Cash_Msg.SetActive(true);
		StartCoroutine(Stop_CashMsg());
	}	
	IEnumerator Stop_CashMsg(){
		yield return new WaitForSeconds(1.5f);
		Cash_Msg.SetActive(false);
		StopCoroutine (Stop_CashMsg());
	} 
}
