/*
 * Parental gate dialog that spells out a random four-digit number in words and has the user tap
 * the digits in order. Number buttons report through NumberButtonOnClick; a wrong digit starts a
 * decaying shake, after which a fresh number is drawn, while four correct digits set Success and
 * close after half a second. CloseButtonOnClick also serves as cancel: it fires
 * delegateViewWillDisappear and switches to the second TweenPosition, and TweenFinished after
 * closing fires delegateViewDidDisappear and destroys the object. Every frame Update runs the
 * shake and fades the background quad in on open and out on close.
 */
using UnityEngine;

public class PGParentalGate : MonoBehaviour
{
	#region variables
	
	bool _isClosed = false;
	bool _isActive = false;
	bool _isAnimation = false;
	
	Transform _transform;
	
	UILabel _requestNumberLabel;
	Color _colorRequestNumberLabel;
	
	UILabel _inputNumberLabel;
	Color _colorInputNumberLabel;
	
	UILabel _explainTxtLabel;
	Color _colorExplainTxtLabel;
	
	string _orgExplainText;
	
	Vector2[] _vibrationPositions = new Vector2[12];
	string _requestNumber;
	int _countOfCorrectAnswers;
	
	TweenPosition[] _tweenPositions;
	
	bool _isEnableVibraion;
	float _vibrationTimer;
	Vector2 _baseLocalPosition;
	
	Material _bgQuadMaterial;
	float _fadeTimer;
	
	Status _status;
	public enum Status
	{
		InputNumber,
		Success,
		Cancel,
	};
	public Status status
	{
		get { return _status; }
	}
	
	/// <summary>
	/// Indexed by digit value, so _digit[7] is "SEVEN".
	/// </summary>
	static readonly string[] _digit = { "ZERO", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };
	
	// Delegate
	public delegate void ViewWillDisappear( PGParentalGate pgParentalGate );
	public ViewWillDisappear delegateViewWillDisappear; // Lock class activity after this delegate timing
	
	public delegate void ViewDidDisappear( PGParentalGate pgParentalGate );
	public ViewDidDisappear delegateViewDidDisappear;// Set finish flag after this delegate timing
	#endregion
	
	/// <summary>
	/// Returns null when the prefab cannot be loaded; otherwise the new gate is parented under the
	/// given transform.
	/// </summary>
	public static GameObject AddInstance( Transform tronsform )
	{
		// Resource load
		Object prefab = ResourcesEx.Load("ParentalGate/PGDialog", typeof(Object) );
		
		if( prefab != null )
		{
			GameObject gate = (GameObject)Instantiate( prefab );
			gate.transform.parent = tronsform;
			
			return gate;
		}
		
		else
		{
			DebugUtil.Log("nukkk");
			return null;
		}
	}
	
	// Use this for initialization
	void Start()
	{
		_transform = transform;
		
		// Find child labels
		_inputNumberLabel = _transform.Find("PGInputTextArea").GetComponent<UILabel>();
		_colorInputNumberLabel = _inputNumberLabel.color;
		
		_requestNumberLabel = _transform.Find("PGRequestNumberTxt").GetComponent<UILabel>();
		_colorRequestNumberLabel = _requestNumberLabel.color;
		
		_explainTxtLabel = _transform.Find("PGExplainTxt").GetComponent<UILabel>();
		_colorExplainTxtLabel = _explainTxtLabel.color;
		
		// animation setting
		_tweenPositions = _transform.GetComponentsInChildren<TweenPosition>();
		
		_bgQuadMaterial = _transform.Find("BGQuad").renderer.material;
		
		// Init
		resetRequestNumber();
		
		setVibration();
		
		_status = Status.InputNumber;
		
		// Animation with entrance
		_isAnimation = true;
		
		// Activate
		_isActive = true;
		
		// Scale is relative to an orthographic size of 480, e.g. a camera of size 240 halves the
		// dialog.
		Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (camera != null && camera.orthographicSize != 480.0f) {
			transform.localScale = transform.localScale * camera.orthographicSize / 480.0f;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		updateText();
		
		updateVibration();
		
		updateFadeQuad();
	}
	
	/// <summary>
	/// Random.Range with ints excludes the upper bound, so numbers run 0 to 9998; e.g. 407 shows
	/// "ZERO, FOUR, ZERO, SEVEN" and stores "0407", leading zero included. Also restores colours
	/// and explanation text changed by a failed attempt.
	/// </summary>
	void resetRequestNumber()
	{
		int number = Random.Range(0, 9999);
		
		_requestNumberLabel.text = string.Format("{0}, {1}, {2}, {3}", _digit[ number / 1000 % 10 ], _digit[ number / 100 % 10 ], _digit[ number / 10 % 10 ], _digit[ number % 10 ] );
		_requestNumberLabel.color = _colorRequestNumberLabel;
		
		_inputNumberLabel.text = string.Empty;
		_inputNumberLabel.color = _colorInputNumberLabel;
		
		if( string.IsNullOrEmpty(_orgExplainText) == false )
		{
			_explainTxtLabel.text = _orgExplainText;
		}
		_explainTxtLabel.color = _colorExplainTxtLabel;
		
		_requestNumber = number.ToString("D4");
		
		_countOfCorrectAnswers = 0;
	}
	
	/// <summary>
	/// Ignored after all digits are entered, while shaking, or when inactive; the digit is the last
	/// character of the button's name, and names not ending in a digit are ignored.
	/// </summary>
	void NumberButtonOnClick( GameObject targetGameObj )
	{
		if( _countOfCorrectAnswers >= _requestNumber.Length || _isEnableVibraion || !_isActive )
		{
			return;
		}
		
		string name = targetGameObj.name;
		
		if( string.IsNullOrEmpty(name) ) return;
		
		string answerNumberStr = name.Substring(name.Length - 1);
		int answerNumber = -1;
		if (int.TryParse(answerNumberStr, out answerNumber))
		{
			string expectedDigit = _requestNumber.Substring(_countOfCorrectAnswers, 1);
			
			// Add space if there are letters
			if( _inputNumberLabel.text.Length <= 0 )
			{
				_inputNumberLabel.text = answerNumberStr;
			}
			else
			{
				_inputNumberLabel.text += ' ' + answerNumberStr;
			}
			
			// Is correct answer ?
			if( answerNumberStr == expectedDigit )
			{
				// Is finished ?
				if( ++_countOfCorrectAnswers >= _requestNumber.Length )
				{
					// success
					Invoke( "CloseButtonOnClick", 0.5f );
					
					// Keeps the gate active so the delayed CloseButtonOnClick passes its guard.
					_isActive = true;
					_explainTxtLabel.text = "SUCCESS";
					_inputNumberLabel.color = Color.blue;
					_status = Status.Success;
				}
			}
			else
			{
				// incorrect answer
				setVibration();
				// setVibration clears the flag and captures the rest position, so the flag is set
				// after it; the set flag also blocks input until the shake ends.
				_isEnableVibraion = true;
				
				_explainTxtLabel.text = "FAILED";
				_explainTxtLabel.color = Color.red;
				_requestNumberLabel.color = Color.gray;
				_inputNumberLabel.color = Color.red;
			}
		}
	}
	
	/// <summary>
	/// Runs only once per gate; any close other than after a success is recorded as Cancel.
	/// </summary>
	void CloseButtonOnClick()
	{
		if( !_isActive || _isClosed )
		{
			return;
		}
		
		if( _status != Status.Success )
		{
			_status = Status.Cancel;
		}
		
		_isClosed = true;
		
		// Close animation
		if( _tweenPositions != null && _tweenPositions.Length >= 2 )
		{
			_tweenPositions[0].enabled = false;
			_tweenPositions[1].enabled = true;
		}
		
		// callback
		if( delegateViewWillDisappear != null )
		{
			delegateViewWillDisappear( this );
		}
		
		// Close animation with target
		_fadeTimer = 0.0f;
		_isAnimation = true;
	}
	
	/// <summary>
	/// After the open tween this only stops the background fade; after closing it notifies
	/// listeners and destroys the gate.
	/// </summary>
	void TweenFinished()
	{
		if( _isClosed )
		{
			if( delegateViewDidDisappear != null )
			{
				delegateViewDidDisappear( this );
			}
			
			Destroy(gameObject);
		}
		
		_isAnimation = false;
	}
	
	#region sake
	/// <summary>
	/// Fills 11 random offsets within ±40 and forces the last to zero, so the shake ends at the
	/// stored base position.
	/// </summary>
	void setVibration()
	{
		_isEnableVibraion = false;
		_vibrationTimer = 0.0f;
		
		for( int i = 0; i < _vibrationPositions.Length - 1; i++ )
		{
			_vibrationPositions[i] = new Vector2( Random.Range(-40.0f, 40.0f), Random.Range(-40.0f, 40.0f) );
		}
		
		_vibrationPositions[_vibrationPositions.Length - 1] = Vector2.zero;
		
		_baseLocalPosition = (Vector2)_transform.localPosition;
	}
	
	/// <summary>
	/// Captures the first non-empty explanation text so resetRequestNumber can restore it after
	/// "FAILED" replaced it.
	/// </summary>
	void updateText()
	{
		if( string.IsNullOrEmpty(_orgExplainText) && string.IsNullOrEmpty(_explainTxtLabel.text) == false )
		{
			_orgExplainText = _explainTxtLabel.text;
		}
	}
	
	void updateVibration()
	{
		if( !_isEnableVibraion ) return;
		
		// Twelve keyframes of 0.035 s give 0.42 s; the timer advances by frame time scaled by an
		// eased factor of the elapsed fraction.
		float interval = 0.035f * _vibrationPositions.Length;
		
		float delta = Time.deltaTime *
			CYREVIK.Tween.InterpFloat( CYREVIK.TweenF.CurveQuarticEaseIn, _vibrationTimer / interval, 1.0f, 0.5f );
		
		_vibrationTimer += delta;
		if( _vibrationTimer > interval )
		{
			_isEnableVibraion = false;
			_vibrationTimer = 0.0f;
			_transform.localPosition = (Vector3)_baseLocalPosition;
			
			resetRequestNumber();
		}
		else
		{
			// E.g. timer 0.1 gives keyframe 2, keyframeT about 0.86 and amplitude about 0.76,
			// blending offsets 2 and 3.
			int currentInenx = (int)(_vibrationTimer / 0.035f);
			
			float amplitude = 1.0f - _vibrationTimer / interval;			// decrease
			float keyframeT = ( _vibrationTimer - currentInenx * 0.035f ) / 0.035f;	// increase
			
			_transform.localPosition = (Vector3)(_baseLocalPosition
			+ CYREVIK.Tween.InterpVector2(CYREVIK.TweenF.CurveSineEaseInOut, keyframeT,
			                          _vibrationPositions[currentInenx % _vibrationPositions.Length],
			                          _vibrationPositions[(currentInenx + 1) % _vibrationPositions.Length]) * amplitude);
		}
	}
	
	/// <summary>
	/// Background alpha ramps over 0.5 s up to 0.5 on open and down to 0 on close; e.g. 0.25 s in
	/// gives 0.25 either way.
	/// </summary>
	void updateFadeQuad()
	{
		if( _isAnimation == false )
		{
			return;
		}
		
		_fadeTimer += Time.deltaTime;
		
		const float interval = 0.5f;
		float delta = Mathf.Min( _fadeTimer / interval, 1.0f );
		
		Color col = _bgQuadMaterial.color;
		col.a = ( _isClosed ? (1.0f - delta) : delta ) * 0.5f;
		
		_bgQuadMaterial.color = col;
	}
	#endregion
}
