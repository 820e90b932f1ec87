// Stand-in for the Unity engine's Camera, Renderer, Material, Shader, Mesh, textures, fonts, audio and colliders for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) { s = new Shader(); s.name = name; shaders[name] = s; }
			return s;
		}
	}

	public class Material : Object
	{
		internal Shader shader;
		Color _color = new Color(1, 1, 1, 1);
		Texture _mainTexture;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) { shader = source.shader; _color = source._color; _mainTexture = source._mainTexture; name = source.name; }
		public Color color { get { return _color; } set { _color = value; } }
		public Texture mainTexture { get { return _mainTexture; } set { _mainTexture = value; } }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Font : Object { }
	public class AudioClip : Object { }

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		int[][] subTriangles = new int[][] { new int[0] };
		/// <summary>
		/// The getters give the stored array itself, so changing its elements changes the mesh;
		/// Unity's vertices and uv getters return copies.
		/// </summary>
		public Vector3[] vertices { get { return _vertices; } set { _vertices = value ?? new Vector3[0]; } }
		public Vector2[] uv { get { return _uv; } set { _uv = value ?? new Vector2[0]; } }
		/// <summary>
		/// The getter gives only the first submesh's triangles here, while Unity's triangles getter
		/// returns the triangles of all submeshes together.
		/// </summary>
		public int[] triangles { get { return subTriangles[0]; } set { subTriangles = new int[][] { value ?? new int[0] }; } }
		public int subMeshCount
		{
			get { return subTriangles.Length; }
			set { int[][] t = new int[Math.Max(1, value)][]; for (int i = 0; i < t.Length; i++) t[i] = i < subTriangles.Length ? subTriangles[i] : new int[0]; subTriangles = t; }
		}
		public void SetTriangles(int[] triangles, int submesh) { if (submesh >= subTriangles.Length) subMeshCount = submesh + 1; subTriangles[submesh] = triangles ?? new int[0]; }
		public void Clear() { _vertices = new Vector3[0]; _uv = new Vector2[0]; subTriangles = new int[][] { new int[0] }; }
		/// <summary>
		/// Both do nothing in this stub, while Unity's recompute the mesh bounds and the vertex
		/// normals.
		/// </summary>
		public void RecalculateBounds() { }
		public void RecalculateNormals() { }

		// Axis-aligned bounds of the vertices; false when there are none.
		internal bool Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = new Vector3();
			if (_vertices.Length == 0) return false;
			min = max = _vertices[0];
			foreach (Vector3 v in _vertices)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			return true;
		}
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		// As Unity: reading it from an empty filter gives a new mesh.
		public Mesh mesh { get { if (_mesh == null) _mesh = new Mesh(); return _mesh; } set { _mesh = value; } }
		internal Mesh meshOrNull { get { return _mesh; } }
	}

	public class Renderer : Component
	{
		bool _enabled = true;
		Material[] materials = new Material[0];
		bool ownMaterial;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
		// As Unity: the first read gives the renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					Material m = materials.Length > 0 && materials[0] != null ? new Material(materials[0]) : new Material(Shader.Find("Diffuse"));
					if (materials.Length > 0 && materials[0] != null) m.name = materials[0].name + " (Instance)";
					SetFirst(m);
					ownMaterial = true;
				}
				return materials[0];
			}
			set { SetFirst(value); ownMaterial = true; }
		}
		public Material sharedMaterial { get { return materials.Length > 0 ? materials[0] : null; } set { SetFirst(value); ownMaterial = false; } }
		public Material[] sharedMaterials { get { return (Material[])materials.Clone(); } set { materials = value == null ? new Material[0] : (Material[])value.Clone(); ownMaterial = false; } }
		void SetFirst(Material m) { if (materials.Length == 0) materials = new Material[1]; materials[0] = m; }
		internal void AfterClone() { materials = (Material[])materials.Clone(); ownMaterial = false; }
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; } }
	}

	public class BoxCollider : Collider { }

	public class TextMesh : Component
	{
		string _text = "";
		public string text { get { return _text; } set { _text = value; } }
	}

	public class AudioSource : Behaviour
	{
		// What was played on this source, for the host and tests; playing is cleared by Stop.
		internal List<AudioClip> played = new List<AudioClip>();
		internal bool playing;
		public void PlayOneShot(AudioClip clip) { played.Add(clip); playing = clip != null; }
		public void Stop() { playing = false; }
	}

	public class Camera : Behaviour
	{
		internal float fieldOfView = 60f;
		TransparencySortMode _sort;
		float[] _cull = new float[32];
		public TransparencySortMode transparencySortMode { get { return _sort; } set { _sort = value; } }
		public float[] layerCullDistances { get { return _cull; } set { _cull = value; } }

		// The first live camera of the scene, preferring one named "Main Camera".
		public static Camera main
		{
			get
			{
				// Unity picks the enabled camera tagged MainCamera and gives null when there is
				// none; this stub goes by the name and falls back to the first active camera.
				Camera first = null;
				foreach (GameObject g in Engine.Objects)
				{
					if (!g.activeInHierarchy) continue;
					Camera c = g.GetComponent<Camera>();
					if (c == null) continue;
					if (g.name == "Main Camera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		float Aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

		// z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float nx = 2f * position.x / Screen.width - 1f, ny = 2f * position.y / Screen.height - 1f;
			Vector3 local = new Vector3(nx * TanHalf * Aspect * position.z, ny * TanHalf * position.z, position.z);
			return transform.position + transform.rotation.Rotate(local);
		}

		// Screen pixels from the bottom left; z is the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = transform.rotation.Inverse().Rotate(Vector3.Sub(world, transform.position));
			if (local.z == 0f) return new Vector3(0, 0, 0);
			float nx = local.x / (local.z * TanHalf * Aspect), ny = local.y / (local.z * TanHalf);
			return new Vector3((nx + 1f) / 2f * Screen.width, (ny + 1f) / 2f * Screen.height, local.z);
		}
	}
}
