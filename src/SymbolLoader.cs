/*
 * Builds materials that share one shader, each textured from an asset loaded through Resources.
 * The constructor prepares two fixed side materials. AddMaterial appends further materials,
 * getMaterial fetches them by index, and Clear drops only the appended ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolLoader
{
    protected List<Material> materials;
    protected Material leftSideMat;
    protected Material rightSideMat;
    public SymbolLoader()
    {
        materials = new List<Material>();

        leftSideMat = new Material(Shader.Find("Cg basic shader"));
        Texture leftSideTexture = Resources.Load("graphics/main/leftSide") as Texture;
        leftSideMat.mainTexture = leftSideTexture;

        rightSideMat = new Material(Shader.Find("Cg basic shader"));
        Texture rightSideTexture = Resources.Load("graphics/main/rightSide") as Texture;
        rightSideMat.mainTexture = rightSideTexture;
    }

    public Material getMaterial(int matnum)
    {
        // An out-of-range index, including any index on an empty list, returns null.
        if (matnum < 0 || matnum > materials.Count - 1) {return null;}
        return materials[matnum];
    }

    public Material getLeftSideMat() { return leftSideMat; }
    public Material getRightSideMat() { return rightSideMat; }

    protected Material CreateMaterial(string name)
    {
        Material mat = new Material(Shader.Find("Cg basic shader"));
        Texture texture = Resources.Load("graphics/" + name) as Texture;
        // A missing texture is only logged; the material is still returned, without a texture.
        if (texture == null) { Debug.Log("SymbolLoader.CreateMaterial cant find: " + name); }
        mat.mainTexture = texture;
        return mat;
    }

    /// <summary>
    /// Returns the new count, which is one more than the new material's index: the first call
    /// returns 1, and getMaterial(0) fetches that material.
    /// </summary>
    public int AddMaterial(string textureName)
    {
        materials.Add(CreateMaterial(textureName));
        return materials.Count;
    }

    public void Clear()
    {
        materials.Clear();
    }
}
