// Stand-in for the Farseer Unity port's 2D vector (XNA's Vector2, renamed FVector2 in that port).
using System;

namespace Microsoft.Xna.Framework
{
	public struct FVector2
	{
		public float X;
		public float Y;

		public FVector2(float x, float y) { X = x; Y = y; }

		public static FVector2 Zero { get { return new FVector2(0f, 0f); } }

		public float Length() { return (float)Math.Sqrt(X * X + Y * Y); }
		public static float Dot(FVector2 a, FVector2 b) { return a.X * b.X + a.Y * b.Y; }

		public static FVector2 operator +(FVector2 a, FVector2 b) { return new FVector2(a.X + b.X, a.Y + b.Y); }
		public static FVector2 operator -(FVector2 a, FVector2 b) { return new FVector2(a.X - b.X, a.Y - b.Y); }
		public static FVector2 operator -(FVector2 a) { return new FVector2(-a.X, -a.Y); }
		public static FVector2 operator *(FVector2 a, float s) { return new FVector2(a.X * s, a.Y * s); }
		public static FVector2 operator *(float s, FVector2 a) { return new FVector2(a.X * s, a.Y * s); }
		public static FVector2 operator /(FVector2 a, float s) { return new FVector2(a.X / s, a.Y / s); }
		public static bool operator ==(FVector2 a, FVector2 b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(FVector2 a, FVector2 b) { return !(a == b); }

		public override bool Equals(object obj) { return obj is FVector2 v && v == this; }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 2); }
		public override string ToString() { return "{X:" + X + " Y:" + Y + "}"; }
	}
}
