/*
 * Kill_Colliders switches off the first Collider on the same object.
 */
using UnityEngine;

public class Enemy_FrontView : MonoBehaviour
{
	public void Kill_Colliders ()
	{
		GetComponent<Collider> ().enabled = false;
	}
}
