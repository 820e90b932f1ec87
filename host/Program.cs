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

	public static Vector3 At(float x, float y) { return new Vector3(x * Screen.width, y * Screen.height, 0); }

	public static void Tap(float x, float y)
	{
		Input.SetMouse(At(x, y), true); Engine.Step();
		Input.SetMouse(At(x, y), false); Engine.Step();
	}

	// Pressed at the start, moved there in ten frames, released at the end.
	public static void Drag(float x1, float y1, float x2, float y2)
	{
		Input.SetMouse(At(x1, y1), true); Engine.Step();
		for (int i = 1; i <= 10; i++)
		{
			Input.SetMouse(At(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10), true);
			Engine.Step();
		}
		Input.SetMouse(At(x2, y2), false); Engine.Step();
	}

	static bool Run(string[] w)
	{
		switch (w[0])
		{
			case "tap":
				Tap(F(w[1]), F(w[2]));
				break;
			case "drag":
				Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]));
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
