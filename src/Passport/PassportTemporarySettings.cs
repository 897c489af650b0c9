/*
 * Holds one shared working copy of the passport being edited: Reset loads it from user settings,
 * callers change it, and Apply writes it back and persists it.
 */
using UnityEngine;

namespace Passport
{
	public sealed class PassportTemporarySettings
	{
		public PassportTemporarySettings(){}

		static PassportTemporarySettings _shared = new PassportTemporarySettings();
		public static PassportTemporarySettings shared
		{
			get { return _shared; }
		}

		public string name { get; set; }
		public UserSettings.UserId.Gender gender { get; set; }
		public UserSettings.UserId.CaseColor caseColor { get; set; }
		public Texture2D rawTexture { get; set; }
		public Texture2D trimedTexture { get; set; }
		/// <summary>
		/// Static, unlike the other members, and set only by Reset.
		/// </summary>
		public static CreateMode createMode { get; private set; }

		public void Reset(UserSettings userSettings)
		{
			name = userSettings.userId.name;
			caseColor = userSettings.userId.caseColor;
			gender = userSettings.userId.gender;
			rawTexture = null;
			trimedTexture = userSettings.userId.faceImage;
			// An empty stored name means no passport exists yet, so Create; otherwise _Update.
			createMode = string.IsNullOrEmpty(name) ? CreateMode.Create : CreateMode._Update;
		}

		public bool Apply(UserSettings userSettings)
		{
			userSettings.userId.name = name;
			userSettings.userId.caseColor = caseColor;
			userSettings.userId.gender = gender;
			userSettings.userId.faceImage = trimedTexture;
			rawTexture = null;
			trimedTexture = null;

			// Returns whatever Synchronize reports for persisting the user settings.
			return userSettings.Synchronize();
		}
	}
}
