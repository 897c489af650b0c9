// Stand-in for the Farseer Unity port's helper that converts between engine and Farseer vectors.
using Microsoft.Xna.Framework;
using UnityEngine;

public static class FSHelper
{
	public static FVector2 Vector3ToFVector2(Vector3 v) { return new FVector2(v.x, v.y); }
}
