/*
 * Creates an empty GameObject under an optional parent and lays it out inside a bounding box.
 * PositionInPlace sets its scale to the computed size and places it by two anchors. It also stores
 * the object's bounds as location, in box-relative units, for hit tests. The animating button's
 * stopAnimation calls it again to restore the layout.
 */
using UnityEngine;

public class SlotMachineHolder {

    

    public GameObject holderGO;
    /// <summary>
    /// Bounds in fractions of boundBox, measured from the same origin as the position; the button
    /// classes compare touches against it.
    /// </summary>
    public Rect location;
    protected Vector2 anchorlocationParent;
    protected Vector2 anchorLocationInButton;
    protected Vector2 dimenstions;
    protected Vector3 boundBox;

    


    public SlotMachineHolder(GameObject parent, string buttonName,  Vector2 anchorlocationParent, Vector2 anchorLocationInButton, Vector2 dimenstions, Vector3 boundBox)
    {
        holderGO = new GameObject(buttonName);
        if (parent != null)
        {
            holderGO.transform.parent = parent.transform;
        }
        holderGO.name = buttonName;
        this.anchorlocationParent = anchorlocationParent;
        this.anchorLocationInButton = anchorLocationInButton;
        this.dimenstions = dimenstions;
        this.boundBox = boundBox;
        this.PositionInPlace();

    }

    protected void PositionInPlace()
    {
        float sizeX, sizeY;
        // A positive dimension is a fraction of the bounding box; with a nonpositive one the two
        // dimensions give the aspect ratio, as in image sizes. For example x 0.5, y -2 on box width
        // 10 gives size 5 by 20, and x 0.18, y -0.18 a square.
        if (dimenstions.x > 0 && dimenstions.y > 0)
        {
            sizeX = dimenstions.x * boundBox.x;
            sizeY = dimenstions.y * boundBox.y;
        }
        else if (dimenstions.x > 0)
        {
            sizeX = dimenstions.x * boundBox.x;
            sizeY = sizeX * -dimenstions.y / dimenstions.x;
        }
        else if (dimenstions.y > 0)
        {
            sizeY = dimenstions.y * boundBox.y;
            sizeX = sizeY * -dimenstions.x / dimenstions.y;

        }
        else
        {
            // With both dimensions nonpositive, scale, position and location are left unchanged.
            return;
        }

        holderGO.transform.localScale = new Vector3(sizeX, sizeY, 1f);
        // anchorlocationParent picks a point as a fraction of the box, and anchorLocationInButton
        // shifts by half sizes: 0 centres the object on that point, 1 puts its right or top edge
        // there. With box width 10, size 2 and anchors 0.5 and 1, locX is 5 − 1 = 4.
        float locX = (boundBox.x * (anchorlocationParent.x) - sizeX * (anchorLocationInButton.x) / 2f);
        float locY = (boundBox.y * (anchorlocationParent.y) - sizeY * (anchorLocationInButton.y) / 2f);
        holderGO.transform.localPosition = new Vector3(locX, locY, boundBox.z);

        // Continuing that example, the rect's x is (4 − 1) / 10 = 0.3 and its width 0.2.
        location = new Rect(((locX - sizeX / 2f) / boundBox.x), ((locY - sizeY / 2.0f) / boundBox.y), (sizeX / boundBox.x), (sizeY / boundBox.y));
    }

    public virtual void Destroy()
    {
        GameObject.DestroyObject(holderGO);

    }
}
