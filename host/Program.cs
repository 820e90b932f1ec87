using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: loads a scene (MainMenu unless one is named), then runs frames for the commands
/// read from standard input: tap X Y, drag X1 Y1 X2 Y2, wait S, key Escape, screen, quit.
/// Points are fractions of the screen from its bottom left.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.RegisterAll();
		Engine.LoadScene(args.Length > 0 ? args[0] : "MainMenu");
		Engine.Step();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try { if (!Run(w)) break; }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("? " + e.Message); }
		}
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static Vector3 At(string x, string y) { return new Vector3(F(x) * Screen.width, F(y) * Screen.height, 0); }

	static bool Run(string[] w)
	{
		switch (w[0])
		{
			case "tap":
				Input.SetMouse(At(w[1], w[2]), true); Engine.Step();
				Input.SetMouse(At(w[1], w[2]), false); Engine.Step();
				break;
			case "drag":
				Vector3 from = At(w[1], w[2]), to = At(w[3], w[4]);
				Input.SetMouse(from, true); Engine.Step();
				for (int i = 1; i <= 10; i++)
				{
					Input.SetMouse(new Vector3(from.x + (to.x - from.x) * i / 10, from.y + (to.y - from.y) * i / 10, 0), true);
					Engine.Step();
				}
				Input.SetMouse(to, false); Engine.Step();
				break;
			case "wait":
				Engine.Run(F(w[1]));
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.Step();
				break;
			case "screen":
				foreach (string item in ScreenListing.Lines()) Console.WriteLine(item);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("? commands: tap X Y | drag X1 Y1 X2 Y2 | wait S | key Escape | screen | quit");
				break;
		}
		return true;
	}
}
