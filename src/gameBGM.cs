/*
 * Loops playing audio between two sample positions; nothing happens while the audio component is
 * disabled.
 */
using UnityEngine;

public class gameBGM : MonoBehaviour {

	private GameObject	go;
	private int			samplePointer;
	private int			loopStart	= 70;
	private int			loopEnd		= 2469837;

	void Awake () 
	{
		go		= gameObject;
	}
	
	void Update () 
	{
		if (!go.audio.enabled) {
			return;
		}
		
		samplePointer	= go.audio.timeSamples;
		
		if (samplePointer >= loopEnd) {
			// Carries the overshoot past loopEnd, e.g. a pointer at 2469900 jumps to 70+63=133.
			go.audio.timeSamples = loopStart + (samplePointer - loopEnd);
		}
	}
}
