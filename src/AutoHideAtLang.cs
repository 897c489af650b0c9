/*
 * Deactivates this object unless the configured language matches the setting.
 */
using UnityEngine;

public class AutoHideAtLang : MonoBehaviour {
	[SerializeField]
	private SystemLanguage	_lang;
	
	void Awake() {
		if(SharedSettings.common.language != _lang) {
			gameObject.SetActive(false);
		}
	}
}
