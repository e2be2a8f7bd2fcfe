/// <summary>
/// PauseController.cs
/// Stops and restarts game time.
/// </summary>
using UnityEngine;

public static class PauseController
{
	#region Public API
	
	public static void Pause ()
	{
		Time.timeScale = 0f;
	}
	
	public static void Resume ()
	{
		Time.timeScale = 1f;
	}
	
	#endregion
}
