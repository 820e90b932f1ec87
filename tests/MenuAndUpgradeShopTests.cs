/*
 * Covers the main menu, the upgrade shop and the menu's public methods that no button calls. It
 * drives them through taps and drags on the host screen and through direct calls. Each
 * upgrade-shop test seeds the slot-dollar balance in PlayerPrefs before loading the scene. Dialog
 * buttons are found by name in the screen listing rather than at fixed coordinates. Assertions
 * read both PLayer.Instance and the text of the listed screen.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu (job 1), the upgrade shop (job 18) and the public calls no button makes (job 21),
/// then the upgrade shop's rules.
/// </summary>
public class MenuAndUpgradeShopTests : GameTest
{
	/// <summary>
	/// BuyX and BuyY locate the buy button. WheelX is the x at which drags turn the upgrade wheel;
	/// drags at x 0.6 start off the wheel.
	/// </summary>
	const float BuyX = 0.885f, BuyY = 0.343f, WheelX = 0.2f;

	/// <summary>Taps the visible plane whose name ends so (a dialog's button), wherever it was placed.</summary>
	static void TapPlane(string name)
	{
		// A listing line reads "plane", then x and y as screen fractions, then the name. The
		// trailing space stops a name from matching a longer one that begins with it. If nothing
		// matches, Find yields null and the Split throws, which fails the test.
		string[] w = ScreenListing.Lines().Find(l => l.StartsWith("plane") && l.Contains(name + " ")).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Parsing with the invariant culture keeps "0.5" readable on machines whose locale uses a
		// decimal comma.
		Tap(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
		Engine.Run(1);
	}

	static UpgradeShopController OpenUpgradeShop(int sd)
	{
		// The balance must be stored before the scene loads, since the shop reads it when it
		// opens.
		PlayerPrefs.SetInt("SDCount", sd);
		Load("UpgradeShop");
		Engine.Run(0.2f);
		return GameObject.Find("UpgradeShop").GetComponent<UpgradeShopController>();
	}

	static void Buy() { Tap(BuyX, BuyY); Engine.Run(1); }

	/// <summary>
	/// Cherry is the first entry of the upgrade list, where the shop wheel starts.
	/// </summary>
	static Upgrade Cherry { get { return PLayer.Instance.UpgradesManager.Upgrades[0]; } }

	static MainMenuController OpenMenu()
	{
		Load("MainMenu");
		Engine.Run(0.5f);
		return GameObject.Find("MainMenu").GetComponent<MainMenuController>();
	}

	#region Jobs

	[Fact]
	public void Job1_MenuBreathesTogglesSoundRemembersItAndPlayOpensTheMachine()
	{
		OpenMenu();
		string screen = ScreenText();
		Assert.Contains("HomePage/home-page-background", screen);
		Assert.Contains("HomePage/machine", screen);
		Assert.Contains("HomePage/sound-on", screen);
		Assert.True(GameObject.Find("PlayButton").animation.isPlaying);

		// This is the sound toggle in the corner.
		Tap(0.06f, 0.09f);
		Assert.Contains("HomePage/sound-off", ScreenText());
		// Dropping the singletons and reopening proves the off state was read back from storage,
		// not kept by the in-memory AudioManager.
		ForgetSingletons();
		OpenMenu();
		Assert.Contains("HomePage/sound-off", ScreenText());
		Assert.False(AudioManager.Instance.SoundOn);

		Tap(0.5f, 0.17f);
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("SlotMachine"));
		Assert.Null(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void Job18_UpgradeShopTurnsBuysTheSelectedUpgradeAndGoesBack()
	{
		OpenUpgradeShop(100);
		Assert.Contains("Cherry\\nchances to ", ScreenText());
		// An upward drag of 0.02 of the screen turns the wheel one section, from Cherry to Plum.
		Drag(WheelX, 0.5f, WheelX, 0.52f);
		Engine.Run(1);
		Assert.Contains("\"Plum\\nchances to ", ScreenText());

		Buy();
		// Plum at level 1 costs 2 here, so 100 becomes 98.
		Assert.Equal(98, PLayer.Instance.GetSD());
		Assert.Equal(1, PLayer.Instance.UpgradesManager.Upgrades[1].Level);
		// The level text reads level over maximum, six. Seeding 6 below makes an upgrade full.
		Assert.Contains("LevelText \"1/6\"", ScreenText());
		Assert.Contains("SlotDollarsBalanceText \"98\"", ScreenText());

		Tap(0.421f, 0.055f);
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void Job21_ResetPlayerAsksThenResetsEverything()
	{
		PlayerPrefs.SetInt("GCCount", 500);
		PlayerPrefs.SetInt("SDCount", 40);
		PlayerPrefs.SetInt("RankCount", 7);
		PlayerPrefs.SetInt("TotalRollsPlayed", 90);
		// The upgrade's prefs key holds its short description, newline included.
		PlayerPrefs.SetInt("Upgrade_Plum\nchances", 3);
		// ResetPlayer only asks; nothing changes until the dialog is answered.
		OpenMenu().ResetPlayer();
		Engine.Run(0.2f);
		Assert.Contains("Reset All Player data?", ScreenText());

		TapPlane("YesButtonPlane");
		// After the reset the player is back to 100 coins, 0 slot dollars and rank 1.
		Assert.Equal(100, PLayer.Instance.GetGC());
		Assert.Equal(0, PLayer.Instance.GetSD());
		Assert.Equal(1, PLayer.Instance.GetRank());
		Assert.Equal(0, PLayer.Instance.TotalRollsPlayed);
		Assert.Equal(0, PLayer.Instance.UpgradesManager.Upgrades[1].Level);
		Assert.Equal(0, PlayerPrefs.GetInt("Upgrade_Plum\nchances"));
		Assert.Equal(100, PlayerPrefs.GetInt("GCCount"));
	}

	[Fact]
	public void Job21_ResetPlayerAnsweredNoKeepsEverything()
	{
		PlayerPrefs.SetInt("GCCount", 500);
		OpenMenu().ResetPlayer();
		Engine.Run(0.2f);
		TapPlane("NoButtonPlane");
		Assert.DoesNotContain("Reset All Player data?", ScreenText());
		Assert.Equal(500, PLayer.Instance.GetGC());
	}

	[Fact]
	public void Job21_StartShopOpensTheShopsGeneralMenuComingBackToTheMenu()
	{
		// These are set to other values first, so the asserts show that StartShop overwrote both.
		Shop3Controller.SceneToGoBackTo = "SlotMachine";
		Shop3Controller.firstStateToShow = Shop3Controller.ShopState.Money;
		OpenMenu().StartShop();
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("ShopScreen3"));
		Assert.Equal("MainMenu", Shop3Controller.SceneToGoBackTo);
		Assert.Equal(Shop3Controller.ShopState.General, Shop3Controller.firstStateToShow);
	}

	[Fact]
	public void Job21_SwitchLanguageAddsTenBestRoundsOfXP()
	{
		PlayerPrefs.SetInt("TotalRollsPlayed", 30);
		OpenMenu().SwitchLanguage();
		Assert.True(PLayer.Instance.XP >= 30000);
		Assert.True(PLayer.Instance.GetRank() > 1);
	}

	[Fact]
	public void Job21_TestLedsLightsTheNextLedAndAddsOneXP()
	{
		SlotMachine machine = OpenMachine();
		int xp = PLayer.Instance.XP;
		machine.TestLeds();
		// One step lets the lit LED reach the screen before its renderer is checked.
		Engine.Step();
		Assert.Equal(xp + 1, PLayer.Instance.XP);
		Assert.Equal(1, PLayer.Instance.Statistics.ConssecutiveCounter);
		Assert.True(GameObject.Find("SingleStrikeLed0Plane").renderer.enabled);
		Assert.False(GameObject.Find("SingleStrikeLed1Plane").renderer.enabled);
	}

	[Fact]
	public void Job21_ResetOnBoardingRestartsTheCounterWithoutSavingIt()
	{
		PlayerPrefs.SetInt("OnBoardingRollCounter", 30);
		PLayer.Instance.ResetOnBoarding();
		Assert.Equal(0, PLayer.Instance.OnBoardingRollCounter);
		// The in-memory counter is 0 while the stored 30 remains, so the reset was never saved.
		Assert.Equal(30, PlayerPrefs.GetInt("OnBoardingRollCounter"));
	}

	#endregion

	#region Upgrade shop rules

	[Fact]
	public void TooFewSlotDollarsBuyNothingAndOfferTheShop()
	{
		// One slot dollar is below the price. The purchase is refused, and Cherry and the balance
		// stay as they were.
		OpenUpgradeShop(1);
		Buy();
		Assert.Contains("Not Enough SD\\nOpen Shop?", ScreenText());
		Assert.Equal(1, Cherry.Level);
		Assert.Equal(1, PLayer.Instance.GetSD());

		TapPlane("YesButtonPlane");
		Assert.NotNull(GameObject.Find("ShopScreen2"));
	}

	[Fact]
	public void NoClosesTheNotEnoughSDDialogAndStays()
	{
		OpenUpgradeShop(0);
		Buy();
		TapPlane("NoButtonPlane");
		Assert.DoesNotContain("Not Enough SD", ScreenText());
		Assert.NotNull(GameObject.Find("UpgradeShop"));
	}

	[Fact]
	public void AFullyUpgradedUpgradeSaysSoAndTakesNothing()
	{
		PlayerPrefs.SetInt("Upgrade_Cherry\nchances", 6);
		OpenUpgradeShop(100);
		Assert.Contains("DescriptionText \"Cherry\\nchances\\n\\nis fully upgraded\"", ScreenText());
		// A full upgrade shows no price.
		Assert.DoesNotContain("CostText", ScreenText());

		Buy();
		Assert.Contains("ContinueTextText \"Cherry\\nchances\\nis fully upgraded\"", ScreenText());
		Assert.Equal(100, PLayer.Instance.GetSD());
		// The name is spelled as the scene spells it.
		TapPlane("ContunueButtonPlane");
		Assert.DoesNotContain("ContinueTextText", ScreenText());
	}

	[Fact]
	public void SwipingDownFromTheFirstUpgradeWrapsToTheLast()
	{
		OpenUpgradeShop(0);
		// A downward drag from the first upgrade turns backwards and wraps to the last one.
		Drag(WheelX, 0.5f, WheelX, 0.48f);
		Engine.Run(1);
		Assert.Contains("\"Show best line once\"", ScreenText());
	}

	[Fact]
	public void ASwipeReleasedRightOfTheWheelStillTurnsIt()
	{
		OpenUpgradeShop(0);
		// The press began on the wheel, so releasing at x 0.6 still turns it.
		Drag(WheelX, 0.5f, 0.6f, 0.48f);
		Engine.Run(1);
		Assert.Contains("\"Show best line once\"", ScreenText());
	}

	[Fact]
	public void AnUpgradeWithoutADescribedParameterShowsItsPlainDescription()
	{
		OpenUpgradeShop(0);
		// Two downward swipes from Cherry move to the last upgrade, then to the one before it.
		for (int i = 0; i < 2; i++) { Drag(WheelX, 0.5f, WheelX, 0.48f); Engine.Run(1); }
		Assert.Contains("\"Each turn can take more time\"", ScreenText());
	}

	[Fact]
	public void AFastLongFlingJumpsFiveSectionsAtMostPastWhereItIsLeft()
	{
		OpenUpgradeShop(0);
		// Driving the mouse frame by frame crosses 0.6 of the screen height in two frames, which
		// makes a fast fling. The wheel is then given two seconds to settle, and it must stop no
		// more than five sections past the release.
		Input.SetMouse(At(WheelX, 0.2f), true); Engine.Step();
		Input.SetMouse(At(WheelX, 0.5f), true); Engine.Step();
		Input.SetMouse(At(WheelX, 0.8f), true); Engine.Step();
		Input.SetMouse(At(WheelX, 0.8f), false); Engine.Step();
		Engine.Run(2);
		Assert.Contains("\"Joker\\nchances to ", ScreenText());
	}

	[Fact]
	public void ADragRightOfTheWheelDoesNotTurnIt()
	{
		OpenUpgradeShop(0);
		// This drag starts off the wheel, so however long it is, the wheel stays on Cherry.
		Drag(0.6f, 0.3f, 0.6f, 0.8f);
		Engine.Run(1);
		Assert.Contains("\"Cherry\\nchances to ", ScreenText());
	}

	[Fact]
	public void EscapeLeavesTheUpgradeShopForTheMenu()
	{
		OpenUpgradeShop(0);
		Input.PressKey(KeyCode.Escape);
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	#endregion
}
