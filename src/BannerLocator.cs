using UnityEngine;

/*
One Sample of dynamic paly panel scaler, can later be incorporated into many DynamicSizer sub classes easily
*/
public class BannerLocator : DynamicSizer {

    /// <summary>
    /// Fractions of a 720-unit reference height: the banner is 100 high and its centre 310 above
    /// the middle.
    /// </summary>
    public float relativeYScale = 100.0f / 720;
    public float relativeYLocation = 310.0f / 720;

    override protected void locate()
    {
        gameObject.transform.localScale = new Vector3(layoutBox.x * DynamicSizer.planeScaleFactor, 1, layoutBox.y * DynamicSizer.planeScaleFactor * relativeYScale);
        gameObject.transform.position = new Vector3(0, relativeYLocation * layoutBox.y, layoutBox.z);
    }

}
