/*
 * Closes settings on click or, on Android, Home or Escape: deactivates the settings root's
 * children, re-enables the back button and shows the start dialog.
 */
using UnityEngine;

public class FFSettingsCloseButton : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
		if (!enabled) return;

		if (Application.platform == RuntimePlatform.Android) {
			// GetKey stays true while the key is held, so GoBack can run on consecutive frames.
			if (Input.GetKey(KeyCode.Home) 
			    || Input.GetKey(KeyCode.Escape)) {
				GoBack();
				return;
			}
		}
	}

	void OnClick () {
		if (enabled) {
			GoBack();
		}
	}
	
	protected void GoBack () {
		
		// Mark: disable settings menu and preview
		foreach(Transform tr in GameObject.Find("FFSettingsRoot").transform){
			tr.gameObject.SetActive(false);
			FFSceneObject.Component.BackBtn ().enabled = true;
		}

		// Mark: enable game manu
		FFSceneObject.StartDlg ().SetActive (true);
	}
}
