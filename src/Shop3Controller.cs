/*
 * Runs the shop scene. On Start it measures the screen in world units, then builds the footer with
 * the back button and currency counters, the four-button General menu, and one panel per category,
 * and shows firstStateToShow. Each category panel is a hidden GameObject filled with
 * SlotMachineProduct cards from ProductLists and a Swiper. ShowState plays a coin shower, hides
 * every panel after 0.3 seconds and enables the panel for the requested state. Update polls Escape
 * for GoBack, forwards each touch to the shared buttons container and refreshes the gold-coin and
 * slot-dollar texts every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Shop3Controller : MonoBehaviour
{
    /// <summary>
    /// General shows the category menu, while WinRatios, Probs, Extras and Money each have a panel.
    /// Empty, FakeMoney and NoMoney have no panel, so ShowState with them leaves everything hidden.
    /// Empty is stateofShop's default value before the first ShowState.
    /// </summary>
    public enum ShopState
    {
        Empty = 0,
        General = 1,
        WinRatios = 2,
        Probs=3,
        Extras=4,
        Money = 5,
        FakeMoney = 6,
        NoMoney = 7
    }
	
	
	/// <summary>
	/// Panel shown once Start finishes building. Since stateofShop starts as Empty, setting this to
	/// Empty would leave every panel hidden.
	/// </summary>
	public static ShopState firstStateToShow = ShopState.General;
	
	public static string SceneToGoBackTo = "MainMenu";
    /// <summary>
    /// When true, Back from the Money panel loads SceneToGoBackTo, as Back from the General menu
    /// does.
    /// </summary>
    public static bool ShowOnlyMoneyShop;
	
	private ShopState stateofShop;
	public ShopState StateofShop
	{
		get{return stateofShop;}
		set{stateofShop = value;}
	}
	
	protected SlotMachineButtonsContainer slotMachineButtonsContainer;


	private GameObject[] panels;

    /// <summary>
    /// Horizontal spacing between card centres in BuildPanel, in the anchor units passed to
    /// SlotMachineProduct.
    /// </summary>
    private float distBetweenPanels = 0.47f;

    SlotMachineText GC;
    SlotMachineText SD;

    GameObject generalButtonsHolder;
    GameObject MoneyShopPanel;
    GameObject ExtraLuckShopPanel;
    GameObject ExtraRatioShopPanel;
    GameObject GameBonusShopPanel;

    /// <summary>
    /// Half the visible width and height in world units, set by DefineBoundingBox. Every plane,
    /// button and text here is laid out against it.
    /// </summary>
    public Vector3 boundingBox;
    protected TouchCombined.SlotMachinetouch[] touches;
	
	/// <summary>
	/// The buttons container is created here so that it exists before Start builds any button.
	/// </summary>
	public  void Awake () 
	{
		Camera.main.transparencySortMode  = TransparencySortMode.Orthographic;
		slotMachineButtonsContainer = new SlotMachineButtonsContainer();
	}

    /// <summary>
    /// Order matters. shopModel must be set before BuildPanels asks for the Money list, and the
    /// bounding box before anything is laid out. The General holder must exist before BuildPanels
    /// calls ShowState, which deactivates it without a null check.
    /// </summary>
    void Start()
    {
        ProductLists.shopModel= ShopModel.Instance;
        DefineBoundingBox();
        BuildBars();
        buildGeneralShop();
        BuildPanels();
    }

    void BuildPanels()
    {
        BuildMoneyShop();
        BuildExtraLuckShop();
        BuildExtraRatioShop();
        BuildGameBonusShop();
        ShowState(firstStateToShow);
        StartCoroutine(updateTexts());
    }

    /// <summary>
    /// One-shot refresh of the counters shortly after the panels are built. Update keeps them
    /// current afterward.
    /// </summary>
    IEnumerator updateTexts()
    {
        yield return new WaitForSeconds(0.01f);
        GC.Text = PLayer.Instance.GetGC() + string.Empty;
        SD.Text = PLayer.Instance.GetSD() + string.Empty;

    }

    void BuildBars()
    {
        // Full-screen background, pushed slightly behind the rest by +0.05 on z.
        new SlotMachinePlane(gameObject, "BG", "Shop3/Bars/BG", new Vector2(0, 0), new Vector2(0, 0), new Vector2(2, 2), boundingBox + new Vector3(0, 0, 0.05f));

        SlotMachinePlane bottomBar = new SlotMachinePlane(gameObject, "bottomBar", "Shop3/Bars/footer", new Vector2(0, -1), new Vector2(0, -1), new Vector2(2, 0.2777778f), boundingBox);

        // Placed in front with -0.05 on z. Its click goes through GoBack, as Escape does.
        slotMachineButtonsContainer.newButton(gameObject, "Back", "buttons/back", new Vector2(-0.85f,-0.85f+ 0.0f), new Vector2(0, 0), new Vector2(-0.45925927f, 0.22962964f), boundingBox + new Vector3(0, 0, -0.05f), delegate
        {
            
			GoBack();	
			
                                                                    });


        GC = new SlotMachineText( bottomBar.holderGO, "GCText", new Vector2(-0.38f, -0.1f), new Vector2(0, 0), new Vector2(0.09f, 0.35f), -0.05f, SlotMachineText.TextFont.OpenSans_BoldItalic, 3);
        SD = new SlotMachineText( bottomBar.holderGO, "SDText", new Vector2(0.44f, -0.1f), new Vector2(0, 0), new Vector2(0.07f, 0.35f), -0.05f, SlotMachineText.TextFont.OpenSans_BoldItalic, 3);

        GC.ColorTop = new Color( 1f, 0.72156864f, 0.11764706f, 1f );
		GC.ColorBottom = new Color( 0.9843137f, 0.8352941f, 0, 1);
		GC.EnableShadow = true;
		GC.ShadowColor = new Color( 0.19607843f, 0.19607843f, 0.19607843f, 0.8862745f );
		GC.alignment = TextAlignment.Center;
		GC.Anchor = TextAnchor.MiddleCenter;
		
		SD.ColorTop = new Color( 1f, 0.72156864f, 0.11764706f, 1f );
		SD.ColorBottom = new Color( 0.9843137f, 0.8352941f, 0, 1);
		SD.EnableShadow = true;
		SD.ShadowColor = new Color( 0.19607843f, 0.19607843f, 0.19607843f, 0.8862745f );
		SD.alignment = TextAlignment.Center;
		SD.Anchor = TextAnchor.MiddleCenter;

    }

    /// <summary>
    /// Loads SceneToGoBackTo from the General menu, or from the Money panel when ShowOnlyMoneyShop
    /// is set. In every case ShowState(General) is then requested, which from any other panel
    /// returns to the menu.
    /// </summary>
    void GoBack()
    {
        if (stateofShop == ShopState.Money && Shop3Controller.ShowOnlyMoneyShop)
        {
            Application.LoadLevel(Shop3Controller.SceneToGoBackTo);
        }
		if (StateofShop == ShopState.General)
		{
			
			Application.LoadLevel(SceneToGoBackTo);
		}
        ShowState(ShopState.General);
    }

    /// <summary>
    /// Spawns 100 coins in one frame. Each starts at a random x within the screen width and a y
    /// between one and two half-heights above centre, then falls straight down to 2.2 half-heights
    /// below centre. For example, with boundingBox.y = 5, the start y lies in [5, 10) and the
    /// target y is -11.
    /// </summary>
    IEnumerator CoinCurtain()
    {

        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                Vector3 origin = new Vector3(boundingBox.x * 2 * (0.5f - Random.value), boundingBox.y * (1+Random.value), -0.5f);
                Vector3 target = new Vector3(origin.x, -boundingBox.y * 2.2f, origin.z);
                CoinGenerator.GenerateCoinWithAnimAndValue(origin, target, 0f, 0.8f, 0, 4f, null);
            }
        }
        yield break;
    }

    void ShowState(ShopState aState)
    {
			 StartCoroutine(InnerShowState(aState));
    }
    /// <summary>
    /// Does nothing when the state is already current. stateofShop is updated only after the
    /// 0.3-second wait, so a second request inside that window is compared with the old state. The
    /// wait lets the coin shower cover the swap before the panels are hidden and the chosen one is
    /// enabled.
    /// </summary>
    IEnumerator InnerShowState(ShopState aState)
    {
		if (aState == stateofShop) yield break;
		
		StartCoroutine(CoinCurtain());
		
		yield return new WaitForSeconds(0.3f);
		generalButtonsHolder.SetActive(false);
		if (MoneyShopPanel != null) MoneyShopPanel.SetActive(false);
		if (ExtraLuckShopPanel != null) ExtraLuckShopPanel.SetActive(false);
		if (ExtraRatioShopPanel != null) ExtraRatioShopPanel.SetActive(false);
        if (GameBonusShopPanel != null) GameBonusShopPanel.SetActive(false);


        
        switch(aState)
        {
            case ShopState.General:
                generalButtonsHolder.SetActive(true);
                break;
            case ShopState.Money:
				// The panel's cards may still be arriving, because waitForProducts fills its inner
				// holder asynchronously.
				MoneyShopPanel.SetActive(true);
				
                break;
            case ShopState.Probs:
				ExtraLuckShopPanel.SetActive(true);
                break;
            case ShopState.WinRatios:
				ExtraRatioShopPanel.SetActive(true);
                break;
            case ShopState.Extras:
                GameBonusShopPanel.SetActive(true);
                break;
        }

        stateofShop = aState;

    }

    /// <summary>
    /// The four category buttons sit in a 2x2 grid at ±0.425 x and ±0.35 y. Each waits for its
    /// unpress animation before switching state, and the holder stays hidden until ShowState
    /// enables it.
    /// </summary>
    void buildGeneralShop()
    {

        
        generalButtonsHolder = new GameObject("generalButtonsHolder");
        SlotMachineAnimatingButton upgradeButton = slotMachineButtonsContainer.newButton(generalButtonsHolder, "game-bonus", "Shop3/General/game-bonus", new Vector2(-0.425f, -0.35f), new Vector2(0, 0), new Vector2(0.80617285f, 0.7537037f), boundingBox, new SlotMachineButton.ClickHandler(delegate { ShowState(ShopState.Extras); }));
        SlotMachineAnimatingButton probsButton = slotMachineButtonsContainer.newButton(generalButtonsHolder, "extra-luck", "Shop3/General/extra-luck", new Vector2(-0.425f, 0.35f), new Vector2(0, 0), new Vector2(0.80617285f, 0.7537037f), boundingBox, new SlotMachineButton.ClickHandler(delegate { ShowState(ShopState.Probs); }));
        SlotMachineAnimatingButton shopButton = slotMachineButtonsContainer.newButton(generalButtonsHolder, "game-coins", "Shop3/General/game-coins", new Vector2(0.425f, -0.35f), new Vector2(0, 0), new Vector2(0.80617285f, 0.7537037f), boundingBox, new SlotMachineButton.ClickHandler(delegate { ShowState(ShopState.Money); }));
        SlotMachineAnimatingButton upgradeButtonRatio = slotMachineButtonsContainer.newButton(generalButtonsHolder, "extra-money", "Shop3/General/extra-money", new Vector2(0.425f, 0.35f), new Vector2(0, 0), new Vector2(0.80617285f, 0.7537037f), boundingBox, new SlotMachineButton.ClickHandler(delegate { ShowState(ShopState.WinRatios); }));

		SlotMachinePlane topBar = new SlotMachinePlane(generalButtonsHolder, "topBar", "Shop3/Bars/header", new Vector2(0, 1), new Vector2(0, 1), new Vector2(2, 0.2777778f), boundingBox);


        upgradeButton.waitWIthActionForEndOfUnpressAnimation = probsButton.waitWIthActionForEndOfUnpressAnimation = shopButton.waitWIthActionForEndOfUnpressAnimation = upgradeButtonRatio.waitWIthActionForEndOfUnpressAnimation = true;

        generalButtonsHolder.SetActive(false);
    }
	
	void BuildMoneyShop()
	{
        MoneyShopPanel = new GameObject("MoneyShopPanel");
        
        // The cards are added later by the coroutine, while the header and the hidden state below
        // are set immediately.
        StartCoroutine(waitForProducts());

		SlotMachinePlane topBar = new SlotMachinePlane(MoneyShopPanel, "topBar", "Shop3/Money/header-coins", new Vector2(0, 1), new Vector2(0, 1), new Vector2(2, 0.2777778f), boundingBox);
        
        MoneyShopPanel.SetActive(false);
	}

    /// <summary>
    /// Without in-store purchasing, the free fake packs are shown at once. Otherwise it asks for
    /// the Money list up to six times, half a second apart, so about three seconds pass before it
    /// falls back to the single NoMoney placeholder card.
    /// </summary>
    IEnumerator waitForProducts()
    {
        List<ProductDetails> products = null;
        int iterations = 6;
        int tries = 0;
        GameObject MoneyShopPanelinner = new GameObject("MoneyShopPanelinner");
        MoneyShopPanelinner.transform.parent = MoneyShopPanel.transform;
        if (!ProductionManger.PurchaseIsDoneInstore)
        {
            BuildPanel(MoneyShopPanelinner, ProductLists.GetProductList(ShopState.FakeMoney));
            yield break;
        }
        while (tries < iterations && (products == null || products.Count == 0))
        {
            tries++;
            products = ProductLists.GetProductList(ShopState.Money);
            if (products != null && products.Count > 0)
            {
                BuildPanel(MoneyShopPanelinner, products);
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        BuildPanel(MoneyShopPanelinner, ProductLists.GetProductList(ShopState.NoMoney));
    }
	
	void BuildExtraLuckShop()
	{
        ExtraLuckShopPanel = new GameObject("ExtraLuckShopPanel");
        GameObject ExtraLuckShopPanelinner = new GameObject("ExtraLuckShopPanelinner");
        ExtraLuckShopPanelinner.transform.parent = ExtraLuckShopPanel.transform;
        BuildPanel(ExtraLuckShopPanelinner, ProductLists.GetProductList(ShopState.Probs));

		SlotMachinePlane topBar = new SlotMachinePlane(ExtraLuckShopPanel, "topBar", "Shop3/ExtraLuck/header-luck", new Vector2(0, 1), new Vector2(0, 1), new Vector2(2, 0.2777778f), boundingBox);

        ExtraLuckShopPanel.SetActive(false);
	}
	
	void BuildExtraRatioShop()
	{
        ExtraRatioShopPanel = new GameObject("ExtraRatioShopPanel");
        GameObject ExtraRatioShopPanelinner = new GameObject("ExtraRatioShopPanelinner");
        ExtraRatioShopPanelinner.transform.parent = ExtraRatioShopPanel.transform;

        BuildPanel(ExtraRatioShopPanelinner, ProductLists.GetProductList(ShopState.WinRatios));

		SlotMachinePlane topBar = new SlotMachinePlane(ExtraRatioShopPanel, "topBar", "Shop3/ExtraWinRatio/header-money", new Vector2(0, 1), new Vector2(0, 1), new Vector2(2, 0.2777778f), boundingBox);

        ExtraRatioShopPanel.SetActive(false);
	}

    void BuildGameBonusShop()
    {
        GameBonusShopPanel = new GameObject("GameBonusShopPanel");
        GameObject GameBonusShopPanelinner = new GameObject("GameBonusShopPanelinner");
        GameBonusShopPanelinner.transform.parent = GameBonusShopPanel.transform;

        BuildPanel(GameBonusShopPanelinner, ProductLists.GetProductList(ShopState.Extras));

        SlotMachinePlane topBar = new SlotMachinePlane(GameBonusShopPanel, "topBar", "Shop3/Bars/header-bonus"  , new Vector2(0, 1), new Vector2(0, 1), new Vector2(2, 0.2777778f), boundingBox);


        GameBonusShopPanel.SetActive(false);
    }
	
	/// <summary>
	/// Cards are spaced distBetweenPanels apart and offset by the integer Count/2. With 6 cards, i
	/// - 3 gives -3..2, i.e. x from -1.41 to 0.94; with 5 cards, x runs from -0.94 to 0.94. The
	/// swipe limit is boundingBox.x * 0.47 * ceil(Count/2), truncated to int: for example, 3 * 0.47
	/// * 3 = 4.23 becomes 4. An empty list adds no cards and gives a limit of 0.
	/// </summary>
	void BuildPanel(GameObject holder,List<ProductDetails> products)
	{
		for(int i =0;i<products.Count;i++)
		 	slotMachineButtonsContainer.AddButton(new SlotMachineProduct(holder,products[i], new Vector2( ( i - (products.Count)/2)* distBetweenPanels,0 ), new Vector2(0.42f, 1.35f), boundingBox));
	
        Swiper swiper = holder.AddComponent<Swiper>();
        swiper.limitationsOnX = (int)(boundingBox.x * distBetweenPanels * (products.Count % 2 == 0 ? products.Count / 2 : (products.Count + 1) / 2));
	}

    /// <summary>
    /// Projects the screen corners onto the plane at distance -z from the camera and halves the
    /// spans, so z of the result is always 0.
    /// </summary>
    protected void DefineBoundingBox()
    {
        Vector3 botLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));
        Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -Camera.main.transform.position.z));

        boundingBox = new Vector3 ((topRight.x - botLeft.x) / 2f, (topRight.y - botLeft.y) / 2f, 0);
    }
	
	protected void getTouches()
    {
        touches = TouchCombined.getTouches();
    }


    /// <summary>
    /// Each touch of this frame is handed to the shared buttons container for hit testing. A null
    /// array means no touches.
    /// </summary>
    protected void HandleTouchForButtons()
    {
      if (touches == null) return;
	
      for (int i = 0; i < touches.Length; i++) {
        slotMachineButtonsContainer.hitTest(touches[i]);
      }
    }

    /// <summary>
    /// The counters are rewritten every frame, so credits from purchases show without any extra
    /// call.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			GoBack();
        }

        
        getTouches();
		
		HandleTouchForButtons();
		

        
        if (GC!=null)  GC.Text = PLayer.Instance.GetGC() + string.Empty;
        if (SD!=null) SD.Text = PLayer.Instance.GetSD() + string.Empty;

    }
    public void BuildProducts(List<ProductDetails> product)
    {
      
      
    }

}
