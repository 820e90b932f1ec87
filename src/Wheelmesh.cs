/*
 * Builds a cylindrical reel mesh at Start: a ring of sections, each a strip of quads around the x
 * axis, plus a square cap at each end. Every section and each cap is its own submesh, so each can
 * carry its own material. CreateVertices must run before CreateSubMeshes, because the triangle
 * indices point into the vertex layout it writes. Materials are not set during the build:
 * RePaintSymbols only raises a flag, and the next Update applies the resolver's materials once and
 * clears it.
 */
using System;

using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]

public class Wheelmesh : MonoBehaviour {
	public int numboerOfSections = 20;
	public double xcenter;
	public double radius=5;
	public double xwidth=2;

	public int numOfQuadsPerSection=48;
	
	private bool needToRepaint=true;
	public Texture  texture;
	
	public  Mesh mesh;
	MeshRenderer mr;
	public WheelMeshSymbolResolver materialResolver;
	public void Start ()
	{
		mesh = new Mesh();
		mesh.name="WheelMesh";
		mesh.Clear();
		mesh.subMeshCount=numboerOfSections;
		
		CreateVertices();
		CreateSubMeshes();
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		
		
		
		
		
		MeshFilter filter = (MeshFilter)gameObject.GetComponent(typeof(MeshFilter));
		
		mr = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
		filter.mesh = mesh;
		RePaintSymbols();
	}
	public void RePaintSymbols()
	{
		needToRepaint=true;
	}
	
	
	
	
	void CreateVertices()
	{
		
		
		// Each section has its own two rows of quads+1 vertices, left and right edge, so seam
		// vertices are duplicated and every section gets its own UVs; 8 cap vertices follow. With
		// defaults that is 20*98+8 = 1968.
		Vector3[] vertices = new Vector3[numboerOfSections*2*(numOfQuadsPerSection+1)+2*4];
		Vector2[] uvs = new Vector2[numboerOfSections*2*(numOfQuadsPerSection+1)+2*4];
		
		
		
		
		// With 20 sections each spans 2π/20 ≈ 0.314 rad.
		float sectionWidth=(float)(Math.PI*2/numboerOfSections);
		float x;
		float y;
		float z;
		// Added to every section angle, so it rotates the whole ring without changing its shape.
		float angleOffset=5.1836276f;
		for(int i=0;i<numboerOfSections;i++)
		{
			float curSectionAngleF=sectionWidth*i+angleOffset;
			float curSectionAngleL=sectionWidth*(i+1)+angleOffset;
			for(int j=0;j<numOfQuadsPerSection+1;j++)
			{
				
				
				
				// j runs up to numOfQuadsPerSection inclusive, so the last vertex of a section
				// lands on the first angle of the next.
				float vertexAngle=curSectionAngleF+(curSectionAngleL-curSectionAngleF)/(numOfQuadsPerSection)*j;				
				
				y=(float)(radius*Math.Cos(vertexAngle));
				z=(float)(radius*Math.Sin(vertexAngle));
				
				// Even index is the left edge (x - width/2), odd is the right edge, at (-r·cos a,
				// r·sin a) in the y-z plane.
				vertices[i*(2*(numOfQuadsPerSection+1))+2*j]=new Vector3((float)(xcenter-xwidth/2),-y,z);
				vertices[i*(2*(numOfQuadsPerSection+1))+2*j+1]=new Vector3((float)(xcenter+xwidth/2),-y,z);
				
			}
			
			float UVfrom=1;
			float UVto=0f;
			for(int j=0;j<numOfQuadsPerSection+1;j++)
			{
				// V falls from 1 at j=0 to 0 at the last row, so each section maps the full
				// texture height once; j=24 of 48 gives 0.5.
				float UVV=UVfrom+(UVto-UVfrom)*j/numOfQuadsPerSection;
                uvs[i * (2 * (numOfQuadsPerSection + 1)) + 2 * j] = new Vector2(0-0.0f, UVV);
                uvs[i * (2 * (numOfQuadsPerSection + 1)) + 2 * j + 1] = new Vector2(1.0f, UVV);
				
			}
			
			
			
			
			
		}
		// With radius 5 this is ≈3.54, and 3.54²·2 ≈ 25, so the cap square's corners lie on the
		// wheel's circle.
		float smallerRadius=(float)(radius/Math.Sqrt(2));
		
		
		
		// Right cap (+x side) takes slots +0..+3, and the left cap takes +4..+7.
		vertices[numboerOfSections*2*(numOfQuadsPerSection+1)]=new Vector3((float)(xcenter+xwidth/2),smallerRadius,smallerRadius);
		vertices[numboerOfSections*2*(numOfQuadsPerSection+1)+1]=new Vector3((float)(xcenter+xwidth/2),-smallerRadius,smallerRadius);
		vertices[numboerOfSections*2*(numOfQuadsPerSection+1)+2]=new Vector3((float)(xcenter+xwidth/2),smallerRadius,-smallerRadius);
		vertices[numboerOfSections*2*(numOfQuadsPerSection+1)+3]=new Vector3((float)(xcenter+xwidth/2),-smallerRadius,-smallerRadius);
		
		uvs[numboerOfSections*2*(numOfQuadsPerSection+1)]=new Vector2(1,1);
		uvs[numboerOfSections*2*(numOfQuadsPerSection+1)+1]=new Vector2(0,1);
		uvs[numboerOfSections*2*(numOfQuadsPerSection+1)+2]=new Vector2(1,0);
		uvs[numboerOfSections*2*(numOfQuadsPerSection+1)+3]=new Vector2(0,0);
		vertices[numboerOfSections*2*(numOfQuadsPerSection+1)+4]=new Vector3((float)(xcenter-xwidth/2),smallerRadius,smallerRadius);
		vertices[numboerOfSections*2*(numOfQuadsPerSection+1)+5]=new Vector3((float)(xcenter-xwidth/2),-smallerRadius,smallerRadius);
		vertices[numboerOfSections*2*(numOfQuadsPerSection+1)+6]=new Vector3((float)(xcenter-xwidth/2),smallerRadius,-smallerRadius);
		vertices[numboerOfSections*2*(numOfQuadsPerSection+1)+7]=new Vector3((float)(xcenter-xwidth/2),-smallerRadius,-smallerRadius);
		
		uvs[numboerOfSections*2*(numOfQuadsPerSection+1)+4]=new Vector2(1,1);
		uvs[numboerOfSections*2*(numOfQuadsPerSection+1)+5]=new Vector2(0,1);
		uvs[numboerOfSections*2*(numOfQuadsPerSection+1)+6]=new Vector2(1,0);
		uvs[numboerOfSections*2*(numOfQuadsPerSection+1)+7]=new Vector2(0,0);
		
		mesh.vertices= vertices;
		mesh.uv=  uvs;
	}
	
	void CreateSubMeshes()
	{
		
		// Vertex stride per section, 2*(48+1) = 98 by default. The left and right caps follow
		// the sections as two more submeshes, matching the resolver's two side materials.
		int verticesPerSection=2*(numOfQuadsPerSection+1);
		mesh.subMeshCount=numboerOfSections+2;
		for(int i=0;i<numboerOfSections;i++)
		{
			int[] subMesh=new int[2*numOfQuadsPerSection*3]
				                ;
			for(int j=0;j<numOfQuadsPerSection;j++)
			{
				// Quad j uses four consecutive vertices from base+2j: triangles (2,0,1) and
				// (2,1,3) relative to that. Their winding decides which side Unity treats as
				// front, so reordering these flips the visible face.
				subMesh[6*j+0]=2+j*2+i*verticesPerSection;
				subMesh[6*j+1]=0+j*2+i*verticesPerSection;
				subMesh[6*j+2]=1+j*2+i*verticesPerSection;
				subMesh[6*j+3]=2+j*2+i*verticesPerSection;
				subMesh[6*j+4]=1+j*2+i*verticesPerSection;
				subMesh[6*j+5]=3+j*2+i*verticesPerSection;
				
				
				
			}
			mesh.SetTriangles(subMesh,i);
			
		}
		int caps=numboerOfSections*verticesPerSection;
		// Left cap is wound opposite to the right cap on the next line, so the two ends face away
		// from each other.
		mesh.SetTriangles(new int[]{caps+4,caps+6,caps+5,caps+6,caps+7,caps+5},numboerOfSections);
		mesh.SetTriangles(new int[]{caps+0,caps+1,caps+2,caps+2,caps+1,caps+3},numboerOfSections+1);
		
		
	}
	
	
	/// <summary>
	/// The flag is cleared before assigning, so one RePaintSymbols call causes exactly one material
	/// swap on a later frame.
	/// </summary>
	void ActualRepaint()
	{
		if(needToRepaint==true)
		{
			needToRepaint=false;
			
			// The array is matched to submeshes by index: sections first, then the two caps.
			mr.renderer.sharedMaterials=materialResolver.GetMaterials();
		}
	}
	// Update is called once per frame
	void Update () {
		ActualRepaint();
	}
	
}
