using UnityEngine;

/// <summary>
/// A guard: takes its attack from its type, walks its route or stands, and shows its marker
/// Enemy_E when alerted.
/// </summary>
public class Enemy_Behaviour : EnemyCommonBehaviour
{
	public enum Enemy_StartState
	{
		Idle,
		Walk2D
	}
	// The attack of each State, in order; Game_Controller.Enemy_Count switches on these names.
	static readonly string[] Attacks = { "Punch", "BatAttack", "PistolFire", "RifleFire" };
	public GameObject Enemy_E;
	public State EnemyType;
	public Enemy_StartState StartState;
	public GameObject[] Enemy_Destinations;
	public bool First_Enemy;
	public string Enemy_Attack;
	public float Speed = 2;
	int Destination;

	void Start ()
	{
		Enemy_Attack = Attacks [(int)EnemyType];
	}

	void Update ()
	{
		// A walking guard goes to each destination in turn, then from the first again.
		if (StartState == Enemy_StartState.Walk2D) {
			Vector3 To = Enemy_Destinations [Destination].transform.position;
			transform.position = Vector3.MoveTowards (transform.position, To, Speed * Time.deltaTime);
			if (transform.position == To)
				Destination = (Destination + 1) % Enemy_Destinations.Length;
		}
	}

	void Alert ()
	{
		Enemy_E.SetActive (true);
	}
}
