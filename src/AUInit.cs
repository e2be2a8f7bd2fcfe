/// <summary>
/// AUInit.cs
/// Simple initial load.
/// </summary>
using System.Collections;
using UnityEngine;

public class AUInit : MonoBehaviour
{
	#region Public API
	
	public static string[] levelName = {"0Main", "1Parking", "2Park", "3Plots"};

	#endregion


	#region Internal Mechanism

	private void Awake ()
	{
		// The object survives scene loads, so its coroutine and the 2 and 12 second Invoke timers
		// keep running after the menu loads.
		DontDestroyOnLoad(gameObject);
	}

	private void Start ()
	{
		StartCoroutine(ILoadLevelAsync(0, 1));
		
		Invoke("SignInLeaderboard", 2);
		
		Invoke("ReportAllBestTime", 12);
	}


	private void SignInLeaderboard ()
	{
		AULeaderboard.SignIn();
	}

	private void ReportAllBestTime ()
	{
		float[] time = new float[3];
		
		for (int i = 0; i < 3; ++i)
		{
			// Reads keys Level0BestTime to Level2BestTime; a missing key reads as 0 and is not
			// reported.
			time[i] = PlayerPrefs.GetFloat("Level" + i + "BestTime");
			
			if (time[i] > 0)
			{
				AULeaderboard.ReportTime(i, time[i]);
			}
		}
	}
	
	private IEnumerator ILoadLevelAsync (int level, float waitTime)
	{
		float initTime = Time.time;

		yield return Application.LoadLevelAsync(levelName[level]);

		float passTime = Time.time - initTime;
		
		
		// The load is padded to at least waitTime seconds; if loading took 0.3 seconds with
		// waitTime 1, it waits 0.7 more.
		if (waitTime - passTime > 0)
		{
			yield return new WaitForSeconds(waitTime - passTime);
		}
	}
	#endregion
}
