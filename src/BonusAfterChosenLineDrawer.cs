/*
 * Gives a LineDrawer bonus-machine images on its first three symbol segments and enlarges them
 * threefold. When a symbol is chosen, it only repositions those segments from the pressed-wheel
 * data.
 */
using UnityEngine;

public class BonusAfterChosenLineDrawer : LineDrawer
{
    public BonusAfterChosenLineDrawer(GameObject parent, LINE_KIND kind, string aname,
        int numberOfWheels, int numOfFronSymbols, float aVisibleDepth, Vector3 forwardBoundginBox)
        : base(parent, kind, aname, numberOfWheels, numOfFronSymbols, aVisibleDepth, forwardBoundginBox)
    {
        // The factor is applied to each axis of the current scale. For example, a segment scaled
        // (1, 1, 0.5) becomes (3, 3, 1.5).
        float scaling = 3f;
        // Indexes 0 to 2 are used with no check, so the base constructor must leave at least three
        // entries in symbolSegments.
        symbolSegments[0].renderer.material = CreateMat("bonus/machine/choosen1");
        symbolSegments[0].transform.localScale = new Vector3(symbolSegments[0].transform.localScale.x*scaling,
            symbolSegments[0].transform.localScale.y*scaling,
            symbolSegments[0].transform.localScale.z*scaling);
        symbolSegments[1].renderer.material = CreateMat("bonus/machine/choosen2");
        symbolSegments[1].transform.localScale = new Vector3(symbolSegments[1].transform.localScale.x*scaling,
            symbolSegments[1].transform.localScale.y*scaling,
            symbolSegments[1].transform.localScale.z*scaling);

        symbolSegments[2].renderer.material = CreateMat("bonus/machine/choosen3");
        symbolSegments[2].transform.localScale = new Vector3(symbolSegments[2].transform.localScale.x*scaling,
            symbolSegments[2].transform.localScale.y*scaling,
            symbolSegments[2].transform.localScale.z*scaling);
    }

    /// <summary>
    /// The override replaces the base behaviour with only the positionSegments call.
    /// </summary>
    public override void chosenSymbol(PressedWheelsData pressedWheelData)
    {
        positionSegments(pressedWheelData);
    }
}
