using UnityEngine;

public class StoreUIController : MonoBehaviour
{
	// The store is screen 6 of the menu.
	public void StoreClicked ()
	{
		FindObjectOfType<UIScreensHandler> ().setScreen (6);
	}
}
