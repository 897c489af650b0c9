/*
 * Runs a scene change as a fade out, an asynchronous load and a fade in, and keeps a list of
 * visited scene names for back navigation. StartLoadLevel hands a FadeOut to a FadeScreen on the
 * same object, with FinishedFadeScreen as its callback. When that fade ends, the loading screen
 * and activity indicator appear and a coroutine loads the scene, then starts the fade in, whose
 * end clears isActive. The three public delegates are one-shot: each is called at its step and
 * then set to null, so callers must set them again for every change. The loading UI objects are
 * looked up once in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneChange : MonoBehaviour {

#region Enum

	private enum Phase {
		Idle,
		FadeOut,
		SceneLoading,
		FadeIn,
	};

#endregion
	
#region Delegates

	public delegate void DelegateDidFadeIn(SceneChange sceneChange);
	public delegate void DelegateDidFadeOut(SceneChange sceneChange);
	public delegate void DelegateLoadedLevel(SceneChange sceneChange);
	
#endregion

#region Private static
	
	private static readonly float _defaultFadeOutDuration		= 1.0f;
	private static readonly float _defaultFadeInDuration		= 1.0f;

	// get history root scene name
	private static readonly string _rootSceneName 				= "Title";
#endregion


#region delegateDidFadeOut

	public DelegateDidFadeOut	delegateDidFadeOut 			{ get; set; }
	public DelegateLoadedLevel	delegateLoadedLevel			{ get; set; }
	public DelegateDidFadeIn	delegateDidFadeIn 			{ get; set; }

#endregion

#region isActive

	public bool					isActive 					{ get { return _isActive; } }

#endregion

#region fade load level and push scene name history

	/// <summary>
	/// The name is pushed after the load starts, so the last entry in the history stands for the
	/// scene now being loaded.
	/// </summary>
	public void StartLoadLevelWithPushHistory(string name) {
		StartLoadLevel( name );
		_sceneHistroyList.Add( name );
	}

	public void StartLoadLevelWithPushHistory(string name, float fadeOutDuration, float fadeInDuration) {
		StartLoadLevel( name, fadeOutDuration, fadeInDuration );
		_sceneHistroyList.Add( name );
	}

#endregion

#region pop back last scene history and load level

	// load back last scene..., you can specified fade in/out duration time
	public bool StartLoadLevelWithPopHistory(){
		return StartLoadLevelWithPopHistory (_defaultFadeOutDuration, _defaultFadeInDuration);
	}

	public bool StartLoadLevelWithPopHistory(float fadeOutDuration, float fadeInDuration){
		
		string previousSceneName = null;

		// The target is the entry before the current one. For example, [Title, Menu, Shop] loads
		// Menu and leaves [Title, Menu], while a one-entry list loads the root scene and ends
		// empty.
		if (_sceneHistroyList.Count > 1) {
			previousSceneName = _sceneHistroyList [_sceneHistroyList.Count - 2];
		} else {// if history pool is under bounds
			previousSceneName = _rootSceneName;
		}

		if (_sceneHistroyList.Count > 0) { // pop back last scene in last
			_sceneHistroyList.RemoveAt (_sceneHistroyList.Count - 1);
		}
		StartLoadLevel (previousSceneName, fadeOutDuration, fadeInDuration);

		return true;
	}
#endregion

#region get history scene names

	/// <summary>
	/// Returns the live list rather than a copy, so any change a caller makes alters the history
	/// that the pop methods use.
	/// </summary>
	public List<string> sceneHistroyList{ get { return _sceneHistroyList; } }

#endregion
	
#region Public methods
	// not caching scene name
	public void StartLoadLevel(string name) {
		StartLoadLevel( name, _defaultFadeOutDuration, _defaultFadeInDuration );
	}
	
	public void StartLoadLevel(string name, float fadeOutDuration, float fadeInDuration) {
		_fadeInDuration	= fadeInDuration;

		_sceneName	= name;
		_phase		= Phase.FadeOut;
		
		// The FadeScreen is fetched or added only on the first call, and its fadeObject is taken
		// from _loadingBG at that moment only.
		if (_fadeScreen == null) {
			_fadeScreen = FadeScreen.GetThisComponent(gameObject);
			_fadeScreen.fadeObject = _loadingBG;
		}
		
		_fadeScreen.delegateFinishedFadeScreen	= FinishedFadeScreen;
		_fadeScreen.StartFade(FadeScreen.FadeType.Out, fadeOutDuration);
		
		_isActive = true;
	}

	[Obsolete]
	public void CompletedLoadLevel() {
		StopActivityIndicator();
	}
	
    public static SceneChange GetGlobalThisComponent() {
		GameObject		commonObjects = GameObject.FindWithTag("CommonObjects");
		SceneChange		component = null;

		// Returns null when no object carries the CommonObjects tag, or when neither that object
		// nor its children has this component.
		if (commonObjects) {
			component =	commonObjects.transform.GetComponentInChildren<SceneChange>();
		}

		return component;
	}
	
	public static SceneChange GetThisComponent(GameObject go) {
		SceneChange component = go.GetComponent<SceneChange> ();

		if (component == null) {
			component = (SceneChange)go.AddComponent ("SceneChange");
		}

		return component;
	}

#endregion

#region Lifecycle analyzers

	void Start() 
	{
		string	path = "/Common Objects";
		GameObject commonObjects = GameObject.Find(path);
		
		if (commonObjects != null) {
			// Keeping the common objects alive across scene loads lets the loading UI, and any
			// components on it, survive the change.
			DontDestroyOnLoad(commonObjects);
			string	uiPath = "Loding UI Root(2D)";
			Transform loadingUIRoot = commonObjects.transform.Find(uiPath);
	
			if (loadingUIRoot != null) {
				_loadingRoot = loadingUIRoot.gameObject;

				if (_loadingRoot != null && !_loadingRoot.activeSelf) {
					_loadingRoot.SetActive(true);
				}

				Transform loadingTransform = loadingUIRoot.Find("Loading");
				
				if (loadingTransform != null) {
					_loadingScreen = loadingTransform.gameObject;
					// The loading screen starts hidden and is shown only while a scene loads.
					_loadingScreen.SetActive(false);
				}
				
				Transform bgTransform = loadingUIRoot.Find("BG");
	
				if (bgTransform != null) {
					_loadingBG = bgTransform.gameObject;
				}
			}
		}
	}
	
	void Update() {
		// On the first frame after the fade in starts, the indicator is stopped and the phase
		// returns to Idle, so the indicator goes off without waiting for the fade in to finish.
		if (_phase == Phase.FadeIn) {
			// エラー回収
			StopActivityIndicator();
			
			_phase = Phase.Idle;
		}
	}

  	private void FinishedFadeScreen(FadeScreen fadeScreen) 
  	{ 
		if (fadeScreen.fadeType == FadeScreen.FadeType.Out) {
			
			if (delegateDidFadeOut != null) {
				delegateDidFadeOut(this);	
				delegateDidFadeOut = null;
			}
			
			_phase = Phase.SceneLoading;
			StartActivityIndicator();

			if (_loadingScreen != null && !_loadingScreen.activeSelf) {
				_loadingScreen.SetActive(true);
			}
			
			StartCoroutine(LoadLevelEnumerator());
			
		} else if (fadeScreen.fadeType == FadeScreen.FadeType.In) {

			if (delegateDidFadeIn != null) {
				delegateDidFadeIn(this);
				delegateDidFadeIn = null;
			}

			fadeScreen.StopFade();
			
			_isActive		= false;
		}
	}

	private IEnumerator LoadLevelEnumerator() {
		GoogleAnalytics.sharedInstance.RegisterView( _sceneName );
		
		// Waiting on the async operation keeps the loaded-level delegate and the fade in from
		// running until the new scene has loaded.
		var async 		= Application.LoadLevelAsync(_sceneName);
		yield return async;
	
		if (delegateLoadedLevel != null) {
			delegateLoadedLevel(this);
			delegateLoadedLevel = null;
		}
		
		_phase = Phase.FadeIn;
		_fadeScreen.StartFade(FadeScreen.FadeType.In, _fadeInDuration);	
		
		if (_loadingScreen != null && _loadingScreen.activeSelf) {
			_loadingScreen.SetActive(false);
		}
	}
	
#endregion

#region static utilities

	public static void StartActivityIndicator() {
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		_enableIndicator = true;
	}
		
	public static void StopActivityIndicator(){
		
		// The static flag makes repeated stop calls do nothing once the indicator is off, and that
		// state is shared across all instances.
		if(_enableIndicator){
			Handheld.StopActivityIndicator();
			_enableIndicator = false;
		}
	}
#endregion

#region Private static

	private static bool _enableIndicator;
#endregion
	
#region Private fields

	FadeScreen	_fadeScreen;
	
	private string	_sceneName;
	private float	_fadeInDuration;
	private Phase	_phase;
	private GameObject _loadingRoot;
	private GameObject _loadingScreen;
	private GameObject _loadingBG;
	private bool _isActive;
	private List<string> _sceneHistroyList = new List<string>();
#endregion
}
