// Stand-in for the engine's legacy Animation, AnimationState, AnimationClip, AnimationEvent, AnimationCurve and Keyframe.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>A message sent to the animated object when play passes <see cref="time"/>.</summary>
	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }

		internal AnimationEvent Copy() { return (AnimationEvent)MemberwiseClone(); }
	}

	/// <summary>
	/// A clip: a name, a length and events. In the engine the length comes from the keys, which
	/// are not rebuilt here, so scene builders give it: <c>new AnimationClip("Name", 1.5f)</c>.
	/// </summary>
	public sealed class AnimationClip : Object
	{
		readonly float _length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip() : this("", 0f) { }
		public AnimationClip(string name, float length)
		{
			this.name = name;
			_length = Math.Max(0f, length);
		}

		public float length { get { return _length; } }

		/// <summary>Keeps a copy of the event, as the engine does; events stay in time order.</summary>
		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null) throw new ArgumentNullException("evt");
			AnimationEvent copy = evt.Copy();
			int i = events.Count;
			while (i > 0 && events[i - 1].time > copy.time) i--;
			events.Insert(i, copy);
		}
	}

	public sealed class AnimationState
	{
		internal readonly Animation owner;
		internal AnimationClip _clip;
		internal float _time;
		bool _enabled;
		internal int startFrame;
		internal bool fromInclusive;
		internal int generation;

		internal AnimationState(Animation owner, string name, AnimationClip clip)
		{
			this.owner = owner;
			this.name = name;
			_clip = clip;
		}

		public string name { get; set; }
		public AnimationClip clip { get { return _clip; } }
		public float length { get { return _clip != null ? _clip.length : 0f; } }
		public float speed { get; set; } = 1f;

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get { return _time; }
			set
			{
				_time = value;
				fromInclusive = true;
				generation++;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? _time / length : 0f; }
			set { time = value * length; }
		}

		/// <summary>Whether the state plays; turning it off pauses it where it is.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (value == _enabled) return;
				if (value) Begin();
				else
				{
					_enabled = false;
					generation++;
				}
			}
		}

		internal void Begin()
		{
			_enabled = true;
			startFrame = Time.frameCount;
			fromInclusive = true;
			generation++;
		}

		internal void Halt()
		{
			_enabled = false;
			_time = 0f;
			fromInclusive = true;
			generation++;
		}
	}

	/// <summary>
	/// Legacy animation: clips by name, played in simulated time (scaled by each state's speed).
	/// A clip plays once: it stops at its end (and rewinds).
	/// The engine's sampling of curves is not rebuilt; events are sent as messages when play passes
	/// their time. A state that starts in a frame first moves in the next one.
	/// </summary>
	public sealed class Animation : Behaviour
	{
		const float Tolerance = 1e-5f;

		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queue = new List<AnimationState>();
		AnimationClip _clip;
		bool awakeHandled;
		int lastSeen = -1;

		public bool playAutomatically { get; set; } = true;

		/// <summary>The default clip (Play() plays it); setting one that is not in the list adds it under its name.</summary>
		public AnimationClip clip
		{
			get { return _clip; }
			set
			{
				Observe();
				_clip = value;
				if (value != null && Find(value.name) == null) AddClip(value, value.name);
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				Observe();
				return Find(name);
			}
		}

		AnimationState Find(string name)
		{
			foreach (AnimationState s in states) if (s.name == name) return s;
			return null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
			{
				Debug.LogError("Animation.AddClip: the clip is null.");
				return;
			}
			AnimationState existing = Find(newName);
			if (existing != null)
			{
				existing._clip = clip;
				return;
			}
			states.Add(new AnimationState(this, newName, clip));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = Find(name);
			return s != null ? s.clip : null;
		}

		public bool isPlaying
		{
			get
			{
				Observe();
				if (!Live) return false;
				if (queue.Count > 0) return true;
				foreach (AnimationState s in states) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			Observe();
			if (!Live) return false;
			foreach (AnimationState s in states) if (s.name == name && s.enabled) return true;
			foreach (AnimationState s in queue) if (s.name == name) return true;
			return false;
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			Observe();
			if (_clip == null) return false;
			return Play(_clip.name);
		}

		/// <summary>Plays the named clip and stops the others; a clip already playing goes on from where it is.</summary>
		public bool Play(string animation)
		{
			Observe();
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\n"
					+ "Please attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
				return false;
			}
			if (!gameObject.activeInHierarchy) return false;
			StartOnly(state);
			return true;
		}

		void StartOnly(AnimationState state)
		{
			queue.Clear();
			foreach (AnimationState s in states) if (s != state && (s.enabled || s.time != 0f)) s.Halt();
			if (!state.enabled) state.Begin();
		}

		/// <summary>Plays the named clip once every other has finished (at once when none plays).</summary>
		public AnimationState PlayQueued(string animation)
		{
			Observe();
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be queued because it couldn't be found!");
				return null;
			}
			if (!gameObject.activeInHierarchy) return null;
			if (queue.Count == 0 && !AnyEnabled()) StartOnly(state);
			else queue.Add(state);
			return state;
		}

		/// <summary>Stops (and rewinds) every clip.</summary>
		public void Stop()
		{
			Observe();
			HaltAll();
		}

		/// <summary>Stops (and rewinds) the named clip.</summary>
		public void Stop(string name)
		{
			Observe();
			queue.RemoveAll(s => s.name == name);
			foreach (AnimationState s in states) if (s.name == name) s.Halt();
		}

		bool AnyEnabled()
		{
			foreach (AnimationState s in states) if (s.enabled) return true;
			return false;
		}

		void HaltAll()
		{
			queue.Clear();
			foreach (AnimationState s in states) s.Halt();
		}

		bool Live { get { return !destroyed && enabled && gameObject != null && gameObject.activeInHierarchy; } }

		internal override void ResetClone()
		{
			List<AnimationState> copies = new List<AnimationState>();
			foreach (AnimationState s in states)
			{
				copies.Add(new AnimationState(this, s.name, s.clip) { speed = s.speed });
			}
			states = copies;
			queue = new List<AnimationState>();
			awakeHandled = false;
			lastSeen = -1;
		}

		// Catches up with what happened since the last look: a disabled or inactive animation stops
		// and rewinds, and once woken (or enabled again) it plays its default clip if it plays automatically.
		void Observe()
		{
			if (!Live)
			{
				if (AnyEnabled() || queue.Count > 0) HaltAll();
				awakeHandled = false;
				return;
			}
			if (awakeHandled && lastSeen >= 0 && lastSeen < Time.frameCount - 1)
			{
				HaltAll();
				awakeHandled = false;
			}
			if (!awakeHandled && awoken)
			{
				awakeHandled = true;
				lastSeen = Time.frameCount;
				if (playAutomatically && _clip != null)
				{
					if (Find(_clip.name) == null) AddClip(_clip, _clip.name);
					StartOnly(Find(_clip.name));
				}
			}
		}

		internal override void EngineUpdate()
		{
			Observe();
			if (!Live) return;
			int frame = Time.frameCount;
			lastSeen = frame;
			float dt = Time.deltaTime;
			foreach (AnimationState s in states.ToArray())
			{
				if (!Live) return;
				if (s.enabled && s.startFrame != frame && states.Contains(s)) Advance(s, dt);
			}
			if (Live && queue.Count > 0 && !AnyEnabled())
			{
				AnimationState next = queue[0];
				queue.RemoveAt(0);
				List<AnimationState> rest = new List<AnimationState>(queue);
				StartOnly(next);
				queue.AddRange(rest);
			}
		}

		void Advance(AnimationState s, float dt)
		{
			float length = s.length;
			float from = s._time;
			float to = from + dt * s.speed;
			bool inclusive = s.fromInclusive;
			s.fromInclusive = false;
			bool ended = s.speed > 0f ? to >= length - Tolerance : (s.speed < 0f && to <= Tolerance);
			if (ended)
			{
				to = Math.Max(0f, Math.Min(to, length));
				// Stopped (and rewound) before its events go out, so that they may play it again.
				s.Halt();
			}
			else s._time = to;
			Fire(s, from, to, inclusive);
		}

		// Sends the events whose time lies between from and to (from itself only when inclusive),
		// in the order play meets them.
		void Fire(AnimationState s, float from, float to, bool inclusive)
		{
			AnimationClip clip = s.clip;
			if (clip == null || clip.events.Count == 0 || from == to && !inclusive) return;
			int generation = s.generation;
			List<KeyValuePair<double, AnimationEvent>> due = new List<KeyValuePair<double, AnimationEvent>>();
			bool forward = to >= from;
			foreach (AnimationEvent e in clip.events) Consider(due, e, e.time, from, to, inclusive);
			due.Sort((a, b) => forward ? a.Key.CompareTo(b.Key) : b.Key.CompareTo(a.Key));
			foreach (KeyValuePair<double, AnimationEvent> pair in due)
			{
				if (!Live || s.generation != generation) return;
				Send(pair.Value);
			}
		}

		static void Consider(List<KeyValuePair<double, AnimationEvent>> due, AnimationEvent e, double at, float from, float to, bool inclusive)
		{
			bool inside = to >= from
				? (inclusive ? at >= from : at > from) && at <= to
				: (inclusive ? at <= from : at < from) && at >= to;
			if (inside) due.Add(new KeyValuePair<double, AnimationEvent>(at, e));
		}

		// Sends the event to the object's scripts with the parameter that the receiving method takes:
		// the event for an AnimationEvent, 0 for a float or an int, else null (the engine's event
		// parameters are not rebuilt, as nothing sets them).
		// Where the animated object has no receiver, the nearest parent that has one gets it: scene
		// builders hang an animated button under the script that handles its clip's events.
		void Send(AnimationEvent e)
		{
			if (string.IsNullOrEmpty(e.functionName)) return;
			MethodInfo receiver = null;
			GameObject target = gameObject;
			for (Transform t = transform; t != null && receiver == null; t = t.parent)
			{
				target = t.gameObject;
				receiver = Receiver(target, e.functionName);
			}
			if (receiver == null)
			{
				Debug.LogError("AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
				return;
			}
			object value = null;
			ParameterInfo[] ps = receiver.GetParameters();
			if (ps.Length == 1)
			{
				Type t = ps[0].ParameterType;
				if (t == typeof(float)) value = 0f;
				else if (t == typeof(int)) value = 0;
				else if (t == typeof(AnimationEvent)) value = e;
			}
			Messages.Send(target, e.functionName, value, SendMessageOptions.DontRequireReceiver);
		}

		static MethodInfo Receiver(GameObject go, string name)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1) return m;
					}
				}
			}
			return null;
		}
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	/// <summary>A curve through keys: cubic Hermite between keys from their tangents, held flat outside them.</summary>
	public sealed class AnimationCurve
	{
		Keyframe[] _keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])_keys.Clone(); }
			set
			{
				Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				// Stable sort by time.
				for (int i = 1; i < copy.Length; i++)
				{
					Keyframe k = copy[i];
					int j = i - 1;
					while (j >= 0 && copy[j].time > k.time) { copy[j + 1] = copy[j]; j--; }
					copy[j + 1] = k;
				}
				_keys = copy;
			}
		}

		public float Evaluate(float time)
		{
			if (_keys.Length == 0) return 0f;
			if (_keys.Length == 1 || time <= _keys[0].time) return _keys[0].value;
			Keyframe lastKey = _keys[_keys.Length - 1];
			if (time >= lastKey.time) return lastKey.value;
			int i = 0;
			while (i < _keys.Length - 2 && time >= _keys[i + 1].time) i++;
			Keyframe a = _keys[i], b = _keys[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float s = (time - a.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}
	}
}
