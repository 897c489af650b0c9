/*
 * Draws a rectangle outline over the camera view on each render, matching the target's local
 * position and scale, with immediate-mode GL lines and a material compiled from inline shader
 * source that OnDestroy releases.
 */
using UnityEngine;

public class NameValueRect : MonoBehaviour
{
	[SerializeField] GameObject _target;
	[SerializeField] Camera _camera;
	Material _material;
	[SerializeField] Color _color = Color.black;

	void Awake()
	{
		if (_target == null)
		{
			_target = gameObject;
		}
		
		if (_camera == null)
		{
			_camera = GetComponent<Camera>();
		}

		CreateMaterial();
	}

	void OnDestroy()
	{
		// The hide flags keep the material and its shader from being unloaded with the scene.
		DestroyImmediate(_material.shader);
		DestroyImmediate(_material);
	}

	void OnRenderObject()
	{
		DrawRect();
	}

	void OnPostRender()
	{
	}

	void DrawRect()
	{
		if (!enabled || !_target.activeInHierarchy)
			return;
		
		// Converts world units to 0..1 screen fractions; the view spans 2*orthographicSize units
		// high and that times width/height wide. Example: size 5, screen 1000x500 and scale.x 2
		// give w = 500*2/(10*1000) = 0.1.
		var w = Screen.height * _target.transform.localScale.x / (_camera.orthographicSize * 2 * Screen.width);
		var h = _target.transform.localScale.y / (_camera.orthographicSize * 2);
		var x = Screen.height * _target.transform.localPosition.x / (_camera.orthographicSize * 2 * Screen.width);
		var y = _target.transform.localPosition.y / (_camera.orthographicSize * 2);
		
		// Position counts from the view centre: x = 0 with w = 0.1 puts the left edge at 0.45.
		var basePos = new Vector2(x + (1 - w) * 0.5f, y + (1 - h) * 0.5f);

		GL.PushMatrix();
		GL.LoadOrtho();
		
		_material.SetPass(0);
		
		// GL.LINES takes vertex pairs, so each corner is sent twice.
		GL.Begin(GL.LINES);
		
		GL.Color(_color);
		GL.Vertex3(basePos.x, basePos.y, 0.0f);
		GL.Vertex3(basePos.x + w, basePos.y, 0.0f);
		
		GL.Vertex3(basePos.x + w, basePos.y, 0.0f);
		GL.Vertex3(basePos.x + w, basePos.y + h, 0.0f);
		
		GL.Vertex3(basePos.x + w, basePos.y + h, 0.0f);
		GL.Vertex3(basePos.x, basePos.y + h, 0.0f);
		
		GL.Vertex3(basePos.x, basePos.y + h, 0.0f);
		GL.Vertex3(basePos.x, basePos.y, 0.0f);
		
		GL.End();
		
		GL.PopMatrix();	
	}

	void CreateMaterial()
	{
		// Alpha blending, no culling, no depth writes, and a bound vertex colour so GL.Color
		// applies.
		const string shaderText = "Shader \"Custom/ColorLine\" {"
			+ "SubShader {"
				+ "    Pass {"
				+ "        Blend SrcAlpha OneMinusSrcAlpha"
				+ "       Cull Off"
				+ "       ZWrite Off"
				+ "       Fog { Mode Off }"
				+ "       BindChannels {"
				+ "           Bind \"Vertex\", vertex"
				+ "           Bind \"Color\", color"
				+ "       }"
				+ "   }"
				+ "}"
				+ " }";

		_material = new Material(shaderText);
		_material.hideFlags = HideFlags.HideAndDontSave;
		_material.shader.hideFlags = HideFlags.HideAndDontSave;
	}


}
