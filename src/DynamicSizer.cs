using UnityEngine;

/// <summary>
/// Scales and places a plane so it fills the camera view at its own z layer.
/// </summary>
public class DynamicSizer : MonoBehaviour
{

    public float zlayer;
    static protected float planeDimention = 10f;
    /// <summary>
    /// A Unity plane primitive is 10 units wide, so scale 0.1 per world unit matches the view size.
    /// </summary>
    static protected float planeScaleFactor = 1/planeDimention;
    protected Vector3 bottomLeft;
    protected Vector3 topRight;
	protected Vector3 layoutBox;
    protected float zLocation;
    //Changing this parameter determins the distance between SM layers.this is good for
    //manual layering as well as allowing us to have 3d within the game
    protected float layersZdiff=-0.03f;

    virtual protected float getZLayer()
    {
        return this.zlayer;
    }
	// Use this for initialization
    virtual public void Start()
    {
        // Layer 0 is z = 0 and each higher layer is 0.03 nearer the camera.
        zLocation = layersZdiff * getZLayer();
        defineLayoutBox();
        locate();
     }
    virtual protected void defineLayoutBox()
    {
        // Depth is distance from the camera to this layer's z, assuming the camera looks along +Z
        // from negative z.
        bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z + zLocation));
        topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, -Camera.main.transform.position.z + zLocation));
        layoutBox = new Vector3(topRight.x - bottomLeft.x, topRight.y - bottomLeft.y, zLocation);
    }
    virtual protected void locate()
    {
        gameObject.transform.localScale = new Vector3(layoutBox.x * DynamicSizer.planeScaleFactor, 1, layoutBox.y * DynamicSizer.planeScaleFactor);
        gameObject.transform.position = new Vector3(0, 0, layoutBox.z);
        // Makes the object its own parent.
        gameObject.transform.parent = this.transform;
    }
}
