/*
 * Measures frames per second over real time and writes the value into the attached GUIText about
 * once a second.
 */
using UnityEngine;

public class fps : MonoBehaviour
{
	private const float   INTERVAL = 1.0f;
	private       float   oldTime;
	private       int     frame;
	private       float   frameRate;
	
	
	void Start ()
	{
		// Real time since startup is used, so the measurement ignores Time.timeScale.
		oldTime = Time.realtimeSinceStartup;
	}
	
	void Update ()
	{
		frame++;
		float  time = Time.realtimeSinceStartup - oldTime;
		
		if (time >= INTERVAL) {
			// The rate is the frames counted over the time actually elapsed; for example, 45
			// frames in 1.5 s gives 30.
			frameRate = frame / time;
			guiText.text = frameRate.ToString();
			oldTime = Time.realtimeSinceStartup;
			frame = 0;
		}
	}
}
