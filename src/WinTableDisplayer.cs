/*
 * Draws a full-screen win table overlay with IMGUI while isDisplayed is set. Setting IsDisplayed
 * to true reloads the textures and recomputes every rect from the current screen size, so the
 * layout follows the resolution only when the table is opened. Positions are authored on a
 * 1620×1080 canvas and scaled per axis. Each label shows the current bet times the base ratio for
 * one symbol and series length, plus a separate bonus amount when that multiplier exceeds 1.
 */
using System;

using UnityEngine;

public class WinTableDisplayer : MonoBehaviour
{
    bool isDisplayed;
    public SlotMachineLogic SlotMachineLogicRef;



    static string backGroundTextureName = "main/wintableBG";
    static string closeButtonTextureNamew = "main/close-button";

    Texture backGroundTexture;
    Rect outerBoxRect;
    Texture closeButtonTexture;
    GUIStyle closeButtonStyle;
    Rect closeRect;

    float valueTextWidth;
    float valueTextHeigth;

    Rect screenRect;

    Rect[] labelRects;



    Texture2D[] bonuses;
    Texture2D[] bonusesFrames;
    Rect[] bonusesRects;
    Rect[] bonusFramesRects;


    Rect betValueRect;
    public GUIStyle textStyle;
    public GUIStyle betTextStyle;

    /// <summary>
    /// Three label columns and six rows in canvas pixels; a label's index is column*6+row, with row
    /// 0 lowest on screen.
    /// </summary>
    int[] valueTextlefts = { 405, 849, 1300 };
    int[] valueTexttops = { 845, 748, 657, 525, 430, 335 };

    private void Start()
    {

    }

    private void prepeareForDrawing()
    {
        outerBoxRect = new Rect(Screen.width * 0.05f, Screen.height * 0.05f, Screen.width * 0.9f, Screen.height * 0.9f);
        backGroundTexture = Resources.Load("graphics/" + backGroundTextureName) as Texture;
        closeRect = new Rect(Screen.width * 0.85f, Screen.height * 0.05f, Screen.width * 0.1f, Screen.width * 0.1f);
        Texture2D closeButtonBackground = Resources.Load("graphics/" + closeButtonTextureNamew) as Texture2D;
        closeButtonStyle = new GUIStyle();
        closeButtonStyle.normal.background = closeButtonBackground;
        valueTextWidth = 180;
        valueTextHeigth = 100;

        textStyle = new GUIStyle();
        textStyle.font = Resources.Load("graphics/Text/OpenSans-ExtraBold") as Font;
        // Scales with screen height: 50 at 1080 px, 25 at 540 px.
        textStyle.fontSize = (int)(Screen.height / 1080f * 50);
        textStyle.alignment = TextAnchor.MiddleCenter;
        textStyle.normal.textColor = new Color(0.15686275f, 0.22352941f, 0.38039216f);

        screenRect = new Rect(0, 0, Screen.width, Screen.height);
        // Holds the 18 grid cells plus slot 18 for the single label near the top.
        labelRects = new Rect[3 * 6 + 1];
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // At 1620×1080, column 0 row 0 is at (405, 845) sized 180×100; at 810×540 every
                // figure halves.
                labelRects[i * 6 + j] = new Rect(Screen.width * (valueTextlefts[i] / 1620f), Screen.height * (valueTexttops[j] / 1080f), Screen.width * (valueTextWidth / 1620f), Screen.height * (valueTextHeigth / 1080f));
            }
        }
        // This slot shows symbol 0 with series length 5 (see OnGUI).
        labelRects[3 * 6] = new Rect(Screen.width * (844 / 1620f), Screen.height * (170 / 1080f),
                                           Screen.width * (valueTextWidth / 1620f), Screen.height * (valueTextHeigth / 1080f));

        bonuses = new Texture2D[3];
        bonusesFrames = new Texture2D[3];


        // Loads the icon for each active bonus in list order; slots past the active count stay
        // null, and OnGUI skips them.
        for (int i = 0; i < PLayer.Instance.BonusManager.GetActiveBounsList().Count; i++)
        {
            bonuses[i] = Resources.Load("graphics/" + PLayer.Instance.BonusManager.GetActiveBounsList()[i].BonusTextureName) as Texture2D;
        }

        int simultaneousBonuses = PLayer.Instance.BonusManager.NumberOfSimulatneousBonusesPossible;
        for (int i = 0; i < 3; i++)
        {

            // The first NumberOfSimulatneousBonusesPossible slots get opened frames numbered from
            // 1, and the remaining slots get locked frames.
            if (i < simultaneousBonuses)
            {
                bonusesFrames[i] = Resources.Load("graphics/bonus frames/opened-" + (i + 1)) as Texture2D;
            }
            else
            {
                bonusesFrames[i] = Resources.Load("graphics/bonus frames/locked" + (i + 1)) as Texture2D;
            }
        }




        float bonusframeHeigth = 135;
        float bonusFrameWidth = 135;

        float bonusHeigth = 105;
        float bonusWidth = 105;



        bonusesRects = new Rect[3];
        // Icons sit 15 canvas pixels inside their frames: 1058-1043 = 15, 164-149 = 15, and
        // (135-105)/2 = 15.
        bonusesRects[0] = new Rect(Screen.width * (1058 / 1620f), Screen.height * (164 / 1080f), Screen.width * (bonusWidth / 1620f), Screen.height * (bonusHeigth / 1080f));
        bonusesRects[1] = new Rect(Screen.width * (1198 / 1620f), Screen.height * (164 / 1080f), Screen.width * (bonusWidth / 1620f), Screen.height * (bonusHeigth / 1080f));
        bonusesRects[2] = new Rect(Screen.width * (1345 / 1620f), Screen.height * (164 / 1080f), Screen.width * (bonusWidth / 1620f), Screen.height * (bonusHeigth / 1080f));


        bonusFramesRects = new Rect[3];
        bonusFramesRects[0] = new Rect(Screen.width * (1043 / 1620f)
                                           , Screen.height * (149 / 1080f), Screen.width * (bonusFrameWidth / 1620f), Screen.height * (bonusframeHeigth / 1080f));
        bonusFramesRects[1] = new Rect(Screen.width * (1183 / 1620f)
                                           , Screen.height * (149 / 1080f), Screen.width * (bonusFrameWidth / 1620f), Screen.height * (bonusframeHeigth / 1080f));
        bonusFramesRects[2] = new Rect(Screen.width * (1330 / 1620f)
                                           , Screen.height * (149 / 1080f), Screen.width * (bonusFrameWidth / 1620f), Screen.height * (bonusframeHeigth / 1080f));



        betTextStyle = new GUIStyle(textStyle);
        betTextStyle.normal.textColor = new Color(1, 1, 1);
        betTextStyle.alignment = TextAnchor.MiddleRight;
        betValueRect = new Rect(Screen.width * 0.105f, Screen.height * 0.15f, Screen.width * 0.075f, Screen.height * 0.1f);

    }



    public bool IsDisplayed
    {
        get
        {
            return isDisplayed;
        }
        // Only opening prepares; closing leaves the cached textures and rects as they are.
        set
        {
            isDisplayed = value;
            if (isDisplayed)
            {
                prepeareForDrawing();

            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (isDisplayed)
        {
            // Draw order matters: later calls paint over earlier ones, so the box comes first,
            // then the background, icons, frames and text.
            GUI.Box(screenRect, string.Empty);
            GUI.DrawTexture(outerBoxRect, backGroundTexture);
            for (int i = 0; i < PLayer.Instance.BonusManager.GetActiveBounsList().Count; i++)
            {
                
                    if (bonuses[i] != null)
                    {
                        GUI.DrawTexture(bonusesRects[i], bonuses[i]);
                    }
                
            }
            for (int i = 0; i < 3; i++)
            {
                GUI.DrawTexture(bonusFramesRects[i], bonusesFrames[i]);
            }
            GUI.Label(labelRects[3 * 6], GetStringWinRatioFor(0, 5) + string.Empty, textStyle);
            for (int i = 0; i < 18; i++)
            {
                // Column is i/6 and row is i%6. The lower three rows show symbol 6-column and the
                // upper three show 3-column, each for lengths 3, 4, 5. For example, i=0 gives
                // symbol 6 and length 3, and i=17 gives symbol 1 and length 5.
                int symbol = i % 6 >= 3 ? 3 - (i / 6) : 6 - (i / 6);
                int seriesLen = (i % 3) + 3;

                GUI.Label(labelRects[i], GetStringWinRatioFor(symbol, seriesLen) + string.Empty, textStyle);

            }
            GUI.Label(betValueRect, SlotMachineLogicRef.GetBetValue() + string.Empty, betTextStyle);
            if (GUI.Button(closeRect, string.Empty, closeButtonStyle))
            {
                isDisplayed = false;
            }
        }
    }

    private string GetStringWinRatioFor(int symbol, int seriesLength)
    {
        // Truncated to int when shown: a bet of 100 on ratio 0.4 reads 40, and the tiny ratios for
        // short series read 0.
        double payout = SlotMachineLogicRef.GetBetValue() * SlotMachineLogicRef.winRatioLogic.GetLogicalWinRatioFor(symbol, seriesLength);

        double bonus = (SlotMachineLogicRef.winRatioLogic.GetBonusMultiplerFor(symbol, seriesLength) - 1);

        // A multiplier of 1 gives 0 here, and an out-of-range lookup returns 0, which gives -1;
        // both show the payout alone.
        if (bonus < 0.001)
        {
            return (int)payout + string.Empty;
        }

        // The bonus part is rounded up and shown separately: 160 with multiplier 1.1 reads
        // "160+16". The float multiplier's error is rounded off first.
        return (int)payout + "+" + (int)Math.Ceiling(Math.Round(payout * bonus, 3));

    }
}
