/*
 * Places one country's flag on the globe from its latitude and longitude, then each frame lifts it
 * along a stick, scales and fades it by how directly it faces the camera, turns it toward the
 * camera and draws the stick with a LineRenderer. Touch input drives a two-step selection: a first
 * press and release on a flag selects it and shows the shared effect, icon and info panel, and a
 * later release while the finger is still over it opens the country detail dialog. Flags
 * coordinate through BroadcastMessage on their common parent and through static fields (shared
 * effect, icon, panel and the global fade alpha), so all flags must be siblings under one parent.
 * Initialize must run before Start, because Start reads the country. Holding Alt at press time
 * switches to an edit mode where dragging tilts the flag's stick.
 */
using UnityEngine;
using CYREVIK;

namespace SpinningGlobe {
public class SGFlagObject : MonoBehaviour {
	
	// ----------------------------
	// Private Variable
	private Country _country;

	private GameObject _camera;
	private Transform _transform;
	private Transform _centerTransform;
	private Transform _cameraTransform;	

	private GameObject _childFlagName;
	
	/// <summary>
	/// Stick length at full facing: k is cubed and raised by 0.005 first, so at k = 1 the stick is
	/// 1.005 * 0.75 ≈ 0.754 local units.
	/// </summary>
	private readonly float _maxLineLength = 0.75f;
	
	/// <summary>
	/// Shared by every flag; the first flag whose Start runs fills these, and later flags reuse
	/// them.
	/// </summary>
	private static SGSelectedEffect _effSelectedFlag;
	private static SGSelectedIcon _iconSelectedFlag;
	private static SGCountryInfoPanel _countryInfoPanel;
	
	private SGMainCameraController	_cameraController;
	
	/// <summary>
	/// Direction the flag rises along, in parent space: the base rotation times the per-country
	/// tilt, applied to up.
	/// </summary>
	private Vector3		_baseUpVector;
	private Quaternion	_baseQuaternion;
	private Vector3		_localRotateAngle;
	private Vector3		_baseLocalPosition;
	/// <summary>
	/// World position of the flag's foot, taken each frame before lifting; it is the stick's start
	/// and what GetBaseWorldPosition returns.
	/// </summary>
	private Vector3		_worldPosition;
	private Vector3		_baseLocalScale;
	
	/// <summary>
	/// Set each frame from the cubed facing value, so it shrinks toward the globe's rim.
	/// </summary>
	private float _currentLineLength;	
	
	private LineRenderer _lineRenderer;
	private Color _lineColor1;
	private Color _lineColor2;
	
	private Color _flagColor	= new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Tint used while this flag is being edit-dragged.
	/// </summary>
	private Color _flagEditDragColor	= new Color(1f, 1f, 1f, 0.25f);
	
	/// <summary>
	/// Cleared on every flag by the setEnableCollider broadcast while the detail dialog is open;
	/// only _OnPress checks it.
	/// </summary>
	private bool _tapEnable = true;
	/// <summary>
	/// Selected after a press; it becomes active-selected only after a release with the finger
	/// still on the flag.
	/// </summary>
	private bool _isSelected;
	private bool _isActiveSelected;
	private bool _isHover;
	/// <summary>
	/// True only during this flag's own deselect broadcast, so its setDisableSelected skips itself.
	/// </summary>
	private bool _selfFlag;
	/// <summary>
	/// Last raycast result, so _OnHover is sent only when it changes.
	/// </summary>
	private bool _fingerOnUs;
	
	/// <summary>
	/// Runs 0 to 1 to drive the scale-up on selection and back down on deselection.
	/// </summary>
	private float _selectedScaleTimer;
	
	// ------ Dragging ----------
	private bool _isEditDragMode;
	/// <summary>
	/// Latched true once a second touch appears during an edit drag; cleared on release.
	/// </summary>
	private bool _isEditDragging;
	private bool _isMultiTouch;
	private Vector2 _prevTouchPos;
	
	// ------ Curring ----------
	private bool _enableCurring;
	/// <summary>
	/// While true the target alpha is 0, so the flag fades out and _OnPress ignores it.
	/// </summary>
	private bool _isFlagCurring = false;
	
	// alpha effect
	private float _alphaValue = 0.0f;
	
	// ------ fade while a flag is pressed; default collider size ----------
	private float _eventAlpha = 1f;
	/// <summary>
	/// Collider box used whenever the flag is not active-selected.
	/// </summary>
	private static readonly Vector3 _basicSize				= new Vector3(1f, 1f, 0.1f);
	/// <summary>
	/// 0.2 while a flag is held down, otherwise 1; flags started during that time copy it.
	/// </summary>
	private static float _globalEventAlpha = 1f;
	
	
	// ----------------------------
	//  Private Method
    // ----------------------------
	private void Start() {
		// initialize
		_transform = transform;
		// Each SGHierarchy lookup asserts that its scene path exists.
		_camera = SGHierarchy.GetMainCamera();
		_cameraTransform = _camera.transform;
		_centerTransform = SGHierarchy.GetEarth().GetComponent<Transform>();
		
		_cameraController = _camera.GetComponent<SGMainCameraController>();
		
		// Only the first flag to start configures the shared effect and icon, hidden until a flag
		// becomes active-selected.
		if (SGFlagObject._effSelectedFlag == null) {
			GameObject effect = SGHierarchy.GetSelectedFlagEffect();
			SGFlagObject._effSelectedFlag = effect.GetComponent<SGSelectedEffect>();
			SGFlagObject._effSelectedFlag.SetEnableShow(false);
			SGFlagObject._effSelectedFlag.SetLength(25f);
		}
		
		if (SGFlagObject._iconSelectedFlag == null) {
			GameObject icon = SGHierarchy.GetSelectedFlagIcon();
			SGFlagObject._iconSelectedFlag = icon.GetComponent<SGSelectedIcon>();
			SGFlagObject._iconSelectedFlag.SetEnableShow(false);
		}
		
		// The name label shows the country name and stays hidden until the flag is selected.
		_childFlagName = _transform.Find("flagCountryName").gameObject;
		if (_childFlagName) {
			UILabel label = _childFlagName.GetComponent<UILabel>();
			label.text = _country.countryName;
			_childFlagName.SetActive(false);
		}
		
		if (SGFlagObject._countryInfoPanel == null) {
			SGFlagObject._countryInfoPanel = SGHierarchy.GetCountryInfoPanel().GetComponent<SGCountryInfoPanel>();
		}
		
		// The LineRenderer must exist before Update's drawStick runs.
		initLine();
		
		// 初期ポジションを設定する
		float deltaY = 90 - _country.latitude;
		float deltaX = 180 - _country.longitude;		
		Transform parentTransform = _transform.parent; 
		// Starting from the parent's rotation, yaw by 180 - longitude and pitch by 90 - latitude;
		// for latitude 0 and longitude 0 that is a 180° yaw and a 90° pitch.
		_transform.rotation = parentTransform.rotation;
		_transform.Rotate(Vector3.up, deltaX, Space.Self);
		_transform.Rotate(Vector3.right, deltaY, Space.Self);
		// Pushes the flag's foot 25 local units out along its rotated up.
		_transform.Translate(Vector3.up * 25f, Space.Self);
		
		// 初期 localScale を定義
		_transform.localScale = new Vector3(0.3f, 0.15f, 0.4f);
		// adjustPosition resets localPosition to this captured pose every frame before lifting.
		_baseLocalPosition = _transform.localPosition;
		_baseQuaternion = _transform.localRotation;
		
		// 個別に回転している場合は localRotation を定義
		_localRotateAngle = _country.localRotateAngleOfSGFlag;
		// The stored per-country tilt sits on top of the base rotation; onDragObject rebuilds
		// _baseUpVector the same way.
		Quaternion diffQuaternion = Quaternion.Euler(_localRotateAngle.x, _localRotateAngle.y, _localRotateAngle.z);
		_baseUpVector = _baseQuaternion * diffQuaternion * Vector3.up;
		
		_baseLocalScale = _transform.localScale;
		
		// flag curring
		_enableCurring = _country.isCulled;
		// Culled countries start hidden; computeCurring then toggles them by zoom.
		if (_enableCurring) {
			_isFlagCurring = true;
		}
		
		// opacity
		_alphaValue = 0.0f;
		_eventAlpha = SGFlagObject._globalEventAlpha;
	}
	
	/// <summary>
	/// Must be called before Start, which reads the country for the label, position and culling.
	/// </summary>
	public void Initialize(Country country) {
		_country = country;

	}
	
	public Country country {
		get {
			return _country;
		}
	}
	
	public Vector3 GetLocalRotateAngle() {
		return _localRotateAngle;
	}
	
	public Vector3 GetBaseWorldPosition() {
		return _worldPosition;
	}
	
	/// <summary>
	/// Loads the flag texture lazily, the first frame the flag passes the visibility test, from
	/// Flags/small by country code.
	/// </summary>
	private void LoadFlagTexture() {		
		if (renderer.material.mainTexture == null) {
			Texture2D flagTexture = ResourcesEx.Load(string.Format("Flags/small/{0}", _country.countryCode)) as Texture2D;
			renderer.material.mainTexture = flagTexture;
		}
	}

	/// <summary>
	/// Order matters: adjustPosition sets _worldPosition and the lifted position that drawStick
	/// reads, and it may release a selected flag.
	/// </summary>
	private void Update() {
		computeCurring();
		UpdateHoverStatus();		
		adjustPosition();
		rotateXY();
		drawStick();
	}
	
	/// <summary>
	/// Applies only to culled countries and freezes while selected; they show at pinch zoom 0.5 or
	/// above and hide below it.
	/// </summary>
	private void computeCurring() {
		if (_enableCurring == false) {
			return;
		}
		
		if (_isSelected == true) {
			return;
		}
		
		if (_cameraController.pinchZoomValue() < 0.5f) {
			_isFlagCurring = true;
		}
		else {
			_isFlagCurring = false;
		}
	}
	
    // ----------------------------
	/// <summary>
	/// Adjusts the position.
	/// </summary>
	private void adjustPosition() {
		// Reset to the foot first, so _worldPosition is the stick's surface end, not last frame's
		// lifted point.
		_transform.localPosition = _baseLocalPosition;
		_worldPosition = _transform.position;
		
		Vector3 cameraVector =  (_cameraTransform.position - _centerTransform.position).normalized;
		Vector3 flagVector =  (_transform.position - _centerTransform.position).normalized;
		float angle = Vector3.Angle(cameraVector, flagVector);
		// The cosine is negative when the flag is on the far side of the globe.
		float k = Mathf.Cos(Mathf.Deg2Rad * angle);		// 0.0 ~ 1.0
		
		k *= Tween.InterpFloat(TweenF.CurveSineEaseInOut, _cameraController.pinchZoomValue(), 1.1f, 1.0f);	// 拡大率によってcosカーブを変更
		
		float targetAlpha;
		// Flags with k at or below 0.3 are hidden; before the zoom factor, 60° from the camera
		// gives 0.5 and shows, while 75° gives about 0.26 and hides.
		float flaghide = 0.3f;
		// k is cubed below for the stick and the scale; the rim test keeps this value.
		float rimK = k;
		
		// simple hide
		if (k > flaghide) {
			LoadFlagTexture();
			
			k = Mathf.Pow(k, 3.0f);	// パラメータ付きカーブ
			k += 0.005f;				// カーブが収束してしまうので、
			
			// For k = 0.5 the stick length is (0.125 + 0.005) * 0.75 = 0.0975.
			_currentLineLength = k * _maxLineLength;
			
			// The timer moves toward 1 while selected and toward 0 otherwise, at 2 per second, so
			// each transition takes half a second and is clamped.
			if (_isSelected) {
				if (_selectedScaleTimer < 1.0f) {
					_selectedScaleTimer += Time.deltaTime * 2.0f;
					if (_selectedScaleTimer > 1.0f) {
						_selectedScaleTimer = 1.0f;
					}
				}
			}
			else {
				if (_selectedScaleTimer > 0.0f) {
					_selectedScaleTimer -= Time.deltaTime * 2.0f;	
					if (_selectedScaleTimer < 0.0f) {
						_selectedScaleTimer = 0.0f;
					}
				}
			}
			
			float selectedScale;
			
			// Both directions interpolate between 1.0 and 1.4 but use different curves for growing
			// and shrinking.
			if (_isSelected) {
				selectedScale = Tween.InterpFloat(TweenF.CurveBackEaseOut, _selectedScaleTimer, 1.0f, 1.4f);
				
			}
			else {
				selectedScale = Tween.InterpFloat(TweenF.CurveCubicEaseIn, _selectedScaleTimer, 1.0f, 1.4f);
			}
			
			// The flag is lifted along its tilted up and shrunk by the cubed k, so flags near the
			// rim get small and sit close to the surface.
			_transform.localPosition = _baseLocalPosition + _baseUpVector * _currentLineLength;
			_transform.localScale = _baseLocalScale * k * selectedScale;
			
			// calcing opacity
			targetAlpha = _eventAlpha * (_isFlagCurring ? 0.0f : 1.0f);
			// Eases 7.5% of the gap each frame, so the rate depends on frame rate; from 0 toward 1
			// it goes 0.075, then about 0.144.
			_alphaValue += (targetAlpha-_alphaValue) * 0.075f;
			
			// When faded below 1% (the easing never reaches zero) the flag also drops its
			// collider and zero-sizes itself, so invisible flags cannot be tapped.
			if (_alphaValue > 0.01f) {
				renderer.enabled = true;
				collider.enabled = true;
				// Stick alpha follows both the facing value and the flag's fade.
				_lineColor1.a = k * 0.5f * _alphaValue;
				_lineColor2.a = k * 0.7f * _alphaValue;
				_flagColor.a = _alphaValue;
				if (_isEditDragging == true) {
					renderer.material.color = _flagEditDragColor;
				}
				else {
					renderer.material.color = _flagColor;
				}
			}
			else {
				_alphaValue = 0f;
				
				renderer.enabled = false;
				collider.enabled = false;
				_transform.localScale = Vector3.zero;
			}
			
		}
		else {
			targetAlpha = 0.0f;
			// _alphaValue is left as it is here, so a flag coming back over the rim resumes fading
			// from where it stopped.
			renderer.enabled = false;
			collider.enabled = false;
			_transform.localScale = Vector3.zero;
		}
		
		// A selected flag releases itself once it passes the rim or leaves the viewport; _isHover
		// is cleared first so _OnRelease takes the deselect path.
		if (_isSelected) {
			Vector3 vp = _camera.camera.WorldToViewportPoint(transform.position);
			if (
				rimK < flaghide
				|| vp.x < 0.0f
				|| Mathf.Abs(vp.x-0.5f) > 0.5f
				|| Mathf.Abs(vp.y-0.5f) > 0.5f
			){
				_isHover = false;
				_OnRelease();
			}
		}
		
		// adjust flag collision
		adjustCollision(k);
		
	}
	
	// ----------------------------
	private void rotateXZ() {
		if (renderer.enabled == false) {
			return;
		}

		// Turns the flag about its own up so its forward points toward the camera, then flips it
		// 180°.
		Vector3 f = -(_cameraTransform.position - transform.position).normalized;
		Vector3 r = Vector3.Cross(transform.up, f).normalized;
		Vector3 u = Vector3.Cross(transform.up, r).normalized;
		// --
		r = Vector3.Cross(transform.up, u).normalized;

		Vector3 uu = transform.up;
		transform.rotation = Quaternion.LookRotation(u, uu);
		
		transform.Rotate(Vector3.up, 180.0f, Space.Self);
	}
	
	// ----------------------------
	private void rotateXY() {
		Vector3 uu = _cameraTransform.up;
		// Forward becomes the direction to the camera with its part along the camera's up removed,
		// and up is the camera's up, so the flag faces the viewer upright on screen.
		Vector3 f = -(_cameraTransform.position - transform.position).normalized;
		Vector3 r = Vector3.Cross(uu, f).normalized;
		Vector3 u = Vector3.Cross(uu, r).normalized;
		// --
		r = Vector3.Cross(uu, u).normalized;
		
		transform.rotation = Quaternion.LookRotation(u, uu);			
	}
	
	// ----------------------------
	private void rotateXYZ() {
		transform.LookAt(_cameraTransform.position, Vector3.up);
	}
	
	// ----------------------------
	private void debugDraw() {
		if (this.renderer.enabled == false) {
			return;
		}
		Debug.DrawLine(_transform.position, _transform.position + (_transform.right * 0.2f), Color.red);
		Debug.DrawLine(_transform.position, _transform.position + (_transform.forward * 0.2f), Color.blue);
		Debug.DrawLine(_transform.position, _transform.position + (_transform.up * 0.2f), Color.green);
	}
	
	// ----------------------------
	// Draw a stick from Earth's surface to Flag
	private void initLine() {
		// A two-point line from the flag's foot to the flag; shadows are off.
		_lineRenderer = this.gameObject.AddComponent<LineRenderer>();
		_lineRenderer.material.shader = Shader.Find("Mobile/Particles/Additive");
    	_lineRenderer.SetVertexCount(2);
		_lineRenderer.castShadows = false;
		_lineRenderer.receiveShadows = false;
		
		changeLineColor(false);
	}
	
	/// <summary>
	/// Yellow to red when idle, white to blue when selected or edit-dragged; adjustPosition
	/// overwrites the alpha each frame.
	/// </summary>
	private void changeLineColor(bool active = false) {
		if (active == false) {
			_lineColor1 = Color.yellow;
			_lineColor2 = Color.red;
		}
		else {
			_lineColor1 = Color.white;
			_lineColor2 = Color.blue;
		}
	}
	
	/// <summary>
	/// The stick shows only while the flag renders and is drawn wider while selected.
	/// </summary>
	private void drawStick() {
		if (renderer.enabled == false) {
			_lineRenderer.enabled = false;
			return;
		} 
		
		_lineRenderer.enabled = true;
		
		if (_isSelected == true) {
			_lineRenderer.SetWidth(0.2f, 0.3f);
		}
		else {
			_lineRenderer.SetWidth(0.08f, 0.2f);
		}
		
		_lineRenderer.SetColors(_lineColor1, _lineColor2);
		
		_lineRenderer.SetPosition(0, _worldPosition);
		_lineRenderer.SetPosition(1, _transform.position);
	}
	
	/// <summary>
	/// Only a selected flag tracks hover: it raycasts the first touch against its own collider up
	/// to 1000 units; with no touches the last state is kept.
	/// </summary>
	private void UpdateHoverStatus()
	{
		if (!_isSelected)
		{
			_isHover = false;
			return;
		}
		if (Input.touchCount == 0) return;
		
		Vector2 touchPosition = Input.GetTouch(0).position;
		Ray ray = _camera.camera.ScreenPointToRay( touchPosition );
		RaycastHit hit;
		bool fingerOnUs = collider.Raycast(ray, out hit, 1000);
		if (fingerOnUs != _fingerOnUs)
		{
			_fingerOnUs = fingerOnUs;
			// SendMessage reaches _OnHover on this and any other component on the object.
			SendMessage("_OnHover", _fingerOnUs);
		}
	}

	public void OnPress(bool isDown)
	{
		if (isDown)
		{
			_OnPress();
		}
		else
		{
			_OnRelease();
		}
	}

	public void _OnHover(bool isOver) {
		_isHover = isOver;
	}
	
	private void OnDrag(Vector2 delta) {
		OnMouseDrag();
	}
	
	private void _OnPress() {
		// Read before the early returns, so the matching release takes the same branch even if the
		// press was ignored.
		_isEditDragMode = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
				
		// Is Curring Flag?
		if (_tapEnable == false) {return;}
		if (_isFlagCurring == true) {return;}
		if (UICamera.touchCount >= 2) {return;}
		
		// A first press selects the flag; pressing again on an active flag turns its label red.
		if (_isEditDragMode == false) {
			_transform.parent.audio.Play();
			if (_isSelected == false) {
				if (_childFlagName) {
					_childFlagName.SetActive(true);
				}
				
				changeLineColor(true);
				_isSelected = true;
				_isHover = true;
				_selectedScaleTimer = 0.0f;
			}
			else {
				if (_isActiveSelected == true) {
					setCountryLabelColorOnFlag(true);	
				}
			}
			// This runs after _isSelected is set, so setTransparent leaves this flag opaque while
			// the others drop to 0.2.
			setTransparentToAllFlags(true);
			
		}
		else {
			_isEditDragging = true;
			// The drag starts at the current mouse position and pauses globe rotation.
			_prevTouchPos = Input.mousePosition;
			_cameraController.SetEnableRotationOfEarth(false);
		}
	}
	
	private void _OnRelease() {
		if (_isEditDragMode == false && _isSelected == true) {
			// Undims all flags whatever happens next.
			setTransparentToAllFlags(false);

			if (_isActiveSelected == true) {
				setCountryLabelColorOnFlag(false);	
			}
			
			if (_isHover == true) {
				if (_isActiveSelected == true) {
					showCountryDetailsView();
				}
				else {
					// Deselects the other flags first, passing true so they leave the shared
					// effect and icon for this flag to reuse.
					setDisableSelectedToAllFlagsWithoutSelf();
					
					displayCountryInfo();
					
					// 選択状態のフラグから突き出ている影のアクション
					showSelectedAction(true);
					
					_isActiveSelected = true;
				}
				
			}
			else {
				// Releasing off the flag clears its selection and, if it was active, hides the
				// shared effect and ends the panel.
				setDisableSelected();
			}
		}
		else if (_isEditDragMode == true) {
			DeselecteDragObject();
		}
	}
	
	/// <summary>
	/// Does nothing if the dialog is already showing; otherwise it blocks taps, hides the info
	/// panel, stops rotation and blurs, and the two disappear callbacks undo this in stages.
	/// </summary>
	private void showCountryDetailsView() {
		GameObject dialog = CountryDetailDialogAction.Instantiate();			
		if(dialog) {
			GameObject parent = SGHierarchy.GetGUIRoot();
			dialog.transform.parent = parent.transform;
			
			CountryDetailDialogAction d = dialog.GetComponent<CountryDetailDialogAction>();
			if (d.isShow) {
				return;
			}
			
			d.SetDetails(_country);
			
			
			d.willDisappearDelegate = this.countryDetailDaialogWillDisappear;
			d.didDisappearDelegate = this.countryDetailDaialogDidDisappear;
			
			d.showDialog();

			setEnableColliderToAllFlags(false);
			
			_countryInfoPanel.ShowInfoPanel(false);
			
			_cameraController.SetEnableRotationOfEarth(false);
			_cameraController.SetEnableBlurEffect(true);

			_iconSelectedFlag.SetEnableShow(false);
		}

		
	}
		
	/// <summary>
	/// Shows or hides the shared effect and icon, pointing them at this flag's base rotation.
	/// </summary>
	private void showSelectedAction(bool show) {
		if (show == true) {
			// 選択エフェクト表示
			SGFlagObject._effSelectedFlag.SetEnableShow(true);
			SGFlagObject._effSelectedFlag.SetNextFlagTransform(_baseQuaternion);
			
			// 選択アイコン表示
			SGFlagObject._iconSelectedFlag.SetEnableShow(true);
			SGFlagObject._iconSelectedFlag.Start(this);
		} else {
			SGFlagObject._effSelectedFlag.SetEnableShow(false);
			SGFlagObject._effSelectedFlag.SetClearNextFlag();
			SGFlagObject._iconSelectedFlag.End();
		}
	}
	
	/// <summary>
	/// Points the shared info panel at this flag and starts it.
	/// </summary>
	private void displayCountryInfo() {
		if (_childFlagName) {
			_childFlagName.SetActive(true);
		}
		
		_countryInfoPanel.SetFlagObject(this);
		_countryInfoPanel.Begin();
	}
	
	/// <summary>
	/// Runs as the dialog starts closing and restores dimming, rotation, blur and the icon.
	/// </summary>
	private void countryDetailDaialogWillDisappear() {
		setTransparentToAllFlags(false);

		_cameraController.SetEnableRotationOfEarth(true);
		_cameraController.SetEnableBlurEffect(false);
		
		_iconSelectedFlag.SetEnableShow(true);
	}
	
	/// <summary>
	/// Runs after the dialog has closed and turns taps and the info panel back on.
	/// </summary>
	private void countryDetailDaialogDidDisappear() {
		setEnableColliderToAllFlags(true);
		
		_countryInfoPanel.ShowInfoPanel(true);
	}
	
	/// <summary>
	/// Gates taps through _OnPress; it does not touch the collider component.
	/// </summary>
	private void setEnableCollider(bool enable) {
		_tapEnable = enable;
	}
	
	/// <summary>
	/// Reaches the parent and every child, and objects without the method are skipped.
	/// </summary>
	private void setEnableColliderToAllFlags(bool enable) {
		GameObject flags = _transform.parent.gameObject;
		flags.BroadcastMessage("setEnableCollider", enable, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Reached by broadcast; isNewSelect is true when another flag is taking the selection.
	/// </summary>
	private void setDisableSelected(bool isNewSelect) {
		if (_selfFlag == true) {
			return;
		}
		
		if (_isActiveSelected == true) {
			setDisableActiveSelected(isNewSelect);
		} 
		
		changeLineColor(false);
		if (_childFlagName) {
			_childFlagName.SetActive(false);
		}
		
		_isSelected = false;
		_isHover = false;
		
	}
	
	private void setDisableSelected() {
		setDisableSelected(false);
	}
	
	/// <summary>
	/// When a new flag takes over, the shared effect and icon stay up; the info panel is ended
	/// either way.
	/// </summary>
	private void setDisableActiveSelected(bool isNewSelect) {
		_isActiveSelected = false;
		
		if (isNewSelect == false) {
			showSelectedAction(false);
		}
		
		SGCountryInfoPanel countryInfoPanel = SGHierarchy.GetCountryInfoPanel().GetComponent<SGCountryInfoPanel>();
		countryInfoPanel.End();
	}
	
	/// <summary>
	/// Deselects every flag under the parent, including this one.
	/// </summary>
	private void setDisableSelectedToAllFlags() {
		_selfFlag = false;
		GameObject flags = _transform.parent.gameObject;
		flags.BroadcastMessage("setDisableSelected", false, SendMessageOptions.DontRequireReceiver);		
	}
	
	/// <summary>
	/// BroadcastMessage runs synchronously, so _selfFlag is true only while the broadcast is in
	/// progress.
	/// </summary>
	private void setDisableSelectedToAllFlagsWithoutSelf() {
		_selfFlag = true;
		GameObject flags = _transform.parent.gameObject;
		flags.BroadcastMessage("setDisableSelected", true, SendMessageOptions.DontRequireReceiver);
		_selfFlag = false;		
	}
	
	/// <summary>
	/// Only unselected flags take the global dim value; the selected one stays at 1.
	/// </summary>
	private void setTransparent(bool transparent) {
		if (transparent == true && _isSelected == false) {
			_eventAlpha = SGFlagObject._globalEventAlpha;
		}
		else {
			_eventAlpha = 1.0f;
		}
	}

	/// <summary>
	/// The static is set before broadcasting so that flags starting later also read the new value.
	/// </summary>
	private void setTransparentToAllFlags(bool transparent) {
		if (transparent == true) {
			SGFlagObject._globalEventAlpha = 0.2f;
		}
		else {
			SGFlagObject._globalEventAlpha = 1.0f;			
		}
		
		GameObject flags = _transform.parent.gameObject;
		flags.BroadcastMessage("setTransparent", transparent, SendMessageOptions.DontRequireReceiver);		
	}
	
	private void setCountryLabelColorOnFlag(bool highlight) {
		UILabel countryLbl = _childFlagName.GetComponent<UILabel>();
		// Red outline while the active flag is pressed, black otherwise.
		countryLbl.effectColor = highlight ? Color.red :Color.black;
	}
	
	/// <summary>
	/// An active flag's box is stretched to 1.5 / k along z and offset so it runs from the flag's
	/// origin along +z; because the scale also carries k, its world depth stays 0.6 times the
	/// selection scale, e.g. k = 0.5 gives size 3 at a z scale of 0.2.
	/// </summary>
	private void adjustCollision(float k) {
		BoxCollider collider = this.collider as BoxCollider;
		
		if (_isActiveSelected == true && k > 0.0f) {
			float x = 1.0f / k;
			
			collider.size = new Vector3(1.4f, 1f, 1.5f * x);
			collider.center = new Vector3(-0.32f, 0f, collider.size.z*0.5f); 
		}
		else {
			collider.center = Vector3.zero;
			collider.size = _basicSize;
		}
	}
	
	private void OnMouseDrag() {
		// Edit drags ignore selected flags; once a second touch is seen, the rest of the drag is
		// ignored until release.
		if (_isSelected) return;
		
		if (_isEditDragging == true) {
			if (Input.touchCount > 1 || _isMultiTouch == true) {
				_isMultiTouch = true;
				return;
			}

			Vector2 v = Input.mousePosition;			
			onDragObject(v - _prevTouchPos);
			_prevTouchPos = v;
		}
	}
	
	private void onDragObject(Vector2 v) {
		changeLineColor(true);

		// 0.2° per pixel: 10 pixels to the right adds 2° about z.
		_localRotateAngle.x -= v.y * 0.2f;	// 下方向でこっち向き
		_localRotateAngle.z += v.x * 0.2f;	// 右方向でこっち向き
		
		Quaternion diffQuaternion = Quaternion.Euler(_localRotateAngle.x, _localRotateAngle.y, _localRotateAngle.z);
		_baseUpVector = _baseQuaternion * diffQuaternion * Vector3.up;
		
		renderer.enabled = true;
	}
	
	/// <summary>
	/// Ends an edit drag and turns globe rotation back on.
	/// </summary>
	private void DeselecteDragObject() {
		_cameraController.SetEnableRotationOfEarth(true);
		
		changeLineColor(false);
		_isEditDragging = false;
		_isMultiTouch = false;
	}
}
}
