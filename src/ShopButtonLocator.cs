/*
 * Scales a shop button and places it in the grid cell given by xIndex and yIndex inside the layout
 * box.
 */
using UnityEngine;

public class ShopButtonLocator : DynamicSizer  {

    public int xIndex;
    public int yIndex;

    public float relativeToTabX = 0.25f;
    public float relativeToTabY = 0.2839f;

    float buttonAreaPortion = 0.798f;
    /// <summary>
    /// The box is as wide as the plane, uses buttonAreaPortion of its height for buttons, and sits
    /// at depth -zLocation.
    /// </summary>
    protected override void defineLayoutBox() {
        layoutBox = new Vector3(planeDimention,buttonAreaPortion*planeDimention,-zLocation);
    }

    protected override void locate() {
        gameObject.transform.localScale = new Vector3
                                              (
                                              relativeToTabX,
                                              1f,
                                               relativeToTabY
                                             );
        // Example: with layoutBox.x 10, xIndex 0, 1 and 2 give x of -3.33, 0 and 3.33.
        float posx = (xIndex - 1f) / 3f * layoutBox.x;
        // yIndex sets the z coordinate, and y is left unchanged. Example: with planeDimention 10,
        // layoutBox.y is 7.98, and yIndex 1 gives 1.995 + 1.01 = 3.005.
        float posy = (2f * yIndex - 1f) / 4f * layoutBox.y + (1f-buttonAreaPortion) * planeDimention / 2f;
        Debug.Log("ShopButtonLocator.locate(): xIndex="+xIndex+" yIndex="+yIndex+"  layoutBox="+layoutBox);
        Debug.Log("ShopButtonLocator.locate(): posX="+posx+" posY="+posy+"  layoutBox="+layoutBox);
        gameObject.transform.localPosition = new Vector3(
                                             posx,
                                             gameObject.transform.localPosition.y,
                                             posy
                                             );
    }

}
