/*
 * Helpers that swap a localization key and re-localize, or set label text, skipping null or
 * destroyed targets.
 */
using UnityEngine;

public sealed class LabelUtility{

	/// <summary>
	/// Returns the previous key so the caller can restore it; a null component returns null and
	/// changes nothing.
	/// </summary>
	public static string UpdateLabelKey(UILocalize loc, string key){

		if(loc == null){
			return null;
		}

        var orgKey = loc.key;

        loc.key = key;
        loc.Localize();

        return orgKey;
	}

	public static string UpdateLabelKey(Transform tr, string key){

		return UpdateLabelKey(tr.GetComponent<UILocalize>(), key);
	}

	public static void SetText(UILabel label, string text){
		
		if(label){
			label.text = text;	
		}
	}
	
	/// <summary>
	/// A null or destroyed Transform, or one without a UILabel, is silently skipped.
	/// </summary>
	public static void SetText(Transform tr, string text){
		
		if(tr){
			SetText(tr.GetComponent<UILabel>(), text);	
		}
	}
	
	public static void SetText(GameObject go, string text){
		if(go){
			SetText(go.GetComponent<UILabel>(), text);	
		}
	}
}
