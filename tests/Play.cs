using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the scenes of play/ through its typed commands and the stand-in's host calls.</summary>
public static class Play
{
	/// <summary>A new process's state: the intro ahead, time running, nothing held.</summary>
	public static void Start(string level = "gameplay")
	{
		foreach (string name in new[] { "W", "A", "S", "D", "UpArrow", "DownArrow", "LeftArrow", "RightArrow", "Player0Button", "Player1Button" }) Engine.Release(name);
		foreach (string axis in new[] { "Player0Horizontal", "Player0Vertical", "Player1Horizontal", "Player1Vertical" }) Engine.SetAxis(axis, 0);
		Map.intro = true;
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		Scenes.Register();
		Engine.output = new StringWriter();
		Engine.Load(level);
	}

	/// <summary>Runs typed commands and returns what they printed.</summary>
	public static string Run(params string[] lines)
	{
		return Capture(() => { foreach (string line in lines) Program.Run(line); });
	}

	public static string Capture(System.Action action)
	{
		var printed = new StringWriter();
		Engine.output = printed;
		action();
		return printed.ToString();
	}

	public static void Skip() { Run("press Player0Button"); }

	/// <summary>The gameplay scene after the intro's launch has ended.</summary>
	public static void Launched()
	{
		Start();
		Skip();
		Run("wait 30");
	}

	public static T Get<T>(string path) where T : Component { return Engine.Find(path).GetComponent<T>(); }
	public static Transform At(string path) { return Engine.Find(path).transform; }
	public static float LabelWidth() { return float.Parse(Engine.Labels.Single().Split(", ")[2], System.Globalization.CultureInfo.InvariantCulture); }
}
