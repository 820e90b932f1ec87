/*
 * Builds and drives the slot machine's on-screen text, two modal dialogs and the payline overlay
 * in Unity. SlotMachineText instantiates a font prefab, keeps its DynamicText and a
 * SlotMachineTextHelper, narrows its width to fit the longest line, and can animate itself with a
 * generated clip whose events call back into the helper and a TextHider component.
 * SlotMachineTextHelper holds text set during an object's first frames and applies it from Update.
 * WinTableViewer and YesNoDialog are SlotMachinePlane dialogs that own SlotMachineAnimatingButtons
 * (YesNoDialog also owns a SlotMachineText), pass touches to them and destroy them with
 * themselves. LineDrawer creates hidden plane segments on and between wheels and shows and places
 * them from PressedWheelsData.
 */
using UnityEngine;

public class SlotMachineText
{
    /// <summary>
    /// Picks which font prefab the constructor loads; each of the four values maps to its own
    /// prefab name under graphics/Text.
    /// </summary>
    public enum TextFont
    {
        OpenSans_BoldItalic,
        OpenSans_ExtraBold,
        OpenSans_ExtraBoldItalic,
        OpenSans_Regular
    }

    /// <summary>
    /// Starts as an empty string rather than null, so the Text setter's Equals call has a receiver
    /// on the first assignment.
    /// </summary>
    private string text = string.Empty;
    private Animation animation;

    private DynamicText dt;
    public GameObject holderGO;
    
    // local posiion anchor
    protected Vector2 anchorlocationParent;
    // text transforma -> size
    public Vector2 dimensions;

    /// <summary>
    /// The x scale recorded at construction; the Text setter always scales from this value, so
    /// successive text changes do not compound the narrowing.
    /// </summary>
    private float xBasicWidth;
    /// <summary>
    /// Longest line length, in characters, that still gets full width; longer lines shrink the x
    /// scale in proportion.
    /// </summary>
    private int scaleToMinChars;
    private SlotMachineTextHelper helper;
    /// <summary>
    /// Replaced by a new clip on each StartAnimataingTextTo call.
    /// </summary>
    public AnimationClip clip;
    
    /// <summary>
    /// Loads the font prefab for fontKind, names it after buttonName, parents it when a parent is
    /// given, places it at half of anchorlocationParent with depth z, scales it to dimenstions, and
    /// attaches an Animation and a SlotMachineTextHelper that shares the same DynamicText.
    /// </summary>
    public SlotMachineText(GameObject parent,
                           string buttonName,
                           Vector2 anchorlocationParent,
                           Vector2 anchorLocationInText,
                           Vector2 dimenstions,
                           float z,
                           TextFont fontKind,
                           int scaleToMiChars
                           )
    {
        string fontName = string.Empty;
        switch (fontKind)
        {
            case TextFont.OpenSans_ExtraBold:            
                fontName = "TO_OpenSans-ExtraBold";
                break;
            case TextFont.OpenSans_BoldItalic:
                fontName = "TO_OpenSans-BoldItalic";
                break;
            case TextFont.OpenSans_ExtraBoldItalic:
                fontName = "TO_OpenSans-ExtraBoldItalic";
                break;
            case TextFont.OpenSans_Regular:
                fontName = "TO_OpenSans-Regular";
                break;
        }

        // The prefab is found by path under Resources, so fontName must match an asset in
        // graphics/Text.
        holderGO = Object.Instantiate(Resources.Load("graphics/Text/" + fontName)) as GameObject;
        dt = holderGO.GetComponent<DynamicText>();
        dt.pixelSnapTransformPos = true;
        
        holderGO.name = buttonName + "Text";

        
        if (parent != null)
        {
        	holderGO.transform.parent = parent.transform;
        }

        // Half the anchor is used: an anchor of (0, 0.7) places the text at local (0, 0.35, z).
        // StartAnimataingTextTo and ReturnToPlace halve the anchor the same way.
        holderGO.transform.localPosition = new Vector3(anchorlocationParent.x / 2,
                                                       anchorlocationParent.y / 2,
                                                       z);
        
        holderGO.transform.localScale = new Vector3(dimenstions.x, dimenstions.y, 1);
        // Read back right after the scale is set, so it equals dimenstions.x and becomes the
        // full-width baseline for the Text setter.
        xBasicWidth = holderGO.transform.localScale.x;
        animation = holderGO.AddComponent<Animation>();
        this.anchorlocationParent = anchorlocationParent;
        this.dimensions = dimenstions;
        this.scaleToMinChars = scaleToMiChars;
        // Text updates go through this helper, which may hold them back for the first frames.
        helper = holderGO.AddComponent<SlotMachineTextHelper>();
        helper.dt = dt;
    }
   
    public bool EnableOutline { get; set; }

    public bool Visible
    {
        // activeInHierarchy also depends on the parents, so this can read false after being set
        // true while a parent is inactive.
        get { return holderGO.activeInHierarchy; }
        set { holderGO.SetActive(value); }
    }

    public TextAnchor Anchor
    {
        get { return dt.anchor; }
        set { dt.anchor = value; }
    }

    public TextAlignment alignment
    {
        get { return dt.alignment; }
        set { dt.alignment = value; }
    }

    public Color ShadowColor { get; set; }

    public bool EnableShadow { get; set; }

    public Color ColorTop
    {
        get { return dt.color; }
        set {dt.color = value; }
    }

    /// <summary>
    /// Reads and writes the same DynamicText color as ColorTop.
    /// </summary>
    public Color ColorBottom
    {
        get { return dt.color; }
        set {dt.color = value; }
    }

    /// <summary>
    /// Setting new text narrows or restores the x scale from the longest line, stores the string
    /// and hands it to the helper; y and z scale are kept.
    /// </summary>
    public string Text
    {
        get { return text; }
        set 
        {
            // Reassigning the same string skips both the rescale and the DynamicText update.
            if (!text.Equals(value))
            {
                int maxLength = lengthOfLongestLine(value);
                // With scaleToMinChars 10 and a longest line of 20 characters the x scale becomes
                // xBasicWidth * 10 / 20, half width; 10 characters or fewer give full width.
                if (maxLength <= scaleToMinChars)
                {
                    holderGO.transform.localScale = new Vector3(xBasicWidth,
                                                                holderGO.transform.localScale.y,
                                                                holderGO.transform.localScale.z);
                }
                else
                {
                    holderGO.transform.localScale = new Vector3(xBasicWidth * (scaleToMinChars * 1.0f / maxLength),
                                                                holderGO.transform.localScale.y,
                                                                holderGO.transform.localScale.z);
                }
                text = value;
                helper.setText(text);
            }
        }
    }

    /// <summary>
    /// Counts characters per line, the '\n' included in the line it ends, and returns the largest
    /// count: "ab\ncde" gives 3 for "ab\n" and 3 for "cde", so 3. An empty string gives 0.
    /// </summary>
    private int lengthOfLongestLine(string source)
    {
        int max = 0;
        int actual = 0;
        for (int i = 0; i < source.Length; i++)
        {
            actual++;
            if (source[i]=='\n')
            {
                if (actual > max)
                {
                    max = actual;
                }
                actual = 0;
            }
        }
        // Covers the last line, which has no trailing newline to trigger the check inside the
        // loop.
        if (actual > max)
        {
            max = actual;
        }
        return max;
    }
    
    /// <summary>
    /// Shows the renderer, resets the text to its home position and full dimensions, then plays a
    /// clip that eases position to pos and scale to the start scale multiplied componentwise by
    /// scale over duration seconds.
    /// </summary>
    public void StartAnimataingTextTo(Vector3 pos, Vector3 scale, float duration)
    {
        holderGO.renderer.enabled = true;

        // The curves start from this reset pose, not from wherever an earlier animation left the
        // object.
        holderGO.transform.localPosition = new Vector3(anchorlocationParent.x / 2,
                                                       anchorlocationParent.y / 2,
                                                       -0.05f);
        
        holderGO.transform.localScale = new Vector3(dimensions.x, dimensions.y, 1);

        AnimationCurve xCurve = AnimationCurve.EaseInOut(0, 
                                                         holderGO.transform.localPosition.x, duration, pos.x);
        AnimationCurve yCurve = AnimationCurve.EaseInOut(0, 
                                                         holderGO.transform.localPosition.y, duration, pos.y);
        AnimationCurve zCurve = AnimationCurve.EaseInOut(0, 
                                                         holderGO.transform.localPosition.z, duration, pos.z);
        // Scale targets are relative: from dimensions (1.6, 0.32, 1) and scale (2, 2, 1) the clip
        // ends at (3.2, 0.64, 1).
        AnimationCurve xDimenstions = AnimationCurve.EaseInOut(0,
                                                               holderGO.transform.localScale.x, duration, holderGO.transform.localScale.x * scale.x);
        AnimationCurve yDimenstions = AnimationCurve.EaseInOut(0, 
                                                               holderGO.transform.localScale.y, duration, holderGO.transform.localScale.y * scale.y);
        AnimationCurve zDimenstions = AnimationCurve.EaseInOut(0, 
                                                               holderGO.transform.localScale.z, duration, holderGO.transform.localScale.z * scale.z);
        // Create a new clip
        clip = new AnimationClip();
        
        AnimationEvent end = new AnimationEvent();
        end.time = duration;
        // One TextHider is added on the first call; the "onStopAnim" event at the end time is sent
        // to the components on the object.
        if (holderGO.GetComponent("TextHider") == null)
        {
            holderGO.AddComponent("TextHider");
        }
        end.functionName = "onStopAnim";
        clip.AddEvent(end);
        
        // Events run at i * duration / 30 for i from 0 to 29, so a 1.5 second clip asks the helper
        // to rebuild the DynamicText mesh every 0.05 seconds while the transform changes.
        for (int i = 0; i < 30; i++)
        {
            AnimationEvent refresh = new AnimationEvent();
            refresh.time = i *duration  / 30;
            refresh.functionName = "RefreshMesh";
            clip.AddEvent(refresh);
        }

        // Apply the curve to the clip
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xCurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yCurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zCurve);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xDimenstions);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", yDimenstions);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zDimenstions);

        // Add and play the clip
        animation.AddClip(clip, "grow");
        animation.Play("grow");
        
    }

    /// <summary>
    /// Stops any running clip and puts the text back at its home position at a fraction of its full
    /// size.
    /// </summary>
    public void ReturnToPlace()
    {
        animation.Stop();
        holderGO.transform.localPosition = new Vector3(anchorlocationParent.x / 2,
                                                       anchorlocationParent.y / 2,
                                                       -0.05f);
        
        // The scale is a sixteenth of the dimensions with z 0.05/8: dimensions (1.6, 0.32) give
        // (0.1, 0.02, 0.00625).
        holderGO.transform.localScale = new Vector3(dimensions.x/16, dimensions.y/16, 0.05f/8);
    }

    public void Destroy()
    {
        Object.Destroy(holderGO);
    }

}

/// <summary>
/// Component added by SlotMachineText that forwards text and mesh rebuilds to the shared
/// DynamicText.
/// </summary>
public class SlotMachineTextHelper : MonoBehaviour
{

    public DynamicText dt;

    /// <summary>
    /// Counts Update calls since the component started running; setText and Update compare it
    /// against different thresholds.
    /// </summary>
    int counter = 0;
    string uninsertedText;
    
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {
        counter++;
        // From the third frame on, text stored by setText is applied once and then cleared, so
        // later frames do nothing until setText stores more.
        if (counter > 2)
        {
            if (uninsertedText!=null)
            {
                dt.SetText(uninsertedText);
                uninsertedText = null;
            }
        }
    }

    /// <summary>
    /// During the first four frames the text is only stored and Update applies it later; from the
    /// fifth frame on it goes straight to DynamicText. Text set at construction time, with the
    /// counter at 0, first appears on the third Update.
    /// </summary>
    public void setText(string text)
    {
        if (counter <5)
        {
            uninsertedText = text;
        }
        else
        {
            dt.SetText(text);
        }
    }

    /// <summary>
    /// Called by name from the RefreshMesh animation events that StartAnimataingTextTo adds to its
    /// clip.
    /// </summary>
    public void RefreshMesh()
    {
        dt.GenerateMesh();
    }
}

public class SlotMachineTextUpdateEnforcer : MonoBehaviour
{   
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}



/// <summary>
/// A table background dialog with one close button; touches are checked only against that button.
/// </summary>
public class WinTableViewer : SlotMachinePlane, ModalButtonContainer
{
    private static string BackGroundName = "main/wintableBG";
    private SlotMachineAnimatingButton closeButton;
    private SlotMachinePlane winTableContent;
    private SlotMachineText[] valueTexts;
    public WinTableViewer(GameObject parent,
                          string dialogName,
                          Vector2 anchorlocationParent,
                          Vector2 anchorLocationInButton,
                          Vector2 dimenstions,
                          Vector3 boundBox) : 
        base(parent,
             dialogName,
             BackGroundName,
             anchorlocationParent,
             anchorLocationInButton,
             dimenstions,
             boundBox)
    {
        // The close button's box sits 0.01 lower in z than the dialog's box.
        Vector3 closeButtonBoundBox = new Vector3(boundBox.x,
                                                  boundBox.y, 
                                                  boundBox.z - 0.01f);
        // The button is parented to the dialog's parent, not to the dialog, so it must be
        // destroyed separately, as ModalButtonContainer.Destroy does.
        closeButton = new SlotMachineAnimatingButton(parent,
                                                     "WinTableClose",
                                                     "main/close-button",
                                                     new Vector2(dimenstions.x / 2, dimenstions.y  / 2),
                                                     new Vector2(1, 1),
                                                     new Vector2(-0.3f, 0.3f),//close button anchor inside self. 
                                                     closeButtonBoundBox,
                                                     delegate()
                                                     {
                Close();
                return;
            });
    }
    public void Close()
    {
        
    }
    /// <summary>
    /// Removes the close button first, then calls the inherited SlotMachinePlane Destroy for the
    /// dialog itself.
    /// </summary>
    void ModalButtonContainer.Destroy()
    {
        closeButton.Destroy();
        Destroy();
    }
    
    public virtual bool isTouched(TouchCombined.SlotMachinetouch touch)
    {
        if (closeButton.isTouched(touch))
        {
            return true;
        }
        return false;
    }
}


/// <summary>
/// A dialog with a message and two buttons whose click handlers come from the caller; buttons and
/// text are owned and destroyed by the dialog.
/// </summary>
public class YesNoDialog : SlotMachinePlane, ModalButtonContainer
{
    private static string bGimage = "text frames/wide";
    private SlotMachineAnimatingButton YesButton;
    private SlotMachineAnimatingButton NoButton;
    private SlotMachineText textGO;

    public YesNoDialog(
        GameObject parent,
        string dialogName,
        string text,
        Vector2 anchorlocationParent,
        Vector2 anchorLocationInButton,
        Vector2 dimenstions,
        Vector3 boundBox,
        SlotMachineButton.ClickHandler onYes,
        SlotMachineButton.ClickHandler onNo
	        )
        :
        base(parent,
             dialogName,
             bGimage,
             anchorlocationParent,
             anchorLocationInButton,
             dimenstions,
             boundBox)
    {
        // Both buttons use a box 0.05 lower in z than the dialog's box.
        Vector3 boundBoxButtons = new Vector3(boundBox.x,
                                              boundBox.y,
                                              boundBox.z - 0.05f);
        // Yes sits a quarter width left of the dialog's centre and 0.185 height below it: with
        // anchor (0, 0), anchorLocationInButton (0, 0) and dimenstions (4, 2), it lands at (-1,
        // -0.37) with size (1, 0.5); the No button mirrors it at (1, -0.37).
        YesButton = new SlotMachineAnimatingButton(
            parent,
            dialogName + "YesButton",
            "text frames/Yes",
            new Vector2(anchorlocationParent.x + dimenstions.x * (-.25f + -anchorLocationInButton.x * 0.5f),
                               anchorlocationParent.y + dimenstions.y * (-0.185f + -anchorLocationInButton.y * 0.5f)),
            new Vector2(0, 0),
            new Vector2(System.Math.Abs(dimenstions.x) * .25f, System.Math.Abs(dimenstions.y) * 0.25f),
            boundBoxButtons,
            onYes
            );
        // When no onNo handler is given, the No button calls JustCancel.
        NoButton = new SlotMachineAnimatingButton(
            parent,
            dialogName + "NoButton",
            "text frames/cancel",
            new Vector2(anchorlocationParent.x + dimenstions.x * (+.25f + -anchorLocationInButton.x * 0.5f),
                               anchorlocationParent.y + dimenstions.y * (-0.185f + -anchorLocationInButton.y * 0.5f)),
            new Vector2(0, 0),
            new Vector2(System.Math.Abs(dimenstions.x) * .25f, System.Math.Abs(dimenstions.y) * 0.25f),
            boundBoxButtons, onNo == null?
                delegate() { JustCancel(); }
                :
                onNo
            );

        YesButton.waitWIthActionForEndOfUnpressAnimation = false;
        NoButton.waitWIthActionForEndOfUnpressAnimation = false;

        // The text is a child of the dialog's own object, so it moves with the dialog; with
        // scaleToMinChars 1, any line longer than one character narrows it, e.g. a 20 character
        // line gives x scale 1.4 / 20 = 0.07.
        textGO = new SlotMachineText(holderGO,
                                     "yesNoText",
                                     new Vector2(0.0f,
                                                0.7f),
                                     new Vector2(0, 1), 
                                     new Vector2(1.4f, 0.18f),
                                     -0.05f,
                                     SlotMachineText.TextFont.OpenSans_BoldItalic,
                                     1);
        textGO.Text = text;
        textGO.alignment = TextAlignment.Center;
        textGO.Anchor = TextAnchor.UpperCenter;
        textGO.ColorTop = new Color(0f, 0f, 0f, 1); 
        textGO.ColorBottom = new Color(40 / 255f, 40 / 255f, 40 / 255f, 1);
    }

    public void JustCancel()
    {
        
    }

    /// <summary>
    /// Yes is checked before No, and true is returned as soon as either button takes the touch.
    /// </summary>
    public virtual bool isTouched(TouchCombined.SlotMachinetouch touch)
    {
        if (YesButton.isTouched(touch))
        {
            Debug.Log("YESNODIALOT_OnYesTouched");
            return true;
        }
        if (NoButton.isTouched(touch))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Destroys both buttons and the text, then the dialog's object.
    /// </summary>
    public override void Destroy()
    {
        NoButton.Destroy();
        YesButton.Destroy();
        textGO.Destroy();
        Object.Destroy(holderGO);
    }
}

/// <summary>
/// Draws one payline across the wheels from plane segments: a ring on each wheel's selected symbol
/// and a connector between neighbouring wheels, all created hidden at construction and shown by
/// chosenSymbol.
/// </summary>
public class LineDrawer
{
    public enum LINE_KIND
    {
        CHOSEN,
        BEST,
    }
	
    /// <summary>
    /// One ring segment per wheel.
    /// </summary>
    public GameObject[] symbolSegments;
    /// <summary>
    /// One connector per pair of neighbouring wheels, numberOfWheels - 1 in all.
    /// </summary>
    protected GameObject[] interSymvolSegments;
	
    public string name;
	
    // materials    
    protected Material centerMat;
    protected Material rightUp;
    protected Material rightDown;
    protected Material straight;
	
	
    protected Vector3 forwardBoundginBox;
    protected int numberOfWheels;
    protected int numOfFronSymbols;
    /// <summary>
    /// Column spacing and row spacing, derived from the bounding box in the constructor.
    /// </summary>
    protected float xDelta;
    protected float yDelta;
    
    public GameObject go;
    public float inVisibleDepth  = 20;
    /// <summary>
    /// Overwritten by aVisibleDepth in the constructor; every segment's local z is set to it.
    /// </summary>
    public float visibleDepth = -5.65f;
	
	
    public LineDrawer(GameObject parent, LINE_KIND kind, 
                      string aname, int numberOfWheels, int numOfFronSymbols ,
                      float aVisibleDepth,
                      Vector3 forwardBoundginBox)
    {
        this.forwardBoundginBox = forwardBoundginBox;
        this.numberOfWheels = numberOfWheels;
        this.numOfFronSymbols = numOfFronSymbols;
        // The box's half extents are split evenly: a box of (3, 1.5) with 5 wheels and 3 front
        // symbols gives xDelta 1.2 and yDelta 1.
        xDelta = (2* forwardBoundginBox.x) / numberOfWheels;
        yDelta = (2* forwardBoundginBox.y) / numOfFronSymbols;
        go  = new GameObject("LineDrawer");
        CreateMats(kind);
        go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(0, 0, 0);

        this.name = aname;
        visibleDepth = aVisibleDepth;
        symbolSegments = new  GameObject[numberOfWheels];
        interSymvolSegments= new GameObject[numberOfWheels - 1];
        for (int i=0; i < numberOfWheels; i++ )
        {
            symbolSegments[i] = GameObject.CreatePrimitive(PrimitiveType.Plane);
            symbolSegments[i].transform.parent = go.transform;
            // Unity's plane primitive is 10 units square, so each ring is 0.3 * xDelta wide and
            // 0.3 * yDelta tall once rotated to face along z.
            symbolSegments[i].transform.localScale = new Vector3 (xDelta * 0.03f, 1, yDelta * 0.03f);
            // numberOfWheels / 2 is integer division: with 5 wheels and xDelta 1.2 the rings sit
            // at x -2.4, -1.2, 0, 1.2, 2.4.
            symbolSegments[i].transform.localPosition = new Vector3((i - numberOfWheels/2)*xDelta,0,visibleDepth);
            symbolSegments[i].renderer.sharedMaterial = centerMat; 
            symbolSegments[i].transform.localEulerAngles = new Vector3(90,180,0);
            symbolSegments[i].renderer.enabled = false;
            symbolSegments[i].name = name+"ss"+i;
            symbolSegments[i].collider.enabled = false;
        }
        for (int i=0; i < numberOfWheels-1; i++ )
        {
            interSymvolSegments[i] = GameObject.CreatePrimitive(PrimitiveType.Plane);
            interSymvolSegments[i].transform.parent = go.transform;
            interSymvolSegments[i].transform.eulerAngles = new Vector3(90,180,0);
            interSymvolSegments[i].transform.localScale = new Vector3 (xDelta * 0.09f, 1, yDelta * 0.15f);
            // The extra 0.5 puts each connector midway between wheel i and wheel i + 1, e.g. x
            // -1.8 between -2.4 and -1.2 in the five wheel case.
            interSymvolSegments[i].transform.localPosition = new Vector3((i - numberOfWheels/2 + 0.5f)*xDelta,0,visibleDepth);
            interSymvolSegments[i].transform.parent = go.transform;
            interSymvolSegments[i].renderer.enabled = false;
            interSymvolSegments[i].name = name + "iss" + i;   
            interSymvolSegments[i].collider.enabled = false;
        }
    }

    /// <summary>
    /// Builds a material with the MyUnlitTransparent shader and the texture loaded from graphics/
    /// plus name; each LineDrawer owns its materials and Destroy frees them.
    /// </summary>
    protected Material CreateMat(string name)
    {
        Material material = new Material(Shader.Find("MyUnlitTransparent"));
        if (material != null)
        {
            Texture texture = Resources.Load("graphics/" + name) as Texture;
            material.mainTexture = texture;
        }
        return material;
    }

    /// <summary>
    /// BEST and CHOSEN load the same four roles, ring, up, down and straight, from different
    /// texture folders.
    /// </summary>
    private void CreateMats(LINE_KIND kind)
    {
        if (kind == LINE_KIND.BEST)
        {
            centerMat = CreateMat("lines/Best line/ring");
            rightUp = CreateMat("lines/Best line/up");
            rightDown = CreateMat("lines/Best line/down");
            straight = CreateMat("lines/Best line/straight");
        }
        if (kind == LINE_KIND.CHOSEN)
        {
            centerMat = CreateMat("lines/chosen line/ring");
            rightUp = CreateMat("lines/chosen line/up");
            rightDown = CreateMat("lines/chosen line/down");
            straight = CreateMat("lines/chosen line/straight");
        }
    }

	
    /// <summary>
    /// Hides each ring, then shows it again only where getPreseedInWheel returns a row other than
    /// -1, setting its y from that row.
    /// </summary>
    protected void positionSegments (PressedWheelsData pressedWheelData)
    {
        for ( int i =0; i< numberOfWheels; i++ )
        {
            int preseedInWheel = pressedWheelData.getPreseedInWheel(i);
            symbolSegments[i].renderer.enabled = false;
            if (preseedInWheel!= -1)
            {
                symbolSegments[i].renderer.enabled = true;
                // Row 0 goes to +yDelta, row 1 to 0 and row 2 to -yDelta, so with three rows the
                // middle row is centred.
                float yPos = (1-preseedInWheel)*yDelta;
                symbolSegments[i].transform.localPosition = new Vector3(symbolSegments[i].transform.localPosition[0],
                                                                        yPos,
                                                                        symbolSegments[i].transform.localPosition[2]);
            }
        }
        
    }

    /// <summary>
    /// Shows a connector only when both neighbouring wheels have a selected row; otherwise it stays
    /// hidden.
    /// </summary>
    protected void positionInterSegments(PressedWheelsData pressedWheelData)
    {
        for ( int i =0; i< numberOfWheels -1 ; i++ )
        {
            int preseedInWheel1 = pressedWheelData.getPreseedInWheel(i);
            int preseedInWheel2 = pressedWheelData.getPreseedInWheel(i+1);
            interSymvolSegments[i].renderer.enabled = false;
            if (preseedInWheel1 != -1 && preseedInWheel2 != -1 )
            {

                // Adding half the row difference to the first wheel's y places the connector
                // midway: rows 0 and 1 give diff -1 and y = yDelta - yDelta / 2 = yDelta / 2.
                int diff = preseedInWheel1 - preseedInWheel2;
                float dY = diff * (yDelta / 2) ;
                float yPos = (1-preseedInWheel1) * yDelta;
				
                interSymvolSegments[i].renderer.enabled = true;
                interSymvolSegments[i].transform.localPosition = new Vector3(interSymvolSegments[i].transform.localPosition[0],
                                                                             yPos + dY,
                                                                             interSymvolSegments[i].transform.localPosition[2]);

                // diff 1 means the next wheel's row is one higher on screen and uses the up
                // texture, -1 the down texture, 0 the straight one; any other difference keeps the
                // material the connector already had.
                switch (diff)
                {
                    case 0:
                        interSymvolSegments[i].renderer.sharedMaterial = straight;
                        break;
                    case 1:
                        interSymvolSegments[i].renderer.sharedMaterial = rightUp;
                        break;
                    case -1:
                        interSymvolSegments[i].renderer.sharedMaterial = rightDown;
                        break;
                }
            }
        }
        
    }

    /// <summary>
    /// Positions rings before connectors; PressedWheelsData must answer for wheel indices 0 to
    /// numberOfWheels - 1.
    /// </summary>
    public virtual void chosenSymbol (PressedWheelsData pressedWheelData)
    {
        positionSegments(pressedWheelData);
        positionInterSegments(pressedWheelData);
    }

    /// <summary>
    /// Only hides the segments, keeping objects and materials, so chosenSymbol can show the line
    /// again later.
    /// </summary>
    public void clearLine()
    {
        for (int i = 0; i < numberOfWheels; i++)
        {
            symbolSegments[i].renderer.enabled = false;
        }
        for (int i = 0; i < numberOfWheels - 1; i++)
        {
            interSymvolSegments[i].renderer.enabled = false;
        }
    }

    /// <summary>
    /// Removes the segments, the parent object "LineDrawer" and the materials.
    /// </summary>
    public void Destroy()
    {
        for (int i = 0; i < numberOfWheels; i++)
        {
            Object.Destroy(symbolSegments[i]);
        }
        for (int i = 0; i < numberOfWheels - 1; i++)
        {
            Object.Destroy(interSymvolSegments[i]);
        }
        Object.Destroy(go);
        Object.Destroy(centerMat);
        Object.Destroy(rightUp);
        Object.Destroy(rightDown);
        Object.Destroy(straight);
    }
	
}
