/*
 * Keeps this object facing the nearest enemy. Half a second after Start it gathers all objects
 * tagged "Enemy" once. Detect then picks the closest live one under 100 units every 2 seconds, and
 * FindTarget turns toward it every 0.025 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Indicator : MonoBehaviour
{
	private GameObject[] Enem;
	public List<GameObject> Enemies;
	public GameObject Target;

	void Start ()
	{
		Invoke ("CountEnemies", 0.5f);
	}

	void CountEnemies ()
	{
		Enem = GameObject.FindGameObjectsWithTag ("Enemy"); //Change "Enemy" to your Target Tag 
		Enemies.AddRange (Enem);
		StartCoroutine (FindTarget ());
		StartCoroutine (Detect ());
	}

	void Update ()
	{
		                                                                           
	}

	IEnumerator FindTarget ()
	{
		yield return new WaitForSeconds (0.025f);//Rotation Speed
		if (Target != null) {
			gameObject.transform.LookAt (Target.transform.position);
		}
		StartCoroutine (FindTarget ());

	}

	IEnumerator Detect ()
	{
		// If no enemy is closer than 100, Target keeps its previous value.
		float Dis = 100f;
		foreach (GameObject E in Enemies) {
			if (E != null && Vector3.Distance (gameObject.transform.position, E.transform.position) < Dis) {
				
				Dis = Vector3.Distance (gameObject.transform.position, E.transform.position);
				Target = E;
			
			}

		}
		yield return new WaitForSeconds (2f);
		StartCoroutine (Detect ());
	}

}
