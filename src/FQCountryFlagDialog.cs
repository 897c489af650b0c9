using UnityEngine;

public class FQCountryFlagDialog : MonoBehaviour {
	public delegate void DidAppearDelegate(FQCountryFlagDialog dlg, bool fromRtoL);
	
	private enum TweenId
	{
		AppearTween,
		DisappearTween,

		Count
	}
	private const float	OUT_OF_STAGE				= 1500; // [px]
	private const string FLAG_PATH 					= "flashCard/Flag";
	
	private TweenPosition 			_tweenAppear;
	private TweenPosition			_tweenDisappear;
	private DidAppearDelegate		_didAppearDelegate;
	
	//---- Properties ---------------------
	private FFDialogFlag FlagComponent
	{
		get {
			Transform t = transform.Find(FLAG_PATH);
			DebugUtil.AssertWithMessage(t, "Flag is not found");
			return t.GetComponent<FFDialogFlag>();
		}
	}
	public DidAppearDelegate didAppearDelegate
	{
		get { return _didAppearDelegate; }
		set { _didAppearDelegate = value; }
	}
	//---- Public methods -----------------
	/// <summary>
	/// Set Country which show on this dialog.
	/// </summary>
	/// <param name="country">show this Country data on this dialog.</param>
	public void SetCountry(Country country)
	{
		if (country == null) {
			return;
		}
		
		FlagComponent.CountryCode = country.countryCode;
	}
	/// <summary>
	/// Make this dialog appears.
	/// </summary>
	public void Appear(bool fromRtoL = true)
	{
		gameObject.SetActive(true);
		// Slides in from 1500 px to the right, landing at the tween's own configured to.x.
		ReplayTween(_tweenAppear, OUT_OF_STAGE, _tweenAppear.to.x);
	}
	/// <summary>
	/// Make this dialog disapper.
	/// </summary>
	public void Disapper(bool fromRtoL = true)
	{
		// Slides out from the current x to 1500 px on the left, so the dialog leaves on the side
		// opposite the one it came in from.
		ReplayTween(_tweenDisappear, transform.localPosition.x, -OUT_OF_STAGE);
	}
	//---- Unity methods ------------------
	private void Awake()
	{
		TweenPosition[] tweens = GetComponents<TweenPosition>();
		// Both tween references stay null unless at least two TweenPosition components exist;
		// ReplayTween then does nothing, but Appear still reads _tweenAppear.to.x.
		if (tweens.Length >= (int)TweenId.Count) {
			// Component order on the GameObject decides the roles: the first TweenPosition
			// appears, the second disappears.
			_tweenAppear = tweens[(int)TweenId.AppearTween];
			_tweenDisappear = tweens[(int)TweenId.DisappearTween];
		}
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{	
	}
	
	//---- Event methods ------------------
	/// <summary>
	/// Called when this dialog appeared.
	/// </summary>
	private void OnAppearedDialog()
	{
		// Throws if no delegate is registered; the scene manager registers one for every flag
		// dialog.
		didAppearDelegate(this, true);
	}

	/// <summary>
	/// Replay tweening with initial position, destination.
	/// </summary>
	/// <param name="tween">Tween to replay.</param>
	/// <param name="fromX">From x.</param>
	/// <param name="toX">To x.</param>
	private void ReplayTween(TweenPosition tween, float fromX, float toX)
	{
		if (tween) {
			// from and to are overwritten on each call, so only their x values set in the
			// inspector are ignored.
			tween.from.x = fromX;
			tween.to.x = toX;
			tween.Reset();
			tween.Play(true);
		}
	}
}
