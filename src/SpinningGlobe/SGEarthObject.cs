/*
 * Turns the globe from a yaw and pitch pair kept in _rotAng. Each Update adds an automatic spin,
 * applies decaying drag inertia, rebuilds the rotation and advances a long-press check. The drag
 * callbacks set the velocity that the inertia step uses. OnPress and OnDrag run a None, Press,
 * Fire state machine that sends setTransparentToAllFlags true to the Flags child after a still
 * half-second press and false on release. ChangeMaterial swaps between the starting material and a
 * border map loaded the first time it is needed.
 */
using UnityEngine;

namespace SpinningGlobe
{
	public class SGEarthObject: MonoBehaviour
	{
		public enum MaterialType
		{
			None = 0,
			Real,
			NationalBorder,
		};

		enum LongPressStep
		{
			None = 0,
			Press = 1,
			Fire = 2,
		};

		static float defaultAngleX = -35f;
		public static float defaultAngleY = 270.0f;
		
		public bool isRotation;
		private float _rotateSpeed = 3;
		private float _rotatePower = 1.5f;
		private float _angXLimit1 = 55f + defaultAngleX;
		/// <summary>
		/// With defaultAngleX at -35 the limits are 20 and 80, so _rotAng.y stays in [-20, 80] and
		/// the total tilt in [-55, 45] degrees.
		/// </summary>
		private float _angXLimit2 = 45f - defaultAngleX;

		private MaterialType _materialType;

		[SerializeField]
		private Texture[] _mainTexture;

		private bool _isDraging;
		private bool _isMultiTouch;
		private Vector2 _currTouchPos;
		private Vector2 _prevTouchPos;
		private Vector2 _deltaPos;

		private Vector2 _rotAng = Vector2.zero;
		
		private LongPressStep _longPressStep;
		private float _pressTime;
		private Vector2 _longPressPos;
		
		private SGMainCameraController _cameraController;

		private Material _realMaterial;
		private Material _borderMaterial;

		// Use this for initialization
		void Start ()
		{
			adjustPlatform();

			_cameraController = SGHierarchy.GetMainCamera().GetComponent<SGMainCameraController>();
		}

		private void adjustPlatform(){
			if(_realMaterial == null){
				// The starting material is cached before ChangeMaterial replaces
				// renderer.material.
				_realMaterial = renderer.sharedMaterial;
			}
			// _materialType starts as None, so this first call is not skipped by the early return.
			ChangeMaterial(MaterialType.Real);

			if(Environment.IsLowQualityGraphics()){
				GameObject cloud = SGHierarchy.GetEarthCloud();
				cloud.SetActive(false);

				Shader diffuse = Shader.Find("Diffuse");
				GameObject moon = SGHierarchy.GetMoon();
				moon.renderer.sharedMaterial.shader = diffuse;
			}
		}

		// Update is called once per frame
		void Update ()
		{
			autoRotation();
			intractiveInertia();
			updateTransform();

			longPress();
		}

		void autoRotation(){
			if(!_isDraging){
				if(isRotation){
					// Auto spin is 3 degrees per second of yaw, paused while a drag is active.
					_rotAng.x += _rotateSpeed*Time.deltaTime;
				}
			}
		}

		void intractiveInertia(){
			// Inertia is per frame, not per second: a delta of 20 adds 1 degree, and the 0.9 decay
			// leaves about a tenth after 22 frames.
			_rotAng += _deltaPos*(1.0f/30.0f)*_rotatePower;
			if(_rotAng.y < -_angXLimit1){
				_rotAng.y = -_angXLimit1;
			}else if(_rotAng.y > _angXLimit2){
				_rotAng.y = _angXLimit2;	
			}
			_deltaPos *= 0.9f;
		}

		void updateTransform(){
			Transform t = transform;
			// Starting from identity each frame rebuilds the pose from the two angles: pitch about
			// world X, then yaw about world Y.
			t.rotation = Quaternion.identity;
			t.Rotate(Vector3.right, _rotAng.y + defaultAngleX, Space.World);
			t.Rotate(Vector3.up, -_rotAng.x + defaultAngleY,Space.World);
		}

		void longPress(){
			if(_longPressStep == LongPressStep.Press){
				Vector2 pos = InputUtility.AdjustTouchPosition(Input.mousePosition);

				// The pointer must stay within 0.01 of the press point for 0.5 s of fixedTime;
				// moving further cancels the press.
				if(Vector2.Distance(pos,_longPressPos) < 0.01f){
					if(Time.fixedTime - _pressTime >= 0.5f){
						_longPressStep = LongPressStep.Fire;
						transform.Find("Flags").BroadcastMessage("setTransparentToAllFlags", true, SendMessageOptions.DontRequireReceiver );
					}
				}else{
					_longPressStep = LongPressStep.None;
				}
			}else if(_longPressStep != LongPressStep.Fire){
				_longPressStep = LongPressStep.None;
			}
		}

		public void OnMouseDragStart(Vector2 touchPos){
			_isDraging = true;
			_isMultiTouch = false;
			_currTouchPos = _prevTouchPos = touchPos;
		}

		public void OnMouseDragging(Vector2 touchPos){
			// Once a second finger is seen, moves are ignored until the next drag start, and the
			// last velocity just decays.
			if(Input.touchCount > 1 || _isMultiTouch){
				_isMultiTouch = true;
				return;
			}
		
			// The delta spans two samples, because _prevTouchPos trails _currTouchPos by one call.
			// The factor falls linearly from 1500 to 750 as the pinch zoom value rises.
			_deltaPos = (touchPos - _prevTouchPos)*CYREVIK.Tween.InterpFloat(CYREVIK.TweenF.Linear, _cameraController.pinchZoomValue(), 1500.0f, 750.0f);
			_prevTouchPos = _currTouchPos;
			_currTouchPos = touchPos;
		}

		public void OnMouseDragEnd(){
			_isDraging = false;
			_isMultiTouch = false;
		}

		public void ChangeMaterial(MaterialType materialType){
			if(_materialType == materialType){
				return;
			}

			switch(materialType){
				case MaterialType.Real:
					renderer.material = _realMaterial;
					break;

				case MaterialType.NationalBorder:
					if(_borderMaterial == null){
						// The border material is loaded once and reused.
						_borderMaterial = ResourcesEx.Load("SG/EarthMap_B") as Material;	
					}
					renderer.material = _borderMaterial;

					break;
			}

			_materialType = materialType;
		}

		public void OnPress(bool isDown){
			// A press starts only from None; any other call ends it and restores the flags if it
			// had fired.
			if(isDown && _longPressStep == LongPressStep.None){
				_longPressStep = LongPressStep.Press;
				_pressTime = Time.fixedTime;
				_longPressPos =  InputUtility.AdjustTouchPosition(Input.mousePosition);
			}else{
				if(_longPressStep == LongPressStep.Fire){
					transform.Find("Flags").BroadcastMessage("setTransparentToAllFlags", false, SendMessageOptions.DontRequireReceiver );
				}
				_longPressStep = LongPressStep.None;
			}
		}


		void OnDrag(Vector2 delta){
			// A drag cancels a pending press but not one that has fired.
			if(_longPressStep != LongPressStep.Fire){
				_longPressStep = LongPressStep.None;
			}
		}
	}
}
