// Stand-in for Farseer's contact (FarseerPhysics.Dynamics.Contacts.Contact): two touching fixtures and
// where they touch.
using FarseerPhysics.Common;
using Microsoft.Xna.Framework;

namespace FarseerPhysics.Dynamics.Contacts
{
	public class Contact
	{
		internal FVector2 normal;
		internal FixedArray2<FVector2> points;

		internal Contact(FSFixture a, FSFixture b)
		{
			FixtureA = a;
			FixtureB = b;
		}

		public FSFixture FixtureA { get; private set; }
		public FSFixture FixtureB { get; private set; }

		/// <summary>False when a collision handler cancelled it: the bodies then pass through each other
		/// until they part.</summary>
		public bool Enabled { get; set; } = true;

		/// <summary>The unit normal from FixtureA to FixtureB, and the two ends of the touching edge (the same
		/// point twice where a circle touches), in world coordinates, as found by the last step.</summary>
		public void GetWorldManifold(out FVector2 normal, out FixedArray2<FVector2> points)
		{
			normal = this.normal;
			points = this.points;
		}
	}
}
