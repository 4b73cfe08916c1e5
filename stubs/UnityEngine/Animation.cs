// Stand-in for the Unity engine's legacy animation: curves, clips that write a curve's value to a
// field of a component while they play, and the Animation component with its states.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public int length { get { return keys.Length; } }

		/// <summary>Straight lines between the keys, held outside them.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}

	public class AnimationClip : Object
	{
		readonly List<(string path, Type type, string property, AnimationCurve curve)> curves = new List<(string, Type, string, AnimationCurve)>();

		/// <summary>The time of the last key of its curves.</summary>
		public float length
		{
			get
			{
				float end = 0f;
				foreach (var c in curves) if (c.curve.length > 0) end = Math.Max(end, c.curve.keys[c.curve.length - 1].time);
				return end;
			}
		}

		/// <summary>
		/// While the clip plays, the curve's value goes to that field or property of that component
		/// ("name", or "name.x" of a Vector3) on the object at relativePath below the animated one.
		/// </summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves.Add((relativePath, type, propertyName, curve));
		}

		internal void Write(GameObject root, float time)
		{
			foreach (var c in curves)
			{
				Transform target = root.transform;
				foreach (string part in c.path.Split('/', StringSplitOptions.RemoveEmptyEntries))
				{
					target = Array.Find(target.children.ToArray(), t => t.name == part);
					if (target is null) break;
				}
				Component component = target is null ? null : target.gameObject.components.Find(x => c.type.IsInstanceOfType(x));
				if (component == null) continue;
				string[] names = c.property.Split('.');
				float value = c.curve.Evaluate(time);
				FieldInfo field = c.type.GetField(names[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				PropertyInfo prop = field == null ? c.type.GetProperty(names[0]) : null;
				object current = field != null ? field.GetValue(component) : prop.GetValue(component);
				if (current is Vector3 v && names.Length > 1)
				{
					if (names[1] == "x") v.x = value; else if (names[1] == "y") v.y = value; else v.z = value;
					current = v;
				}
				else current = value;
				if (field != null) field.SetValue(component, current); else prop.SetValue(component, current);
			}
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;
		public float speed = 1f;
		public float time;
		public float weight = 1f;
		public bool enabled;

		public float length { get { return clip.length; } }
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	/// <summary>
	/// A playing state's time moves by speed times the frame step; it stops past its end, or before
	/// 0 when the speed is negative.
	/// </summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		[NonSerialized] Dictionary<string, AnimationState> states;

		public AnimationState this[string name]
		{
			get
			{
				if (states == null) states = new Dictionary<string, AnimationState>();
				if (!states.ContainsKey(name) && clip != null && clip.name == name) states[name] = new AnimationState { clip = clip };
				return states.TryGetValue(name, out AnimationState state) ? state : null;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (states != null) foreach (AnimationState s in states.Values) if (s.playing) return true;
				return false;
			}
		}

		public bool Play()
		{
			AnimationState state = clip == null ? null : this[clip.name];
			if (state == null) return false;
			state.enabled = state.playing = true;
			return true;
		}

		public void Stop()
		{
			if (states != null) foreach (AnimationState s in states.Values) { s.playing = s.enabled = false; s.time = 0f; }
		}

		public void Rewind()
		{
			if (states != null) foreach (AnimationState s in states.Values) s.time = 0f;
		}

		/// <summary>Writes the values of the enabled states at their current time.</summary>
		public void Sample()
		{
			if (states != null) foreach (AnimationState s in states.Values) if (s.enabled) s.clip.Write(gameObject, s.time);
		}

		internal override void EngineEnabled() { if (playAutomatically) Play(); }

		internal override void EngineUpdate()
		{
			if (states == null) return;
			foreach (AnimationState s in states.Values)
			{
				if (!s.playing) continue;
				s.time += s.speed * Time.FrameStep;
				if (s.speed >= 0 ? s.time >= s.length : s.time <= 0f)
				{
					s.time = s.speed >= 0 ? s.length : 0f;
					s.playing = s.enabled = false;
				}
				s.clip.Write(gameObject, s.time);
			}
		}
	}
}
