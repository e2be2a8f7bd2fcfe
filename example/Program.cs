// The host's part, which Unity plays for the real game: builds the game's scenes in code (scenes are engine
// data) and hands the player's typed input in, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

using Object = UnityEngine.Object;

public static class Game
{
	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			try
			{
				Command(line);
			}
			catch (FormatException)
			{
				Console.WriteLine("not a number: " + line);
			}
		}
	}

	/// <summary>Loads the start scene, whose AUInit loads the menu.</summary>
	public static void Start()
	{
		Engine.scenes["Start"] = StartScene;
		Engine.scenes[AUInit.levelName[0]] = MainScene;
		for (int i = 1; i < AUInit.levelName.Length; i++)
		{
			int levelNo = i;
			Engine.scenes[AUInit.levelName[i]] = () => LevelScene(levelNo);
		}
		Engine.Start("Start");
	}

	public static void Command(string line)
	{
		string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		GameObject target = GameObject.Find(arg);
		UIScrollBar bar = Object.FindObjectOfType<UIScrollBar>();
		switch (words.FirstOrDefault())
		{
			case "wait":
				Engine.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "click" when target:
				target.SendMessage("OnClick");
				break;
			case "steer":
				Input.axes["Horizontal"] = float.Parse(arg, CultureInfo.InvariantCulture);
				break;
			case "scroll" when bar:
				bar.value = float.Parse(arg, CultureInfo.InvariantCulture);
				Object.FindObjectOfType<UICenterOnChild>().Recenter();
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("not now: " + line + " (commands: wait SECONDS, click NAME, steer H, scroll V, show)");
				break;
		}
	}

	static void Show()
	{
		foreach (GameObject g in Engine.objects.Where(g => g.activeInHierarchy))
		{
			Vector3 p = g.transform.position;
			string line = $"{g.name} ({p.x:f1}, {p.y:f1}, {p.z:f1}) yaw {g.transform.eulerAngles.y:f0}";
			UILabel label = g.GetComponent<UILabel>();
			if (label)
				line += $" \"{label.text}\" colour ({label.color.r:f2}, {label.color.g:f2}, {label.color.b:f2})";
			if (g.GetComponent<Renderer>())
				line += $" alpha {g.GetComponent<Renderer>().material.color.a:f2}";
			Console.WriteLine(line);
		}
	}

	static void StartScene()
	{
		GameObject init = Make("Init");
		Add<AUSoundManager>(init, "_music", init.AddComponent<AudioSource>(),
			"_clipMain", new[] { Clip("menu tune") },
			"_clipLevel", new[] { Clip("level 1 tune"), Clip("level 2 tune"), Clip("level 3 tune") },
			"_clipSiren", Clip("siren"), "_clipExplosion", Clip("explosion"));
		init.AddComponent<AUInit>();
	}

	static void MainScene()
	{
		Transform ui = Make("UI").transform;
		Transform grid = Make("Grid", Make("ScrollView", ui).transform).transform;
		grid.parent.gameObject.AddComponent<UIScrollView>();
		GameObject[] levels = Enumerable.Range(0, 3).Select(i => Make("Level" + i, grid, i * 400)).ToArray();
		UIScrollBar bar = Add<UIScrollBar>(Make("ScrollBar", ui, 0, -300), "content", grid);
		bar.enabled = false;
		Add<AUMainUI>(Make("MainUI", ui), "_objLevels", levels, "_objStart", Make("Start", ui, 0, -200),
			"_objSound", Make("Sound", ui, -300, 300), "_objLeaderboard", Make("Leaderboard", ui, 300, 300),
			"_centerOnChild", grid.gameObject.AddComponent<UICenterOnChild>(), "_scrollBar", bar);
	}

	/// <summary>One builder for the three levels: levelNo 1 to 3.</summary>
	static void LevelScene(int levelNo)
	{
		GameObject explosion = Make("Explosion");
		Add<AUExplosion>(explosion, "_destroyTime", 1.5f);
		GameObject skid = Make("SkidMark");
		skid.AddComponent<Renderer>();
		Add<SkidTrail>(skid, "persistTime", 1f, "fadeDuration", 2f);
		GameObject police = Car("Police", "Untagged", 0, 10f, skid);
		Add<AUCarPolice>(police, "_prefabExplosion", explosion, "_clearTime", 3f);
		new[] { explosion, skid, police }.ToList().ForEach(g => Engine.Prefab(g));

		GameObject player = Car("Player", "Player", -100, 8f, skid);
		player.AddComponent<CarUserControl>();
		Add<AUPlayer>(player, "_prefabExplosion", explosion);
		// AUCamera forces its target's yaw to 45 degrees, so it follows a child, not the car.
		Add<AUCamera>(Make("Camera"), "target", Make("CameraTarget", player.transform).transform);
		Transform[] points = { Make("PoliceSpawn0", null, -100, 0, 60).transform, Make("PoliceSpawn1", null, 100, 0, 60).transform, Make("PoliceSpawn2", null, 0, 0, 100).transform };
		Add<AUGameController>(Make("GameController"), "_curLevel", levelNo - 1, "_policePoints", points, "_prefabCarPolice", police, "_player", player.transform);
		Box("Block0", "Map", 0, -60, 8, 8);
		Box("Block1", "Map", -50, 0, 8, 8);
		Box("Block2", "Map", 50, 40, 8, 8);
		Box("WallNorth", "UIWall", 0, 120, 242, 2);
		Box("WallSouth", "UIWall", 0, -120, 242, 2);
		Box("WallEast", "UIWall", 120, 0, 2, 242);
		Box("WallWest", "UIWall", -120, 0, 2, 242);

		Transform ui = Make("UI").transform;
		GameObject pause = Make("Pause", ui, 400, 300);
		Add<AUPlayUI>(Make("PlayUI", ui), "_levelNo", levelNo, "_objPause", pause, "_lblTime", Make("Time", ui, 0, 300).AddComponent<UILabel>());
		Transform pausePanel = Make("PausePanel", ui, 0, 800).transform;
		Slide(Add<AUUIPausePanel>(pausePanel.gameObject, "_objResume", Make("Resume", pausePanel),
			"_objRestart", Make("PauseRestart", pausePanel, -100), "_objExit", Make("PauseExit", pausePanel, 100)), HideOrientation.Top);
		Transform overPanel = Make("OverPanel", ui, 0, -800).transform;
		Slide(Add<AUUIOverPanel>(overPanel.gameObject, "_objPause", pause,
			"_objRestart", Make("OverRestart", overPanel, -100), "_objExit", Make("OverExit", overPanel, 100),
			"_lblBestTime", Make("BestTime", overPanel, 0, 100).AddComponent<UILabel>(),
			"_lblNowTime", Make("NowTime", overPanel, 0, 50).AddComponent<UILabel>()), HideOrientation.Bottom);
	}

	/// <summary>The panel's hide point is where it is built; its show point is the UI's centre.</summary>
	static void Slide(Component panel, HideOrientation side)
	{
		Transform ui = panel.transform.parent;
		Set(panel, "_hideOrientation", side, "_moveSpeed", 1500f, "_showPoint", Make(panel.gameObject.name + "Show", ui).transform,
			"_hidePoint", Make(panel.gameObject.name + "Hide", ui, 0, panel.transform.localPosition.y).transform);
	}

	static GameObject Car(string name, string tag, float z, float topSpeed, GameObject skid)
	{
		GameObject car = Box(name, tag, 0, z, 3, 3);
		Add<CarController>(car, "topSpeed", topSpeed, "skidTrailPrefab", skid);
		return car;
	}

	static GameObject Box(string name, string tag, float x, float z, float width, float depth)
	{
		GameObject g = Make(name, null, x, 0, z);
		g.tag = tag;
		g.AddComponent<BoxCollider>().size = new Vector3(width, 1, depth);
		return g;
	}

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };

	static T Add<T>(GameObject g, params object[] fields) where T : Component, new() => Set(g.AddComponent<T>(), fields);

	/// <summary>Sets serialized fields by name, private ones of base classes too, as a scene load does.</summary>
	static T Set<T>(T c, params object[] fields) where T : Component
	{
		for (int i = 0; i < fields.Length; i += 2)
		{
			FieldInfo f = null;
			for (Type t = c.GetType(); f == null; t = t.BaseType)
				f = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			f.SetValue(c, fields[i + 1]);
		}
		return c;
	}
}
