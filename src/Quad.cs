/*
 * On Start, builds a curved strip mesh: an arc of the given radius in the YZ plane, swept between
 * two angles and two units wide along X, split into numOfFacess quads. It then gives the renderer
 * a half-transparent white material with a texture loaded from Resources.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Quad : MonoBehaviour
{
	public double startAngleDegrees, endAngleDegrees;
	public int numOfFacess;
	public Texture texture;
	public double radius = 5;
	private Mesh mesh;
	// use this for initialization
	public void Start()
	{
		Mesh mesh = new Mesh();
		mesh.name = ("testMesh" + startAngleDegrees + endAngleDegrees);

		float startAngle = (float)(this.startAngleDegrees / 180 * Math.PI);//convert to radians
		float endAngle = (float)(this.endAngleDegrees / 180 * Math.PI);

		// There are two vertices per step, at x = 1 and x = -1, and numOfFacess must be at least 1
		// because the angle step divides by it. Example: 0 to 90 degrees with 2 faces gives angles
		// of 0, 45 and 90.
		Vector3[] vertices = new Vector3[((this.numOfFacess + 1) * 2)];//vertices of quad
		for(int i = 0; i < (this.numOfFacess + 1); i++){
			float curAngle = startAngle + ((endAngle - startAngle) / this.numOfFacess) * (float)i;//angle of ith vertex
			float y = ((float)(this.radius * Math.Cos(curAngle)));
			float z = (float)(this.radius * Math.Sin(curAngle));
			vertices[2 * i] = new Vector3(1.0f, y, z);
			vertices[2 * i + 1] = new Vector3(-1.0f, y, z);
		}

		Vector2[] uvs = new Vector2[(this.numOfFacess + 1) * 2];//U,V for every point from vertices
		// V runs from 1.5 down to -0.5 along the arc, so the arc spans two texture heights.
		float startU = 1.5f;//up
		float endU = -0.5f;//down
		for(int i = 0; i < (this.numOfFacess + 1); i++){
			float curU = startU + (endU - startU) * i / this.numOfFacess;
			uvs[2 * i] = new Vector2(1, curU);
			uvs[2 * i + 1] = new Vector2(0, curU);
		}

		//triangles: clockwise!
		int[] triangles = new int[2 * this.numOfFacess * 3];
		for(int i = 0; i < this.numOfFacess; i++){
			// Face i uses vertices 2i to 2i+3 as two triangles; for example, i = 0 gives (0,2,1)
			// and (1,2,3).
			triangles[6 * i] = i * 2;
			triangles[6 * i + 1] = i * 2 + 2;
			triangles[6 * i + 2] = i * 2 + 1;

			triangles[6 * i + 3] = i * 2 + 1;
			triangles[6 * i + 4] = i * 2 + 2;
			triangles[6 * i + 5] = i * 2 + 3;
		}

		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;

		mesh.RecalculateNormals();

		MeshFilter filter = (MeshFilter)this.gameObject.GetComponent(typeof(MeshFilter));
		MeshRenderer rend = (MeshRenderer)this.gameObject.GetComponent(typeof(MeshRenderer));

		filter.mesh = mesh;
		rend.renderer.material.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
		Texture tex = Resources.Load("icon_joker2") as Texture;
		rend.renderer.material.mainTexture = tex;
	}
	// Update the every frame
	void Update()
	{
	}
}
