/*
 * Fades one AudioSource's volume linearly over a duration, one frame at a time, then reports
 * completion. StartFade records the source and its current volume; Update grows the elapsed time
 * and scales the volume between zero and that start volume. When the ratio reaches 1, Update calls
 * delegateFinishedFadeAudioSource and releases the source. A non-null _audioSource marks a fade in
 * progress, so StartFade is ignored until the fade ends or StopFade clears it.
 */
using UnityEngine;

public class FadeAudioSource : MonoBehaviour {

#region Delegates

	public delegate void DelegateFinishedFadeAudioSource(AudioSource audioSource);

#endregion

#region Nested types

	public enum FadeType {
		In,
		Out,
	}

#endregion

#region Public events

	public DelegateFinishedFadeAudioSource	delegateFinishedFadeAudioSource;

#endregion

#region Private fields

	private AudioSource		_audioSource;
	private FadeType		_fadeType;
	
	private float			_time;
	private float			_fadeDuration;
	private float			_startVol;

#endregion

#region Public methods

	/// <summary>
	/// Reuses the component already on the object and adds one by type name only when none exists.
	/// </summary>
	public static FadeAudioSource GetThisComponent(GameObject go) {
		FadeAudioSource component = go.GetComponent<FadeAudioSource>();
		
		if (component == null) {
			component = (FadeAudioSource)go.AddComponent("FadeAudioSource");
		}
		
		return component;
	}

	public void StartFade(AudioSource audioSource, FadeType fadeType, float duration = 1.0f) {

		if(_audioSource != null || audioSource == null){
			return;
		}
		
		_audioSource 	= audioSource;

		_fadeType 		= fadeType;
		_fadeDuration 	= duration;
		_time 			= 0.0f;
		// The current volume is both the fade-in target and the fade-out starting level; e.g. with
		// start 0.8, an In fade at k=0.5 sets 0.4.
		_startVol		= audioSource.volume;
	}

	/// <summary>
	/// Leaves the volume at its current level and does not call the completion delegate.
	/// </summary>
	public void StopFade(){
		_audioSource 	= null;
	}

#endregion

#region Lifecycle analyzers

	void Start() {
	}

	void Update() {

		if(_audioSource == null){
			return;
		}

		_time += Time.deltaTime;

		// Ratio of elapsed time to duration, clamped to 0..1; e.g. duration 2 after 0.5s gives
		// k=0.25, so Out sets 0.75 times the start volume.
		float k = _time / _fadeDuration;
		
		if (k <= 0.0f) {
			k = 0.0f;
		} else if (k > 1.0f) {
			k = 1.0f;
		}
		
		if (_fadeType == FadeType.In) {
			_audioSource.volume = k * _startVol;
			
			if (k >= 1.0f) {
				if (delegateFinishedFadeAudioSource != null){
					delegateFinishedFadeAudioSource(_audioSource);
				}
				
				_audioSource = null;
			}
			
		} else if (_fadeType == FadeType.Out) {
			_audioSource.volume = (1.0f - k) * _startVol;
			
			if (k >= 1.0f) {
				if (delegateFinishedFadeAudioSource != null){
					delegateFinishedFadeAudioSource(_audioSource);
				}
				
				_audioSource = null;
			}
		}
	}

#endregion
}
