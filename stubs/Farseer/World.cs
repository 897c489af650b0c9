// Stand-in for Farseer's physics world (FarseerPhysics.Dynamics.World): it keeps the bodies and, each
// step, moves the dynamic and kinematic ones, finds fixtures that touch (shape overlap; at least one of the
// two bodies dynamic), tells both fixtures' handlers when a touch begins, and pushes touching bodies apart.
using System;
using System.Collections.Generic;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using Microsoft.Xna.Framework;
using UnityEngine;

namespace FarseerPhysics.Dynamics
{
	public class World
	{
		/// <summary>Shapes closer than this count as touching.</summary>
		const float Slop = 0.005f;

		public FVector2 Gravity;
		public readonly List<FSBody> BodyList = new List<FSBody>();
		readonly Dictionary<(FSFixture, FSFixture), Contact> contacts = new Dictionary<(FSFixture, FSFixture), Contact>();

		/// <summary>The frame (Time.frameCount) of the last once-a-frame step; forgotten when the world empties,
		/// as it does when the host starts afresh.</summary>
		internal int steppedFrame = -1;

		public World(FVector2 gravity) { Gravity = gravity; }

		internal void Add(FSBody body)
		{
			if (body.world == this) return;
			body.world = this;
			BodyList.Add(body);
		}

		public void RemoveBody(FSBody body)
		{
			if (body.world != this) return;
			body.world = null;
			BodyList.Remove(body);
			if (BodyList.Count == 0) steppedFrame = -1;
			foreach (var key in new List<(FSFixture, FSFixture)>(contacts.Keys))
			{
				if (key.Item1.Body == body || key.Item2.Body == body) contacts.Remove(key);
			}
		}

		static bool Takes(FSBody body)
		{
			GameObject go = body.gameObject;
			return go != null && !go.isPrefab && go.activeInHierarchy;
		}

		public void Step(float dt)
		{
			foreach (FSBody body in BodyList.ToArray())
			{
				if (body.gameObject == null) RemoveBody(body);	// destroyed with its GameObject
			}
			List<FSBody> bodies = BodyList.FindAll(Takes);
			foreach (FSBody body in bodies) body.Integrate(dt, Gravity);

			// Contacts: new touches are reported; touches that ended, or whose bodies left, are dropped.
			HashSet<(FSFixture, FSFixture)> seen = new HashSet<(FSFixture, FSFixture)>();
			List<Contact> begun = new List<Contact>();
			for (int i = 0; i < bodies.Count; i++)
			{
				for (int j = i + 1; j < bodies.Count; j++)
				{
					FSBody a = bodies[i], b = bodies[j];
					if (a.BodyType != BodyType.Dynamic && b.BodyType != BodyType.Dynamic) continue;
					foreach (FSFixture fa in a.FixtureList)
					{
						foreach (FSFixture fb in b.FixtureList)
						{
							var key = fa.id < fb.id ? (fa, fb) : (fb, fa);
							if (!Collide(key.Item1, key.Item2, out FVector2 n, out float _, out FixedArray2<FVector2> pts)) continue;
							seen.Add(key);
							if (!contacts.TryGetValue(key, out Contact c))
							{
								c = new Contact(key.Item1, key.Item2);
								contacts[key] = c;
								begun.Add(c);
							}
							c.normal = n;
							c.points = pts;
						}
					}
				}
			}
			foreach (var key in new List<(FSFixture, FSFixture)>(contacts.Keys))
			{
				if (!seen.Contains(key)) contacts.Remove(key);
			}

			foreach (Contact c in begun)
			{
				bool enabled = Report(c.FixtureA, c.FixtureB, c);
				enabled = Report(c.FixtureB, c.FixtureA, c) && enabled;
				c.Enabled = enabled;
			}

			// Response: a handler may have moved a body, so the overlap is measured again.
			foreach (Contact c in new List<Contact>(contacts.Values))
			{
				if (!c.Enabled || c.FixtureA.Body.world != this || c.FixtureB.Body.world != this) continue;
				if (!Collide(c.FixtureA, c.FixtureB, out FVector2 n, out float depth, out FixedArray2<FVector2> pts)) continue;
				Separate(c.FixtureA.Body, c.FixtureB.Body, n, depth);
			}
		}

		/// <summary>Calls each of the fixture's handlers, own fixture first; any false cancels the contact.
		/// A handler that throws is logged as the engine logs script errors, and counts as true.</summary>
		static bool Report(FSFixture own, FSFixture other, Contact contact)
		{
			if (own.OnCollision == null) return true;
			bool result = true;
			foreach (Delegate d in own.OnCollision.GetInvocationList())
			{
				OnCollisionEventHandler handler = (OnCollisionEventHandler)d;
				bool r = true;
				Host.Guard(() => r = handler(own, other, contact));
				result &= r;
			}
			return result;
		}

		static void Separate(FSBody a, FSBody b, FVector2 n, float depth)
		{
			bool moveA = a.BodyType == BodyType.Dynamic, moveB = b.BodyType == BodyType.Dynamic;
			if (!moveA && !moveB) return;
			if (depth > 0f)
			{
				if (moveA && moveB)
				{
					a.Position = a.Position - n * (depth * 0.5f);
					b.Position = b.Position + n * (depth * 0.5f);
				}
				else if (moveA) a.Position = a.Position - n * depth;
				else b.Position = b.Position + n * depth;
			}
			// Velocities lose their approach along the normal (no bounce, no friction).
			FVector2 va = moveA ? a.LinearVelocity : (a.BodyType == BodyType.Kinematic ? a.LinearVelocity : FVector2.Zero);
			FVector2 vb = moveB ? b.LinearVelocity : (b.BodyType == BodyType.Kinematic ? b.LinearVelocity : FVector2.Zero);
			float approach = FVector2.Dot(vb - va, n);
			if (approach >= 0f) return;
			if (moveA && moveB)
			{
				a.LinearVelocity += n * (approach * 0.5f);
				b.LinearVelocity -= n * (approach * 0.5f);
			}
			else if (moveA) a.LinearVelocity += n * approach;
			else b.LinearVelocity -= n * approach;
		}

		// ---- shape overlap ------------------------------------------------------------------------

		/// <summary>Whether the two shapes touch; the normal points from a to b, depth is how far they overlap.</summary>
		internal static bool Collide(FSFixture a, FSFixture b, out FVector2 normal, out float depth, out FixedArray2<FVector2> points)
		{
			if (a.kind == FSFixture.Kind.Box && b.kind == FSFixture.Kind.Box) return BoxBox(a, b, out normal, out depth, out points);
			if (a.kind == FSFixture.Kind.Circle && b.kind == FSFixture.Kind.Circle) return CircleCircle(a, b, out normal, out depth, out points);
			if (a.kind == FSFixture.Kind.Box) return BoxCircle(a, b, out normal, out depth, out points);
			bool hit = BoxCircle(b, a, out normal, out depth, out points);
			normal = -normal;
			return hit;
		}

		static float Sign(float v) { return v < 0f ? -1f : 1f; }

		static bool BoxBox(FSFixture a, FSFixture b, out FVector2 normal, out float depth, out FixedArray2<FVector2> points)
		{
			FVector2 ca = a.Center, cb = b.Center, d = cb - ca;
			float px = a.halfSize.X + b.halfSize.X - Math.Abs(d.X);
			float py = a.halfSize.Y + b.halfSize.Y - Math.Abs(d.Y);
			points = new FixedArray2<FVector2>();
			if (px < -Slop || py < -Slop)
			{
				normal = FVector2.Zero;
				depth = 0f;
				return false;
			}
			if (px < py)
			{
				normal = new FVector2(Sign(d.X), 0f);
				depth = px;
				float x = ca.X + normal.X * a.halfSize.X;
				float lo = Math.Max(ca.Y - a.halfSize.Y, cb.Y - b.halfSize.Y);
				float hi = Math.Min(ca.Y + a.halfSize.Y, cb.Y + b.halfSize.Y);
				points.Item1 = new FVector2(x, lo);
				points.Item2 = new FVector2(x, hi);
			}
			else
			{
				normal = new FVector2(0f, Sign(d.Y));
				depth = py;
				float y = ca.Y + normal.Y * a.halfSize.Y;
				float lo = Math.Max(ca.X - a.halfSize.X, cb.X - b.halfSize.X);
				float hi = Math.Min(ca.X + a.halfSize.X, cb.X + b.halfSize.X);
				points.Item1 = new FVector2(lo, y);
				points.Item2 = new FVector2(hi, y);
			}
			return true;
		}

		static bool CircleCircle(FSFixture a, FSFixture b, out FVector2 normal, out float depth, out FixedArray2<FVector2> points)
		{
			FVector2 ca = a.Center, cb = b.Center, d = cb - ca;
			float dist = d.Length();
			depth = a.radius + b.radius - dist;
			normal = dist > 0f ? d / dist : new FVector2(0f, 1f);
			FVector2 p = ca + normal * (a.radius - depth * 0.5f);
			points = new FixedArray2<FVector2> { Item1 = p, Item2 = p };
			return depth >= -Slop;
		}

		/// <summary>A box and a circle; the normal points from the box to the circle.</summary>
		static bool BoxCircle(FSFixture box, FSFixture circle, out FVector2 normal, out float depth, out FixedArray2<FVector2> points)
		{
			FVector2 cb = box.Center, cc = circle.Center, h = box.halfSize;
			float qx = Math.Clamp(cc.X, cb.X - h.X, cb.X + h.X);
			float qy = Math.Clamp(cc.Y, cb.Y - h.Y, cb.Y + h.Y);
			FVector2 q = new FVector2(qx, qy);
			FVector2 d = cc - q;
			float dist = d.Length();
			if (dist > 0f)
			{
				normal = d / dist;
				depth = circle.radius - dist;
			}
			else
			{
				// The centre is inside the box: out through the nearest face.
				float left = cc.X - (cb.X - h.X), right = cb.X + h.X - cc.X;
				float down = cc.Y - (cb.Y - h.Y), up = cb.Y + h.Y - cc.Y;
				float least = Math.Min(Math.Min(left, right), Math.Min(down, up));
				if (least == up) { normal = new FVector2(0f, 1f); q = new FVector2(cc.X, cb.Y + h.Y); }
				else if (least == down) { normal = new FVector2(0f, -1f); q = new FVector2(cc.X, cb.Y - h.Y); }
				else if (least == right) { normal = new FVector2(1f, 0f); q = new FVector2(cb.X + h.X, cc.Y); }
				else { normal = new FVector2(-1f, 0f); q = new FVector2(cb.X - h.X, cc.Y); }
				depth = circle.radius + least;
			}
			points = new FixedArray2<FVector2> { Item1 = q, Item2 = q };
			return depth >= -Slop;
		}
	}
}
