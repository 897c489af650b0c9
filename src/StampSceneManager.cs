/*
 * Plays the stamp-earning scene for the most recent game code and country area. Start shows that
 * area's page unstamped, and one second later StartScene positions and plays the stamp hand.
 * OnFinishPushStampAnimation plays the sound, marks the stamp and a second later reverses the
 * hand; OnFinishStampHandAnimation shows the banner, the Chizuko object's message and either the
 * complete-set dialog or the back button.
 */
using System.Collections;

using Stamp;
using UnityEngine;

public class StampSceneManager : MonoBehaviour
{
	[SerializeField] AudioClip _soundStamp;
	/// <summary>
	/// Index 0 plays for every language except Japanese, which uses index 1.
	/// </summary>
	[SerializeField] AudioClip[] _soundBanner = new AudioClip[2]; //EN/JP

	CountryArea _area;
	Stamp.GameCode _gameCode;

	Transform _root2D;
	Transform _root3D;


	// 0 - Muska, 1 - Akagawa, 2 - Amelicat
	[SerializeField] int[] _stampHandHPosition = new int[]{ -300, 0, 300 };

	/// <summary>
	/// Each of these properties searches the hierarchy again on every access; banner, for example,
	/// appends the language code to "Banner.".
	/// </summary>
	Transform banner { get { return _root2D.FindChild("Banner." + SharedSettings.common.languageCode); } }
	Transform chizuko { get { return _root2D.FindChild("Chizuko"); } }
	Transform backBtn { get { return _root2D.FindChild("BackBtn"); } }
	Transform stampHand { get { return _root3D.FindChild("Hand"); } }
	Transform passport { get { return _root3D.FindChild("Passport"); } }
	Transform passportBackCover { get { return _root3D.FindChild("Passport/BackCover"); } }
	Transform passportPrev { get { return _root3D.FindChild("Passport/Prev"); } }
	Transform passportNext { get { return _root3D.FindChild("Passport/Next"); } }
	Transform congBG { get { return GameObject.Find("StampRoot/BG Root").transform.FindChild("CongBack"); } }

	CompleteStampUpdater stampUpdater { get { return GetComponent<CompleteStampUpdater>(); } }

	void Awake()
	{
		DebugUtil.Assert(_soundBanner.Length == 2);
		Localization.instance.currentLanguage = SharedSettings.common.language.ToString();
		_gameCode = StampEventLoader.recentGameCode;
		_area = StampEventLoader.recentCountryArea;

		_root2D = GameObject.Find("StampRoot/2D").transform;
		_root3D = GameObject.Find("StampRoot/3D").transform;
	}

	void Start()
	{
		InitializePage(_area, _gameCode);
		Invoke("StartScene", 1.0f);
	}

	void OnFinishPushStampAnimation()
	{
		if (_soundStamp)
		{
			NGUITools.PlaySound(_soundStamp);
		}

		stampUpdater.SetStampState(true, _area, _gameCode, SharedSettings.common.languageCode);

		StartCoroutine("StartReverseHandAnimation", 1.0f);
	}

	void OnFinishStampHandAnimation()
	{
		stampHand.gameObject.SetActive(false);

		banner.gameObject.SetActive(true);
		TweenUtility.Replay(banner.GetComponent<TweenPosition>(), true);

		var bannerSound = _soundBanner[SharedSettings.common.language == SystemLanguage.Japanese ? 1 : 0];
		if (bannerSound)
		{
			NGUITools.PlaySound(bannerSound);
		}

        chizuko.gameObject.SetActive(true);
		TweenUtility.Replay(chizuko.GetComponent<TweenPosition>(), true);

		var gameName = Localization.instance.Get("PP_GameName_" + _gameCode.ToString());
		var text = Localization.instance.Get("PP_StampChizuko_" + _area.ToString());
		// The area's localized message has {gamename} replaced with the game's localized name.
		text = text.Replace("{gamename}", gameName);

		chizuko.FindChild("TextBalloon/Label").GetComponent<UILabel>().text = text;
		congBG.gameObject.SetActive(true);

        if (StampCompleteChecker.IsCompleteAll())
		{
            if (bannerSound)
            {
                // The dialog waits until 80% of the banner sound has played, e.g. 2 s for a 2.5 s
                // clip; without a sound it opens at once.
                Invoke("ShowNormalEditionFeatureDialog", bannerSound.length * 0.8f);
            }
            else
            {
                ShowNormalEditionFeatureDialog();
            }
		}
		else
		{
			ShowBackButton();
		}
	}

	IEnumerator StartReverseHandAnimation(float wait)
	{
		yield return new WaitForSeconds(wait);

		// The hand carries two TweenRotation components: index 0 presses in StartScene and index 1
		// reverses here.
		var tween = stampHand.GetComponents<TweenRotation>();
		tween[1].Play(true);
	}

    void ShowNormalEditionFeatureDialog()
    {
        var normalEditionFeatureDialog = _root2D.FindChild("NormalEditionFeature/NormalEditionFeatureDialog");
        normalEditionFeatureDialog.gameObject.SetActive(true);

        // The back button appears 0.5 s after the dialog.
        Invoke("ShowBackButton", 0.5f);
    }

    void OnClickBackBtn(GameObject go)
    {
        go.collider.enabled = false;

        var sceneChange = SceneChange.GetGlobalThisComponent();
        sceneChange.StartLoadLevelWithPopHistory();
    }

    void ShowBackButton()
    {
        backBtn.gameObject.SetActive(true);
    }

	void StartScene()
	{
        var stampHand = this.stampHand;
		{
			// The game code, cast to int, indexes the x positions: code 2 puts the hand at x = 300
			// with the defaults.
			var handPos = _stampHandHPosition[(int)_gameCode];
			var pos = stampHand.localPosition;
			pos.x = handPos;
			stampHand.localPosition = pos;
		}
		stampHand.gameObject.SetActive(true);

		var tweenRotations = stampHand.GetComponents<TweenRotation>();
		TweenUtility.Replay(tweenRotations[0], true);
	}

	void InitializePage(CountryArea area, Stamp.GameCode gameCode)
	{
		passport.FindChild(area.ToString()).gameObject.SetActive(true);

		// Asia and Africa show the Next part, Europa and America the Prev part, Oceania the back
		// cover; other areas show none of them.
		switch (area)
		{
			case CountryArea.Asia:
			case CountryArea.Africa:
				passportNext.gameObject.SetActive(true);
				break;

			case CountryArea.Europa:
			case CountryArea.America:
				passportPrev.gameObject.SetActive(true);
				break;

			case CountryArea.Oceania:
				passportBackCover.gameObject.SetActive(true);
				break;
		}

		backBtn.gameObject.SetActive(false);
		// The stamp starts unstamped; OnFinishPushStampAnimation sets it.
		stampUpdater.SetStampState(false, area, gameCode, SharedSettings.common.languageCode);
	}
}
