// Stand-in for the NGUI asset's UIButtonSound: plays a clip through NGUITools.PlaySound when its object is pressed or clicked.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;
	public float pitch = 1f;

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Play();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Play();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Play();
	}

	void Play() { NGUITools.PlaySound(audioClip, volume, pitch); }
}
