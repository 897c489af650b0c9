/*
 * Turns passport pages and moves the camera, with state held in _page and _isFrontSide. One second
 * after Start, TurnCover opens Page0 and lands on page 1 front; from there TurnPage toggles page 1
 * between front and back by rotating Page1 plus a camera move, and does nothing past either end.
 * Each turn runs the DoTurn coroutine, which blocks new turns through _isTurning and raises
 * OnStartPageTurn and OnFinishPageTurn around the animation. UpdateButton shows the next and
 * previous buttons from the same state unless forceHideButton hides them.
 */
using System;
using System.Collections;
using UnityEngine;

using Passport;

public class PassportPageTurn : MonoBehaviour
{
	/// <summary>
	/// Length in seconds of a page turn; a camera-only move takes half.
	/// </summary>
	[SerializeField] float _duration = 2.0f;
    [SerializeField] Camera _camera;
    [SerializeField] AudioClip _audioPageTurn;
    [SerializeField] float _lowerYCamera;
    [SerializeField] float _upperYCamera = 768;

    int _page = 0; //0:prev may, 1:left, 2: center, 3: right, 4:back may
    Transform _passport = null;

    bool _isFrontSide = true;
    bool _isTurning = false;

    bool _forceHideButton = false;

    public event Action<int, bool, bool> OnStartPageTurn;
    public event Action<int, bool, bool> OnFinishPageTurn;

	public bool forceHideButton
	{
		set { _forceHideButton = value; UpdateButton(); }
	}

    // Use this for initialization
    void Awake()
    {
        _passport = PassportSceneHirarchy.Passport();
        DebugUtil.Assert (_passport);
        UpdateButton();
    }

	void Start ()
	{
		Invoke("TurnCover", 1.0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    void OnClickNextPage()
    {
        TurnPage(true);
    }

    void OnClickPrevPage()
    {
        TurnPage(false);
    }

	void TurnCover()
	{
		if (_isTurning)
			return;
		
		if (_page == 0 && _isFrontSide)
		{
			var pageTransform = _passport.FindChild("Page0");
			StopAllCoroutines();
			StartCoroutine(DoTurn(_duration, pageTransform, null, true));
			
			_page = 1;
			_isFrontSide = true;
			UpdateButton();
		}
	}

    bool HasNextPage()
    {
        // Forward is blocked only on page 1's back side.
        return !(_page == 1 && _isFrontSide == false);
    }

    bool HasPrevPage()
    {
        // Back is blocked below page 1 and on page 1's front side.
        return !(_page < 1 || (_page == 1 && _isFrontSide == true));
    }

    void TurnPage(bool forward)
    {
        if (_isTurning)
            return;

        // Page 0 means the cover is still closed; only TurnCover opens it.
        if (_page == 0)
            return;

        Transform pageTransform = null;
        Camera camera = null;

        if (forward && HasNextPage())
        {
            camera = _camera;
            if (_isFrontSide)
            {
                // Only a front side turns a physical page forward. On a back side, pageTransform stays
                // null and only the camera moves.
                pageTransform = _passport.FindChild("Page" + _page);
            }
        }

        if (!forward && HasPrevPage())
        {
            camera = _camera;
            if (!_isFrontSide)
            {
                pageTransform = _passport.FindChild("Page" + _page);
            }
        }

        // Neither a page nor a camera means no turn is possible in that direction.
        if (!pageTransform && !camera)
            return;


        StopAllCoroutines();
        // StartCoroutine runs DoTurn up to its first yield, so OnStartPageTurn sees the state
        // before the updates below, and OnFinishPageTurn later sees the state after. Example:
        // forward from page 1 front starts with (1, true) and finishes with (1, false).
        StartCoroutine(DoTurn(_duration, pageTransform, camera, forward));

        if (forward && !_isFrontSide)
        {
            ++_page;
        }

        if (!forward && _isFrontSide)
        {
            --_page;
        }

        // Every turn flips the side; the page number changes only when leaving a back side forward
        // or a front side backward.
        _isFrontSide = !_isFrontSide;
        UpdateButton();
    }

    IEnumerator DoTurn(float duration, Transform pageTransform, Camera camera, bool forward)
    {
        _isTurning = true;

        if (OnStartPageTurn != null)
        {
            OnStartPageTurn(_page, _isFrontSide, forward);
        }

        // These defaults are used only when pageTransform or camera is null; the matching branches
        // below skip them then.
        var fromRot = Quaternion.identity;
        var toRot = Quaternion.identity;
        var fromPos = Vector3.zero;
        var toPos = Vector3.zero;
        var fromCameraPos = Vector3.zero;
        var toCameraPos = Vector3.zero;

        if (pageTransform)
        {
            fromRot = pageTransform.localRotation;
            // Forward flips the page to -180 degrees about X; backward returns it to no rotation.
            // The page's z position also changes sign.
            toRot = forward ? Quaternion.Euler(new Vector3(-180.0f, 0, 0)) : Quaternion.identity;
            fromPos = pageTransform.localPosition;
            toPos = fromPos;
            toPos.z = -toPos.z;
        }

        if (camera)
        {
            fromCameraPos = camera.transform.localPosition;
            toCameraPos = fromCameraPos;
            // The camera goes to _upperYCamera when a page turns forward or when moving back
            // without a page, otherwise to _lowerYCamera.
            toCameraPos.y = (forward && pageTransform != null || !forward && pageTransform == null) ? _upperYCamera : _lowerYCamera;
        }

        if (pageTransform == null)
        {
            duration *= 0.5f;
        }

        yield return null; // wait 1 frame

        // Real time keeps the turn length independent of Time.timeScale.
        var startTime = Time.realtimeSinceStartup;
        var startedSound = false;

        while (true)
        {
            var time = Time.realtimeSinceStartup;
            var t = (time - startTime) / duration;

            if (t >= 1.0f)
                break;

            if (pageTransform)
            {
                pageTransform.localRotation = Quaternion.Slerp(fromRot, toRot, t);
                pageTransform.localPosition = Vector3.Lerp(fromPos, toPos, t);

                // The page-turn sound plays once, at the halfway point.
                if (!startedSound && t >= 0.5f)
                {
                    NGUITools.PlaySound(_audioPageTurn);
                    startedSound = true;
                }
            }

            if (camera)
            {
                camera.transform.localPosition = Vector3.Lerp(fromCameraPos, toCameraPos, t);
            }

            yield return null;
        }

        // The loop stops before t reaches 1, so the final pose is set exactly here.
        if (pageTransform)
        {
            pageTransform.localRotation = toRot;
            pageTransform.localPosition = toPos;
        }

        if (camera)
        {
            camera.transform.localPosition = toCameraPos;
        }


        if (OnFinishPageTurn != null)
        {
            OnFinishPageTurn(_page, _isFrontSide, forward);
        }

        _isTurning = false;
    }

    void UpdateButton()
    {
        PassportSceneHirarchy.Root2D.transform.FindChild("PageTurn/NextBtn").gameObject.SetActive(!_forceHideButton && HasNextPage());
        PassportSceneHirarchy.Root2D.transform.FindChild("PageTurn/PrevBtn").gameObject.SetActive(!_forceHideButton && HasPrevPage());
    }
}
