/*
 * Draws a full-screen quad in front of the GUI camera and fades its color between two alphas.
 * StartFade sets the start and end colors, activates the object and restarts the DoFade coroutine.
 * Every color change goes through the currentColor setter, which rebuilds and assigns the
 * material. DoFade raises OnStart, interpolates on real time, snaps to the end color, waits until
 * OnCheckAllowFinish returns true and then raises OnFinish. Awake must find the camera before
 * Start builds the mesh from its viewport corners.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
[ExecuteInEditMode]
public class FFFaderScreen : MonoBehaviour {

	/// <summary>
	/// Depth given to all four quad corners, replacing the z that comes from the viewport
	/// conversion.
	/// </summary>
	[SerializeField]
	private float z = -0.15f;
	/// <summary>
	/// Default colors until InitializeColor overwrites them; Reset goes back to _startColor.
	/// </summary>
	private Color _startColor = new Color(0f, 0f, 0f, 0f);
	private Color _endColor = new Color(0f, 0f, 0f, 1f);
	private Color _currentColor;

	private Mesh _mesh;
	private Camera _camera;
	private Material _mat;

	/// <summary>
	/// Assigning through this property is what makes a new color visible, because the setter
	/// rebuilds the material.
	/// </summary>
	Color currentColor {
		get {
			return _currentColor;
		}
		set {
			_currentColor = value;
			UpdateMaterial();
		}
	}

	internal event System.Action OnStart;
	internal event System.Action OnFinish;
	/// <summary>
	/// Polled once per frame after the fade reaches its end color; OnFinish is held back until it
	/// returns true. For a multicast Func only the last subscriber's result is used.
	/// </summary>
	internal event System.Func<bool> OnCheckAllowFinish;

	#region Public Function Methods
	/// <summary>
	/// Example: (Color.black, 0f, 0.75f, 1f, 0.5f) waits 0.5 s, then goes from transparent to 75%
	/// black over 1 s. StopAllCoroutines cancels a running fade so only one drives the color.
	/// </summary>
	public void StartFade(Color color, float startAlpha, float endAlpha, float duration = 1f, float delay = 0f) {
		InitializeColor(color, startAlpha, endAlpha);
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(DoFade(duration, delay));
	}
	#endregion

	#region Unity Method
	void Awake() {
		_mesh = new Mesh();

		// An object named "GUI Camera" is preferred; the NGUI lookup for this object's layer is
		// the fallback.
		GameObject go = GameObject.Find("GUI Camera");
		if (go) {
			_camera = go.GetComponent<Camera>();
		}
		if (_camera == null) _camera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	// Use this for initialization
	void Start () {
		// Viewport corners at distance 0.1, so the quad covers the whole view of this camera.
		Vector3 v0 = _camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.1f));
		Vector3 v1 = _camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.1f));
		Vector3 v2 = _camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.1f));
		Vector3 v3 = _camera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 0.1f));

		v0.z = v1.z = v2.z = v3.z = z;
		// Order is top-right, top-left, bottom-right, bottom-left; the triangles (0,2,1) and
		// (2,3,1) together cover the rectangle.
		_mesh.vertices = new Vector3[] {v2, v3, v1, v0};

		_mesh.triangles = new int[] { 0, 2, 1, 2, 3, 1};

		_mesh.RecalculateNormals();
		_mesh.Optimize();
		gameObject.GetComponent<MeshFilter>().mesh = _mesh;

		DebugUtil.Log (string.Format ("{0} - {1}", v2, v1));

	}
	
	void Update() {
	
	}
	#endregion

	#region Private Method
	void UpdateMaterial() {
		// A new material is built on every color change, so each fade frame compiles a shader with
		// the color baked in as a fixed value rounded to two decimals; the last one is destroyed.
		if (_mat) Destroy(_mat);
		// The invariant culture keeps a dot as the decimal separator in the shader text whatever
		// the device locale.
		_mat = new Material("Shader \"Custom/ScreenFader2\" {\n" +
		                    "  SubShader {\n" +
		                    "    Tags {\n\t   \"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\"\n    }\n" +
		                    "    Pass {\n" +
		                    "        Cull Off ZWrite Off Blend SrcAlpha OneMinusSrcAlpha ZTest Always\n" +
		                    "        Color(" + currentColor.r.ToString("F", CultureInfo.InvariantCulture) + "," + currentColor.g.ToString("F", CultureInfo.InvariantCulture) + "," 
						     + currentColor.b.ToString("F", CultureInfo.InvariantCulture) + "," + currentColor.a.ToString("F", CultureInfo.InvariantCulture) + ")\n" +
		                    "    }\n" +
		                    "  }\n" +
		                    "}\n"
		                    );

		_mat.SetPass(0);

		MeshRenderer rendererComponent = gameObject.GetComponent<MeshRenderer>();
		rendererComponent.sharedMaterial = _mat;
	}


	/// <summary>
	/// Restores the start color without running a fade or raising any event.
	/// </summary>
	public void Reset() {
		currentColor = _startColor;
	}

	void InitializeColor (Color color, float startAlpha, float endAlpha) {
		_startColor = color;
		_endColor = color;
		_startColor.a = startAlpha;
		_endColor.a = endAlpha;
		currentColor = _startColor;
	}

	IEnumerator DoFade (float duration, float delay = 0f) {
		// Equal alphas return at once: no delay, no OnStart and no OnFinish. The 0.75 to 0.75 call
		// in FFSceneManager only sets a steady dim color this way.
		if (_startColor.a == _endColor.a){
			yield break;
		} else if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}

		float startTime = Time.realtimeSinceStartup;
		if (OnStart != null) {
			OnStart();
		}

		while (true) {
			// Real time ignores Time.timeScale. Example: duration 1, 0.4 s elapsed, alphas 0 to
			// 0.75 gives t 0.4 and alpha 0.3.
			float t = (Time.realtimeSinceStartup - startTime) / duration;
			if (t >= 1f) break;
			currentColor = Color.Lerp(_startColor, _endColor, t);
			yield return null;
		}
		// The loop exits before t reaches 1, so this sets the exact end color.
		currentColor = _endColor;

		if (OnCheckAllowFinish != null) {
			while(!OnCheckAllowFinish()){
				yield return null;
			}
		}

		if (OnFinish != null) {
			OnFinish();
		}

		yield break;
	}
	#endregion
}
