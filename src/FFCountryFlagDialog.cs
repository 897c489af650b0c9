/*
 * Animates one flash card. SetCountry loads the flag, the names and the spoken name. Appear and
 * Disapper slide the card in or out from either side and fade the name dialog. Their durations are
 * the base duration times the user's card speed scale, and Reset rewinds them. Awake caches the
 * child objects and the first two tween components of each kind. When the appear tween finishes,
 * OnAppearedDialog plays the name and reports the direction to didAppearDelegate. The drag methods
 * move the card horizontally with the pointer.
 */
using UnityEngine;

/// <summary>FlashCard を表示するのダイアログ</summary>
public class FFCountryFlagDialog : MonoBehaviour
{
	/// <summary>
	/// Also the indices into the component arrays returned by GetComponents in Awake, so the
	/// inspector order of the tweens matters.
	/// </summary>
	private enum TweenId
	{
		AppearTween = 0, DisappearTween, Count
	};

	/// <summary>
	/// Local x offset used for off-screen starts and ends.
	/// </summary>
	private const float OUT_OF_STAGE = 1500;

	private AudioClip _countryNameSound;

	private GameObject _goFlashCard;
	private GameObject _goFlag;

	private GameObject _goCountryNameDlg;
	private GameObject _goCountryName;
	private GameObject _goCountryFullName;

	private bool _apperFromRtoL;
	
	/// <summary>出現が終わった云うイベントがあるデリゲート定義</summary>
	public delegate void DidAppearDelegate(FFCountryFlagDialog dlg,bool fromRtoL);
	
	private DidAppearDelegate _didAppearDelegate;
	public DidAppearDelegate didAppearDelegate { get { return _didAppearDelegate; } set { _didAppearDelegate = value; } }

	[SerializeField]
	private float _tweenDurationBase = 0.8f;

	private TweenPosition[] _tweenDlg = new TweenPosition[(int)TweenId.Count];
	private TweenAlpha[] _tweenCountryName = new TweenAlpha[(int)TweenId.Count];

	//-----

	private UserSettings.FlagFlash userConfig { get { return SharedSettings.currentUser.flagFlash; } }

	/// <summary>国情報の設定</summary>
	public void SetCountry(Country country){
		if (country == null) {
			return;
		}

		// The clip is loaded from the folder named by the current language code.
		_countryNameSound = ResourcesEx.Load("Sound/CountryName/" + SharedSettings.common.common.languageCode + "/" + country.countryCode) as AudioClip;

		if (_goFlag) {
			FFDialogFlag flag = _goFlag.GetComponent<FFDialogFlag>();
			flag.CountryCode = country.countryCode;
		}

		if (_goCountryName) {
			UILabel label = _goCountryName.GetComponent<UILabel>();
			label.text = country.countryName;
			_goCountryName.GetComponent<LabelShrink>().AdjustLabelScale();
		}

		if (_goCountryFullName) {
			UILabel label = _goCountryFullName.GetComponent<UILabel>();
			label.text = country.countryFullName;
			_goCountryFullName.GetComponent<LabelShrink>().AdjustLabelScale();
		}
	}

	/// <summary>リセットする</summary>
	public void Reset(){
		var tweenAppear = _tweenDlg[(int)TweenId.AppearTween];
		if (tweenAppear) {
			// Rewinds the appear slide to start from the right edge.
			tweenAppear.from.x = OUT_OF_STAGE;
			tweenAppear.Reset();
		}

		if (userConfig.enableDisplayCountryName){
			_tweenCountryName[(int)TweenId.AppearTween].Reset();
		} else {
			_goCountryNameDlg.SetActive(false);
		}
	}

	/// <summary>外から中へ現れる</summary>
	public void Appear(bool fromRtoL = true){
		this.gameObject.SetActive(true);

		var tweenAppear = _tweenDlg[(int)TweenId.AppearTween];
		if (tweenAppear) {
			_apperFromRtoL = fromRtoL;
			// For example, from the right with a speed scale of 1.5 gives from.x 1500 and a
			// duration of 0.8 * 1.5 = 1.2 seconds.
			tweenAppear.from.x = fromRtoL ? OUT_OF_STAGE : -OUT_OF_STAGE;
			ReplayTween(tweenAppear, _tweenDurationBase * userConfig.cardSpeedScale);
		}

		// 国名のアニメーション
		_goCountryNameDlg.SetActive(userConfig.enableDisplayCountryName);
		if (userConfig.enableDisplayCountryName) {
			var tweenAlpha = _tweenCountryName[(int)TweenId.AppearTween];
			if (tweenAlpha) {
				ReplayTween(tweenAlpha, _tweenDurationBase * userConfig.cardSpeedScale);
			}
		}
	}

	public void Disapper(bool fromRtoL = true){
		var tweenDisappear = _tweenDlg[(int)TweenId.DisappearTween];
		if (tweenDisappear) {
			// Starts from the card's current x, which may be a dragged offset. It exits left when
			// fromRtoL is true.
			tweenDisappear.from.x = _goFlashCard.transform.localPosition.x;
			tweenDisappear.to.x = fromRtoL ? -OUT_OF_STAGE : OUT_OF_STAGE;
	
			ReplayTween(tweenDisappear, _tweenDurationBase * userConfig.cardSpeedScale);
		}

		if (userConfig.enableDisplayCountryName){
			var tweenAlpha = _tweenCountryName[(int)TweenId.DisappearTween];
			if (tweenAlpha) {
				ReplayTween(tweenAlpha, _tweenDurationBase * userConfig.cardSpeedScale);
			}
		}
	}

	//------- ドラッグ ----------------

	Vector3 _startPosWorld;

	public void StartDrag(Vector3 pos){
		_startPosWorld = pos;
		DebugUtil.Log(string.Format("{0}",_startPosWorld));
	}

	public float Dragging(Vector3 pos){
		// The returned offset is the pointer's x minus its x at StartDrag, written as the card's
		// world x.
		float posx = pos.x - _startPosWorld.x;
		_goFlashCard.transform.position = new Vector3(posx, _goFlashCard.transform.position.y, _goFlashCard.transform.position.z);
		return posx;
	}

	public void FinishDrag(Vector3 pos){
		// Snaps the card back to world origin whatever the drop position.
		_goFlashCard.transform.position = Vector3.zero;
	}

	//-----

	void Awake()
	{
		_goFlashCard = transform.FindChild ("flashCard").gameObject;
		_goFlag = transform.FindChild ("flashCard/Flag").gameObject;

		// 国名
		_goCountryName = transform.FindChild ("CountryNameDialog/FFCountryNameLabel").gameObject;
		_goCountryFullName = transform.FindChild ("CountryNameDialog/FFFullCountryNameLabel").gameObject;

		_goCountryNameDlg = transform.FindChild ("CountryNameDialog").gameObject;
		// Starts hidden. Appear shows it only when the user enables country names.
		_goCountryNameDlg.SetActive (false);

		var tweenCountryNameDlg = _goCountryNameDlg.GetComponents<TweenAlpha>();
		// Tweens are taken only when at least two exist, so fewer leaves both slots null and the
		// tween calls are skipped.
		if ( tweenCountryNameDlg.Length >= (int)TweenId.Count) {
			_tweenCountryName[(int)TweenId.AppearTween] = tweenCountryNameDlg[(int)TweenId.AppearTween];
			_tweenCountryName[(int)TweenId.DisappearTween] = tweenCountryNameDlg[(int)TweenId.DisappearTween];
		}

		var tweenDlgs = _goFlashCard.GetComponents<TweenPosition>();
		if (tweenDlgs.Length >= (int)TweenId.Count) {
			_tweenDlg[(int)TweenId.AppearTween] = tweenDlgs[(int)TweenId.AppearTween];
			_tweenDlg[(int)TweenId.DisappearTween] = tweenDlgs[(int)TweenId.DisappearTween];
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>TW が完了したときに呼ばれる　</summary>
	void OnAppearedDialog()
	{
		PlayCountryName();

		// _apperFromRtoL was stored by Appear, so the callback learns which side the card came
		// from.
		didAppearDelegate (this, _apperFromRtoL);
	}

	private void PlayCountryName(){
		if (userConfig.enableSpeech) {
			if (_countryNameSound.isReadyToPlay) {
				NGUITools.PlaySound (_countryNameSound, 1f, 1f);
			}
		}
	}

	/// <summary>国名を読み上げる音の再生時間を返す</summary>
	public float CountryNameSoundLength()
	{
		// Returns 0 when speech is off, so callers can schedule without a spoken name.
		if (userConfig.enableSpeech)
			return _countryNameSound.length;

		return 0;
	}

	/// <summary>tweener を再生し直す</summary>
	void ReplayTween( UITweener tween, float duration)
	{
		tween.duration = duration;

		// The duration must be set before the replay starts.
		TweenUtility.Replay( tween , true );
	}
}
