/*
 * オブジェクト階層を管理
 */
using System;
using UnityEngine;

namespace SpinningGlobe {
	/// <summary>
	/// Static lookups of the scene's fixed objects by absolute path; each getter calls
	/// GameObject.Find on every call and asserts the result with DebugUtil, so callers that need an
	/// object often should keep it, as SGFlagObject does in its static fields.
	/// </summary>
	public static class SGHierarchy {
		// 親オブジェクトのPath定数
		private static string MainCameraPath = "/3D/Main Camera";
		private static string GUIRootPath = "/2D";
		private static string GUICameraPath = "/2D/GUI Camera";
		private static string UIControlPanelPath = "/2D/Control Panel";
		private static string EarthPath = "/3D/Earth";
		/// <summary>
		/// Child paths are built from EarthPath and CountryInfoPanelPath, so renaming either moves
		/// every path built from it.
		/// </summary>
		private static string EarthCloudPath = EarthPath + "/Cloud";
		private static string FlagsPath = EarthPath + "/Flags";
		private static string MoonPath = "/3D/Moon";
		private static string SelectedFlagEffectPath = EarthPath + "/Selected Flag - Effect";
		private static string SelectedFlagIconPath = EarthPath + "/Selected Flag - Icon";
		private static string CountryInfoPanelPath = GUIRootPath + "/Panel - Country Info";
		private static string CountryInfoPanelAnchorPath = CountryInfoPanelPath + "/Anchor - Country Info";
		private static string SelectedCountryInfo1Path = CountryInfoPanelAnchorPath + "/CountryName1";
		private static string SelectedCountryInfo2Path = CountryInfoPanelAnchorPath + "/CountryName2";
		
		public static GameObject GetMainCamera() {
			// GameObject.Find returns only active objects, so the target must be active when this
			// is called.
			GameObject obj = GameObject.Find(MainCameraPath);
			DebugUtil.AssertWithMessage(obj != null, "MainCamera is null");
			return obj;
		}
		
		public static GameObject GetGUIRoot() {
			GameObject obj = GameObject.Find(GUIRootPath);
			
			DebugUtil.AssertWithMessage(obj != null, "GUIRoot is null");
			return obj;
		}
		
		public static GameObject GetGUICamera() {
			GameObject obj = GameObject.Find(GUICameraPath);
			DebugUtil.AssertWithMessage(obj != null, "GUICamera is null");
			return obj;
		}
		
		public static GameObject GetUIControlPanel() {
			GameObject obj = GameObject.Find(UIControlPanelPath);
			DebugUtil.AssertWithMessage(obj != null, "UIControlPanel is null");
			return obj;
		}
		
		/// <summary>
		/// SGFlagObject uses this object's transform as the globe centre for its facing test.
		/// </summary>
		public static GameObject GetEarth() {
			GameObject obj = GameObject.Find(EarthPath);
			DebugUtil.AssertWithMessage(obj != null, "Earth is null");
			return obj;
		}

		public static GameObject GetEarthCloud() {
			GameObject obj = GameObject.Find(EarthCloudPath);
			DebugUtil.AssertWithMessage(obj != null, "EarthCloud is null");
			return obj;
		}

		/// <summary>
		/// Parent of all flags; BroadcastMessage calls from any flag travel through it.
		/// </summary>
		public static GameObject GetFlags() {
			GameObject obj = GameObject.Find(FlagsPath);
			DebugUtil.AssertWithMessage(obj != null, "Flags is null");
			return obj;
		}

		public static GameObject GetMoon() {
			GameObject obj = GameObject.Find(MoonPath);
			DebugUtil.AssertWithMessage(obj != null, "Moon is null");
			return obj;
		}
		
		public static GameObject GetSelectedFlagEffect() {
			GameObject obj = GameObject.Find(SelectedFlagEffectPath);
			DebugUtil.AssertWithMessage(obj != null, "selected flag effect is null");
			return obj;
		}

		public static GameObject GetSelectedFlagIcon() {
			GameObject obj = GameObject.Find(SelectedFlagIconPath);
			DebugUtil.AssertWithMessage(obj != null, "selected flag icon is null");
			return obj;
		}
		
		/// <summary>
		/// Needs to be active when the first flag starts, since the flag reads the component from
		/// it then.
		/// </summary>
		public static GameObject GetCountryInfoPanel() {
			GameObject obj = GameObject.Find(CountryInfoPanelPath);
			DebugUtil.AssertWithMessage(obj != null, "selected country info panel is null");
			return obj;
		}
		
		/// <summary>
		/// These two are found under the panel's anchor, two levels below the GUI root.
		/// </summary>
		public static GameObject GetSelectedCountryInfo1() {
			GameObject obj = GameObject.Find(SelectedCountryInfo1Path);
			DebugUtil.AssertWithMessage(obj != null, "selected country info 1 is null");
			return obj;
		}
		
		public static GameObject GetSelectedCountryInfo2() {
			GameObject obj = GameObject.Find(SelectedCountryInfo2Path);
			DebugUtil.AssertWithMessage(obj != null, "selected country info 2 is null");
			return obj;
		}
		
	}
}
