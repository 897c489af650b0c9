// Stand-in for the engine's AudioClip, AudioSource and AudioListener: nothing is heard, but playback follows simulated time.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		readonly int _samples, _channels, _frequency;

		AudioClip(string name, int samples, int channels, int frequency)
		{
			this.name = name;
			_samples = samples;
			_channels = channels;
			_frequency = frequency;
		}

		/// <summary>Seconds.</summary>
		public float length { get { return _frequency > 0 ? (float)((double)_samples / _frequency) : 0f; } }
		/// <summary>Samples per channel.</summary>
		public int samples { get { return _samples; } }
		public int channels { get { return _channels; } }
		public int frequency { get { return _frequency; } }
		public bool isReadyToPlay { get { return true; } }

		/// <summary>A clip from the bytes of a RIFF/WAVE file (only the header is read); null when they are not one.</summary>
		internal static AudioClip FromWav(string name, byte[] data)
		{
			string problem = ReadWav(data, out int samples, out int channels, out int frequency);
			if (problem != null)
			{
				Debug.LogWarning("Audio clip '" + name + "' could not be read: " + problem);
				return null;
			}
			return new AudioClip(name, samples, channels, frequency);
		}

		static string ReadWav(byte[] data, out int samples, out int channels, out int frequency)
		{
			samples = channels = frequency = 0;
			if (data == null || data.Length < 12) return "too short for a WAVE file";
			if (Tag(data, 0) != "RIFF" || Tag(data, 8) != "WAVE") return "not a RIFF/WAVE file";
			int format = -1, blockAlign = 0, bits = 0;
			long dataBytes = -1, factSamples = -1;
			long pos = 12;
			while (pos + 8 <= data.Length)
			{
				string id = Tag(data, (int)pos);
				long size = U32(data, (int)pos + 4);
				int body = (int)pos + 8;
				long available = data.Length - body;
				if (id == "fmt ")
				{
					if (size < 16 || available < 16) return "the fmt chunk is too short";
					format = U16(data, body);
					channels = U16(data, body + 2);
					frequency = (int)U32(data, body + 4);
					blockAlign = U16(data, body + 12);
					bits = U16(data, body + 14);
				}
				else if (id == "fact" && available >= 4)
				{
					factSamples = U32(data, body);
				}
				else if (id == "data")
				{
					// A streamed file may give a size larger than what is there.
					dataBytes = Math.Min(size, available);
				}
				pos = body + size + (size & 1);
			}
			if (format < 0) return "no fmt chunk";
			if (dataBytes < 0) return "no data chunk";
			if (channels <= 0 || frequency <= 0) return "no channels or no sample rate";
			if (blockAlign <= 0) blockAlign = channels * Math.Max(bits / 8, 1);
			bool plain = format == 1 || format == 3 || format == 0xFFFE;
			samples = !plain && factSamples >= 0 ? (int)factSamples : (int)(dataBytes / blockAlign);
			return null;
		}

		static string Tag(byte[] data, int at) { return Encoding.ASCII.GetString(data, at, 4); }
		static uint U32(byte[] data, int at) { return BinaryPrimitives.ReadUInt32LittleEndian(data.AsSpan(at, 4)); }
		static ushort U16(byte[] data, int at) { return BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(at, 2)); }
	}

	/// <summary>
	/// Plays a clip in simulated (unscaled) time: isPlaying holds for the clip's length divided by
	/// the pitch, for ever when looping; time and timeSamples follow, and setting them seeks.
	/// Disabling the source or its object stops it; playOnAwake plays the clip when it wakes or is
	/// enabled again.
	/// </summary>
	public sealed class AudioSource : Behaviour
	{
		const double Tolerance = 1e-4;

		AudioClip _clip;
		float _volume = 1f, _pitch = 1f;
		bool _loop;

		bool playing;
		float anchorReal;     // the moment (realtimeSinceStartup) at which the position was anchorPos
		double anchorPos;     // seconds into the clip; before anchorReal (a delayed start) the position stays there
		double stoppedPos;    // where the next Play starts after a seek while stopped
		List<float> oneShotEnds = new List<float>();
		bool awakeHandled;
		int lastSeen = -1;

		public AudioClip clip
		{
			get { return _clip; }
			set
			{
				Observe();
				if (ReferenceEquals(_clip, value)) return;
				// A new clip stops what was playing.
				playing = false;
				stoppedPos = 0;
				_clip = value;
			}
		}
		public float volume { get { return _volume; } set { _volume = Math.Max(0f, Math.Min(value, 1f)); } }
		public float pitch
		{
			get { return _pitch; }
			set
			{
				Observe();
				Rebase();
				_pitch = Math.Max(-3f, Math.Min(value, 3f));
			}
		}
		public bool loop
		{
			get { return _loop; }
			set
			{
				Observe();
				Rebase();
				_loop = value;
			}
		}
		public bool playOnAwake { get; set; } = true;

		static float Now { get { return Time.realtimeSinceStartup; } }
		bool Live { get { return !destroyed && enabled && gameObject != null && gameObject.activeInHierarchy; } }

		internal override void ResetClone()
		{
			playing = false;
			stoppedPos = 0;
			oneShotEnds = new List<float>();
			awakeHandled = false;
			lastSeen = -1;
		}

		internal override void EngineUpdate()
		{
			Observe();
			if (!Live) return;
			lastSeen = Time.frameCount;
			Settle();
			oneShotEnds.RemoveAll(end => Now >= end - Tolerance);
		}

		// Catches up with what happened since the last look: a stop while disabled or inactive, and
		// playOnAwake once the engine has woken the source (or enabled it again).
		void Observe()
		{
			if (!Live)
			{
				Halt();
				awakeHandled = false;
				return;
			}
			if (awakeHandled && lastSeen >= 0 && lastSeen < Time.frameCount - 1)
			{
				// Not seen by the engine for a frame: it was disabled or inactive in between.
				Halt();
				awakeHandled = false;
			}
			if (!awakeHandled && awoken)
			{
				awakeHandled = true;
				lastSeen = Time.frameCount;
				if (playOnAwake && _clip != null && !playing) Begin(0f);
			}
		}

		void Halt()
		{
			playing = false;
			stoppedPos = 0;
			oneShotEnds.Clear();
		}

		// Position without wrapping or ending (seconds into the clip).
		double RawPosition()
		{
			float now = Now;
			if (now <= anchorReal) return anchorPos;
			return anchorPos + (now - anchorReal) * (double)_pitch;
		}

		// Ends a play that ran past the clip (unless looping).
		void Settle()
		{
			if (!playing || _clip == null) return;
			if (_loop) return;
			if (Now <= anchorReal) return;
			double raw = RawPosition();
			double length = _clip.length;
			if (raw >= length - Tolerance || raw < 0)
			{
				playing = false;
				stoppedPos = 0;
			}
		}

		double Position()
		{
			Settle();
			if (_clip == null) return 0;
			if (!playing) return stoppedPos;
			double raw = RawPosition();
			double length = _clip.length;
			if (_loop)
			{
				if (length <= 0) return 0;
				raw %= length;
				if (raw < 0) raw += length;
				return raw;
			}
			return Math.Max(0, Math.Min(raw, length));
		}

		// Makes the present position the anchor, before the rate or the wrapping changes.
		void Rebase()
		{
			if (!playing || Now <= anchorReal) return;
			double pos = Position();
			if (!playing) return;
			anchorPos = pos;
			anchorReal = Now;
		}

		void Begin(float delay)
		{
			double start = playing ? 0 : stoppedPos;
			playing = true;
			anchorReal = Now + Math.Max(delay, 0f);
			anchorPos = start;
			stoppedPos = 0;
		}

		bool CanPlay()
		{
			Observe();
			if (_clip == null) return false;
			if (!Live)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return false;
			}
			return true;
		}

		/// <summary>Plays the clip from the start (or from where it was sought to while stopped).</summary>
		public void Play()
		{
			if (CanPlay()) Begin(0f);
		}

		/// <summary>Plays the clip after the given number of seconds; isPlaying is true while it waits.</summary>
		public void PlayDelayed(float delay)
		{
			if (CanPlay()) Begin(delay);
		}

		/// <summary>Plays another clip on top, without touching clip or time; it counts towards isPlaying.</summary>
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Observe();
			if (clip == null) return;
			if (!Live)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			float rate = Math.Abs(_pitch);
			oneShotEnds.Add(rate <= 0f ? float.PositiveInfinity : Now + clip.length / rate);
		}

		public void Stop()
		{
			Observe();
			Halt();
		}

		public bool isPlaying
		{
			get
			{
				Observe();
				if (!Live) return false;
				Settle();
				if (playing) return true;
				float now = Now;
				foreach (float end in oneShotEnds) if (now < end - Tolerance) return true;
				return false;
			}
		}

		/// <summary>Seconds into the clip; setting it seeks (clamped to the clip).</summary>
		public float time
		{
			get { Observe(); return (float)Position(); }
			set { Observe(); Seek(value); }
		}

		/// <summary>Samples into the clip (time * frequency); setting it seeks.</summary>
		public int timeSamples
		{
			get
			{
				Observe();
				if (_clip == null || _clip.frequency <= 0) return 0;
				return (int)Math.Floor(Position() * _clip.frequency + 1e-6);
			}
			set
			{
				Observe();
				if (_clip == null || _clip.frequency <= 0) return;
				Seek((double)value / _clip.frequency);
			}
		}

		void Seek(double seconds)
		{
			if (_clip == null) return;
			Settle();
			double pos = Math.Max(0, Math.Min(seconds, _clip.length));
			if (!playing)
			{
				stoppedPos = pos;
				return;
			}
			anchorPos = pos;
			if (Now > anchorReal) anchorReal = Now;
		}
	}

	/// <summary>The ear of the scene; nothing is heard here, so it only has to exist.</summary>
	public sealed class AudioListener : Behaviour { }
}
