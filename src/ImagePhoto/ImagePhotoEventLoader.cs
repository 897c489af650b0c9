using UnityEngine;

namespace ImagePhoto {
	/// <summary>
	/// Starts the photo event: keeps the mode, sets IPContext, then loads the photo scene.
	/// </summary>
	public class ImagePhotoEventLoader {
		public enum startingMode {
			photographing,
			photographing_stamp,
			album,
		}

		public static startingMode recentMode { get; set; }
		public static void startEvent(startingMode mode, CountryArea area, int part) {
			// Stored before the scene load so the photo scene can read how it was started.
			ImagePhotoEventLoader.recentMode = mode;
			IPContext.area = area;
			IPContext.part = part;
			IPContext.launch = (mode == startingMode.album) ? IPContext.startingMode.album : IPContext.startingMode.photographing;
			SceneChange.GetGlobalThisComponent().StartLoadLevel ("ImagePhoto");
		}
	}
}
