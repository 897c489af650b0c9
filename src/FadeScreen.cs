/*
 * Draws a full-screen colour fade, either through the material of a supplied object's renderer or,
 * when no object is set, through an OnGUI texture stretched over the screen. StartFade resets the
 * timer and state, Update advances the timer each frame and turns it into an alpha, and whichever
 * draw path is active raises the finish callback once when the fade completes. The last alpha
 * keeps being drawn after completion until StopFade disables the component and hides the object.
 */
using UnityEngine;

public class FadeScreen : MonoBehaviour 
{	
#region Delegates

	public delegate void DelegateFinishedFadeScreen(FadeScreen screenFade);

#endregion
	
#region Nested types

	public enum FadeType {
		In,
		Out,
	}

#endregion
	
#region Public properties

	public FadeType	fadeType       { get { return _fadeType; } }
    public bool		isStarted      { get { return _isStarted; } }
    public bool		isFinished     { get { return _isFinished; } }
	public bool		isActing       { get { return _isStarted && !_isFinished; } }
	public GameObject fadeObject { get; set; }	
#endregion

#region Public events

	public DelegateFinishedFadeScreen	delegateFinishedFadeScreen	{ get; set; }

#endregion

#region Private fields

	private FadeType	_fadeType;
	
	private float		_time;
	private float		_duration;
	private float		_alpha;
	private float		_k;
	private bool		_isStarted;
	private bool		_isFinished;
	
	private Texture2D	_whiteTexture;
	private Color		_texColor;		
	
#endregion

#region Public methods

	public static FadeScreen GetThisComponent(GameObject go) {
		FadeScreen component = go.GetComponent<FadeScreen>();
		
		if (component == null) {
			component = (FadeScreen)go.AddComponent("FadeScreen");
		}
		
		return component;
	}

	public bool StartFade(FadeType type, float duration) {
		return StartFade(type, duration, Color.black);
	}
    
    public bool StartFade(FadeType type, float duration, Color color) {
		// A zero or negative duration is refused, so the later time/duration division never
		// divides by zero.
		if (duration <= 0) {
			return false;
		}

		enabled = true;
        
   		_fadeType      = type;
    	_time          = 0;
        // A fade in starts fully opaque and clears, while a fade out starts clear and becomes
        // opaque.
        _alpha         = (type == FadeType.In) ? 1.0f : 0;
        _k             = 0;
    	_duration      = duration;
        _isStarted     = true;
    	_isFinished    = false;
		_texColor      = color;
		
		CreateTexture();

		return true;
    }

	public void StopFade()
	{
		enabled			= false;
		_isStarted		= false;
		_isFinished		= false;
		_alpha          = _k = 0;
		
		if (fadeObject != null && fadeObject.renderer.enabled) {
			fadeObject.renderer.enabled = false;
		}
	}
	
#endregion
	
#region Lifecycle analyzers

	private void Start () 
	{
		CreateTexture();
	}
	
    /// <summary>
    /// The 1x1 white texture is created only once and is tinted through GUI.color when drawn.
    /// </summary>
    private void CreateTexture() {
        if (_whiteTexture == null) { 
          _whiteTexture		= new Texture2D(1, 1, TextureFormat.ARGB32, false);
	      _whiteTexture.SetPixel(0, 0, Color.white);
	      _whiteTexture.Apply();
		}
	}
	
	private void Update () 
	{
		if (!_isStarted) {
			if (fadeObject != null && fadeObject.renderer.enabled) {
				fadeObject.renderer.enabled = false;
			}
			return;
		}
		
		// Once the fade has finished the timer stops, so k stays at 1 and the end alpha holds.
		if (!_isFinished) {
			_time += Time.deltaTime;
		}
		
        // For example, a duration of 2 and a time of 0.5 give k 0.25, so a fade in draws alpha
        // 0.75 and a fade out draws 0.25.
        float k = _time / _duration;
		if (k > 1.0f) {
			k = 1.0f;
		}

        float alpha;
        switch (_fadeType) {
            case FadeType.In:
                alpha = 1.0f - k;
                break;

            case FadeType.Out:
                alpha = k;
                break;

            default:
                return;
        }
        _alpha = alpha;
        _k     = k;

		if (fadeObject != null) {
			fadeObject.renderer.enabled = true;
			
			Color clr   = _texColor;
			clr.a       = _alpha;
			
			fadeObject.renderer.material.color = clr;

			if (!_isFinished && (_k >= 1.0f)) {
				_isFinished = true;
				
				if(delegateFinishedFadeScreen != null){
					delegateFinishedFadeScreen(this);
				}
			}
		}
    }

	private void OnGUI() {
		
		if(!_isStarted){
			return;
		}
	
		// When a fade object is set, Update both draws and raises the callback, so this path steps
		// aside to avoid doing either twice.
		if(fadeObject != null){
			return;
		}	

        if (_alpha > 0) {
        	_texColor.a = _alpha;
	    	GUI.color = _texColor;
	    	GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _whiteTexture);
	    	GUI.color = Color.white;
		}

        if (!_isFinished && (_k >= 1.0f))
        {
            _isFinished = true;
			
			if(delegateFinishedFadeScreen != null){
				delegateFinishedFadeScreen(this);
			}
        }
	}

#endregion
}
