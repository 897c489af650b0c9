/*
 * Opens settings unless the start dialog is locked: hides that dialog, disables the back button,
 * then reactivates the loaded settings root's children or loads the FFSettings scene additively.
 */
using UnityEngine;

public class FFSettingsButton : MonoBehaviour {

	void OnClick()
	{
		if(enabled){
			// Mark: disable earlier menu
			MessageDialog startDlg = FFSceneObject.StartDlg ().GetComponent<MessageDialog>();
			if(startDlg.isLocked){
				return;
			}
			startDlg.gameObject.SetActive(false);
			FFSceneObject.Component.BackBtn ().enabled = false;

			// Mark: load or enable setting
			GameObject go = GameObject.Find("FFSettingsRoot");
			if(go){
				foreach(Transform tr in go.transform){
					tr.gameObject.SetActive(true);
				}
			}else{
				Application.LoadLevelAdditive("FFSettings");
			}
		}
	}

}
