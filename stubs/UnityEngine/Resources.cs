// Stand-in for the engine's Resources folder: prefabs come from the scene builders (Host.RegisterPrefab),
// files from the Resources folder beside the program: .txt/.bytes as TextAsset, .png/.jpg as
// Texture2D, .wav as AudioClip. What is not there is null, as in the engine.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data;
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Prefab(path) ?? File(path);
			return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Finish();
			return op;
		}

		static Object Prefab(string path) { return Host.LoadPrefab(path); }

		static Object File(string path)
		{
			string basePath = Path.Combine(folder, path);
			foreach (string ext in new[] { ".txt", ".bytes", ".png", ".jpg", ".wav" })
			{
				string file = basePath + ext;
				if (!System.IO.File.Exists(file)) continue;
				byte[] data = System.IO.File.ReadAllBytes(file);
				string name = Path.GetFileName(path);
				switch (ext)
				{
					case ".png":
					case ".jpg":
						Texture2D texture = new Texture2D(2, 2);
						texture.LoadImage(data);
						texture.name = name;
						return texture;
					case ".wav":
						return AudioClip.FromWav(name, data);
					default:
						return new TextAsset { data = data, name = name };
				}
			}
			return null;
		}
	}
}
