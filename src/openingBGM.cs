/*
 * Loops audio between two sample positions each frame, without checking whether the audio
 * component is enabled.
 */
using UnityEngine;

public class openingBGM : MonoBehaviour
{
	private GameObject	go;
	private int			samplePointer;
	
	private int			loopStart	= 205556;
	private int			loopEnd		= 1644117;
	
	void Awake () 
	{
		go		= gameObject;
	}
	
	void Update ()
	{
		samplePointer	= go.audio.timeSamples;
		
		if (samplePointer >= loopEnd) {
			// Keeps the overshoot past loopEnd, e.g. 1644200 becomes 205556+83=205639.
			go.audio.timeSamples = loopStart + (samplePointer - loopEnd);
		}
	}
}
