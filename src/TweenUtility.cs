/*
 * Copies the settings of one tween component onto another and restarts tweens from their start.
 * CopyAlphaTween and CopyPositionTween both pass through CopyTween for the fields every UITweener
 * has, then copy their own from and to values. Replay resets a tween before playing it in the
 * chosen direction.
 */
using UnityEngine;

public class TweenUtility {
	
	//----------------------
	// Alpha
	//----------------------
	public static void CopyAlphaTween(ref TweenAlpha dst, TweenAlpha src) {
		CopyTween(ref dst, src);
		
		dst.from = src.from; 
		dst.to = src.to;
	}

	//----------------------
	// Position
	//----------------------
	public static void CopyPositionTween(ref TweenPosition dst, TweenPosition src){
		
		CopyTween(ref dst, src);
		
		dst.from = src.from;
		dst.to = src.to;
	}
	
	//----------------------
	// Replay
	//----------------------
	public static void Replay(UITweener tween, bool forward){
		
		// Reset comes before Play so the tween starts over rather than resuming; a null or
		// destroyed tween is ignored.
		if (tween) {
        	tween.Reset();
			tween.Play(forward);
		}
	}
	
	//----------------------
	// Inner implements
	//----------------------
	private static void CopyTween<T>(ref T dst, T src) where T:UITweener{
		dst.method = src.method;
		dst.style = src.style;
		dst.animationCurve = src.animationCurve;
		dst.ignoreTimeScale = src.ignoreTimeScale;
		dst.delay = src.delay;
		dst.duration = src.duration;
		dst.steeperCurves = src.steeperCurves;
		dst.tweenGroup = src.tweenGroup;
		// The destination reports to the same receiver and callback as the source.
		dst.eventReceiver = src.eventReceiver;
		dst.callWhenFinished = src.callWhenFinished;
	}
}
