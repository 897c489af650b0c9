// Stand-in for SpriteStudio's animated sprite component: it plays its animation against Time.deltaTime
// PlayCount times (0: without end) and then calls AnimationFinished; nothing is drawn.
using UnityEngine;

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	/// <summary>Called once when the last of PlayCount plays ends.</summary>
	public AnimationCallback AnimationFinished;
	/// <summary>How many times Play runs the animation; 0 repeats it without end.</summary>
	public int PlayCount = 0;

	SsAnimation anime;
	bool playing;
	bool finished;
	float time;
	int playsDone;

	/// <summary>Setting an animation puts play back at its first frame.</summary>
	public SsAnimation Animation
	{
		get { return anime; }
		set
		{
			anime = value;
			time = 0f;
			playsDone = 0;
			finished = false;
			if (anime == null) playing = false;
		}
	}

	/// <summary>Starts the animation, or resumes it after Pause; after it finished it starts again from the first frame.</summary>
	public void Play()
	{
		if (anime == null) return;
		if (finished)
		{
			finished = false;
			time = 0f;
			playsDone = 0;
		}
		playing = true;
	}

	public void Pause() { playing = false; }

	public bool IsPlaying() { return playing; }

	// A copy keeps its animation and PlayCount, but not the callback or the play in progress.
	internal override void ResetClone()
	{
		base.ResetClone();
		AnimationFinished = null;
		playing = false;
		finished = false;
		time = 0f;
		playsDone = 0;
	}

	void Update()
	{
		if (!playing || anime == null) return;
		float length = anime.Length;
		time += Time.deltaTime;
		while (playing && time >= length)
		{
			playsDone++;
			if (PlayCount > 0 && playsDone >= PlayCount)
			{
				time = length;
				playing = false;
				finished = true;
				// The receiver may set another animation and Play it: it starts afresh.
				if (AnimationFinished != null) AnimationFinished(this);
				return;
			}
			if (length <= 0f) { time = 0f; break; }
			time -= length;
		}
	}
}
