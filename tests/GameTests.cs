// The game played through the example's scenes with a player's commands, then the rules its play rests on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

using Object = UnityEngine.Object;

/// <summary>
/// Each test drives the game only through Game.Command strings and then reads the scene, the saved
/// prefs and the console text. xUnit builds a new instance per test, so every test gets its own
/// prefs file and its own captured output.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// Holds everything the game writes to the console. Leaderboard, audio and ad calls are checked
	/// as lines of this text, such as "leaderboard: sign in".
	/// </summary>
	readonly StringWriter printed = new StringWriter();

	public GameTests()
	{
		// A fresh temporary file for each test keeps best times and InitLevel from leaking between
		// tests.
		PlayerPrefs.path = Path.GetTempFileName();
		Console.SetOut(printed);
	}

	public void Dispose() => File.Delete(PlayerPrefs.path);

	/// <summary>
	/// Passes the commands to Game.Command one by one, in order. A "wait" therefore ends before the
	/// next click or steer is given.
	/// </summary>
	static void Run(params string[] commands) => commands.ToList().ForEach(Game.Command);

	static void PlayFirstLevel()
	{
		Game.Start();
		// From the menu, this gets into level 0's scene, "1Parking". The short waits let the menu
		// build before Start is clicked and let the level load after it.
		Run("wait 0.1", "click Start", "wait 0.04");
	}

	static GameObject Find(string name) => GameObject.Find(name);
	static string Text(string label) => Find(label).GetComponent<UILabel>().text;
	static string Centred() => Object.FindObjectOfType<UICenterOnChild>().centeredObject.name;
	static float PanelY(string panel) => Find(panel).transform.localPosition.y;

	[Fact]
	public void Start_LoadsTheMenuSignsInAndReportsOnlyStoredBestTimesAboveZero()
	{
		// A stored best of 0 counts as no time, so only level 1's 20.5 is reported, formatted as
		// "20.50". The sign-in must come after 1.9 seconds but by 2.1.
		PlayerPrefs.SetFloat("Level0BestTime", 0);
		PlayerPrefs.SetFloat("Level1BestTime", 20.5f);
		Game.Start();
		Run("wait 1.9");
		Assert.Equal("0Main", Application.loadedLevelName);
		Assert.DoesNotContain("sign in", printed.ToString());
		Run("wait 0.2");
		Assert.Contains("leaderboard: sign in", printed.ToString());
		Run("wait 10");
		Assert.Contains("leaderboard: level 1 time 20.50", printed.ToString());
		Assert.DoesNotContain("level 0 time", printed.ToString());
		Assert.DoesNotContain("level 2 time", printed.ToString());
	}

	[Fact]
	public void Menu_PlaysItsTuneAndCentresTheLastLevelOrTheFirstOnAFirstRun()
	{
		Game.Start();
		Run("wait 0.1");
		Assert.Contains("audio: play menu tune", printed.ToString());
		Assert.Equal("Level0", Centred());
		// InitLevel remembers the last level played. With nothing stored the menu centres Level0;
		// storing 2 centres Level2.
		PlayerPrefs.SetInt("InitLevel", 2);
		Game.Start();
		Run("wait 0.1");
		Assert.Equal("Level2", Centred());
	}

	[Fact]
	public void Menu_ScrollCentresTheNearestLevelAndOnlyTheCentredOneLoads()
	{
		Game.Start();
		Run("wait 0.1", "scroll 0.4");
		Assert.Equal("Level1", Centred());
		// Level0 is no longer centred after the scroll, so clicking it does nothing. Clicking the
		// centred Level1 loads "2Park" and stores 1 as InitLevel.
		Run("click Level0", "wait 0.1");
		Assert.Equal("0Main", Application.loadedLevelName);
		Run("click Level1", "wait 0.02");
		Assert.Equal("2Park", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("InitLevel"));
	}

	[Fact]
	public void Menu_SoundTurnsAllSoundOffAndOnAgain()
	{
		Game.Start();
		Run("wait 0.1", "click Sound");
		Assert.Equal(0f, AudioListener.volume);
		Run("click Sound");
		Assert.Equal(1f, AudioListener.volume);
	}

	[Fact]
	public void Menu_LeaderboardShowsTheCentredLevel()
	{
		Game.Start();
		// Scrolling by 1 centres Level2, and the leaderboard opens on that level rather than on
		// the first one.
		Run("wait 0.1", "scroll 1", "click Leaderboard");
		Assert.Contains("leaderboard: show level 2", printed.ToString());
	}

	[Fact]
	public void Level_PlaysItsTuneAndTheTimeLabelCountsWithDriftingColour()
	{
		PlayFirstLevel();
		Assert.Contains("audio: play level 1 tune", printed.ToString());
		Run("wait 2");
		// Precision 1 rounds both values to one decimal, so the label must read between about 1.95
		// and 2.05.
		Assert.Equal(2, float.Parse(Text("Time")), 1);
		Color before = Find("Time").GetComponent<UILabel>().color;
		Run("wait 2");
		Assert.NotEqual(before, Find("Time").GetComponent<UILabel>().color);
	}

	[Fact]
	public void Driving_TheCarGoesForwardThroughMapBlocksTurnsWhenSteeredAndTheCameraFollowsAt45()
	{
		PlayFirstLevel();
		Transform car = Find("Player").transform, camera = Find("Camera").transform;
		Run("wait 6");
		Assert.True(car.position.z > -60 && car.GetComponent<CarUserControl>().enabled);
		Run("steer 1", "wait 1", "steer 0");
		// One second of full steer turns the car to a heading of 90 degrees, rounded to whole
		// degrees. The camera keeps its own fixed 45-degree heading, sitting above and behind the
		// car in x and z.
		Assert.Equal(90, car.eulerAngles.y, 0);
		Assert.Equal(45, camera.eulerAngles.y, 0);
		Assert.True(camera.position.y > 20 && camera.position.x < car.position.x && camera.position.z < car.position.z);
	}

	[Fact]
	public void Police_AppearEveryFiveSecondsWithSirenChaseAndSlowDownWhenNear()
	{
		PlayFirstLevel();
		// The first police car must not exist at 4.9 seconds but must exist by 5.1. By 10.1
		// seconds there is a second one.
		Run("wait 4.9");
		Assert.Null(Find("Police(Clone)"));
		Run("wait 0.2");
		Transform police = Find("Police(Clone)").transform, car = Find("Player").transform;
		Assert.Equal(police, Find("Siren").transform.parent);
		Run("wait 3");
		Vector2 toCar = car.position.To2D() - police.position.To2D();
		// After three seconds of chasing, the police car's heading points within 20 degrees either
		// side of the car, measured flat on the ground.
		Assert.InRange(KWFunction.Angle180(police.TransformDirection(Vector3.forward).To2D(), toCar), -20, 20);
		Run("wait 2");
		Assert.Equal(2, Engine.objects.Count(g => g.name == "Police(Clone)"));

		// The police car is placed 6 units behind the player and given the same heading. Moving
		// less than 0.15 in 0.02 seconds means it drives at under 7.5 units a second when this
		// close.
		police.position = car.position - new Vector3(0, 0, 6);
		police.eulerAngles = car.eulerAngles;
		Run("wait 0.04");
		float z = police.position.z;
		Run("wait 0.02");
		Assert.True(police.position.z - z < 0.15f);
	}

	[Fact]
	public void PoliceCrash_ExplodesStopsTheSirenRemovesTheWreckAndLeavesThePlayer()
	{
		PlayFirstLevel();
		Run("wait 10.1");
		GameObject[] police = Engine.objects.Where(g => g.name == "Police(Clone)").ToArray();
		// Putting one police car onto the other makes them crash, and each one leaves an
		// explosion. Every siren is gone while the player still has control.
		police[1].transform.position = police[0].transform.position;
		Run("wait 0.04");
		Assert.Null(Find("Siren"));
		Assert.Equal(2, Engine.objects.Count(g => g.name == "Explosion(Clone)"));
		Assert.True(Find("Player").GetComponent<CarUserControl>().enabled);
		Run("wait 1.5");
		Assert.Null(Find("Explosion(Clone)"));
		// A Unity object converts to false once it has been destroyed. The explosions are gone by
		// 1.5 seconds, the wrecks only by 3.
		Assert.True(police[0]);
		Run("wait 1.5");
		Assert.False(police[0] || police[1]);
	}

	[Fact]
	public void GameOver_ShowsTheTimesSavesALongerBestAndRestartsOrExits()
	{
		PlayFirstLevel();
		// Forty seconds is enough for the game to end. With no stored best, the run's time becomes
		// the best and is reported for level 0.
		Run("wait 40");
		Assert.Equal(0f, PanelY("OverPanel"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(Find("Pause"));
		Assert.False(Find("Player").GetComponent<CarController>().enabled);
		string time = Text("NowTime");
		Assert.Equal(time, Text("BestTime"));
		Assert.Contains("leaderboard: level 0 time " + time, printed.ToString());
		Assert.Contains("ad: show interstitial", printed.ToString());

		// A stored best of 1000 is longer than any run here. After the restart it must stay shown
		// and must not be reported, so only one report for level 0 appears.
		PlayerPrefs.SetFloat("Level0BestTime", 1000);
		Run("click OverRestart", "wait 0.02");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(Find("Pause"));
		Assert.Equal(-800f, PanelY("OverPanel"));
		Run("wait 40");
		Assert.Equal(0f, PanelY("OverPanel"));
		Assert.Equal("1000.00", Text("BestTime"));
		Assert.Single(printed.ToString().Split('\n'), l => l.StartsWith("leaderboard: level 0 time"));

		Run("click OverExit", "wait 0.02");
		Assert.Equal("0Main", Application.loadedLevelName);
	}

	[Fact]
	public void Pause_StopsTimeSlidesInResumesOnceOutAndRestarts()
	{
		PlayFirstLevel();
		// Pausing freezes the clock label and sets timeScale to 0.
		Run("wait 1", "click Pause");
		string time = Text("Time");
		Run("wait 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, PanelY("PausePanel"));
		Assert.Equal(time, Text("Time"));
		Assert.Contains("ad: show interstitial", printed.ToString());
		// Resume first slides the panel out to 800. timeScale is still 0 at 0.1 seconds and
		// becomes 1 only once the panel is out.
		Run("click Resume", "wait 0.1");
		Assert.Equal(0f, Time.timeScale);
		Run("wait 0.5");
		Assert.Equal(800f, PanelY("PausePanel"));
		Assert.Equal(1f, Time.timeScale);

		// Restart from the pause panel reloads the scene at normal speed with the clock back near
		// zero.
		Run("wait 1", "click Pause", "click PauseRestart", "wait 0.1");
		Assert.Equal("1Parking", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(float.Parse(Text("Time")) < 0.2f);
	}

	[Fact]
	public void SkidMark_LeftBehindFadesOutAndIsRemoved()
	{
		PlayFirstLevel();
		// While steering, the skid mark is parented to the player. It is let go as steering stops,
		// is partly faded by 3 seconds and is destroyed by 5.
		Run("steer 1", "wait 0.1");
		GameObject mark = Find("SkidMark(Clone)");
		Assert.Equal(Find("Player").transform, mark.transform.parent);
		Run("steer 0", "wait 0.02");
		Assert.Null(mark.transform.parent);
		Run("wait 3");
		Assert.InRange(mark.GetComponent<Renderer>().material.color.a, 0.01f, 0.99f);
		Run("wait 2");
		Assert.False(mark);
	}

	[Fact]
	public void Panels_ShowOnlyFromHiddenHideOnlyFromShownAndSnapToTheEndPoint()
	{
		PlayFirstLevel();
		AUUIPausePanel panel = AUUIPausePanel.instance;
		// Show and Hide return false while the panel is moving or is already at that end. Show
		// succeeds only from hidden, and Hide only once the panel has reached 0.
		Assert.False(panel.Hide());
		Assert.True(panel.Show());
		Assert.False(panel.Show());
		Assert.False(panel.Hide());
		Run("wait 1");
		Assert.Equal(0f, PanelY("PausePanel"));
		Assert.True(panel.Hide());
		Assert.False(panel.Show());
	}

	[Fact]
	public void Angle180_IsPositiveOnTheLeftNegativeOnTheRightAnd180Behind()
	{
		var forward = new Vector2(0, 1);
		// The angle is counted anticlockwise from the first vector: (-1, 0) is a left turn of 90,
		// (1, 0) gives -90, and straight behind gives 180.
		Assert.Equal(90, KWFunction.Angle180(forward, new Vector2(-1, 0)), 3);
		Assert.Equal(-90, KWFunction.Angle180(forward, new Vector2(1, 0)), 3);
		Assert.Equal(180, KWFunction.Angle180(forward, new Vector2(0, -1)), 3);
	}
}
