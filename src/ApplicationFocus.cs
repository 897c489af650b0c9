/*
 * Unity component that, when the app quits, ends the analytics session and records a Quit view.
 */
using UnityEngine;

// アプリ終了時の処理を行うスクリプト。
public class ApplicationFocus : MonoBehaviour {
	void OnApplicationPause(bool pauseState) {
	}
	void OnApplicationQuit(){
		if(GoogleAnalytics.sharedInstance!=null){
			GoogleAnalytics.sharedInstance.SetEndSesstion(true);
			GoogleAnalytics.sharedInstance.RegisterView("Quit");
		}
	}
}
