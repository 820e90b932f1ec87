using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each test starts from a fresh engine, an empty data folder of its own and
/// no game singletons, and drives scenes as the host does.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "slot-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Engine.Reset();
		Directory.CreateDirectory(dataFolder);
		Engine.DataFolder = dataFolder;
		ForgetSingletons();
		Scenes.RegisterAll();
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(dataFolder, true); } catch (IOException) { }
	}

	/// <summary>Clears every static field that holds an instance of its own class (PLayer.Instance and the like).</summary>
	protected static void ForgetSingletons()
	{
		foreach (Type t in typeof(SlotMachine).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == t && !f.IsInitOnly && !f.IsLiteral) f.SetValue(null, null);
	}

	protected static void Load(string scene)
	{
		Engine.LoadScene(scene);
		Engine.Step();
	}

	// Input as the host gives it.
	protected static Vector3 At(float x, float y) { return Program.At(x, y); }
	protected static void Tap(float x, float y) { Program.Tap(x, y); }
	protected static void Drag(float x1, float y1, float x2, float y2) { Program.Drag(x1, y1, x2, y2); }

	// Where the five wheels and three front rows (top first) of the machine sit on the screen.
	protected static readonly float[] WheelX = { 0.164f, 0.332f, 0.5f, 0.668f, 0.836f };
	protected static readonly float[] RowY = { 0.7f, 0.5f, 0.3f };

	/// <summary>Past onboarding with 200 coins unless the prefs say otherwise, the machine opened and settled.</summary>
	protected static SlotMachine OpenMachine(params (string key, int value)[] prefs)
	{
		foreach (string key in new[] { "TotalRollsPlayed", "OnBoardingRollCounter" }) if (!PlayerPrefs.HasKey(key)) PlayerPrefs.SetInt(key, 30);
		if (!PlayerPrefs.HasKey("GCCount")) PlayerPrefs.SetInt("GCCount", 200);
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		Load("SlotMachine");
		Engine.Run(0.5f);
		return GameObject.Find("SlotMachine").GetComponent<SlotMachine>();
	}

	protected static void SpinAndStop()
	{
		Tap(0.5f, 0.114f);
		Engine.Run(5);
	}

	/// <summary>Taps the cells of the line the machine itself scores best.</summary>
	protected static WinData MarkBestLine(SlotMachine machine)
	{
		WinData best = new WinData(5);
		machine.machineLogic.GetBestWinData(ref best);
		for (int w = 0; w < 5; w++) Tap(WheelX[w], RowY[best.pressedWheelData.getPreseedInWheel(w)]);
		return best;
	}

	/// <summary>The host's screen listing joined into one string, for Contains checks.</summary>
	protected static string ScreenText() { return string.Join("\n", ScreenListing.Lines()); }
}
