/*
 * Creates a bare GameObject with a one-unit square mesh centered on its origin in the XY plane,
 * with UVs that map the whole texture across it.
 */
using UnityEngine;

public class PlaneFactory  {

	public PlaneFactory ()
	{
	}
	public static GameObject newPLane()
	{
		GameObject result=new GameObject();
		result.AddComponent("MeshFilter");
		result.AddComponent("MeshRenderer");
		Mesh mesh = result.GetComponent<MeshFilter>().mesh;
		mesh.Clear();
		mesh.vertices = new Vector3[] {
			new Vector3(.5f, .5f, 0.0f),
			new Vector3(-.5f, .5f, 0.0f),
			new Vector3(.5f, -.5f, 0.0f),
			new Vector3(-.5f, -.5f, 0.0f)
		};
		mesh.uv = new Vector2[] {
			new Vector2 (1, 1),
			new Vector2 (0, 1),
			new Vector2(1, 0),
			new Vector2 (0, 0)
		};
		// Two triangles that share the edge between vertices 1 and 2 cover the square.
		mesh.triangles = new int[] { 2, 1, 0,3,1,2 };
		
		mesh.RecalculateNormals();
		return result;
	}
}
