// Stand-in for the NGUI asset's UIInput: a text field that shows its default text in its label while it is empty.
using UnityEngine;

/// <summary>
/// The label (its own, else the first below it, active or not) shows <see cref="text"/>, or
/// <see cref="defaultText"/> while the text is empty and the field is not selected. A press
/// selects the field (UICamera sends OnSelect); while selected the label shows the text itself in
/// <see cref="activeColor"/>. The host's keyboard (UICamera.Type) adds the text and submits it.
/// </summary>
public class UIInput : MonoBehaviour
{
	public UILabel label;
	/// <summary>The most characters the text keeps; 0 means no limit.</summary>
	public int maxChars = 0;
	public Color activeColor = Color.white;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	string mText = "";
	string mDefaultText = "";
	bool mSelected;
	Color mIdleColor = Color.white;

	internal override void ResetClone()
	{
		base.ResetClone();
		mSelected = false;
	}

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
			UpdateLabel();
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	public bool selected
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			UILabel l = Label();
			if (l != null)
			{
				if (value)
				{
					mIdleColor = l.color;
					l.color = activeColor;
				}
				else if (string.IsNullOrEmpty(mText)) l.color = mIdleColor;
			}
			UpdateLabel();
		}
	}

	/// <summary>Enter: the text goes to <see cref="functionName"/> on the event receiver, else on this object.</summary>
	public void Submit()
	{
		(eventReceiver != null ? eventReceiver : gameObject).SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}

	void OnSelect(bool isSelected)
	{
		if (enabled) selected = isSelected;
	}

	UILabel Label()
	{
		if (label == null)
		{
			UILabel[] below = GetComponentsInChildren<UILabel>(true);
			if (below.Length > 0) label = below[0];
		}
		return label;
	}

	void UpdateLabel()
	{
		UILabel l = Label();
		if (l == null) return;
		l.text = mSelected || !string.IsNullOrEmpty(mText) ? mText : mDefaultText;
	}
}
