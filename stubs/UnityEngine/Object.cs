// Stand-in for the Unity engine's Object, Component, Behaviour, MonoBehaviour, coroutines and attributes for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		// As Unity's: a destroyed object compares equal to null and is false.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object exists) { return exists != null; }
		/// <summary>
		/// This is plain reference equality, so a destroyed object here does not Equals null;
		/// Unity's Equals follows the same null rule as its == operator.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { if (obj != null) Engine.MarkForDestroy(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static Object Instantiate(Object original) { return Engine.Clone(original); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.dontDestroy = true;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public Renderer renderer { get { return go == null ? null : go.renderer; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return go == null ? null : go.GetComponent<T>(); }
		public override string name { get { return go == null ? base.name : go.name; } set { if (go != null) go.name = value; else base.name = value; } }
	}

	/// <summary>
	/// This stub's Behaviour is empty and lacks the enabled property that Unity's Behaviour has.
	/// </summary>
	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledNow;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			c.Resume();
			return c;
		}

		// Calls a message by name on the most derived class that declares it (any visibility), logging its exception.
		internal bool Send(string message, object arg = null)
		{
			MethodInfo m = FindMethod(GetType(), message);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (r is IEnumerator) StartCoroutine((IEnumerator)r);
			}
			catch (TargetInvocationException e) { Engine.LogException(this, message, e.InnerException); }
			catch (Exception e) { Engine.LogException(this, message, e); }
			return true;
		}

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo FindMethod(Type t, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((t, name), out found)) return found;
			for (Type c = t; found == null && c != null && c != typeof(MonoBehaviour); c = c.BaseType)
				foreach (MethodInfo m in c.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length <= 1
						&& (m.GetParameters().Length == 0 || m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(AnimationEvent))))
					{ found = m; if (m.GetParameters().Length == 0) break; }
			methods[(t, name)] = found;
			return found;
		}

		internal void DoAwake() { if (awoken) return; awoken = true; Send("Awake"); }
		internal void DoEnable() { if (enabledNow) return; enabledNow = true; Send("OnEnable"); }
		internal void DoDisable() { coroutines.Clear(); if (!enabledNow) return; enabledNow = false; Send("OnDisable"); }
	}

	public sealed class Coroutine
	{
		MonoBehaviour owner;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		float waitUntil = -1f;
		Coroutine waitFor;
		internal bool done;
		internal int frame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; if (routine != null) stack.Push(routine); else done = true; }

		// Runs the routine until its next yield; returns whether it finished.
		internal void Resume()
		{
			frame = Engine.frame;
			while (!done)
			{
				if (waitFor != null && !waitFor.done) return;
				waitFor = null;
				if (waitUntil >= 0f && Time.time < waitUntil) return;
				waitUntil = -1f;
				if (stack.Count == 0) { done = true; return; }
				IEnumerator e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Engine.LogException(owner, "coroutine", ex); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				object y = e.Current;
				if (y is WaitForSeconds) { waitUntil = Time.time + ((WaitForSeconds)y).seconds; return; }
				if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine) { waitFor = (Coroutine)y; continue; }
				return;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponentAttribute : Attribute
	{
		internal Type type;
		public RequireComponentAttribute(Type requiredComponent) { type = requiredComponent; }
	}

	/// <summary>
	/// These enums declare only some of Unity's members, each with Unity's value.
	/// </summary>
	public enum WrapMode { Once = 1, Loop = 2 }
	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }
	public enum KeyCode { Escape = 27 }
	public enum TransparencySortMode { Orthographic = 2 }
	public enum PrimitiveType { Plane = 4 }
	public enum TextAnchor { UpperCenter = 1, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5 }
	public enum TextAlignment { Left, Center, Right }
}
