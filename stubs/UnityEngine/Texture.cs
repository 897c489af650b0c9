// Stand-in for the engine's Texture, Texture2D (real pixels, PNG/JPEG through StbImageSharp/StbImageWriteSharp), WebCamTexture, WebCamDevice and the texture enums.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;

		// The 8-bit RGBA value a colour is stored as (rounded and clamped, as the texture memory holds it).
		internal static byte ToByte(float v)
		{
			if (float.IsNaN(v) || v <= 0f) return 0;
			if (v >= 1f) return 255;
			return (byte)(v * 255f + 0.5f);
		}

		// Maps a coordinate outside 0..size-1 back inside, by repeating or clamping.
		internal static int Wrap(int v, int size, TextureWrapMode mode)
		{
			if (mode == TextureWrapMode.Clamp) return v < 0 ? 0 : (v >= size ? size - 1 : v);
			int m = v % size;
			return m < 0 ? m + size : m;
		}
	}

	/// <summary>A texture whose pixels live in memory, row 0 at the bottom, as the engine counts them.</summary>
	public sealed class Texture2D : Texture
	{
		int _width, _height;
		TextureFormat _format;
		bool _mipmap;
		// RGBA, 4 bytes a pixel, row 0 = the bottom row.
		byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			if (width < 0 || height < 0) throw new ArgumentException("Failed to create texture because of invalid parameters.");
			_format = format;
			_mipmap = mipmap;
			Allocate(width, height);
		}

		void Allocate(int w, int h)
		{
			_width = w;
			_height = h;
			pixels = new byte[w * h * 4];
			if (!HasAlpha(_format)) for (int i = 3; i < pixels.Length; i += 4) pixels[i] = 255;
		}

		static bool HasAlpha(TextureFormat f) { return f != TextureFormat.RGB24; }

		public override int width { get { return _width; } }
		public override int height { get { return _height; } }

		public Color GetPixel(int x, int y)
		{
			if (_width == 0 || _height == 0) return new Color(0f, 0f, 0f, 0f);
			x = Wrap(x, _width, wrapMode);
			y = Wrap(y, _height, wrapMode);
			int i = (y * _width + x) * 4;
			return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
		}

		public Color[] GetPixels()
		{
			Color[] colors = new Color[_width * _height];
			for (int p = 0, i = 0; p < colors.Length; p++, i += 4)
			{
				colors[p] = new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
			}
			return colors;
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= _width || y >= _height) return;
			Store((y * _width + x) * 4, color);
		}

		/// <summary>Every pixel, row by row from the bottom left; the array must hold width*height colours.</summary>
		public void SetPixels(Color[] colors)
		{
			if (colors == null) throw new ArgumentNullException("colors");
			if (colors.Length < _width * _height)
			{
				throw new ArgumentException("SetPixels called with invalid number of pixels in the array: " + colors.Length + " for " + _width + "x" + _height);
			}
			for (int p = 0; p < _width * _height; p++) Store(p * 4, colors[p]);
		}

		void Store(int i, Color c)
		{
			pixels[i] = ToByte(c.r);
			pixels[i + 1] = ToByte(c.g);
			pixels[i + 2] = ToByte(c.b);
			pixels[i + 3] = HasAlpha(_format) ? ToByte(c.a) : (byte)255;
		}

		/// <summary>The engine uploads the pixels to the graphics card here; nothing is drawn, so the pixels already hold it all.</summary>
		public void Apply() { }

		/// <summary>Replaces size and pixels with a decoded PNG or JPEG; false (texture unchanged) for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 4) return false;
			bool png = data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47;
			bool jpeg = data[0] == 0xFF && data[1] == 0xD8;
			if (!png && !jpeg) return false;
			ImageResult image;
			try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (image == null || image.Data == null) return false;
			// A PNG keeps its alpha; a JPEG has none.
			_format = png ? TextureFormat.ARGB32 : TextureFormat.RGB24;
			_width = image.Width;
			_height = image.Height;
			pixels = FlipRows(image.Data, _width, _height, 4);
			return true;
		}

		/// <summary>The pixels as a PNG file (RGB for a format without alpha, else RGBA).</summary>
		public byte[] EncodeToPNG()
		{
			if (_width == 0 || _height == 0) return null;
			bool alpha = HasAlpha(_format);
			byte[] top = FlipRows(pixels, _width, _height, 4);
			StbImageWriteSharp.ColorComponents comps = StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha;
			if (!alpha)
			{
				byte[] rgb = new byte[_width * _height * 3];
				for (int p = 0; p < _width * _height; p++)
				{
					rgb[p * 3] = top[p * 4];
					rgb[p * 3 + 1] = top[p * 4 + 1];
					rgb[p * 3 + 2] = top[p * 4 + 2];
				}
				top = rgb;
				comps = StbImageWriteSharp.ColorComponents.RedGreenBlue;
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(top, _width, _height, comps, stream);
				return stream.ToArray();
			}
		}

		// Image files run from the top row down, the engine's textures from the bottom row up.
		static byte[] FlipRows(byte[] source, int w, int h, int bytesPerPixel)
		{
			int row = w * bytesPerPixel;
			byte[] result = new byte[row * h];
			for (int y = 0; y < h; y++) Buffer.BlockCopy(source, y * row, result, (h - 1 - y) * row, row);
			return result;
		}
	}

	public struct WebCamDevice
	{
		readonly string _name;
		readonly bool _front;
		internal WebCamDevice(string name, bool front) { _name = name; _front = front; }
		public string name { get { return _name; } }
		public bool isFrontFacing { get { return _front; } }
	}

	/// <summary>
	/// A camera stand-in: after Play it delivers frames of its requested size at its requested rate
	/// in simulated time. The picture is a generated gradient that moves with time (the front camera's
	/// and the back camera's differ). Before the first frame the size is 16x16, as on the device.
	/// </summary>
	public sealed class WebCamTexture : Texture
	{
		static readonly WebCamDevice[] knownDevices =
		{
			new WebCamDevice("Front Camera", true),
			new WebCamDevice("Back Camera", false),
		};

		const int placeholderSize = 16;
		bool playing;
		int playFrame;
		float playTime;
		bool delivered;
		int _width = placeholderSize, _height = placeholderSize;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName;
			this.requestedWidth = requestedWidth;
			this.requestedHeight = requestedHeight;
			this.requestedFPS = requestedFPS;
		}

		public static WebCamDevice[] devices { get { return (WebCamDevice[])knownDevices.Clone(); } }

		public string deviceName { get; set; }
		public int requestedWidth { get; set; }
		public int requestedHeight { get; set; }
		public float requestedFPS { get; set; }
		/// <summary>The feed of a desktop camera is upright.</summary>
		public int videoRotationAngle { get { return 0; } }

		public bool isPlaying { get { return playing; } }

		public override int width { get { Refresh(); return _width; } }
		public override int height { get { Refresh(); return _height; } }

		WebCamDevice? Device()
		{
			if (string.IsNullOrEmpty(deviceName)) return knownDevices[0];
			foreach (WebCamDevice d in knownDevices) if (d.name == deviceName) return d;
			return null;
		}

		public void Play()
		{
			if (playing) return;
			if (Device() == null)
			{
				Debug.LogError("Cannot start webcam: no device named '" + deviceName + "'.");
				return;
			}
			playing = true;
			playFrame = Time.frameCount;
			playTime = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			Refresh();
			playing = false;
		}

		float Fps { get { return requestedFPS > 0f ? requestedFPS : 30f; } }

		// The number of the newest camera frame at the given time, -1 before the first.
		int FrameAt(float realtime) { return (int)Math.Floor((realtime - playTime) * Fps + 1e-3f); }

		int LatestFrame()
		{
			if (!playing || Time.frameCount <= playFrame) return -1;
			return FrameAt(Time.realtimeSinceStartup);
		}

		void Refresh()
		{
			if (delivered || LatestFrame() < 0) return;
			delivered = true;
			_width = requestedWidth > 0 ? requestedWidth : 640;
			_height = requestedHeight > 0 ? requestedHeight : 480;
		}

		/// <summary>True in an engine frame in which the camera delivered a new picture.</summary>
		public bool didUpdateThisFrame
		{
			get
			{
				int latest = LatestFrame();
				if (latest < 0) return false;
				int before = Time.frameCount - 1 <= playFrame ? -1 : FrameAt(Time.realtimeSinceStartup - Host.FrameTime);
				Refresh();
				return latest > before;
			}
		}

		/// <summary>The current picture, row by row from the bottom left.</summary>
		public Color[] GetPixels()
		{
			Refresh();
			Color[] colors = new Color[_width * _height];
			if (!delivered) return colors;
			int frame = LatestFrame();
			if (frame < 0) frame = 0;
			float t = frame / Fps;
			bool front = Device()?.isFrontFacing ?? true;
			float phase = (float)(0.5 + 0.5 * Math.Sin(t * 2.0 * Math.PI * 0.25));
			for (int y = 0; y < _height; y++)
			{
				float v = _height > 1 ? (float)y / (_height - 1) : 0f;
				for (int x = 0; x < _width; x++)
				{
					float u = _width > 1 ? (float)x / (_width - 1) : 0f;
					float r = front ? u : 1f - u;
					float b = (u + v + phase) * 0.5f;
					if (b > 1f) b -= 1f;
					colors[y * _width + x] = new Color(r, v, b, 1f);
				}
			}
			return colors;
		}
	}
}
