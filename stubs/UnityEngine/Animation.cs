// Stand-in for the Unity engine's legacy Animation, AnimationClip, AnimationState, AnimationEvent and AnimationCurve for this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		internal float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
		internal Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	public class AnimationCurve
	{
		internal List<Keyframe> keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { foreach (Keyframe k in keys) AddKey(k); }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float s = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, s), new Keyframe(timeEnd, valueEnd, s, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}

		public int length { get { return keys.Count; } }

		// Returns the key's index, or -1 when a key already sits at that time.
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < keys.Count && keys[i].time < key.time) i++;
			if (i < keys.Count && keys[i].time == key.time) return -1;
			keys.Insert(i, key);
			return i;
		}
		// As Unity, the new key gets smooth tangents.
		public int AddKey(float time, float value)
		{
			int i = AddKey(new Keyframe(time, value));
			if (i >= 0) SmoothTangents(i, 0f);
			return i;
		}

		// Weight 0 gives both tangents the mean of the slopes to the neighbours; -1 and 1 lean to one side.
		public void SmoothTangents(int index, float weight)
		{
			if (index < 0 || index >= keys.Count) return;
			Keyframe k = keys[index];
			float? m1 = index > 0 ? Slope(keys[index - 1], k) : (float?)null;
			float? m2 = index < keys.Count - 1 ? Slope(k, keys[index + 1]) : (float?)null;
			float m = m1.HasValue && m2.HasValue ? 0.5f * (1f + weight) * m1.Value + 0.5f * (1f - weight) * m2.Value : (m1 ?? m2 ?? 0f);
			k.inTangent = k.outTangent = m;
			keys[index] = k;
		}
		static float Slope(Keyframe a, Keyframe b) { return b.time == a.time ? 0f : (b.value - a.value) / (b.time - a.time); }

		// Cubic Hermite between keys; clamped outside them.
		public float Evaluate(float time)
		{
			if (keys.Count == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Count - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (keys[i].time < time) i++;
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
		internal float EndTime { get { return keys.Count == 0 ? 0f : keys[keys.Count - 1].time; } }
	}

	public class AnimationEvent
	{
		string _functionName = "";
		float _time;
		public string functionName { get { return _functionName; } set { _functionName = value; } }
		public float time { get { return _time; } set { _time = value; } }
	}

	public class AnimationClip : Object
	{
		internal struct Binding { internal string path, property; internal Type type; internal AnimationCurve curve; }
		internal List<Binding> curves = new List<Binding>();
		internal List<AnimationEvent> events = new List<AnimationEvent>();
		WrapMode _wrapMode;
		public WrapMode wrapMode { get { return _wrapMode; } set { _wrapMode = value; } }

		// Replaces an earlier curve on the same path and property.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			string p = propertyName.StartsWith("m_") ? char.ToLowerInvariant(propertyName[2]) + propertyName.Substring(3) : propertyName;
			curves.RemoveAll(b => b.path == (relativePath ?? "") && b.property == p);
			if (curve != null) curves.Add(new Binding { path = relativePath ?? "", type = type, property = p, curve = curve });
		}
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
		internal float Length
		{
			get { float l = 0f; foreach (Binding b in curves) l = Math.Max(l, b.curve.EndTime); return l; }
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal string name;
		internal bool playing, fresh;
		float _speed = 1f, _time;
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
		public float speed { get { return _speed; } set { _speed = value; } }
		public float time { get { return _time; } set { _time = value; } }
		public float length { get { return clip.Length; } }
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		WrapMode _wrapMode;
		public WrapMode wrapMode { get { return _wrapMode; } set { _wrapMode = value; } }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }
		public bool isPlaying { get { return states.Exists(s => s.playing); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			if (clip != null) states.Add(new AnimationState(clip, newName));
		}

		// Stops the others; a state already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState st = this[animation];
			if (st == null) { Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in states) if (s != st && s.playing) { s.playing = false; s.time = 0f; }
			if (!st.playing) { st.playing = true; st.fresh = true; }
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0f; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.playing = false; s.time = 0f; } }

		internal void AfterClone()
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in states) copies.Add(new AnimationState(s.clip, s.name) { speed = s.speed, time = s.time, playing = s.playing, fresh = s.fresh });
			states = copies;
		}

		// One frame: advance the playing states, send the events passed, sample the curves.
		internal void Tick(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.playing || destroyed) continue;
				// This stub's AnimationState has no wrapMode of its own, unlike Unity, where a
				// state's wrapMode decides how it plays; here the clip's mode is used, and when
				// that is Default (0) the component's.
				WrapMode mode = s.clip.wrapMode != 0 ? s.clip.wrapMode : _wrapMode;
				float len = s.clip.Length, from = s.time, to = from + dt * s.speed;
				// Only Loop wraps in this stub; PingPong and ClampForever end like Once, stopping
				// and going back to time 0, whereas Unity plays PingPong back and forth and holds
				// a ClampForever state on its last frame.
				bool first = s.fresh && s.speed > 0f, stop = false, wrapped = mode == WrapMode.Loop && len > 0f && (to > len || to < 0f);
				s.fresh = false;
				// The state's time is wrapped back into 0 to len, unlike Unity, where a looping
				// state's time keeps growing past the clip's length and is only remapped for
				// sampling; with len 2 and to 5.5, 5.5 - 2 * floor(2.75) gives 1.5.
				if (wrapped) to = to > len ? to - len * (float)Math.Floor(to / len) : to + len * (float)Math.Ceiling(-to / len);
				else if (to >= len && s.speed > 0f) { to = len; stop = true; }
				else if (to <= 0f && s.speed < 0f) { to = 0f; stop = true; }
				s.time = to;
				Sample(s.clip, to);
				// Events after the pose, so a receiver sees where the clip got to.
				if (!wrapped) Events(s, from, to, first);
				else if (s.speed > 0f) { Events(s, from, len, first); Events(s, 0f, to, true); }
				else { Events(s, from, 0f, first); Events(s, len, to, true); }
				if (stop && s.playing && s.time == to) { s.playing = false; s.time = 0f; }
			}
		}

		void Events(AnimationState s, float from, float to, bool inclusiveFrom)
		{
			foreach (AnimationEvent e in s.clip.events.ToArray())
			{
				bool hit = from <= to ? (e.time > from || (inclusiveFrom && e.time == from)) && e.time <= to
					: (e.time < from || (inclusiveFrom && e.time == from)) && e.time >= to;
				if (!hit || destroyed || gameObject == null) continue;
				bool received = false;
				foreach (Component c in gameObject.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed) received |= ((MonoBehaviour)c).Send(e.functionName, e);
				if (!received) Debug.Log("AnimationEvent '" + e.functionName + "' has no receiver!");
			}
		}

		void Sample(AnimationClip clip, float t)
		{
			List<Transform> rotated = new List<Transform>();
			foreach (AnimationClip.Binding b in clip.curves)
			{
				// Curves on any type but Transform, and any property but the x, y, z and w of
				// localPosition, localScale and localRotation, are skipped in this stub, unlike
				// Unity, which also animates the properties of other components.
				if (b.type != null && b.type != typeof(Transform)) continue;
				Transform tr = transform.FindPath(b.path);
				if (tr == null) continue;
				float v = b.curve.Evaluate(t);
				int dot = b.property.LastIndexOf('.');
				if (dot < 0) continue;
				string prop = b.property.Substring(0, dot), axis = b.property.Substring(dot + 1);
				if (prop == "localPosition") tr.lpos = Set(tr.lpos, axis, v);
				else if (prop == "localScale") tr.lscale = Set(tr.lscale, axis, v);
				else if (prop == "localRotation")
				{
					Quaternion q = tr.lrot;
					if (axis == "x") q.x = v; else if (axis == "y") q.y = v; else if (axis == "z") q.z = v; else if (axis == "w") q.w = v;
					tr.lrot = q;
					rotated.Add(tr);
				}
			}
			foreach (Transform tr in rotated) tr.lrot = tr.lrot.Normalized();
		}
		static Vector3 Set(Vector3 p, string axis, float v)
		{
			if (axis == "x") p.x = v; else if (axis == "y") p.y = v; else if (axis == "z") p.z = v;
			return p;
		}
	}
}
