/*
 * Answer button: setting Country writes the country name into the SelectLabel child and rescales
 * it, and a click passes this button to the handler set through onClickChain.
 */
using UnityEngine;

public class FQSelection : MonoBehaviour {
	public delegate void OnClickChain(FQSelection _this);
	
	private Country				_country;
	private OnClickChain		_onClickChain;
	
	public Country Country
	{
		get { return _country; }
		set { _country = value;
			  UILabel label = Label;
			  label.text = _country.countryName;
			  label.gameObject.GetComponent<LabelShrink>().AdjustLabelScale();
			}
	}
	
	public OnClickChain onClickChain
	{
		get { return _onClickChain; }
		set { _onClickChain = value; }
	}
	
	private UILabel Label
	{
		get {
			UILabel l = transform.Find("SelectLabel").GetComponent<UILabel>();
			DebugUtil.AssertWithMessage(l, "SelectLabel is not found");
			return l;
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
	
	void OnClick()
	{
		// The scene manager's handler reads Country from the button passed here to judge the
		// answer.
		onClickChain(this);
	}
}
