using UnityEngine;

/// <summary>
/// At the end of a level the camera turns to the player; Continue puts it back.
/// </summary>
public class ActionCameraOnEnd : MonoBehaviour
{
	Vector3 Start_Position;
	Quaternion Start_Rotation;

	public void _startAction (string Action)
	{
		Start_Position = transform.position;
		Start_Rotation = transform.rotation;
		transform.LookAt (Game_Controller.Instance.Player.transform.position);
		if (Action == "GameOver")
			Game_Controller.Instance.Level_GameOver ();
	}

	public void resetCamera ()
	{
		transform.position = Start_Position;
		transform.rotation = Start_Rotation;
	}
}
