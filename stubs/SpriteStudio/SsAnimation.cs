// Stand-in for SpriteStudio's animation asset: a named animation with a length in frames at a frame rate.
using UnityEngine;

public class SsAnimation : Object
{
	/// <summary>Frames per second.</summary>
	public int FPS = 30;
	/// <summary>Number of frames; with FPS it gives the length (30 frames at 30 fps: one second).</summary>
	public int FrameCount = 30;

	public SsAnimation() { }
	public SsAnimation(string name, int frameCount = 30, int fps = 30)
	{
		this.name = name;
		FrameCount = frameCount;
		FPS = fps;
	}

	/// <summary>Seconds one play takes.</summary>
	public float Length { get { return FPS > 0 ? (float)FrameCount / FPS : 0f; } }
}
