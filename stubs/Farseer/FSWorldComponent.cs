// Stand-in for the Farseer Unity port's world component: here a static holder of the one shared world,
// stepped by the body components once a frame by Time.deltaTime.
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using UnityEngine;

public static class FSWorldComponent
{
	static World world;

	/// <summary>The shared world; gravity (0, -9.8) unless a builder sets PhysicsWorld.Gravity.</summary>
	public static World PhysicsWorld
	{
		get
		{
			if (world == null) world = new World(new FVector2(0f, -9.8f));
			return world;
		}
	}

	internal static void StepOncePerFrame()
	{
		World w = PhysicsWorld;
		if (w.steppedFrame == Time.frameCount) return;
		w.steppedFrame = Time.frameCount;
		w.Step(Time.deltaTime);
	}
}
