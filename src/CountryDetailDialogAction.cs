/*
 * Fills one shared country detail dialog with a country's data, then shows or hides it.
 * Instantiate loads the dialog prefab once and keeps it in a static field. SetDetails walks the
 * dialog's direct children by name and writes labels, sound clips, flag and character settings,
 * and it records the flag transform. Update then moves that flag once after each SetDetails call.
 * showDialog and hideDialog toggle the object, replay the opening tween and sound, and fire the
 * disappear delegate. SetDetails should run before showDialog, because the opening sound clip is
 * loaded there.
 */
using UnityEngine;
using System;

public class CountryDetailDialogAction : MonoBehaviour {

	/// <summary>
	/// Static, so all callers of Instantiate and GetInstance share one dialog object.
	/// </summary>
	private static GameObject dialogObject;
	/// <summary>
	/// The second UITweener found under the dialog, which showDialog restarts. It stays null when
	/// fewer than two tweens exist, and showDialog then skips the tween.
	/// </summary>
	private static UITweener _startTween;
	private bool _isShow;

	public delegate void DidDisappearDelegate();
	public delegate void WillDisappearDelegate();

	//--- Getter Setter -----------------------------------

	public static GameObject Instantiate()
	{
		
		// The dialog is created only while this is null, which includes after the object has been
		// destroyed because of Unity's null check; later calls return the same object.
		if (dialogObject == null)
		{
            GameObject gm = (GameObject)Resources.Load("SG/CountryDetailDialog", typeof(GameObject));
			dialogObject = (GameObject) (GameObject.Instantiate(gm));
			
			// set event open and close dialog
			UITweener[] tweens = dialogObject.transform.GetComponentsInChildren<UITweener>();
			// Index 1 is taken, so the first tween found is never used as the start tween.
			if (tweens.Length >= 2) {
				_startTween = tweens[1];
			}

		}
		
		return dialogObject;
	}

	public static GameObject GetInstance()
	{
		return dialogObject;
	}

	public bool isShow {
		get { return _isShow; }
	}

	// 国の状態をセットする
	bool _firstShow;
	/// <summary>
	/// The country set last; AdjustPosition reads its isCharacterExists to place the flag.
	/// </summary>
	Country _country;
	
	/// <summary>
	/// Only direct children whose names match are updated, and children with other names are left
	/// alone. Resetting donePositionUpdated and _flagTransform makes the next Update move the flag
	/// again, but only when a child named Flag is found in this call.
	/// </summary>
	public void SetDetails (Country country) {
		donePositionUpdated = false;
		_country = country;
		_flagTransform = null;

		bool isJapanese = (SharedSettings.common.language == SystemLanguage.Japanese);
        
        string lang = (isJapanese) ? "JP" : "EN";
        // The path combines the language folder and the country code. A missing resource leaves
        // _startSound null, and showDialog then plays nothing.
        _startSound = Resources.Load("Sound/CountryName/" + lang + "/" + country.countryCode) as AudioClip;

		foreach (Transform transformTmp in transform) {
			if (transformTmp.name.Equals("textCapital")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				uilabel.text = country.capital;
			} else if (transformTmp.name.Equals("textCountryEngName")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				if (isJapanese) {
					uilabel.enabled = true;
					uilabel.text = country.countryEngName;
				} else {
					uilabel.enabled = false;
				}
			} else if (transformTmp.name.Equals("textCountryFullNameJ")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				if (isJapanese) {
					uilabel.enabled = true;
					uilabel.text = country.countryFullName;
				} else {
					uilabel.enabled = false;
				}
			} else if (transformTmp.name.Equals("textCountryFullNameE")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				if (!isJapanese) {
					uilabel.text = country.countryFullName;
					uilabel.enabled = true;
				} else {
					uilabel.enabled = false;
				}
			} else if (transformTmp.name.Equals("textCountryName")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				uilabel.text = country.countryName;

				var localScale = transformTmp.localScale;
				if (isJapanese)
				{
					// A Japanese name of 12 or more characters gets a fixed x scale of 48; shorter
					// names get x equal to y.
					if (uilabel.text.Length >= 12)
					{
						localScale.x = 48f; // 日本語の長い国名は横長に
					}
					else
					{
						localScale.x = localScale.y; // JITFONTで潰れないように!
					}
				}
				else
				{
					// English names are checked from the longest bracket down: 30 or more
					// characters get 44, 25 to 29 get 48, and shorter names get x equal to y.
					if (uilabel.text.Length >= 30)
					{
						localScale.x = 44f;
					}
					else if (uilabel.text.Length >= 25)
					{
						localScale.x = 48f;
					}
					else
					{
						localScale.x = localScale.y; // JITFONTで潰れないように!
					}
				}
				transformTmp.localScale = localScale;
			} else if (transformTmp.name.Equals("textCurrency")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				uilabel.text = country.currency;
			} else if (transformTmp.name.Equals("textFamousStories")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				uilabel.text = country.famousOnes;
			} else if (transformTmp.name.Equals("textLanguage")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				uilabel.text = country.language;

				// _firstShow is true only until the end of the first SetDetails after Awake, so
				// this 38 shift, and the 23 shift for population, is applied once and does not
				// pile up on later calls.
				if (_firstShow && lang.Equals("JP")) {
					Vector3 position = transformTmp.transform.localPosition;
					position.x -= 38;
					transformTmp.transform.localPosition = position;
				}
			} else if (transformTmp.name.Equals("textPoplation")) {
				var uilabel = transformTmp.GetComponent<UILabel>();
				if (lang.Equals("JP")) {
					long populationValue = Convert.ToInt64(country.population);

					// Population is treated as a count of ten-thousands. For example, 12700 gives
					// oku 1 and man 2700, so the label reads 1おく2700まんにん. A zero part is left out.
					long oku = populationValue / 10000;
					string okuStr = (oku > 0) ? "" + oku + "おく" : string.Empty;

					long man = populationValue - (oku * 10000);
					string manStr = (man > 0) ? "" + man + "まん" : string.Empty;

					uilabel.text = okuStr + manStr + "にん";

					if (_firstShow) {
						Vector3 position = transformTmp.transform.localPosition;
						position.x -= 23;
						transformTmp.transform.localPosition = position;
					}
				} else {
					long populationValue = Convert.ToInt64(country.population);
					string result = string.Empty;
					// Same ten-thousand unit. 140000 gives bil 14 and prints 1.4 billion. 12749
					// gives mil 1274 and prints 127.4 million, with the extra digit cut off rather
					// than rounded. Values under 100 get 0,000 appended, so 35 becomes 350,000.
					if (populationValue >= 100000) {
						long bil = populationValue/10000;
						if (bil % 10 != 0) {
							result = string.Format("{0:#,##0}.{1} billion", bil/10, bil%10);
						} else {
							result = string.Format("{0:#,##0} billion", bil/10);
						}
					} else if (populationValue >= 100) {
						long mil = populationValue/10;
						if (mil % 10 != 0) {
							result = string.Format("{0:#,##0}.{1} million", mil/10, mil%10);
						} else {
							result = string.Format("{0:#,##0} million", mil/10);
						}
					} else {
						result = country.population + "0,000";
					}
					uilabel.text = result;
				}
			} else if (transformTmp.name.Equals("Flag")) {
				SGDialogFlag flag = transformTmp.GetComponent<SGDialogFlag>();
				flag.CountryId = country.countryCode;
				flag.ChangeFlag();
				// Stored for AdjustPosition, which moves the flag on the next Update.
				_flagTransform = transformTmp;
			} else if (transformTmp.name.Equals("Chara")) {
				if (country.isCharacterExists) {
					CharaAction chara = transformTmp.GetComponent<CharaAction>();
					chara.nomalanime = "chara_" + country.countryCode + "_normal_ssa";
					chara.actionanime = "chara_" + country.countryCode + "_action_ssa";
                    chara.setDefault();
                    transformTmp.gameObject.SetActive(true);

                    if (country.ExistsGreeting()) 
                    {
                        UIButtonSound buttonSound = transformTmp.GetComponent<UIButtonSound>();
                        buttonSound.audioClip = Resources.Load("Sound/Greet/greet" + country.greetingID) as AudioClip;
                    }
           		} else {
					transformTmp.gameObject.SetActive(false);
				}
            } else if (transformTmp.name.Equals("soundPlayBtn0")) {
                UIButtonSound buttonSound = transformTmp.GetComponent<UIButtonSound>();
                // Uses the clip loaded earlier in this call; it is null when that resource was not
                // found.
                buttonSound.audioClip = _startSound;
            } else if (transformTmp.name.Equals("soundPlayBtn1")) {
                bool exists = country.ExistsGreeting();
                
                // The second sound button is shown only when the country has a greeting.
                transformTmp.gameObject.SetActive(exists);

                if(exists)
                {
                    UIButtonSound buttonSound = transformTmp.GetComponent<UIButtonSound>();
                    buttonSound.audioClip = Resources.Load ("Sound/Greet/greet" + country.greetingID) as AudioClip;
                }
			} else if (transformTmp.name.Equals("greetBalloon")) {
                // The balloon always starts hidden; its text is filled in advance when a greeting
                // exists.
                transformTmp.gameObject.SetActive(false);

                if (country.ExistsGreeting())
                {
                    Transform textLabel = transformTmp.Find ("GreetTextLabel");
                    UILabel uilabel = textLabel.GetComponent<UILabel>();
                    uilabel.text = country.greeting;
                }
            } else if (transformTmp.name.Equals("closeBtn01")) {
                transformTmp.gameObject.SetActive(true);
			} else if (transformTmp.name.Equals("closeBtn02")) {
				transformTmp.gameObject.SetActive(true);
			}
		}
		
		// Cleared after the loop so that the one-time label shifts above happen only on the first
		// call.
		_firstShow = false;
	}

	void Awake () {
		_firstShow = true;

	}


	public DidDisappearDelegate didDisappearDelegate
	{
		get {
			return _didDisappearDelegate;
		}
		set {
			_didDisappearDelegate = value;
		}
	}

	public WillDisappearDelegate willDisappearDelegate
	{
		get {
			return _willDisappearDelegate;
		}
		set {
			_willDisappearDelegate = value;
		}
	}

	private DidDisappearDelegate _didDisappearDelegate;
	private WillDisappearDelegate _willDisappearDelegate;
	
	private void willDisappearDialog() {
		if (_willDisappearDelegate != null)
		{
			_willDisappearDelegate();
		}
	}
	
	/// <summary>
	/// Does nothing until Start has set target or while the dialog is already inactive, so the
	/// delegate fires only on a real change from active to inactive.
	/// </summary>
	public void hideDialog() {
		if (target && target.activeSelf)
		{
			target.SetActive(false);

			if (_didDisappearDelegate != null)
			{
				_didDisappearDelegate();
			}
			_isShow = false;
		}
	}

	/// <summary>
	/// The dialog is shown and the tween restarted only when it is inactive, but _startSound plays
	/// on every call, even when the dialog is already visible.
	/// </summary>
	public void showDialog() {
		if (target && !target.activeSelf)
		{	
			target.SetActive(true);
			if (_startTween) {
				// アニメーションが設定されていれば&再生中
				_startTween.Reset();
				_startTween.Play(true);
			}
			_isShow = true;
		}

        if (_startSound != null)
        {
            NGUITools.PlaySound(_startSound, 1f, 1f);
        }
	}
		
	private GameObject target;

	/// <summary>
	/// Sets target, which showDialog and hideDialog need; before Start runs, both leave the dialog
	/// alone. A child named dialog01 must exist.
	/// </summary>
	void Start() 
	{
		target = this.gameObject;

		GameObject dialog01 = transform.Find("dialog01").gameObject;
		_rageChangeAlpha = new RageUtility.RageChangeAlpha(dialog01);
		_rageChangeAlpha.SetAlpha(0.4f);
	}
	
	void Update () {
		AdjustPosition();
	}

	private bool donePositionUpdated = false;

	/// <summary>
	/// The flag's first position is saved only once, so every later move is measured from that base
	/// and the 230 offset never adds up.
	/// </summary>
	private bool isSavedBasePosition = false;
	private Vector3 flagBasePosition;
	private Vector3 flagOffsetForNotExistCharacter = new Vector3(230, 0, 0);
	private Transform _flagTransform;

	private AudioClip _startSound;

	private RageUtility.RageChangeAlpha _rageChangeAlpha;

	void AdjustPosition() {
		// All three are needed: a SetDetails call since the last move, a country, and a flag child
		// found in that call.
		if (!donePositionUpdated && _country != null && _flagTransform != null) {
			
			if (!isSavedBasePosition) {
				flagBasePosition = _flagTransform.localPosition;
				isSavedBasePosition = true;
			}
			if (_country.isCharacterExists) {
				// upper left
				_flagTransform.localPosition = flagBasePosition;
				
			} else {
				// Without a character the flag moves 230 units left of its base; with one it
				// returns to the base.
				_flagTransform.localPosition = flagBasePosition - flagOffsetForNotExistCharacter;
			}

			_flagTransform = null;
			donePositionUpdated = true;
		}

	}
}
