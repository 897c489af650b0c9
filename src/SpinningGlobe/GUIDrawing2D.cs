using UnityEngine;

/// <summary>
/// Lines in GUI space (pixels, y down), drawn inside OnGUI.
/// </summary>
public static class GUIDrawing2D
{
	private static Texture2D _lineTexture;

	/// <summary>
	/// A white pixel stretched from one point to the other, turned by the GUI matrix and tinted by
	/// the GUI colour.
	/// </summary>
	public static void DrawLine(Vector2 from, Vector2 to, Color color, float width){
		if(_lineTexture == null){
			_lineTexture = new Texture2D(1, 1);
			_lineTexture.SetPixel(0, 0, Color.white);
			_lineTexture.Apply();
		}

		Vector2 delta = to - from;
		float angle = Vector3.Angle(Vector3.right, delta);
		if(delta.y < 0.0f){
			angle = -angle;
		}

		Matrix4x4 savedMatrix = GUI.matrix;
		Color savedColor = GUI.color;

		GUI.color = color;
		GUI.matrix = savedMatrix * Matrix4x4.TRS(from, Quaternion.Euler(0.0f, 0.0f, angle), Vector3.one);
		GUI.DrawTexture(new Rect(0.0f, -width*0.5f, delta.magnitude, width), _lineTexture);

		GUI.matrix = savedMatrix;
		GUI.color = savedColor;
	}
}
