// The engine's part: registers the scenes, loads the game (build index 1), runs its frames and hands
// in the player's input, one command a line from a file or standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		bool launched = false;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// The game launches at the first command past the device's network, which it launches with.
			if (!launched && !line.StartsWith("online "))
			{
				Start(Application.internetReachability != NetworkReachability.NotReachable);
				launched = true;
			}
			Console.WriteLine("> " + line);
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		return 0;
	}

	/// <summary>Resets the engine, registers the scenes and loads the game as the engine does at launch.</summary>
	public static void Start(bool online = true)
	{
		Host.Reset();
		Host.SetOnline(online);
		Launch.FreshStatics();
		Scenes.Register();
		Host.Seed(1);
		Host.LoadScene(1);
	}

	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
		case "wait":
			Host.Run(Number(w[1]));
			Console.WriteLine(State());
			break;
		case "show":
			Console.WriteLine(State());
			break;
		case "key":
			Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
			break;
		case "online":
			Host.SetOnline(w[1] == "on");
			break;
		case "screen":
			Host.SetScreen(int.Parse(w[1]), int.Parse(w[2]));
			break;
		case "scene":
			Host.LoadScene(int.Parse(w[1]));
			break;
		case "gui":
			Host.ClickGui(line.Substring(4).Trim());
			break;
		default:
			if (!Device.Run(w, line)) Console.WriteLine("unknown command: " + w[0]);
			break;
		}
	}

	public static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>One line of what the player sees; '-' for what the scene lacks.</summary>
	public static string State()
	{
		var ui = UnityEngine.Object.FindObjectOfType<UI_Manager>();
		var hero = UnityEngine.Object.FindObjectOfType<Player>();
		var hud = UnityEngine.Object.FindObjectOfType<ScoreHUD>();
		var distance = UnityEngine.Object.FindObjectOfType<DistanceCounter>();
		var text = hud ? hud.GetComponent<tk2dTextMesh>() : null;
		return string.Format(CultureInfo.InvariantCulture,
			"state t={0:0.00} timeScale={1} screen={2} hero={3} health={4} dead={5} score={6} distance={7}",
			Time.time, Time.timeScale,
			ui && ui._currentScreen ? ui._currentScreen.name : "-",
			hero ? string.Format(CultureInfo.InvariantCulture, "({0:0.00},{1:0.00})", hero.transform.position.x, hero.transform.position.y) : "-",
			hero ? hero.stats.Health + "/" + hero.stats.healthMax : "-",
			hero ? hero.isDead.ToString() : "-",
			text ? text.text : "-",
			distance ? distance.maxDistance.ToString() : "-");
	}
}
