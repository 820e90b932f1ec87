/*
 * Gives a laid-out holder a textured child plane. Two shared template materials are created on the
 * first construction, and each plane gets its own material copied from the untinted one. The plane
 * sits at the holder's origin with unit local scale, so the holder's layout scale sizes the image.
 */
using UnityEngine;

public class SlotMachinePlane : SlotMachineHolder {

    private static Material shaderHolder = null;
    private static Material shaderHolderWithColor;
    public GameObject plane;



    public SlotMachinePlane(GameObject parent, string buttonName, string buttonImageName, Vector2 anchorlocationParent, Vector2 anchorLocationInButton, Vector2 dimenstions, Vector3 boundBox) : base(parent, buttonName, anchorlocationParent, anchorLocationInButton, dimenstions, boundBox)
    {

        if (shaderHolder == null)
        {
            shaderHolder = new Material(Shader.Find("MyUnlitTransparent"));
            shaderHolderWithColor = new Material(Shader.Find("MyUnlitTransparentWithColor"));
        }
        // With no image name, no plane exists and Setcolor does nothing until ChangePlaneTexture
        // creates one.
        if (buttonImageName != null)
        {
            // Textures are loaded from Resources under the graphics folder.
            Texture texture = Resources.Load("graphics/" + buttonImageName) as Texture;
            CreatePlane(texture);
        }



       
    }
    

    public void ChangePlaneTexture(Texture texture)
    {
        // The first texture change on a holder without a plane creates the plane.
        if (plane == null)
        {
            CreatePlane(texture);
        }
        else
        {
            plane.renderer.material.mainTexture = texture;
        }
    }

    public void ChangePlaneTexture(string textureName)
    {
        Texture texture = Resources.Load("graphics/" + textureName) as Texture;
        ChangePlaneTexture(texture);
    }

    private void CreatePlane(Texture texture)
    {
        plane = PlaneFactory.newPLane();
        plane.renderer.material = new Material(shaderHolder);

        plane.name = this.holderGO.name + "Plane";
        plane.transform.parent = this.holderGO.transform;
        plane.renderer.material.mainTexture = texture;

        plane.transform.localPosition = new Vector3(0, 0, 0);
        plane.transform.localScale = new Vector3(1, 1, 1);
        // eulerAngles sets world rotation, so the plane is unrotated whatever the holder's
        // rotation.
        plane.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    }

    public void Setcolor(Color color)
    {
        if (plane != null)
        {
            // Swaps in a tinted material copy and keeps the current texture; the replaced copy
            // is destroyed.
            Material newMaterial = new Material(shaderHolderWithColor);
            newMaterial.mainTexture = plane.renderer.material.mainTexture;
            newMaterial.color = color;
            Object.Destroy(plane.renderer.material);
            plane.renderer.material = newMaterial;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
        GameObject.DestroyObject(plane);
    }
}
