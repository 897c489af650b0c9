// Stand-in for the NGUI asset's UIButtonMessage: turns a click on its object into a message to a target.
using UnityEngine;

/// <summary>
/// On a click it sends <see cref="functionName"/> to <see cref="target"/> (its own object when
/// none is set), with the button's GameObject as argument.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
