/*
 * Handles the settings screen, where option buttons are grouped under named parent objects.
 * OnActivate, raised by a checkbox, maps the parent name and button name to a FlagFlash field,
 * saves with Synchronize and updates the checkmarks so only the chosen button of the group shows
 * one. OnEnable copies the stored settings onto the checkmarks and only then sets _bStarted, so
 * activations arriving before the first enable are ignored.
 */
using UnityEngine;

public class FFSettingManager : MonoBehaviour {

	#region Constants

	/// <summary>
	/// These must equal the scene object names; OnActivate and UpdateCheckmarkAll compare names
	/// against them.
	/// </summary>
	internal struct ObjectNames
	{
		public const string ShowBtnsRoot = "ShowBtns";
		public const string ShowOnBtn = "ShowOnBtn";
		public const string ShowOffBtn = "ShowOffBtn";

		public const string OrderBtnsRoot = "OrderBtns";
		public const string RandomBtn = "RandomBtn";
		public const string InOrderBtn = "InOrderBtn";

		public const string ProgressionBtnsRoot = "ProgressionBtns";
		public const string ProgressionAutoBtn = "ProgressionAutoBtn";
		/// <summary>
		/// The string value, not the constant's name, is what is matched.
		/// </summary>
		public const string ProgressionManualBtn = "ProgressionManuBtn";

		public const string ReadBtnsRoot = "ReadBtns";
		public const string ReadOnBtn = "ReadOnBtn";
		public const string ReadOffBtn = "ReadOffBtn";

		public const string SpeedBtnsRoot = "SpeedBtns";
		public const string SpeedFastBtn = "SpeedFastBtn";
		public const string SpeedNormalBtn = "SpeedNormalBtn";
		public const string SpeedSlowBtn = "SpeedSlowBtn";
	}

	#endregion

	private UserSettings.FlagFlash userConfig {
		get {
			return SharedSettings.currentUser.flagFlash;
		}
	}

	bool _bStarted;

	void Awake() {
		CountriesInfo.SharedInstance.SetLanguageFromSettings();
		Localization.instance.currentLanguage = SharedSettings.common.language.ToString();
	}

	void Start () {
	
	}

	void OnEnable() {
		UpdateCheckmarkAll();
		_bStarted = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnActivate(bool bChecked) {

		DebugUtil.Log(UICheckbox.current.gameObject.name + " OnActivate: " + bChecked);
		// Events before the first OnEnable are dropped, so the initial checkbox states do not
		// overwrite saved settings.
		if (!_bStarted) {
			return;
		}
		// Only the newly checked button acts; the event for the one being unchecked is ignored.
		if (!bChecked) {
			return;
		}

		string buttonName = UICheckbox.current.gameObject.name;
		string root = UICheckbox.current.gameObject.transform.parent.gameObject.name;
		// Example: RandomBtn under OrderBtns sets isRandomOrder true; InOrderBtn under the same
		// parent sets it false.
		switch (root) {
		case ObjectNames.ShowBtnsRoot:
			userConfig.enableDisplayCountryName = (buttonName == ObjectNames.ShowOnBtn);
			break;
		case ObjectNames.OrderBtnsRoot:
			userConfig.isRandomOrder = (buttonName == ObjectNames.RandomBtn);
			break;
		case ObjectNames.ProgressionBtnsRoot:
			userConfig.autoMotion = (buttonName == ObjectNames.ProgressionAutoBtn);
			break;
		case ObjectNames.ReadBtnsRoot:
			userConfig.enableSpeech = (buttonName == ObjectNames.ReadOnBtn);
			break;
		case ObjectNames.SpeedBtnsRoot:
			if (buttonName == ObjectNames.SpeedFastBtn) {
				userConfig.cardSpeed = UserSettings.FlagFlash.CardSpeed.Fast;
			} else if (buttonName == ObjectNames.SpeedNormalBtn) {
				userConfig.cardSpeed = UserSettings.FlagFlash.CardSpeed.Normal;
			} else if (buttonName == ObjectNames.SpeedSlowBtn) {
				userConfig.cardSpeed = UserSettings.FlagFlash.CardSpeed.Slow;
			} else {
				DebugUtil.AssertWithMessage(false, "unknown speed");
				return;
			}
			break;
		// A parent outside these groups leaves settings and checkmarks unchanged.
		default:
			return;
		}
		// Saved only after a recognised change.
		SharedSettings.currentUser.Synchronize();
		DebugUtil.Log(SharedSettings.common.ToString());
		DebugUtil.Log(SharedSettings.currentUser.flagFlash.ToString());

		UpdateCheckmark(UICheckbox.current.gameObject.transform);

	}

	/// <summary>
	/// Each sibling with a "Checkmark" child shows it only if its name equals the checked button's
	/// name; siblings without one are skipped.
	/// </summary>
	void UpdateCheckmark(Transform checkedObject) {
		DebugUtil.Log("UpdateCheckmark: checked " + checkedObject.gameObject.name);

		Transform parent = checkedObject.parent;

		foreach (Transform btn in parent) {
			Transform checkBox = btn.FindChild("Checkmark");
			if (checkBox) {
				checkBox.gameObject.SetActive(btn.gameObject.name == checkedObject.gameObject.name);
			}
		}
	}

	void UpdateCheckmarkAll() {
		// GameObject.Find sees only active objects, so all five group roots must be active when
		// this runs.
		Transform checkedButton,
		show = GameObject.Find(ObjectNames.ShowBtnsRoot).transform,
		order = GameObject.Find(ObjectNames.OrderBtnsRoot).transform,
		progression = GameObject.Find(ObjectNames.ProgressionBtnsRoot).transform,
		read = GameObject.Find(ObjectNames.ReadBtnsRoot).transform,
		speed = GameObject.Find(ObjectNames.SpeedBtnsRoot).transform;
	
		checkedButton = show.FindChild(userConfig.enableDisplayCountryName ? ObjectNames.ShowOnBtn : ObjectNames.ShowOffBtn);
		UpdateCheckmark (checkedButton);
		checkedButton = order.FindChild(userConfig.isRandomOrder ? ObjectNames.RandomBtn : ObjectNames.InOrderBtn);
		UpdateCheckmark (checkedButton);
		checkedButton = progression.FindChild(userConfig.autoMotion ? ObjectNames.ProgressionAutoBtn : ObjectNames.ProgressionManualBtn);
		UpdateCheckmark (checkedButton);
		checkedButton = read.FindChild(userConfig.enableSpeech ? ObjectNames.ReadOnBtn : ObjectNames.ReadOffBtn);
		UpdateCheckmark (checkedButton);

		// A cardSpeed matching none of the three values leaves the speed checkmarks as they were.
		if (userConfig.cardSpeed == UserSettings.FlagFlash.CardSpeed.Fast) {
			checkedButton = speed.FindChild(ObjectNames.SpeedFastBtn);
			UpdateCheckmark (checkedButton);
		}
		if (userConfig.cardSpeed == UserSettings.FlagFlash.CardSpeed.Normal) {
			checkedButton = speed.FindChild(ObjectNames.SpeedNormalBtn);
			UpdateCheckmark (checkedButton);
		}
		if (userConfig.cardSpeed == UserSettings.FlagFlash.CardSpeed.Slow) {
			checkedButton = speed.FindChild(ObjectNames.SpeedSlowBtn);
			UpdateCheckmark (checkedButton);
		}
	}
}
