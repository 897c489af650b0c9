using UnityEngine;

namespace SpinningGlobe
{
	/// <summary>
	/// On the main camera: turns the player's drag on the screen into the globe's drag calls, and a
	/// two-finger pinch into the zoom value and the camera's distance from the globe.
	/// </summary>
	public class SGMainCameraController : MonoBehaviour
	{
		/// <summary>
		/// Distance from the globe's centre when zoomed out (zoom 0) and zoomed in (zoom 1).
		/// </summary>
		[SerializeField]
		private float _farDistance = 80.0f;
		[SerializeField]
		private float _nearDistance = 45.0f;
		/// <summary>
		/// Zoom gained per change of the fingers' distance, in the units of
		/// InputUtility.AdjustTouchPosition: spreading them half the screen width zooms fully in.
		/// </summary>
		private float _pinchPower = 2.0f;

		private float _zoomValue;
		private bool _enableRotation = true;
		private bool _enableBlurEffect;
		private bool _autoRotation;

		private bool _isDraging;
		private bool _isPinching;
		private float _pinchDistance;

		private SGEarthObject _earth;

		// Use this for initialization
		void Start ()
		{
			// The flags and the info panel show country names, so the language data is loaded here
			// as the other scenes do at their start.
			CountriesInfo.SharedInstance.SetLanguageFromSettings();

			_earth = SGHierarchy.GetEarth().GetComponent<SGEarthObject>();
			_autoRotation = _earth.isRotation;
		}

		// Update is called once per frame
		void Update ()
		{
			pinchZoom();
			dragEarth();
			updateDistance();
		}

		void pinchZoom(){
			if(Input.touchCount < 2){
				_isPinching = false;
				return;
			}

			float distance = Vector2.Distance(
				InputUtility.AdjustTouchPosition(Input.GetTouch(0).position),
				InputUtility.AdjustTouchPosition(Input.GetTouch(1).position));

			// The first frame of a pinch only takes the fingers' distance; later frames zoom by its
			// change.
			if(_isPinching){
				_zoomValue = Mathf.Clamp01(_zoomValue + (distance - _pinchDistance)*_pinchPower);
			}
			_pinchDistance = distance;
			_isPinching = true;
		}

		void dragEarth(){
			if(!_enableRotation){
				return;
			}

			Vector2 pos = InputUtility.AdjustTouchPosition(Input.mousePosition);
			if(Input.GetMouseButton(0)){
				if(!_isDraging){
					_isDraging = true;
					_earth.OnMouseDragStart(pos);
				}else{
					_earth.OnMouseDragging(pos);
				}
			}else if(_isDraging){
				_isDraging = false;
				_earth.OnMouseDragEnd();
			}
		}

		void updateDistance(){
			Vector3 center = _earth.transform.position;
			Vector3 direction = (transform.position - center).normalized;
			transform.position = center + direction*Mathf.Lerp(_farDistance, _nearDistance, _zoomValue);
		}

		/// <summary>
		/// 0 when zoomed out, 1 when zoomed in.
		/// </summary>
		public float pinchZoomValue(){
			return _zoomValue;
		}

		/// <summary>
		/// False stops the drag and the globe's own spin (while a flag's tilt is edited or the country
		/// card is open); true gives them back.
		/// </summary>
		public void SetEnableRotationOfEarth(bool enable){
			_enableRotation = enable;
			_earth.isRotation = enable && _autoRotation;

			if(!enable && _isDraging){
				_isDraging = false;
				_earth.OnMouseDragEnd();
			}
		}

		/// <summary>
		/// Blurs the globe behind the country card.
		/// </summary>
		public void SetEnableBlurEffect(bool enable){
			_enableBlurEffect = enable;
		}
	}
}
