/*
 * Drives the newer shop scene and the older one, then checks how purchases are credited. A pack is
 * paid only when GoogleIAB.testPays is set. With PurchaseIsDoneInstore off, free packs credit at
 * once. A store that never answers leaves a No Connection card. The constructor and Dispose
 * restore these static switches and the shop's scene routing, because every test shares them.
 * Cards are located by their screen x, and the sounds played are read from the main camera's
 * AudioSource through reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using dallelia.social;
using dallelia.social.spotnslot;
using Parse;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop scenes (jobs 15-17 and 19) driven as the host does, then the rules of the store:
/// paid, unpaid and no answer, the order of the packs, free packs, and the purchase sounds.
/// </summary>
public class ShopTests : GameTest, IDisposable
{
	/// <summary>
	/// Pack card objects are named with the product id followed by "MainPanelPlane".
	/// </summary>
	const string Pack1000 = "com.dallelia.spotnslot.1000gc";

	public ShopTests()
	{
		// With payment off by default, a tap credits nothing unless a test opts in.
		GoogleIAB.testPays = false;
		ProductionManger.PurchaseIsDoneInstore = true;
		ParseClassInitializer.LoggedIn = false;
		Shop3Controller.firstStateToShow = Shop3Controller.ShopState.General;
		Shop3Controller.SceneToGoBackTo = "MainMenu";
		Shop3Controller.ShowOnlyMoneyShop = false;
	}

	/// <summary>
	/// Listing IDisposable again makes the runner call this method, which restores the statics
	/// before the base cleanup.
	/// </summary>
	public new void Dispose()
	{
		GoogleIAB.testPays = false;
		ProductionManger.PurchaseIsDoneInstore = true;
		ParseClassInitializer.LoggedIn = false;
		base.Dispose();
	}

	static void OpenShop()
	{
		Load("ShopScreen3");
		Engine.Run(0.5f);
	}

	/// <summary>Taps a button of the general menu and waits out the coin curtain.</summary>
	static void OpenPanel(float x, float y)
	{
		Tap(x, y);
		// One second covers the coin curtain that runs before a panel appears.
		Engine.Run(1);
	}

	static void OpenMoneyPanel() { OpenPanel(0.713f, 0.325f); }

	static float ScreenX(string name)
	{
		// Dividing the screen-point x by the width gives a 0 to 1 fraction, the same units Tap
		// takes.
		return Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position).x / Screen.width;
	}

	/// <summary>Taps a card's panel, swiping the row right first when the card is off the left edge.</summary>
	static void TapCard(string card)
	{
		// A card whose centre is left of 0.1 is off the screen. Dragging right by 0.3 brings the
		// row in.
		if (ScreenX(card + "MainPanelPlane") < 0.1f)
		{
			Drag(0.5f, 0.46f, 0.8f, 0.46f);
			Engine.Run(1);
		}
		Tap(ScreenX(card + "MainPanelPlane"), 0.462f);
		Engine.Run(1);
	}

	static List<string> SoundsPlayed()
	{
		if (Camera.main.audio == null) return new List<string>();
		// Reads AudioSource's private "played" list and maps each clip to its name, or to null
		// when the clip is null.
		List<AudioClip> played = (List<AudioClip>)typeof(AudioSource).GetField("played", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Camera.main.audio);
		return played.ConvertAll(c => c == null ? null : c.name);
	}

	[Fact]
	public void Job15_GeneralMenuOpensEachPanelBehindTheCurtainBackReturnsAndCardsSwipe()
	{
		OpenShop();
		Assert.Contains("game-coinsPlane", ScreenText());
		var panels = new[] {
			(0.713f, 0.325f, "Shop3/Money/header-coins"), (0.288f, 0.675f, "Shop3/ExtraLuck/header-luck"),
			(0.713f, 0.675f, "Shop3/ExtraWinRatio/header-money"), (0.288f, 0.325f, "Shop3/Bars/header-bonus") };
		foreach (var (x, y, header) in panels)
		{
			Tap(x, y);
			// After 0.1 s the coin curtain is showing. After a further second the panel's header
			// has replaced the general menu.
			Engine.Run(0.1f);
			Assert.Contains("graphics/coin/small-coin", ScreenText());
			Engine.Run(1);
			Assert.Contains(header, ScreenText());
			Assert.DoesNotContain("game-coinsPlane", ScreenText());
			// The back button returns to the general menu before the next panel is tried.
			Tap(0.073f, 0.073f);
			Engine.Run(1);
			Assert.Contains("game-coinsPlane", ScreenText());
		}

		OpenMoneyPanel();
		float before = ScreenX(Pack1000 + "MainPanelPlane");
		Drag(0.5f, 0.46f, 0.8f, 0.46f);
		Engine.Run(1);
		// The swipe must move the card right by more than a fifth of the screen.
		Assert.True(ScreenX(Pack1000 + "MainPanelPlane") > before + 0.2f);

		// The first back leaves the panel and the second leaves the shop. SceneToGoBackTo is
		// "MainMenu" from the constructor.
		Tap(0.073f, 0.073f);
		Engine.Run(1);
		Tap(0.073f, 0.073f);
		Engine.Run(1);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void Job16_AnUpgradeCardBoughtWithSlotDollarsRaisesTheUpgrade()
	{
		PlayerPrefs.SetInt("SDCount", 100);
		OpenShop();
		OpenPanel(0.288f, 0.675f);
		Upgrade plum = PLayer.Instance.UpgradesManager.Upgrades.Find(u => u.ShortDescription == "Plum\nchances");
		// The card's name is the upgrade's short description.
		TapCard("Plum\nchances");
		Assert.Equal(1, plum.Level);
		// Plum costs 2 at level 1, so 100 slot dollars become 98.
		Assert.Equal(98, PLayer.Instance.GetSD());
		Assert.Contains("Upgrade", SoundsPlayed());
		Assert.Contains("\"20%\\nMore\\nPlums\"", ScreenText());
	}

	[Fact]
	public void TooFewSlotDollarsBuyNoUpgrade()
	{
		OpenShop();
		OpenPanel(0.288f, 0.675f);
		TapCard("Plum\nchances");
		Assert.Equal(0, PLayer.Instance.UpgradesManager.Upgrades.Find(u => u.ShortDescription == "Plum\nchances").Level);
		Assert.Equal(0, PLayer.Instance.GetSD());
	}

	[Fact]
	public void Job17_MoneyPanelListsTheStorePacksAndAnUnpaidPurchaseCreditsNothing()
	{
		OpenShop();
		OpenMoneyPanel();
		foreach (string pack in new[] { "1000gc", "3000gc", "9000gc", "80sd", "190sd", "550sd" })
			Assert.Contains("com.dallelia.spotnslot." + pack + "MainPanelPlane", ScreenText());
		TapCard("com.dallelia.spotnslot.3000gc");
		// The purchase was unpaid, so the player keeps the starting 100 coins and no purchase
		// sound plays.
		Assert.Equal(100, PLayer.Instance.GetGC());
		Assert.DoesNotContain("Coin Purchase", SoundsPlayed());
	}

	[Fact]
	public void APaidPurchaseCreditsThePackAndSavesTheShopEventOfASignedInPlayer()
	{
		Load("MainMenu");
		Engine.Run(0.5f);
		// The shop event is saved only for a signed-in player, so sign-in must finish before
		// buying.
		Assert.True(SpinWait.SpinUntil(() => ParseClassInitializer.LoggedIn, 10000));
		GoogleIAB.testPays = true;
		GameObject.Find("MainMenu").GetComponent<MainMenuController>().StartShop();
		// Step lets the scene load requested by StartShop take effect.
		Engine.Step();
		Engine.Run(0.5f);
		OpenMoneyPanel();
		TapCard(Pack1000);
		// A paid purchase gives 100 plus the pack's 1000.
		Assert.Equal(1100, PLayer.Instance.GetGC());
		Assert.Contains("Coin Purchase", SoundsPlayed());

		string spotId = ((ParseObject)ParseUser.CurrentUser[SpotNSlot.className]).ObjectId;
		SpotNSlot stored = null;
		// Polls the backend for the player's stored object until its shop-event list is saved. The
		// lambda assigns stored, so the last fetched object stays available after the wait.
		Assert.True(SpinWait.SpinUntil(() => (stored = new ParseQuery<SpotNSlot>().GetAsync(spotId).Result).ShopEventList != null, 10000));
		// The list's entry is fetched before its Description is read.
		SpotNSlotShopEvent shopEvent = ((SpotNSlotShopEvent)stored.ShopEventList[0]).FetchAsync().Result;
		Assert.Equal(Pack1000, shopEvent.Description);
	}

	[Fact]
	public void NoConnectionIsShownWhenTheStoreNeverAnswers()
	{
		// An empty product list means the store has not answered.
		ShopModel.Instance.Products.Clear();
		OpenShop();
		OpenMoneyPanel();
		Assert.DoesNotContain("No ConnectionMainPanelPlane", ScreenText());
		Engine.Run(2.5f);
		// The No Connection card appears only after the wait: it is absent at once and present 2.5
		// s later.
		Assert.Contains("No ConnectionMainPanelPlane", ScreenText());
		Assert.DoesNotContain(Pack1000 + "MainPanelPlane", ScreenText());
	}

	[Fact]
	public void PacksAreOrderedByPriceThenId()
	{
		// ProductLists reads its own static model, so it is pointed at the one just filled.
		ProductLists.shopModel = ShopModel.Instance;
		ShopModel.Instance.Products.Clear();
		ShopModel.Instance.Products.AddRange(new[] {
			new Product("b", "", "$1.99"), new Product("c", "", "$0.99"), new Product("a", "", "$1.99") });
		List<ProductDetails> cards = ProductLists.GetProductList(Shop3Controller.ShopState.Money);
		// The $0.99 pack "c" comes first. "a" and "b" tie at $1.99 and are ordered by id.
		Assert.Equal(new[] { "c", "a", "b" }, cards.ConvertAll(c => c.Name));
	}

	[Fact]
	public void WithoutStorePurchasesTheFreePacksCreditAtOnce()
	{
		ProductionManger.PurchaseIsDoneInstore = false;
		OpenShop();
		OpenMoneyPanel();
		TapCard(Pack1000);
		Assert.Equal(1100, PLayer.Instance.GetGC());
	}

	[Fact]
	public void Job19_OldShopStartsTheBillingPluginAndGoesBackOnEscape()
	{
		Load("ShopScreen2");
		Engine.Run(0.5f);
		Assert.NotNull(GameObject.Find("InAppProductsContainer").GetComponent<InAppProducts>());
		Input.PressKey(KeyCode.Escape);
		Engine.Run(0.5f);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void TheOldShopCreditsOnlyAPaidPurchase()
	{
		Load("ShopScreen2");
		Engine.Run(0.5f);
		InAppProducts.Instance.buyGameCredit(InAppProducts.GOLD_COINS_500);
		// The first call is unpaid and credits nothing. Once testPays is set, the 500 pack raises
		// 100 to 600.
		Assert.Equal(100, PLayer.Instance.GetGC());
		GoogleIAB.testPays = true;
		InAppProducts.Instance.buyGameCredit(InAppProducts.GOLD_COINS_500);
		Assert.Equal(600, PLayer.Instance.GetGC());
	}

	[Fact]
	public void EverySoundTheGamePlaysHasItsClip()
	{
		Load("MainMenu");
		foreach (AudioManager.Sounds sound in Enum.GetValues(typeof(AudioManager.Sounds))) AudioManager.Instance.Play(sound);
		// Every sound is played once. The count of non-null clip names must equal the count of
		// enum values, so each sound has a clip.
		Assert.Equal(Enum.GetValues(typeof(AudioManager.Sounds)).Length, SoundsPlayed().FindAll(n => n != null).Count);
		Assert.Contains("Bonus Over", SoundsPlayed());
	}
}
