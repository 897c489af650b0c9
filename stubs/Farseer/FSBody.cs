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
		/// <summary>Radians per second, turning the transform about z (shapes stay axis-aligned).</summary>
		public float AngularVelocity;
		/// <summary>Scales the world's gravity for this body (dynamic bodies only).</summary>
		public float GravityScale = 1f;
		public readonly List<FSFixture> FixtureList = new List<FSFixture>();
		public object UserData;

		internal World world;

		internal FSBody(Transform transform, BodyType type)
		{
			this.transform = transform;
			BodyType = type;
			rotation = transform.eulerAngles.z * Mathf.Deg2Rad;
		}

		internal GameObject gameObject { get { return transform.gameObject; } }

		public bool IsStatic { get { return BodyType == BodyType.Static; } }

		/// <summary>The GameObject's world position, x and y.</summary>
		public FVector2 Position
		{
			get { Vector3 p = transform.position; return new FVector2(p.x, p.y); }
			set { SetTransform(value, rotation); }
		}

		/// <summary>Radians about z.</summary>
		public float Rotation
		{
			get { return rotation; }
			set { SetTransform(Position, value); }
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

		/// <summary>Stops the body: linear and angular velocity become zero.</summary>
		public void ResetDynamics()
		{
			LinearVelocity = FVector2.Zero;
			AngularVelocity = 0f;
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
			if (BodyType == BodyType.Dynamic) LinearVelocity += gravity * (GravityScale * dt);
			if (LinearVelocity != FVector2.Zero) Position = Position + LinearVelocity * dt;
			if (AngularVelocity != 0f) Rotation = rotation + AngularVelocity * dt;
		}
	}
}
