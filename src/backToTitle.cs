/*
 * Handles one press of a back button. It plays the object's audio and notifies
 * delegateOnClickBackButton. It then goes back through the global SceneChange history, or loads
 * "Title" directly when no global instance exists. After the first accepted press, _isClicked
 * ignores all later presses.
 */
using UnityEngine;

public class backToTitle : MonoBehaviour
{
	public delegate void DelegateOnClickBackButton(backToTitle backToTitle);

	//--------------------------------
	// properties
	//--------------------------------
	public DelegateOnClickBackButton  delegateOnClickBackButton { get; set; }

	//--------------------------------
	// privates
	//--------------------------------
	private FadeScreen	_fadeScreen;
	private bool		_isClicked;

	void Update () 
	{

	}
	
	/// <summary>
	/// Ignored once it has been pressed or while the component is disabled; the flag is set only
	/// after the scene load has started.
	/// </summary>
	private void pressBackButton() {
		if (_isClicked) {
			return;
		}

		if (!enabled) {
			return;
		}

		// when pushed button, play audioSource
		if(gameObject.audio){
			gameObject.audio.Play();
		}

		if (delegateOnClickBackButton != null) {
			delegateOnClickBackButton (this);
		}
		
		// A global SceneChange returns to the previous scene in its history; otherwise a
		// SceneChange on this object loads "Title".
		var globalScene = SceneChange.GetGlobalThisComponent();

		if (globalScene != null) {
			globalScene.StartLoadLevelWithPopHistory();
		} else {
			var sceneChange = SceneChange.GetThisComponent(gameObject);
			sceneChange.StartLoadLevel("Title");
		}
		
		_isClicked	= true;
	}
}
