/*
 * Sizes a plane from the layout box height only, making its width aspRat times its height so its
 * shape holds on any screen width; relPosX and relPosY place it by fractions of the box.
 */
using UnityEngine;

public class HeightPreserverLocator : DynamicSizer
{
    public float relativeYScale = 1f;
    // loacation params
    public float  relPosY = 0;
    public float  relPosX = 0;
    public float aspRat = 1.5f;

    override protected void locate()
    {
        gameObject.transform.localScale = new Vector3(layoutBox.y * DynamicSizer.planeScaleFactor * relativeYScale * aspRat, 1, layoutBox.y * DynamicSizer.planeScaleFactor * relativeYScale);
        gameObject.transform.position = new Vector3(relPosX * layoutBox.x, relPosY * layoutBox.y, layoutBox.z);
    }
}
