/*
 * Divides both coordinates by the larger screen side, so both axes share one unit; e.g. on
 * 1024×768, (512,384) becomes (0.5,0.375).
 */
using UnityEngine;

public static class InputUtility {

	// シミュレータ座標をタッチ座標に合わせる
	public static Vector2 AdjustTouchPosition(Vector2 pos){
		var w = Screen.width;
		var h = Screen.height;

		if(w >= h){
			return new Vector2(pos.x / w, pos.y / w);
		}
		else{
			return new Vector2(pos.x / h, pos.y / h);
		}
	}

}
