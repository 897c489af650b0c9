// Stand-in for the NGUI asset's UICamera: the touch state scripts read, and the host's way to deliver taps, drags and typing.
using UnityEngine;

/// <summary>
/// NGUI's event camera ray-casts touches into colliders and sends the object it hits OnPress,
/// OnClick, OnDrag and OnSelect. Here the host names the object instead, through
/// <see cref="Tap"/>, <see cref="Press"/>, <see cref="Drag"/> and <see cref="Type"/>. As a
/// component it does nothing.
/// </summary>
public class UICamera : MonoBehaviour
{
	/// <summary>How many touches are down: 1 while a tap or drag is being delivered, else 0.</summary>
	public static int touchCount;

	static GameObject sSelected;

	// ---- the host's side: the player program and the tests call these ----------------------

	/// <summary>
	/// A tap on the object: OnPress(true), OnPress(false), then OnClick. False (and nothing sent)
	/// when the object cannot be touched: missing, inactive, or with its collider switched off.
	/// </summary>
	public static bool Tap(GameObject go)
	{
		if (!Touchable(go)) return false;
		touchCount = 1;
		Select(go);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		touchCount = 0;
		return true;
	}

	/// <summary>A finger goes down on the object (OnPress(true), which selects it) or lets go of it (OnPress(false)).</summary>
	public static void Press(GameObject go, bool down)
	{
		touchCount = down ? 1 : 0;
		if (!Touchable(go)) return;
		if (down) Select(go);
		go.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The finger that pressed the object moves by the delta, in pixels.</summary>
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (Touchable(go)) go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The keyboard types into the input field on the object, as the device's keyboard gives it:
	/// the field is selected, the typed text becomes its text (up to its maxChars), and Enter
	/// submits it and lets go of the selection. False when the object cannot be touched or holds
	/// no input field.
	/// </summary>
	public static bool Type(GameObject go, string text)
	{
		UIInput input = go == null ? null : go.GetComponent<UIInput>();
		if (input == null || !Touchable(go)) return false;
		Select(go);
		input.text = text;
		input.Submit();
		Select(null);
		return true;
	}

	// NGUI reaches objects through their colliders, so a switched-off collider takes no touch (the
	// game switches one off to stop a second tap). An object without a collider is still reached.
	static bool Touchable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.collider;
		return c == null || c.enabled;
	}

	// A press selects what it lands on: the object selected before hears OnSelect(false) (this is
	// how a UIInput learns that the player has moved on), the new one OnSelect(true).
	static void Select(GameObject go)
	{
		if (sSelected == go) return;
		GameObject old = sSelected;
		sSelected = go;
		if (old != null) old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
		if (go != null) go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
	}
}
