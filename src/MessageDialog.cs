/*
 * Drives a localized dialog with up to three buttons plus a settings button: Start localizes
 * labels from the serialized keys and hides buttons whose key is empty, ShowDialog plays the
 * appear tween and locks input, the appear-finished callback unlocks it and shows the "Kokkie"
 * helper only when a detail key is set, and a click locks again, records the button index,
 * notifies listeners and plays the disappear tween. The disappear-finished callback notifies its
 * listeners and unlocks, so each show allows one click.
 */
using UnityEngine;

public class MessageDialog : MonoBehaviour {
	public delegate void OnClickHandler(MessageDialog dlg);
	public delegate void OnFinishedDisapareHandler(MessageDialog dlg);
	
	[SerializeField] string _captionKey = null;
	[SerializeField] string _messageKey = null;

	void ShowKokkie(bool bShow)
	{
		Transform kokkie = base.transform.FindChild("Kokkie");
		if(kokkie) kokkie.gameObject.SetActive(bShow && !string.IsNullOrEmpty(_detailMessageKey));
	}
	[SerializeField] string _detailMessageKey = null;

	public event OnClickHandler onClickHandler {
		add { _onClickHandler += value; }
		remove { _onClickHandler -= value; }
	}

	public event OnFinishedDisapareHandler onFinishedDisapearHandler {
		add { _onFinishedDisapearHandler += value; }
		remove { _onFinishedDisapearHandler -= value; }
	}

	/// <summary>
	/// Needs at least one TweenPosition on this object; the first one is the appear animation, and
	/// input stays locked until OnFinishedApear runs.
	/// </summary>
	public void ShowDialog()
	{
		isLocked = true;
		_idClick = -1;
		ShowKokkie(false);
		
		TweenPosition[] tweens = GetComponents<TweenPosition>();
		tweens[0].Reset();
		tweens[0].Play(true);
	}

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		UpdateLayout();
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Return click id.
	/// 0 - when click first button
	/// 1 - when click second button
	/// 2 - when click third button
	/// </summary>
	public int ClickID {
		// Stays -1 from ShowDialog until a button is clicked.
		get { return _idClick; }
	}

	[SerializeField] string[] _buttonKey = new string[3];
	int _idClick = -1;
	bool _locked = false;
	OnClickHandler _onClickHandler = null;
	OnFinishedDisapareHandler _onFinishedDisapearHandler = null;

	public bool isLocked {
		get { return _locked; }
		private set { _locked = value; }
	}

	/// <summary>
	/// The lock drops repeat clicks until the disappear sequence finishes.
	/// </summary>
	void OnClick0() {
		DebugUtil.Log("click 0");

		if(isLocked) return;
		isLocked = true;
		FireClickEvent(0);
	}
	void OnClick1() {
		DebugUtil.Log("click 1");
		
		if(isLocked) return;
		isLocked = true;
		FireClickEvent(1);
	}
	void OnClick2() {
		DebugUtil.Log("click 2");
		
		if(isLocked) return;
		isLocked = true;
		FireClickEvent(2);
	}

	/// <summary>
	/// Unlocks input only once the appear animation is done, so clicks during the slide-in are
	/// ignored.
	/// </summary>
	void OnFinishedApear() {
		ShowKokkie(true);
		isLocked = false;
	}

	void OnFinishedDisapear()
	{
		if(_onFinishedDisapearHandler != null)
		{
			_onFinishedDisapearHandler(this);
		}

		isLocked = false;
	}

	/// <summary>
	/// Click listeners run before the disappear tween starts, so they can read ClickID; the second
	/// TweenPosition, if present, is the disappear animation.
	/// </summary>
	void FireClickEvent(int id) {
		ShowKokkie(false);

		_idClick = id;

		if(_onClickHandler != null)
		{
			_onClickHandler(this);
		}

		TweenPosition[] tweens = GetComponents<TweenPosition>();
		if(tweens.Length >= 2) {
			tweens[1].Reset();
			tweens[1].Play(true);
		} else {
			// TweenPosition が一つしかないなら、その disappear 関数で受ける (kokkie.jsと同様)
			OnFinishedDisapear();
		}
	}
	
	[SerializeField] string _settingButtonKey = null;

	/// <summary>
	/// Child paths are fixed; buttons are looked up as Btn0, Btn1, Btn2 matching the indices in
	/// _buttonKey.
	/// </summary>
	void UpdateLayout()
	{
		UpdateLabelKey("FFDialogSet/FFStartTitleTxtLabel", _captionKey);
		UpdateLabelKey("FFDialogSet/FFStartInfoTxtLabel", _messageKey);
		UpdateLabelKey("Kokkie/FFSelifBalloon1/SelifBalloonTxtLabel", _detailMessageKey);

		for(int i=0;i<_buttonKey.Length;++i)
		{
			Transform button = base.transform.FindChild("FFDialogSet/Btn"+i);
			UpdateButton(button, _buttonKey[i]);
		}

		Transform settingButton = base.transform.FindChild("FFDialogSet/BtnSettings");
		UpdateButton(settingButton, _settingButtonKey);
	}

	/// <summary>
	/// A missing button is ignored and an empty key hides it, so the key array controls how many
	/// buttons appear.
	/// </summary>
	void UpdateButton(Transform button, string key)
	{
		if(!button) return;
		if(string.IsNullOrEmpty(key)) {
			button.gameObject.SetActive(false);
			return;
		}

		button.gameObject.SetActive(true);
		UILocalize local = button.FindChild("Label").GetComponent<UILocalize>();
		local.key = key;
		local.Localize();
	}

	void UpdateLabelKey(string path, string key)
	{
		UILocalize localzie = base.transform.FindChild(path).GetComponent<UILocalize>();
		localzie.key = key;
		localzie.Localize();
	}
}
