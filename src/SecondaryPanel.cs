/*
 * Builds and runs a panel that shows a time bar and a row of up to five symbol icons comparing two
 * wins, a best and a chosen WinData. Start derives the panel rectangle from backPlaneBoundingBox,
 * which must be set beforehand, and creates the planes and the win text, most of them hidden.
 * updateTimeBar slides a green or red bar by a fraction t. setSymbols loads new wins and shows or
 * clears the strip. Update then flips the display between chosen and best every half second while
 * both are set.
 */
using UnityEngine;

public class SecondaryPanel : MonoBehaviour
{
    /// <summary>
    /// Update cycles only between BEST and CHOSEN. Once EMPTY is set it stays EMPTY and keeps
    /// everything hidden, and WAITING has no branch, so nothing changes while it holds. The field
    /// starts at BEST, the first value.
    /// </summary>
    enum ShowingState { BEST, CHOSEN, WAITING, EMPTY };
    ShowingState showingState;
    MeshRenderer[] picsRenderers;
    GameObject[] smallIcons;
    GameObject goldCoinIcoin;
    SlotMachineText winText;
    GameObject bestLine;
    GameObject chosenLine;
    /// <summary>
    /// The win shown after setSymbols; best is the other win that Update alternates with.
    /// </summary>
    WinData chosen;
    WinData best;
    bool Showing;

    /// <summary>
    /// Panel rectangle in this object's units, filled by Start; x and y are its lower-left corner,
    /// since pieces are centred at x + width/2 and y + height/2.
    /// </summary>
    public Rect location;


    /// <summary>
    /// Seconds between flips in Update; lastFlip is the Time.time of the last flip and starts at 0.
    /// </summary>
    float flipingRateSeconds;
    float lastFlip;

    /// <summary>
    /// The black background shows when no win is set and the white one when a win is shown.
    /// </summary>
    GameObject backGroundBlack;
    GameObject backGroundWhite;
    GameObject greenCurveMiddle;
    GameObject redCurveMiddle;

    float zPlane;
    /// <summary>
    /// Must be assigned before Start, since its x and y size the panel and its z is the depth that
    /// every piece is offset from.
    /// </summary>
    public Vector3 backPlaneBoundingBox;

    public SecondaryPanel(float zBackPlane)
    {
    }

    /// <summary>
    /// Creates four planes parented to this object. The black and white backgrounds fill location,
    /// with only the black one visible. The green and red bars start hidden and are moved by
    /// updateTimeBar; the green bar is 94% of the width, the red one 47%, and both are 80% of the
    /// height.
    /// </summary>
    private void CreateTimeBar()
    {
        backGroundBlack = PlaneFactory.newPLane();
        backGroundBlack.name = "TimeBackGroundBlack";
        backGroundBlack.renderer.material = new Material(Shader.Find("MyUnlitTransparent"));
        backGroundBlack.renderer.material.mainTexture= Resources.Load("graphics/time/time-bar-background") as Texture;
        backGroundBlack.renderer.enabled = true;
        // Backgrounds sit at +0.005 from the back plane z and the bars at +0.0025, with icons and
        // lines at -0.15 and text at -0.05, which sets how they layer.
        backGroundBlack.transform.position = new Vector3(location.x + location.width / 2, location.y + location.height / 2, backPlaneBoundingBox.z + 0.005f);
        backGroundBlack.transform.localScale = new Vector3(location.width, location.height, 1);
        backGroundBlack.transform.parent = this.transform;

        backGroundWhite = PlaneFactory.newPLane();
        backGroundWhite.name = "TimeBackGroundWhite";
        backGroundWhite.renderer.material = new Material(Shader.Find("MyUnlitTransparent"));
        backGroundWhite.renderer.material.mainTexture = Resources.Load("graphics/time/time-bar-background-white") as Texture;
        backGroundWhite.renderer.enabled = false;
        backGroundWhite.transform.position = new Vector3(location.x + location.width / 2, location.y + location.height / 2, backPlaneBoundingBox.z+ 0.005f);
        backGroundWhite.transform.localScale = new Vector3(location.width, location.height, 1);
        backGroundWhite.transform.parent = this.transform;

        greenCurveMiddle = PlaneFactory.newPLane();
        greenCurveMiddle.name = "greenCurveMiddle";
        greenCurveMiddle.renderer.material = new Material(Shader.Find("MyUnlitTransparent"));
        greenCurveMiddle.renderer.material.mainTexture = Resources.Load("graphics/time/time-green") as Texture;
        greenCurveMiddle.transform.localScale = new Vector3(location.width * 0.94f, location.height * 0.8f, 1);
        greenCurveMiddle.renderer.enabled = false;
        greenCurveMiddle.transform.parent = this.transform;

        redCurveMiddle = PlaneFactory.newPLane();
        redCurveMiddle.name = "redCurveMiddle";
        redCurveMiddle.transform.parent = this.transform;
        redCurveMiddle.transform.localScale = new Vector3(location.width * 0.47f, location.height * 0.8f, 1);
        redCurveMiddle.renderer.material = new Material(Shader.Find("MyUnlitTransparent"));
        redCurveMiddle.renderer.material.mainTexture = Resources.Load("graphics/time/time-red") as Texture;
        redCurveMiddle.renderer.enabled = false;
        redCurveMiddle.transform.parent = this.transform;
    }

    public void Start()
    {
        this.flipingRateSeconds = 0.5f;
        // Example with a box of (20, 10): x = 6.67, y = -9.13, width = 12.71 and height = 1.4.
        location = new Rect(backPlaneBoundingBox.x * (1.5F / 4.5F), backPlaneBoundingBox.y * -0.912963f, backPlaneBoundingBox.x * 0.6354167f, backPlaneBoundingBox.y * 0.14f);
        this.Showing = false;
        CreateTimeBar();
        smallIcons = new GameObject[5];
        picsRenderers = new MeshRenderer[5];
        for (int i = 0; i < 5; i++)
        {
            smallIcons[i] = PlaneFactory.newPLane();
            smallIcons[i].name = "TopPanelSmallIcon" + i;
            // Icon i is a square 0.81 of the panel height, centred at x + 0.12 * width * (i + 1),
            // so the five icons sit at 12%, 24%, 36%, 48% and 60% of the width.
            smallIcons[i].transform.localScale = new Vector3(location.height * 0.81f, location.height * 0.81f, 1);
            smallIcons[i].transform.localPosition = new Vector3(location.x + location.width * 0.12f + i * location.width * 0.12f, location.y + location.height / 2, backPlaneBoundingBox.z - 0.15f);
            smallIcons[i].transform.parent = this.transform;

            smallIcons[i].renderer.sharedMaterial = SlotSymbolLoader.Instance.getMaterial(2, SlotSymbolLoader.MatKind.BACKGROUND);
            picsRenderers[i] = (MeshRenderer)smallIcons[i].renderer;
            // Icons stay hidden until setSymbols fills them.
            picsRenderers[i].enabled = false;
        }
        this.goldCoinIcoin = PlaneFactory.newPLane();
        this.goldCoinIcoin.name = "goldCoinIcon";
        this.goldCoinIcoin.transform.localScale = new Vector3(this.location.height * 0.71f, this.location.height * 0.71f, 1);
        // The coin sits at about 89% of the width (0.1666 + 6 * 0.12), past the last icon.
        this.goldCoinIcoin.transform.localPosition = new Vector3(this.location.x + this.location.width * 0.1666f + 6 * this.location.width * 0.12f, this.location.y + this.location.height / 2, this.backPlaneBoundingBox.z - 0.15f);
        this.goldCoinIcoin.transform.parent = this.transform;
        goldCoinIcoin.renderer.material = new Material(Shader.Find("MyUnlitTransparent"));
        goldCoinIcoin.renderer.material.mainTexture = Resources.Load("graphics/coin/small-coin") as Texture;
        goldCoinIcoin.renderer.enabled = false;

        // The built-in Plane primitive is 10 by 10 units in XZ, and turning it 270 degrees about X
        // stands it up to face along the Z axis.
        chosenLine = GameObject.CreatePrimitive(PrimitiveType.Plane);
        chosenLine.name = "TopPanelChosenLine";
        chosenLine.transform.parent = this.transform;
        chosenLine.transform.eulerAngles = new Vector3(270, 0, 0);
        // Disabled so that the line's collider does not take mouse clicks or raycasts.
        chosenLine.collider.enabled = false;
        Material chosenLineMat = new Material(Shader.Find("MyUnlitTransparent"));
        if (chosenLineMat != null)
        {
            chosenLineMat.mainTexture = Resources.Load("graphics/time/choosen-line-for-time-bar") as Texture;
            chosenLineMat.color = new Color(1, 1, 1, 1);
            chosenLine.renderer.sharedMaterial = chosenLineMat;
        }
        chosenLine.renderer.enabled = false;

        bestLine = GameObject.CreatePrimitive(PrimitiveType.Plane);
        bestLine.transform.parent = this.transform;
        bestLine.name = "TopPanelbestLine";
        bestLine.collider.enabled = false;
        bestLine.transform.eulerAngles = new Vector3(270, 0, 0);
        Material bestLineMat = new Material(Shader.Find("MyUnlitTransparent"));
        if (bestLineMat != null)
        {
            bestLineMat.mainTexture = Resources.Load("graphics/time/best-line-for-time-bar") as Texture;
            bestLineMat.color = new Color(1, 1, 1, 1);
            bestLine.renderer.sharedMaterial = bestLineMat;
        }
        bestLine.renderer.enabled = false;
        
        // The win text sits at 80% of the panel width at mid-height, starts hidden and shows a
        // totalWin once Update flips.
        winText = new SlotMachineText(this.gameObject, "WinText", new Vector2((location.x + location.width * 0.8f) * 2, (location.y + location.height / 2) * 2), new Vector2(0, 0), new Vector2(location.width * 0.1f, location.height * 0.8f), backPlaneBoundingBox.z - 0.05f, SlotMachineText.TextFont.OpenSans_ExtraBoldItalic, 3);
        winText.Anchor = TextAnchor.MiddleCenter;
        winText.alignment = TextAlignment.Center;
        winText.ColorTop = new Color(255.0f / 255, 184.0f / 255, 30.0f / 255, 1f);
        winText.ColorBottom = new Color(251.0f / 255, 213.0f / 255, 0f / 255, 1f);
        winText.Visible = false;
    }

    /// <summary>
    /// Shows the time left as a bar: above 0.3 the green bar, above 0.03 up to 0.3 the red one, and
    /// otherwise nothing, while show false hides both. Example: t = 1 centres the green bar on the
    /// panel centre, and t = 0.5 moves its centre to the left edge of location. A t of exactly 0.3
    /// takes the red branch.
    /// </summary>
    public void updateTimeBar(float t, bool show)
    {
        if (show==false)
        {
            redCurveMiddle.renderer.enabled = false;
            greenCurveMiddle.renderer.enabled = false;
            return;
        }
        else if (t > 0.3f)
        {
            redCurveMiddle.renderer.enabled = false;
            greenCurveMiddle.transform.localPosition = new Vector3(location.x - location.width / 2 + t * location.width, location.y + location.height / 2, backPlaneBoundingBox.z + 0.0025f);
            greenCurveMiddle.renderer.enabled = true;
        }
        else if (t > 0.03)
        {
            greenCurveMiddle.renderer.enabled = false;
            // The red bar's centre is x - width/4 + t * width, which at t = 0.3 is x + 0.05 *
            // width.
            redCurveMiddle.transform.localPosition = new Vector3(location.x - location.width / 4 + t * location.width, location.y + location.height / 2, backPlaneBoundingBox.z + 0.0025f);
            redCurveMiddle.renderer.enabled = true;
        }
        else
        {
            redCurveMiddle.renderer.enabled = false;
            greenCurveMiddle.renderer.enabled = false
                ;
        }
    }

    /// <summary>
    /// Replaces both wins. A null chosen hides the icons, lines and text and restores the black
    /// background. Otherwise best must also be non-null, and both seriesLength values must be at
    /// most 5 because they index the five icons. In that case the white background, the text, the
    /// lines with a series and the chosen icons are shown.
    /// </summary>
    public void setSymbols(WinData newBest, WinData newChosen)
    {
        this.Showing = false;
        this.best = newBest;
        this.chosen = newChosen;
        if (this.chosen == null)
        {
            for (int i = 0; i < 5; i++)
            {
                picsRenderers[i].enabled = false;
            }
            this.bestLine.renderer.enabled = false;
            this.chosenLine.renderer.enabled = false;
            this.backGroundBlack.renderer.enabled = true;
            this.winText.Visible = false;
            this.backGroundWhite.renderer.enabled = false;
        }
        else
        {
            Showing = true;
            this.winText.Visible = true;
            this.backGroundBlack.renderer.enabled = false;
            this.backGroundWhite.renderer.enabled = true;
            if (this.chosen.seriesLength > 0)
            {
                // The line is centred between the first and last icon of the series and is 0.012 *
                // width * n wide, which on a 10-unit plane covers n icon spacings. Example with n
                // = 3: the centre is x + 0.24 * width, on the middle icon, and the length is 0.36
                // * width.
                this.chosenLine.transform.localPosition = new Vector3(this.location.x + this.location.width * 0.12f + 0.5f * (chosen.seriesLength - 1) * this.location.width * 0.12f, this.location.y + this.location.height / 2, this.backPlaneBoundingBox.z - 0.15f);
                this.chosenLine.transform.localScale = new Vector3(this.location.width * 0.012f * chosen.seriesLength, 1, this.location.height * 0.03f);
                this.chosenLine.renderer.enabled = true;
            }
            if (this.best.seriesLength > 0)
            {
                this.bestLine.transform.localPosition = new Vector3(this.location.x + this.location.width * 0.12f + 0.5f * (best.seriesLength - 1) * this.location.width * 0.12f, this.location.y + this.location.height / 2, this.backPlaneBoundingBox.z - 0.15f);
                this.bestLine.transform.localScale = new Vector3(this.location.width * 0.012f * best.seriesLength, 1, this.location.height * 0.03f);
                this.bestLine.renderer.enabled = true;
            }
            // Icons past the series are hidden before the first seriesLength icons take the chosen
            // symbol's material.
            for (int i = chosen.seriesLength; i < 5; i++)
            {
                picsRenderers[i].enabled = false;
            }
            for (int i = 0; i < chosen.seriesLength; i++)
            {
                picsRenderers[i].sharedMaterial = SlotSymbolLoader.Instance.getMaterial(chosen.chosenSymbol, SlotSymbolLoader.MatKind.BACKGROUND);
                picsRenderers[i].enabled = true;
            }
        }
    }

    /// <summary>
    /// While a win is shown, flips once per flipingRateSeconds. From the initial BEST state the
    /// first flip shows the chosen win, the next one the best, and so on. Each flip sets the text
    /// to that win's totalWin and shows its line only when its series is at least 1 long.
    /// </summary>
    public void Update()
    {
        if (Showing && best != null)
        {
            if (Time.time > (this.lastFlip + this.flipingRateSeconds))
            {
                this.lastFlip = Time.time;
                switch (this.showingState)
                {
                    case ShowingState.BEST:
                        this.showingState = ShowingState.CHOSEN;
                        this.winText.Text = "" + this.chosen.totalWin;
                        if (chosen.seriesLength >= 1)
                        {
                            this.chosenLine.renderer.enabled = true;
                        }
                        this.bestLine.renderer.enabled = false;
                        for (int i = chosen.seriesLength; i < 5; i++)
                        {
                            picsRenderers[i].enabled = false;
                        }
                        for (int i = 0; i < chosen.seriesLength; i++)
                        {
                            picsRenderers[i].sharedMaterial = SlotSymbolLoader.Instance.getMaterial(chosen.chosenSymbol, SlotSymbolLoader.MatKind.BACKGROUND);
                            picsRenderers[i].enabled = true;
                        }
                        break;
                    case ShowingState.EMPTY:
                        this.showingState = ShowingState.EMPTY;
                        this.chosenLine.renderer.enabled = false;
                        this.bestLine.renderer.enabled = false;
                        for (int i = 0; i < 5; i++)
                        {
                            picsRenderers[i].enabled = false;
                        }
                        break;
                    case ShowingState.CHOSEN:
                        this.showingState = ShowingState.BEST;
                        this.winText.Text = "" + this.best.totalWin;
                        this.chosenLine.renderer.enabled = false;
                        if (best.seriesLength >= 1)
                        {
                            this.bestLine.renderer.enabled = true;
                        }
                        for (int i = best.seriesLength; i < 5; i++)
                        {
                            picsRenderers[i].enabled = false;
                        }
                        for (int i = 0; i < best.seriesLength; i++)
                        {
                            picsRenderers[i].sharedMaterial = SlotSymbolLoader.Instance.getMaterial(best.chosenSymbol, SlotSymbolLoader.MatKind.BACKGROUND);
                            picsRenderers[i].enabled = true;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Destroys the five icons, both lines, both bars and both backgrounds created in Start.
    /// </summary>
    public void OnDestroy()
    {
        for (int i = 0; i < 5; i++)
        {
            Destroy(smallIcons[i]);
        }
        Destroy(bestLine);
        Destroy(chosenLine);
        Destroy(redCurveMiddle);
        Destroy(greenCurveMiddle);
        Destroy(backGroundBlack);
        Destroy(backGroundWhite);
    }
}
