/*
 * Static lookups for named children of the scene object "2D". The root and its GUI camera are
 * found lazily and cached, and OnDestroy clears both caches so the next access searches again.
 */
using UnityEngine;

public class FFSceneObject : MonoBehaviour
{

	#region Private Member
	private static GameObject _root2D;
	private static Camera _camera2D;
	#endregion

	#region Public Class

	#endregion

	#region Public Function Method
	/// <summary>
	/// The child name is the prefix plus the index, for example CountryFlagDialog0.
	/// </summary>
	public static GameObject CountryFlagDialog(int i) {
		return Root2D.transform.FindChild ("CountryFlagDialog" + i).gameObject;
	}
	public static GameObject FaderScreen() {
		return Root2D.transform.FindChild ("FaderScreen").gameObject;
	}
	public static GameObject StartDlg() {
		return Root2D.transform.FindChild ("MessageDlg/StartDlg").gameObject;
	}
	public static GameObject EndDlg() {
		return Root2D.transform.FindChild ("MessageDlg/EndDlg").gameObject;
	}

	public static GameObject Kokkie() {
		return Root2D.transform.FindChild ("Kokkie").gameObject;
	}
	#endregion

	#region Unity Method
	void OnDestroy() {
		DestroyAll();
	}
	#endregion

	#region Private Method
	static GameObject Root2D {
		get {
			if (_root2D == null) {
				_root2D = GameObject.Find("2D");
			}
			return _root2D;
		}
	}
	public static Camera Camera2D {
		get {
			if (_camera2D == null) {
				_camera2D = Root2D.transform.FindChild("GUI Camera").GetComponent<Camera>();
			}
			return _camera2D;
		}
	}

	/// <summary>
	/// Clears only the statics; the scene objects themselves are left alone.
	/// </summary>
	void DestroyAll() {
		_root2D = null;
		_camera2D = null;
	}
	#endregion

	#region DynamicObject
	public class Component
	{
		public static backToTitle BackBtn() {
			return Root2D.transform.FindChild ("Control Panel/Anchor - Control Back/BackButton").GetComponent<backToTitle>();
		}
	}
	#endregion
}
