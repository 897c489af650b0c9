// Stand-in for the NGUI asset's UICheckbox: a click toggles it, a radio group keeps one checked, and each change is sent to a receiver.
using UnityEngine;

/// <summary>
/// A click toggles <see cref="isChecked"/>. With a <see cref="radioButtonRoot"/>, checking one
/// unchecks the other checkboxes below that root that name the same root, and a checked one
/// cannot be unchecked by a click unless <see cref="optionCanBeNone"/>. Each change after Start
/// sends <see cref="functionName"/> with the new state to <see cref="eventReceiver"/> (its own
/// object when none is set), with <see cref="current"/> naming the checkbox meanwhile. At Start
/// the checkbox takes <see cref="startsChecked"/> quietly.
/// </summary>
public class UICheckbox : MonoBehaviour
{
	/// <summary>The checkbox whose change is being reported, during the report.</summary>
	public static UICheckbox current;

	/// <summary>Shown (alpha 1) while checked and hidden (alpha 0) while not.</summary>
	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mChecked = true;

	public bool isChecked
	{
		get { return started ? mChecked : startsChecked; }
		set
		{
			// Only a group that may be empty lets a checked member be unchecked directly.
			if (!value && radioButtonRoot != null && !optionCanBeNone && isChecked) return;
			Set(value);
		}
	}

	internal override void ResetClone()
	{
		base.ResetClone();
		mChecked = startsChecked;
	}

	void Start()
	{
		mChecked = startsChecked;
		UpdateSprite();
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!started)
		{
			// Before Start the state is taken quietly, and Start keeps it.
			startsChecked = state;
			mChecked = state;
			UpdateSprite();
			return;
		}
		if (mChecked == state) return;

		if (state && radioButtonRoot != null)
		{
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
			{
				if (cb != this && cb.radioButtonRoot == radioButtonRoot && cb.isChecked) cb.Set(false);
			}
		}

		mChecked = state;
		UpdateSprite();

		UICheckbox before = current;
		current = this;
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName)) receiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		current = before;
	}

	void UpdateSprite()
	{
		if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
	}
}
