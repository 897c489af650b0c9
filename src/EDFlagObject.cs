/*
 * Runs one flag in the ending scroll. A spring eases the flag toward a rest position, and the flag
 * removes itself once its screen y goes past the top of the screen plus 60 pixels. On its first
 * Update with a camera it calls delegateWillAppeare once. The owner sets country and the callback
 * right after instantiating it. A click knocks the flag back in z and plays the country's name.
 */
using UnityEngine;
using CYREVIK;

public class EDFlagObject : MonoBehaviour {
	private Country			_country;
	private Camera			_mainCamera;
	private Vector3			_defaultPos;
	private SpringDamperVector3	_spring;
	private AudioClip		_startSound;
	private bool			_appearNotified;

	public delegate void DelegateWillAppeare(EDFlagObject edFlagObject);
	public DelegateWillAppeare	delegateWillAppeare{ get; set; }

	public Country country{
		set{
			_country = value;
		}
	}

	void Start () {
		_mainCamera = GameObject.Find ("Camera 3D").GetComponent<Camera>();

		// バネ
		_defaultPos = transform.localPosition;
		
		_spring = new SpringDamperVector3(40, 0.85f, 3,
			new SpringDamperVector3.Param( transform.localPosition, Vector3.zero ) );

		// Only z of the rest target changes, so the spring keeps the spawn x and y and settles at
		// z -10.
		_defaultPos.z = -10;
	}
	void Update () {
		// バネ
		_spring.Update (this._defaultPos);
		transform.localPosition = _spring.Value (2);

		if (_mainCamera != null) {
			Vector3 screenPos = _mainCamera.WorldToScreenPoint (transform.position);
			
			if ((Screen.height + 60) < screenPos.y) { //60=フラグの画像のY方向のサイズ/2
				Destroy (this.gameObject);
			}

			// The appear callback fires only once, on the first Update with a camera.
			if (_appearNotified == false) {
				_appearNotified = true;
				if(this.delegateWillAppeare != null){
					this.delegateWillAppeare( this );
				}
			}
		}
	}

	void OnClick(){
		{
			// Feeds a knock-back target at z 50 to the spring ten times. The next Update
			// overwrites localPosition from the spring's output, which is then driven toward
			// _defaultPos again.
			var temp = this.transform.localPosition;
			temp.z = 50;
			this.transform.localPosition = temp;
			for(int i = 0; i < 10; ++i){
				_spring.Update(this.transform.localPosition);
			}
		}

		// The clip is loaded on the first click only and then reused. The language folder is JP
		// for Japanese and EN for any other language.
		if (_startSound == null) {
			string lang = SharedSettings.common.language == SystemLanguage.Japanese ? "JP" : "EN";

			_startSound = ResourcesEx.Load( "Sound/CountryName/" + lang + "/" + _country.countryCode ) as AudioClip;
		}

		NGUITools.PlaySound( _startSound, 1, 1);
	}
}
