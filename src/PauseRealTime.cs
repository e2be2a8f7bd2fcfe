/// <summary>
/// PauseRealTime.cs
/// The frame's real time, which runs on while the game is paused.
/// </summary>
using UnityEngine;

public static class PauseRealTime
{
	#region Public API
	
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
	
	#endregion
}
