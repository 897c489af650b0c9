/*
 * Plays the window's TweenScale in reverse, then deactivates the window one second after the
 * tween's delay plus duration.
 */
using UnityEngine;

public class NormalEditionFeatureDialogCloser : MonoBehaviour
{
	[SerializeField] private GameObject _window;

	private void OnClickClose()
	{
		TweenScale tween = _window.GetComponent<TweenScale>();
		tween.Play(false);
		this.Invoke("SetDiactive", tween.delay + tween.duration + 1f );
	}

	private void SetDiactive(){
		_window.SetActive( false );
	}
}
