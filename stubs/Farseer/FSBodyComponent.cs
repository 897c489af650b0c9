// Stand-in for the Farseer Unity port's body component: it gives its GameObject a body in the shared world
// (made when first asked for, with one shape from the fields below) and steps that world once a frame.
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using UnityEngine;

public enum FSShapeType { Box, Circle }

public class FSBodyComponent : MonoBehaviour
{
	// What a scene builder sets (before the body is first asked for): the body type and one shape, in world
	// units, centred on the GameObject's x/y plus Offset. Boxes stay axis-aligned.
	public BodyType Type = BodyType.Static;
	public FSShapeType Shape = FSShapeType.Box;
	public Vector2 BoxSize = new Vector2(1f, 1f);
	public float CircleRadius = 0.5f;
	public Vector2 Offset = Vector2.zero;

	FSBody body;

	/// <summary>The body, made with its shape on first use, so it exists whenever it is read.</summary>
	public FSBody PhysicsBody
	{
		get
		{
			if (body == null)
			{
				body = new FSBody(transform, Type);
				FVector2 offset = new FVector2(Offset.x, Offset.y);
				if (Shape == FSShapeType.Circle) body.CreateCircle(CircleRadius, offset);
				else body.CreateBox(BoxSize.x, BoxSize.y, offset);
				FSWorldComponent.PhysicsWorld.Add(body);
			}
			return body;
		}
	}

	internal override void ResetClone()
	{
		base.ResetClone();
		body = null;	// a copy gets a body of its own
	}

	void Start()
	{
		FSBody b = PhysicsBody;
	}

	void Update()
	{
		FSWorldComponent.StepOncePerFrame();
	}

	void OnDestroy()
	{
		if (body != null && body.world != null) body.world.RemoveBody(body);
	}
}
