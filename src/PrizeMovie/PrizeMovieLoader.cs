using UnityEngine;

namespace PrizeMovie {
	/// <summary>
	/// Starts the prize movie: keeps the area and the event mode, then loads the movie scene.
	/// CountryArea.None opens the movies without an event (from the suitcase).
	/// </summary>
	public class PrizeMovieLoader {
		public static CountryArea recentCountryArea { get; set; }
		public static bool isMovieEventMode { get; set; }
		public static void StartEvent(CountryArea area) {
			// Stored before the scene load so the movie scene can read which area earned the movie.
			PrizeMovieLoader.recentCountryArea = area;
			PrizeMovieLoader.isMovieEventMode = (area != CountryArea.None);
			SceneChange.GetGlobalThisComponent().StartLoadLevel ("PrizeMovie");
		}
	}
}
