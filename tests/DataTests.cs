/*
 * Drives sign-in and the saved-data layer through whole scenes. A test opens the main menu and
 * waits in real time for the background sign-in, then plays one round on the machine. It then
 * starts the host again with NextRun and checks what the second run loads from the same data
 * folder. The constructor and Dispose reset the static signed-in flag and the recorded analytics
 * hits, because both live outside any scene and would carry over between tests.
 */
using System;
using System.IO;
using System.Threading;
using dallelia.social;
using dallelia.social.spotnslot;
using Parse;
using UnityEngine;
using Xunit;

/// <summary>
/// Sign-in, saved player data and the services around them (jobs 2, 14 and 20), then the rules of
/// signing in and loading. The data layer answers off the main thread, so the tests wait in real
/// time for it.
/// </summary>
public class DataTests : GameTest, IDisposable
{
	public DataTests()
	{
		// Without this, a flag left true by an earlier test would let WaitFor pass before this
		// test's own sign-in finished.
		ParseClassInitializer.LoggedIn = false;
		Analytics.gua.hits.Clear();
	}

	/// <summary>
	/// Because the class lists IDisposable again, the interface call from the test runner maps to
	/// this method, so the flag is cleared before the base cleanup runs.
	/// </summary>
	public new void Dispose()
	{
		ParseClassInitializer.LoggedIn = false;
		base.Dispose();
	}

	static void WaitFor(Func<bool> condition)
	{
		// SpinUntil returns false once 10000 ms pass, so a sign-in or save that never completes
		// fails the test instead of hanging it.
		Assert.True(SpinWait.SpinUntil(condition, 10000));
	}

	static void OpenMainMenuSignedIn()
	{
		Load("MainMenu");
		Engine.Run(0.5f);
		// Engine time alone is not enough, because the sign-in answers on another thread.
		WaitFor(() => ParseClassInitializer.LoggedIn);
	}

	/// <summary>Opens the machine, spins once, and leaves through Escape and the Quit? dialog's Yes.</summary>
	static void PlayAndLeaveTheMachine()
	{
		Load("SlotMachine");
		Engine.Run(0.5f);
		// This is the spin button, at the same spot SpinAndStop uses.
		Tap(0.5f, 0.114f);
		Engine.Run(5);
		Input.PressKey(KeyCode.Escape);
		Engine.Run(1);
		Tap(0.324f, 0.37f);
		Engine.Run(0.5f);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	/// <summary>The host started again on the same data folder.</summary>
	void NextRun()
	{
		// The engine and singletons are dropped, so values seen afterwards must come from the
		// stored files and not from memory. DataFolder is set again after Reset so the new run
		// reads what the first one wrote.
		Engine.Reset();
		Engine.DataFolder = dataFolder;
		ForgetSingletons();
		ParseClassInitializer.LoggedIn = false;
	}

	[Fact]
	public void Job2_MainMenuStartsTheServicesAndSignsThePlayerIn()
	{
		Load("MainMenu");
		Engine.Run(0.3f);
		// At 0.3 s the initializer object does not exist yet. By 0.5 s it does.
		Assert.Null(GameObject.Find("ParseInitializer"));
		Engine.Run(0.2f);
		Assert.NotNull(GameObject.Find("Analytics").GetComponent<Analytics>());
		Assert.NotNull(GameObject.Find("ParseInitializer").GetComponent<ParseClassInitializer>());
		WaitFor(() => ParseClassInitializer.LoggedIn);
		Assert.NotNull(ParseClassInitializer.myPrivateData);
		Assert.NotNull(ParseClassInitializer.myPublicData);
		// A player who has never played has no stored sessions.
		Assert.Empty(ParseClassInitializer.sessions);
	}

	[Fact]
	public void Job14_LeavingTheMachineStoresTheDataThatTheNextRunLoads()
	{
		OpenMainMenuSignedIn();
		PlayAndLeaveTheMachine();
		Assert.Contains(Analytics.gua.hits, h => h.StartsWith("Play/Session/rolls="));

		NextRun();
		OpenMainMenuSignedIn();
		// Without OpenMachine's prefs the player starts with 100 coins. One spin at the bet of 5
		// leaves 95.
		Assert.Equal(95, ParseClassInitializer.myPrivateData.goldCoins);
		Assert.Equal(1, ParseClassInitializer.myPrivateData.totalRollsPlayed);
		Assert.Equal(1, ParseClassInitializer.myPublicData.rank);
		Assert.Single(ParseClassInitializer.sessions);
		// The round was left unfinished: no rolls, so the averages are zero.
		Assert.Contains("\"averageTimeOfChossingLine\":0,", File.ReadAllText(Directory.GetFiles(Path.Combine(dataFolder, "Parse", "SpotNSlotSessionData"))[0]));
		// Both runs must share one user record. A second file here would mean the restart signed
		// up a new user.
		Assert.Single(Directory.GetFiles(Path.Combine(dataFolder, "Parse", "_User")));
	}

	[Fact]
	public void EscapeWhileTheQuitDialogIsOpenOpensNoSecondOneAndCancelClosesIt()
	{
		OpenMachine();
		Input.PressKey(KeyCode.Escape);
		Engine.Run(0.5f);
		Input.PressKey(KeyCode.Escape);
		Engine.Run(0.5f);
		// Counts listing lines, so a second Escape that stacked a second dialog would show up as
		// two.
		Assert.Single(ScreenListing.Lines().FindAll(l => l.Contains("\"Quit?\"")));
		Tap(0.676f, 0.37f);
		Engine.Run(0.5f);
		Assert.DoesNotContain("Quit?", ScreenText());
		Assert.NotNull(GameObject.Find("SlotMachine"));
	}

	[Fact]
	public void Job20_StartScreenSchedulesTheMessageAndPlayStaysBehindTheExpiredTrial()
	{
		// The scheduled list is static, so it is cleared to count only what this test schedules.
		ELANManager.scheduled.Clear();
		Load("StartScreen");
		Engine.Run(0.2f);
		Tap(0.6f, 0.1f);
		Assert.Equal(new[] { "test1: messageTest1 in 30 s" }, ELANManager.scheduled);
		Tap(0.6f, 0.4f);
		Engine.Run(0.5f);
		Assert.NotNull(GameObject.Find("StartScreen"));
		Assert.Null(GameObject.Find("SlotMachine"));
	}

	[Fact]
	public void APlayerWhoseNameIsTakenStaysSignedOutAndOnlyTheAnalyticsAreSent()
	{
		// Another account claims the machine's name first, so the menu's sign-in under that name
		// cannot succeed.
		ParseUser other = new ParseUser();
		other.Username = Environment.MachineName;
		other.Password = "someone else's";
		other.SignUpAsync().Wait();

		Load("MainMenu");
		Engine.Run(0.5f);
		// There is no flag that turns true on failure, so the test gives the background attempt
		// real time before checking.
		Thread.Sleep(500);
		Assert.False(ParseClassInitializer.LoggedIn);
		PlayAndLeaveTheMachine();
		Assert.Contains(Analytics.gua.hits, h => h.StartsWith("Play/Session/rolls="));
		Assert.False(Directory.Exists(Path.Combine(dataFolder, "Parse", SpotNSlotPrivateUserData.className)));
		Assert.False(Directory.Exists(Path.Combine(dataFolder, "Parse", "SpotNSlotSessionData")));
	}

	[Fact]
	public void PrivateDataThatCannotBeFetchedIsLeftOutAndTheRestStillLoads()
	{
		OpenMainMenuSignedIn();
		PlayAndLeaveTheMachine();
		// The session folder shows the save has finished. Deleting the private-data folder
		// afterwards leaves that one class unfetchable on the next run.
		WaitFor(() => Directory.Exists(Path.Combine(dataFolder, "Parse", "SpotNSlotSessionData")));
		Directory.Delete(Path.Combine(dataFolder, "Parse", SpotNSlotPrivateUserData.className), true);

		NextRun();
		OpenMainMenuSignedIn();
		Assert.Null(ParseClassInitializer.myPrivateData);
		Assert.Equal(1, ParseClassInitializer.myPublicData.rank);
		Assert.Single(ParseClassInitializer.sessions);
	}
}
