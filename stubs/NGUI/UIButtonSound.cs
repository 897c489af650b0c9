// Stand-in for the NGUI asset's UIButtonSound: plays a clip through NGUITools.PlaySound when its object is clicked.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;
	public float pitch = 1f;

	void OnClick()
	{
		if (enabled) NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
