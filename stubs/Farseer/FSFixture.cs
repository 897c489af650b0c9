// Stand-in for the Farseer Unity port's fixture (FarseerPhysics.Dynamics.Fixture, named FSFixture there):
// one shape of a body, an axis-aligned box or a circle in world units around the body's position plus an
// offset, and the collision callback; also the callback's delegate type.
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics
{
	/// <summary>Told when two fixtures begin to touch, own fixture first; false cancels the contact.</summary>
	public delegate bool OnCollisionEventHandler(FSFixture fixtureA, FSFixture fixtureB, Contact contact);

	public class FSFixture
	{
		internal enum Kind { Box, Circle }

		internal readonly Kind kind;
		internal readonly FVector2 halfSize;
		internal readonly float radius;
		internal readonly FVector2 offset;
		static int nextId;
		internal readonly int id = ++nextId;

		public OnCollisionEventHandler OnCollision;

		internal FSFixture(FSBody body, Kind kind, FVector2 halfSize, float radius, FVector2 offset)
		{
			Body = body;
			this.kind = kind;
			this.halfSize = halfSize;
			this.radius = radius;
			this.offset = offset;
		}

		public FSBody Body { get; private set; }

		/// <summary>The shape's centre in world coordinates.</summary>
		internal FVector2 Center { get { return Body.Position + offset; } }
	}
}
