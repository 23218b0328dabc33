using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: loads the "splash" scene and runs frames from typed commands, one a line, until the input ends.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		Engine.Load("splash");
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
	}

	public static void Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string name = words.Length > 1 ? words[1].Trim() : "";
		int split = name.LastIndexOf(' ');

		if (words[0] == "hold" && name != "") Engine.Hold(name);
		else if (words[0] == "release" && name != "") Engine.Release(name);
		else if (words[0] == "press" && name != "")
		{
			Engine.Hold(name);
			Engine.Step();
			Engine.Release(name);
		}
		else if (words[0] == "axis" && split > 0 && float.TryParse(name.Substring(split + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
			Engine.SetAxis(name.Substring(0, split), value);
		else if (words[0] == "wait" && int.TryParse(name, out int frames) && frames >= 0)
			for (int i = 0; i < frames; i++) Engine.Step();
		else if (words[0] == "look" && name != "") Engine.output.WriteLine(Engine.Look(name));
		else if (words[0] == "look")
		{
			foreach (string label in Engine.Labels) Engine.output.WriteLine(label);
			if (Engine.Labels.Count == 0) Engine.output.WriteLine("no labels");
		}
		else Engine.output.WriteLine("unknown command: " + line);
	}
}
