// Stand-in for the game's ad and analytics integration (outside code): each call only logs a line
// naming itself and its argument.
using System.Runtime.CompilerServices;
using UnityEngine;

public class IntegrationManager
{
	public static IntegrationManager Instance = new IntegrationManager ();

	public void SetCanvas (GameObject canvas) => Log (canvas.name);
	public void GameCompletePanel () => Log ();
	public void GamePausePanel () => Log ();
	public void GameFailPanel () => Log ();
	public void ReplayButton () => Log ();
	public void HomeButton () => Log ();
	public void UpdateAnalytics (string eventName) => Log (eventName);
	static void Log (string argument = "", [CallerMemberName] string call = "") => Debug.Log (("IntegrationManager." + call + " " + argument).TrimEnd ());
}
