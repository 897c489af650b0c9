// Stand-in for the Farseer Unity port's rigid body (FarseerPhysics.Dynamics.Body, named FSBody there):
// a 2D body that lives on a GameObject (its position is the transform's x/y), with fixtures, velocity
// and the collision event that subscribes every fixture it has.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using UnityEngine;

namespace FarseerPhysics.Dynamics
{
	public enum BodyType { Static, Kinematic, Dynamic }

	public class FSBody
	{
		readonly Transform transform;
		float rotation;

		public BodyType BodyType;
		/// <summary>Moved by the world step: dynamic and kinematic bodies only.</summary>
		public FVector2 LinearVelocity;
		public readonly List<FSFixture> FixtureList = new List<FSFixture>();

		internal World world;

		internal FSBody(Transform transform, BodyType type)
		{
			this.transform = transform;
			BodyType = type;
			rotation = transform.eulerAngles.z * Mathf.Deg2Rad;
		}

		internal GameObject gameObject { get { return transform.gameObject; } }

		/// <summary>The GameObject's world position, x and y.</summary>
		public FVector2 Position
		{
			get { Vector3 p = transform.position; return new FVector2(p.x, p.y); }
			set { SetTransform(value, rotation); }
		}

		/// <summary>Moves the body, and its GameObject's x and y (z is kept), and sets its angle.</summary>
		public void SetTransform(FVector2 position, float angle)
		{
			Vector3 p = transform.position;
			transform.position = new Vector3(position.X, position.Y, p.z);
			if (angle != rotation)
			{
				rotation = angle;
				Vector3 e = transform.eulerAngles;
				transform.eulerAngles = new Vector3(e.x, e.y, angle * Mathf.Rad2Deg);
			}
		}

		/// <summary>Stops the body: its linear velocity becomes zero.</summary>
		public void ResetDynamics()
		{
			LinearVelocity = FVector2.Zero;
		}

		/// <summary>Adds the handler to (or removes it from) each fixture the body has now.</summary>
		public event OnCollisionEventHandler OnCollision
		{
			add { foreach (FSFixture f in FixtureList) f.OnCollision += value; }
			remove { foreach (FSFixture f in FixtureList) f.OnCollision -= value; }
		}

		public FSFixture CreateBox(float width, float height, FVector2 offset)
		{
			FSFixture f = new FSFixture(this, FSFixture.Kind.Box, new FVector2(width * 0.5f, height * 0.5f), 0f, offset);
			FixtureList.Add(f);
			return f;
		}

		public FSFixture CreateCircle(float radius, FVector2 offset)
		{
			FSFixture f = new FSFixture(this, FSFixture.Kind.Circle, FVector2.Zero, radius, offset);
			FixtureList.Add(f);
			return f;
		}

		internal void Integrate(float dt, FVector2 gravity)
		{
			if (BodyType == BodyType.Static) return;
			if (BodyType == BodyType.Dynamic) LinearVelocity += gravity * dt;
			if (LinearVelocity != FVector2.Zero) Position = Position + LinearVelocity * dt;
		}
	}
}
