/*
 * Holds the player's life; Return_Back_toLife refills it to 100 and passes it to
 * Game_Controller.Count_Health.
 */
using UnityEngine;

public class Player_BehaviourController : MonoBehaviour
{
	public float Life = 100;

	// Stops what a held control started.
	public void PlayerBehaviour_OnBtnReleased ()
	{
		GetComponent<Animator> ().SetBool ("Run", false);
	}

	public void Return_Back_toLife ()
	{
		Life = 100;
		Game_Controller.Instance.Count_Health (Life);
	}
}
