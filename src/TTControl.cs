/*
 * Drives a title menu made of a central Earth button, a map character and a flag character that
 * each open two sub-buttons, a logo, and a user-contents panel. Tapping a character plays its move
 * animations; a coroutine then waits for them to end and swaps the character for its On object and
 * sub-buttons. Sub-button taps and the Earth tap call delegates assigned by other code. The shared
 * flags onLogo, onSuitCase and decided, plus a short tap timer, keep animations from being started
 * twice. decided blocks every tap handler until Reset is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RageUtility;

public class TTControl : MonoBehaviour {

    GameObject objLogo;

	GameObject objEarthBtn;
	GameObject objEarthOnBack;
	GameObject objEarthKira;
	GameObject objMapContentsBtn;
	GameObject objChizukoOn;
	GameObject objFlagContentsBtn;
	GameObject objKokkieOn;
	GameObject objMPBtn;
	GameObject objMQBtn;
    
	GameObject objFFBtn;
	GameObject objFQBtn;
	
    GameObject objChUserBtn;
	GameObject objForParentsBtn;

	GameObject objParticle;
	GameObject objUserContents;
	GameObject objUserContentsColider;

	AudioClip clickSoundClip;

	bool onLogo;
	bool onSuitCase;
	bool decided;

    /// <summary>
    /// GameObject.Find returns only active objects, so all of these must be active in the scene
    /// when Start runs; several are switched off just below.
    /// </summary>
    void Start () {
        objLogo = GameObject.Find("Logos");

		objEarthBtn = GameObject.Find("SPBtn(Earth)");
		objEarthOnBack = GameObject.Find("EarthOnBack");
		objEarthKira = GameObject.Find("EarthKira");
		objMapContentsBtn = GameObject.Find("MapContentsBtn(Chizuko)");
		objChizukoOn = GameObject.Find("ChizukoOn");
		objFlagContentsBtn = GameObject.Find("FlagContentsBtn(Kokkie)");
		objKokkieOn = GameObject.Find("KokkieOn");
		
 		objMPBtn = GameObject.Find("MPBtn");
		objMQBtn = GameObject.Find("MQBtn");
		objFFBtn = GameObject.Find("FFBtn");
		objFQBtn = GameObject.Find("FQBtn");

		objChUserBtn = GameObject.Find("ChangeUserBtn");
		objForParentsBtn = GameObject.Find("ForParentsBtn");
        objParticle = GameObject.Find ("TapParticle");
		objUserContents = GameObject.Find ("UserContents");
		objUserContentsColider = GameObject.Find("UserContentsColider");

		objChizukoOn.SetActive(false);
		objKokkieOn.SetActive(false);
		objEarthOnBack.SetActive(false);
		objEarthKira.SetActive(false);
		objMPBtn.SetActive(false);
        objMQBtn.SetActive(false);
		objFFBtn.SetActive(false);
		objFQBtn.SetActive(false);
		objParticle.SetActive(false);

		onLogo = true;
		onSuitCase = false;
		decided = false;

		clickSoundClip = Resources.Load ("Sound/Effect/kachi") as AudioClip;
    }
    
    /// <summary>
    /// Counts the tap lock down by frame time and clamps it at 0, so a 0.5 second lock ends after
    /// about that much time has passed.
    /// </summary>
    void Update () {
		if (disableTapTimer > 0) {
			disableTapTimer -= Time.deltaTime;
			if (disableTapTimer < 0) {
				disableTapTimer = 0;
			}
		}
    }

	/// <summary>
	/// Clears decided, which SPBtnTap set, and returns the characters to their default places.
	/// </summary>
	public void Reset() {
		decided = false;
		moveDefPosiContentsBtns();
	}

 	void MapContentsBtnTap () {
		
		// Ignored after a final choice, or within 0.5 seconds of the last character tap, so a move
		// animation cannot be restarted partway through.
		if (this.decided || disableTapTimer > 0) {
			return;
		}

		objParticle.transform.position = objMapContentsBtn.transform.position;
        particleOn();

     	// When the flag character is already open, its sub-buttons are closed first and the B
     	// variants animate from that layout.
     	if(objKokkieOn.activeSelf){
         	hideFlagContentsBtns();
         	objMapContentsBtn.animation.Play("TTChizukoMoveActivePositionB");
         	objFlagContentsBtn.animation.Play("TTKokkieStepAsideB");
			objEarthBtn.animation.Play("TTEarthStepAsideRB");
      	}else{
        	objMapContentsBtn.animation.Play("TTChizukoMoveActivePosition");
         	objFlagContentsBtn.animation.Play("TTKokkieStepAsideR");
			objEarthBtn.animation.Play("TTEarthStepAsideR");
     	}
		// Runs until this character's animation stops, then shows its sub-buttons.
		StartCoroutine(MPAnimationCheck());

        hideLogo();
		hideUserContents();

		NGUITools.PlaySound (clickSoundClip, 1f, 1f);

		disableTapTimer = TimeOfDisableTap;
    }

	void FlagContentsBtnTap () {
		
		if (this.decided || disableTapTimer > 0) {
			return;
		}

		objParticle.transform.position = objFlagContentsBtn.transform.position;
        particleOn();

 		if (objChizukoOn.activeSelf) {
        	hideMapContentsBtns();
         	objMapContentsBtn.animation.Play("TTChizukoStepAsideB");
         	objFlagContentsBtn.animation.Play("TTKokkieMoveActivePositionB");
			objEarthBtn.animation.Play("TTEarthStepAsideLB");
    	}else{
         	objMapContentsBtn.animation.Play("TTChizukoStepAsideL");
         	objFlagContentsBtn.animation.Play("TTKokkieMoveActivePosition");
			objEarthBtn.animation.Play("TTEarthStepAsideL");
     	}
		StartCoroutine(FFAnimationCheck());

       hideLogo();
		hideUserContents();

		NGUITools.PlaySound (clickSoundClip, 1f, 1f);

		disableTapTimer = TimeOfDisableTap;
    }
    /// <summary>
    /// Not gated by the tap timer. It sets decided, so all tap handlers are ignored until Reset is
    /// called. The delegate is called before that flag is set.
    /// </summary>
    void SPBtnTap () {
		
		if (this.decided) {
			return;
		}
        
		if(objChizukoOn.activeSelf){
         	hideMapContentsBtns();
			objEarthBtn.animation.Play("TTEarthTapR");
         	objMapContentsBtn.animation.Play("TTChizukoStepAsideB");
      	}else if(objKokkieOn.activeSelf){
         	hideFlagContentsBtns();
			 objEarthBtn.animation.Play("TTEarthTapL");
         	objFlagContentsBtn.animation.Play("TTKokkieStepAsideB");
     	}else{
		 	objEarthBtn.animation.Play("TTEarthTap");
         	objMapContentsBtn.animation.Play("TTChizukoStepAsideL");
         	objFlagContentsBtn.animation.Play("TTKokkieStepAsideR");     
     	}

		objEarthKira.SetActive(true);
        if(objChUserBtn) objChUserBtn.SetActive(false);
        objForParentsBtn.SetActive(false);

        hideLogo();
		hideUserContents();

		NGUITools.PlaySound (clickSoundClip, 1f, 1f);
		
		if (delegateOnClickSGButton != null)
            delegateOnClickSGButton();

		decided = true;
    }
    void ForParentsBtnTap() {
        if (decided) {
            return;
        }
        moveDefPosiContentsBtns();
    }
    void ChangeUserBtnTap() {
        if (decided) {
            return;
        }
        moveDefPosiContentsBtns();
    }

 	/// <summary>
 	/// Polls once per frame. When the move ends, the character button is swapped for its On object,
 	/// which later taps check to tell which side is open.
 	/// </summary>
 	IEnumerator MPAnimationCheck() {
    	while(objMapContentsBtn.animation.isPlaying){
     		yield return null;
		}
    	objMapContentsBtn.SetActive(false);
		objChizukoOn.SetActive(true);
     	showMapContentsBtns();
	}

	IEnumerator FFAnimationCheck() {
    	while(objFlagContentsBtn.animation.isPlaying){
     		yield return null;
		}
    	objFlagContentsBtn.SetActive(false);
		objKokkieOn.SetActive(true);
     	showFlagContentsBtns();
	}

    /// <summary>
    /// Returns at once if Start has not yet filled the fields. Only the side that is open is
    /// animated back; when neither is open, only the logo and the panel change.
    /// </summary>
    public void moveDefPosiContentsBtns() {
		if (objChizukoOn == null) {
			return;
		}
     	if(objChizukoOn.activeSelf){
         	hideMapContentsBtns();
         	objMapContentsBtn.animation.Play("TTChizukoMoveDefPosiA");
         	objFlagContentsBtn.animation.Play("TTKokkieMoveDefPosiB");
			objEarthBtn.animation.Play("TTEarthMoveDefPosiA");
      	} else if(objKokkieOn.activeSelf){
         	hideFlagContentsBtns();
         	objMapContentsBtn.animation.Play("TTChizukoMoveDefPosiB");
         	objFlagContentsBtn.animation.Play("TTKokkieMoveDefPosiA");
			objEarthBtn.animation.Play("TTEarthMoveDefPosiB");
     	}
		showLogo ();
		hideUserContents();
    }

    void showMapContentsBtns() {
        objMPBtn.SetActive(true);
        // PlayQueued runs the move animation and then the pop animation, one after the other.
        objMPBtn.animation.PlayQueued("TTMPBtnMove");
        objMPBtn.animation.PlayQueued("TTBtnPop");
        
        objMQBtn.SetActive(true);
        objMQBtn.animation.PlayQueued("TTMQBtnMove");
        objMQBtn.animation.PlayQueued("TTBtnPop");
    }
    
    /// <summary>
    /// Reverses what MPAnimationCheck set up: the character button returns, and its On object, its
    /// sub-buttons and the Earth highlight objects are hidden.
    /// </summary>
    void hideMapContentsBtns() {
        objMapContentsBtn.SetActive(true);
        objChizukoOn.SetActive(false);
        
        objMPBtn.SetActive(false);
        objMQBtn.SetActive(false);

		objEarthOnBack.SetActive(false);
		objEarthKira.SetActive(false);
    }

    void showFlagContentsBtns() {
        objFFBtn.SetActive(true);
        objFFBtn.animation.PlayQueued("TTFFBtnMove");
        objFFBtn.animation.PlayQueued("TTBtnPop");
        
        objFQBtn.SetActive(true);
        objFQBtn.animation.PlayQueued("TTFQBtnMove");
        objFQBtn.animation.PlayQueued("TTBtnPop");
    }

    void hideFlagContentsBtns() {
        objFlagContentsBtn.SetActive(true);
        objKokkieOn.SetActive(false);
        
        objFFBtn.SetActive(false);
        objFQBtn.SetActive(false);

		objEarthOnBack.SetActive(false);
		objEarthKira.SetActive(false);
    }

    void showUserContents() {
		if (!onSuitCase) {
			moveDefPosiContentsBtns();
			objUserContentsColider.SetActive (false);
		
			onSuitCase = true;
		
			objUserContents.animation["TTSuitCaseMove"].speed = 1.0f;
			objUserContents.animation.Play("TTSuitCaseMove");
		}
    }
    
    /// <summary>
    /// Plays the panel animation backwards from 0.45 seconds to close it, and turns the collider
    /// back on.
    /// </summary>
    void hideUserContents() {
		if (onSuitCase) {
			onSuitCase = false;
			objUserContentsColider.SetActive(true);

			objUserContents.animation["TTSuitCaseMove"].speed = -1.0f;
			objUserContents.animation["TTSuitCaseMove"].time = 0.45f;
			objUserContents.animation.Play("TTSuitCaseMove");
		}
    }

	/// <summary>
	/// Length of the lock set after a character tap, in seconds, since Update subtracts
	/// Time.deltaTime.
	/// </summary>
	private const float TimeOfDisableTap = 0.5f;
	private float disableTapTimer = 0;

    void hideLogo() {
        if (onLogo == true) {
            onLogo = false;
            objLogo.animation["TTLogoHide"].speed = 1.0f;
            objLogo.animation.Play("TTLogoHide");
        }
    }
    
    /// <summary>
    /// Plays the hide animation in reverse from 0.2 seconds. onLogo keeps hideLogo and showLogo
    /// from replaying when the logo is already in that state.
    /// </summary>
    void showLogo() {
        if (onLogo == false) {
            onLogo = true;
            objLogo.animation["TTLogoHide"].time = 0.2f;
            objLogo.animation["TTLogoHide"].speed = -1.0f;
            objLogo.animation.Play("TTLogoHide");
        }
    }

    // 파티클 시스템 실행(z축 위치 조정 포함)
    void particleOn() {
		// z is fixed at 7 whatever the current position. Turning the object off and then on makes
		// it become active fresh on each call.
		objParticle.transform.position = new Vector3(
			objParticle.transform.position.x,
			objParticle.transform.position.y,
			7.0f);
        objParticle.SetActive(false);
        objParticle.SetActive(true);

    }

    //--------------------------------------------------------------
    // SPButtonで発行されるイベントのデリゲート
    public delegate void DelegateOnClickSGButton();
    public DelegateOnClickSGButton delegateOnClickSGButton
    {
        get;
        set;
    }

	public delegate void DelegateOnClickMQButton();
    public DelegateOnClickMQButton delegateOnClickMQButton {
		get;
        set;
    }
    public delegate void DelegateOnClickMPButton();
    public DelegateOnClickMPButton delegateOnClickMPButton {
		get;
        set;
    }
	
    public delegate void DelegateOnClickFQButton();
    public DelegateOnClickFQButton delegateOnClickFQButton {
		get;
        set;
    }
    public delegate void DelegateOnClickFFButton();
    public DelegateOnClickFFButton delegateOnClickFFButton {
		get;
        set;
    }

    public delegate void DelegateDidAnimationSGButton();
    public DelegateDidAnimationSGButton delegateDidAnimationSGButton
    {
        get;
        set;
    }

    public void gotoSG() {
        if (delegateDidAnimationSGButton != null)
            delegateDidAnimationSGButton();
    }

    public void showSGParicle() {
		objParticle.transform.position = objEarthBtn.transform.position;
        particleOn();
	}

    void MQBtnTap() {
        if (decided) {
            return;
        }
		if (delegateOnClickMQButton != null)
            delegateOnClickMQButton();

		// Sub-button handlers run only while decided is false, and they leave it false.
		this.decided = false;
	}
    void MPBtnTap() {
        if (decided) {
            return;
        }
		if (delegateOnClickMPButton != null)
            delegateOnClickMPButton();

		this.decided = false;
	}
    void FQBtnTap() {
        if (decided) {
            return;
        }
		if (delegateOnClickFQButton != null)
            delegateOnClickFQButton();

		this.decided = false;
    }
    void FFBtnTap() {
        if (decided) {
            return;
        }
		if (delegateOnClickFFButton != null)
            delegateOnClickFFButton();

		this.decided = false;
    }
}
