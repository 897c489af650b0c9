/*
 * Finds the quiz scene's objects by fixed hierarchy paths, most under the object named 2D and the
 * result dialog ones by global path. The 2D root and its GUI camera are cached in static fields,
 * which OnDestroy clears so the next load of the scene looks them up again.
 */
using UnityEngine;

public class FQSceneObject : MonoBehaviour
{
	private static GameObject 	_go2DRoot;
	private static Camera		_camera2D;
	//---- Properties ---------------------
	private static GameObject Root2D
	{
		// The lookup reruns whenever the cached reference compares equal to null, which for Unity
		// objects includes destroyed ones.
		get { if (_go2DRoot == null) { _go2DRoot = GameObject.Find("2D"); }
			  return _go2DRoot; }
	}
	
	public static Camera Camera2D
	{
		get { if (_camera2D == null) { _camera2D = Root2D.transform.FindChild("GUI Camera").GetComponent<Camera>(); }
			  return _camera2D; }
	}
	//---- Public methods -----------------
	// 2D階層 -----------------------------
	public static GameObject Selection()
	{
		return FindGameObjectOn2D("Selection");
	}
	public static GameObject CountryFlagDialog(int i)
	{
		return FindGameObjectOn2D("CountryFlagDialog" + i);
	}
	public static GameObject SelectButton(int i)
	{
		return FindGameObjectOn2D("Selection/SelectButton" + i);
	}
	public static GameObject FaderScreen()
	{
		return FindGameObjectOn2D("FaderScreen");
	}

	public static GameObject ResultDlg()
	{
		// Searched from the scene top under MessageDlg, which the additively loaded result scene
		// provides; returns null until it has loaded.
		return GameObject.Find("MessageDlg/ResultDialog");
	}

	public static GameObject ResultDlgRewardBtnSet()
	{
		return GameObject.Find("MessageDlg/ResultDialog/rewardButtonSet");
	}
	
	public static GameObject ResultDlgRewardBtn()
	{
		return GameObject.Find("MessageDlg/ResultDialog/rewardButtonSet/CommonBtn0L");
	}
	
	public static GameObject ResultDlgBackBtn()
	{
		return GameObject.Find("MessageDlg/ResultDialog/BackBtn");
	}

	public static GameObject ClearMedalsArea()
	{
		return FindGameObjectOn2D("ClearMedalsArea");
	}

	private static GameObject FindGameObjectOn2D(string path)
	{
		// A missing path surfaces here as an exception rather than a null result.
		return Root2D.transform.FindChild(path).gameObject;
	}
	//---- Unity methods ------------------
	private void Awake()
	{

	}
	
	// Use this for initialization
	private void Start()
	{

	}

	void OnDestroy()
	{
		DestroyAll();
	}
	
	private void DestroyAll()
	{
		_go2DRoot = null;
		_camera2D = null;
	}

	//====== public class ========
	public class Component
	{
		public static backToTitle BackBtn()
		{
			return Root2D.transform.FindChild("Control Panel/Anchor - Control Back/BackButton").GetComponent<backToTitle>();
		}
	}
}
