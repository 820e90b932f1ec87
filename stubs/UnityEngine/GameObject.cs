// Stand-in for the Unity engine's GameObject and Transform for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		Transform _transform;
		internal bool active = true, dontDestroy, isAsset;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		// An asset (a loaded prefab) is kept out of the scene: no callbacks, not found, not listed.
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			if (!asset) Engine.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<GameObject> sub = new List<GameObject>();
			_transform.CollectObjects(sub);
			bool[] before = new bool[sub.Count];
			for (int i = 0; i < sub.Count; i++) before[i] = sub[i].activeInHierarchy;
			active = value;
			if (isAsset) return;
			for (int i = 0; i < sub.Count; i++)
				if (before[i] != sub[i].activeInHierarchy) sub[i].ActivationChanged(!before[i]);
		}

		internal void ActivationChanged(bool nowActive)
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (nowActive) { mb.DoAwake(); mb.DoEnable(); }
				else mb.DoDisable();
			}
		}

		// Unity 4: returns null (and logs) when the class is unknown.
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null) { Debug.Log("AddComponent: class '" + className + "' not found"); return null; }
			return AddComponentOfType(t);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponentOfType(typeof(T)); }

		internal Component AddComponentOfType(Type t)
		{
			if (!typeof(Component).IsAssignableFrom(t) || t.IsAbstract || t == typeof(Transform)) { Debug.Log("AddComponent: can't add " + t.Name); return null; }
			foreach (RequireComponentAttribute r in t.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				if (r.type != null && GetComponent(r.type) == null) AddComponentOfType(r.type == typeof(Collider) ? typeof(BoxCollider) : r.type);
			Component c = Engine.Create(t);
			c.go = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !isAsset && activeInHierarchy) { mb.DoAwake(); if (!mb.destroyed) mb.DoEnable(); }
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}

		// Active objects of the scene by name.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.Objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		// The plane is 10x10 in XZ, as Unity's, with a renderer and a collider.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject g = new GameObject(type.ToString());
			Mesh mesh = new Mesh();
			mesh.name = type.ToString();
			mesh.vertices = new Vector3[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(-5, 0, 5), new Vector3(5, 0, 5) };
			mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
			mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1 };
			g.AddComponent<MeshFilter>().mesh = mesh;
			g.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" };
			g.AddComponent<BoxCollider>();
			return g;
		}
	}

	public class Transform : Component
	{
		internal Vector3 lpos;
		internal Quaternion lrot = Quaternion.identity;
		internal Vector3 lscale = new Vector3(1, 1, 1);
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		internal Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localEulerAngles { get { return lrot.ToEuler(); } set { lrot = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return _parent == null ? lpos : _parent.TransformPoint(lpos); }
			set { lpos = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		/// <summary>
		/// In this stub, rotation, like localRotation, is internal and cannot be used from game
		/// code, unlike Unity, where both are public.
		/// </summary>
		internal Quaternion rotation
		{
			get { return _parent == null ? lrot : Quaternion.Mul(_parent.rotation, lrot); }
			set { lrot = _parent == null ? value : Quaternion.Mul(_parent.rotation.Inverse(), value).Normalized(); }
		}
		public Vector3 eulerAngles { get { return rotation.ToEuler(); } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? lscale : Vector3.Scale(_parent.lossyScale, lscale); } }

		// As Unity 4: the world position, rotation and scale stay.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (value == _parent) return;
				if (value == this) { Debug.Log("Transform '" + name + "' can't be its own parent; its parent stays"); return; }
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				lscale = value == null ? s : Vector3.Div(s, value.lossyScale);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { lrot = Quaternion.Mul(lrot, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle))).Normalized(); }
		public void Translate(Vector3 translation) { position = position + rotation.Rotate(translation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 r = lpos + lrot.Rotate(Vector3.Scale(lscale, p));
			return _parent == null ? r : _parent.TransformPoint(r);
		}
		internal Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 r = _parent == null ? w : _parent.InverseTransformPoint(w);
			return Vector3.Div(lrot.Inverse().Rotate(Vector3.Sub(r, lpos)), lscale);
		}
		internal Vector3 InverseTransformVector(Vector3 v)
		{
			Vector3 r = _parent == null ? v : _parent.InverseTransformVector(v);
			return Vector3.Div(lrot.Inverse().Rotate(r), lscale);
		}
		internal void CollectObjects(List<GameObject> into)
		{
			into.Add(gameObject);
			foreach (Transform c in children.ToArray()) c.CollectObjects(into);
		}
		internal Transform FindPath(string path)
		{
			Transform t = this;
			if (string.IsNullOrEmpty(path)) return t;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}
}
