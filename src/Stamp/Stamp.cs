using UnityEngine;
using System;

/// 全てのステッカーを取ったかどうか
/// 全てのステッカーステージをクリアしたかどうか
namespace Stamp {
	public enum GameCode {
		MP,
		MQ,
		FQ,
	}

	public class StampCompleteChecker {
		public static bool IsCompleteAll() {
			// Returns true only if every game code reports completion for each area that passes
			// the filter below. Game codes without a case in IsCompete always count as incomplete.
			foreach (GameCode gamecode in Enum.GetValues(typeof(GameCode))) {
				foreach (CountryArea area in Enum.GetValues(typeof(CountryArea))) {
					if (area == CountryArea.None) continue;
					else if (area != CountryArea.Oceania) {
						// オセアニアのみ確認する
						continue;
					}
					if (!IsCompete(area, gamecode)) return false;
				}
			}
			return true;
		}

		public static bool IsCompete(CountryArea area, GameCode gameCode) {
			switch (gameCode) {
			case GameCode.MP: return IsCompleteMP(area);
			case GameCode.MQ: return IsCompleteMQ(area);
			case GameCode.FQ: return IsCompleteFQ(area);
			}
			return false;
		}

		public static bool IsCompleteMP(CountryArea area) {
			UserSettings.MapPuzzle mapPuzzle = SharedSettings.currentUser.mapPuzzle;
			// The ALL_ entries follow ALL_ASIA in order, so ALL_ASIA plus the
			// area's value selects a region-wide category. This matches only while CountryArea's
			// values follow that order.
			UserSettings.MapPuzzle.ProgressCategory category = UserSettings.MapPuzzle.ProgressCategory.ALL_ASIA + (int)area;
			return (mapPuzzle.CategoryProgressStatus(category) == UserSettings.MapPuzzle.ProgressStatus.Accomplished);
		}

		public static bool IsCompleteMQ(CountryArea area) {
			UserSettings.MapQuiz mapQuiz = SharedSettings.currentUser.mapQuiz;
			// Same mapping as the map puzzle: ALL_ASIA plus the area's value gives a region-wide
			// MapQuiz category.
			UserSettings.MapQuiz.ProgressCategory category = UserSettings.MapQuiz.ProgressCategory.ALL_ASIA + (int)area;
			return (mapQuiz.CategoryProgressStatus(category) == UserSettings.MapQuiz.ProgressStatus.Accomplished);
		}

		public static bool IsCompleteFQ(CountryArea area) {
			UserSettings.FlagQuiz flagQuiz = SharedSettings.currentUser.flagQuiz;
			// Same mapping: ALL_ASIA plus the area's value gives a region-wide FlagQuiz category.
			UserSettings.FlagQuiz.ProgressCategory category = UserSettings.FlagQuiz.ProgressCategory.ALL_ASIA + (int)area;
			return (flagQuiz.CategoryProgressStatus(category) == UserSettings.FlagQuiz.ProgressStatus.Accomplished);
		}
	}

	public class StampEventLoader {
		public static GameCode recentGameCode { get; set; }
		public static CountryArea recentCountryArea { get; set; }
		public static void StartEvent(GameCode gameCode, CountryArea area) {
			// Stored in static properties before the scene load so the StampGetEvent scene can
			// read which game and area earned the stamp.
			StampEventLoader.recentGameCode = gameCode;
			StampEventLoader.recentCountryArea = area;
			SceneChange.GetGlobalThisComponent().StartLoadLevel ("StampGetEvent");
		}
	}
}
