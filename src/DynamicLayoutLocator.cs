/*
 * Fits the screen's layout box to the aspect ratio layoutAspectRatio by shrinking its longer side,
 * then scales and places the plane by fractions of that box.
 */
using UnityEngine;

/*
One Sample of dynamic paly panel scaler, can later be incorporated into many DynamicSizer sub classes easily
*/
public class DynamicLayoutLocator : DynamicSizer {
    public float relativeToLayoutSizeX;
    public float relativeToLayoutSizeY;
    public float relativeToLayoutLocationX;
    public float relativeToLayoutLocationY;
    public float layoutAspectRatio=1.5f;

    override protected void defineLayoutBox()
    {
        base.defineLayoutBox();
        // Example with ratio 1.5: a 16 x 9 box becomes 13.5 x 9, and a 12 x 9 box becomes 12 x 8.
        if (layoutBox.x / layoutBox.y > layoutAspectRatio)
        {
            layoutBox.x = layoutBox.y * layoutAspectRatio;
        }
        if (layoutBox.x / layoutBox.y < layoutAspectRatio)
        {
            layoutBox.y = layoutBox.x / layoutAspectRatio;
        }
    }


    override protected void locate()
    {
        gameObject.transform.localScale = new Vector3(layoutBox.x * DynamicSizer.planeScaleFactor*relativeToLayoutSizeX, 1, layoutBox.y * DynamicSizer.planeScaleFactor*relativeToLayoutSizeY);
        gameObject.transform.position = new Vector3(relativeToLayoutLocationX*layoutBox.x, relativeToLayoutLocationY*layoutBox.y, layoutBox.z);
        
    }

}
