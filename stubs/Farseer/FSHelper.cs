// Stand-in for the Farseer Unity port's helper that converts between engine and Farseer vectors.
using Microsoft.Xna.Framework;
using UnityEngine;

public static class FSHelper
{
	public static FVector2 Vector3ToFVector2(Vector3 v) { return new FVector2(v.x, v.y); }
	public static Vector3 FVector2ToVector3(FVector2 v) { return new Vector3(v.X, v.Y, 0f); }
}
