/*
 * Shows the current quiz country and its correct answer slot as debug labels, read from static
 * fields the scene manager sets each round.
 */
using UnityEngine;
using System;

public class FQDebug : MonoBehaviour {
	public static int    correctPosition = -1;
	public static string contryName      = String.Empty;

	void OnGUI () {
		if(!DebugUtil.IsEnable()) {
			return;
		}

		GUI.color = Color.black;
		float startY = 150;
		float height = 32;
		float y = startY;
		
		// Each label advances y by height, so the first sits at y 150 and the second at 182.
		GUI.Label(new Rect(0, y, 480, height), string.Format("Contry name: {0}", contryName));y+=height;
		GUI.Label(new Rect(0, y, 480, height), string.Format("correnct pos: {0}", correctPosition));y+=height;
	}
}
