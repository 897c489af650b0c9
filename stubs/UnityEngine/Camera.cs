// Stand-in for the engine's Camera, colliders and Physics: orthographic and perspective projections
// between screen, viewport and world, and ray casts against box colliders.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public TransparencySortMode transparencySortMode { get; set; }

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}
		/// <summary>
		/// Aspect is read-only here and is always derived from pixelRect, with 1 when the height is
		/// zero; Unity's Camera also lets it be set.
		/// </summary>
		public float aspect { get { Rect r = pixelRect; return r.height == 0f ? 1f : r.width / r.height; } }

		// Half the height of the view at distance z in front of the camera.
		float HalfHeight(float z)
		{
			return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			float nx = (p.x - r.x) / r.width * 2f - 1f;
			float ny = (p.y - r.y) / r.height * 2f - 1f;
			float h = HalfHeight(p.z);
			Vector3 local = new Vector3(nx * h * aspect, ny * h, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float h = HalfHeight(local.z);
			Rect r = pixelRect;
			float nx = h == 0f ? 0f : local.x / (h * aspect);
			float ny = h == 0f ? 0f : local.y / h;
			return new Vector3(r.x + (nx + 1f) * 0.5f * r.width, r.y + (ny + 1f) * 0.5f * r.height, local.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Rect r = pixelRect;
			Vector3 s = WorldToScreenPoint(w);
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return ScreenToWorldPoint(new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z));
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			if (orthographic) return new Ray(near, transform.rotation * Vector3.forward);
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			return Hit(ray, distance, ref hitInfo);
		}

		/// <summary>
		/// Only BoxCollider overrides this, so in this stub any other collider never reports a ray
		/// hit, unlike Unity.
		/// </summary>
		internal virtual bool Hit(Ray ray, float maxDistance, ref RaycastHit hitInfo) { return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override bool Hit(Ray ray, float maxDistance, ref RaycastHit hitInfo)
		{
			Transform t = transform;
			// A box scaled to nothing along an axis (a closed dialog) has no face to hit.
			Vector3 scale = t.lossyScale;
			if (scale.x == 0f || scale.y == 0f || scale.z == 0f) return false;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < min[i] || o[i] > max[i]) return false;
					continue;
				}
				float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
				enter = Math.Max(enter, Math.Min(a, b));
				exit = Math.Min(exit, Math.Max(a, b));
			}
			if (exit < enter || exit < 0f) return false;
			// A ray starting inside the box hits it at distance 0 here; in Unity a ray cast from
			// inside a collider does not detect that collider.
			float s = Math.Max(enter, 0f);
			Vector3 world = t.TransformPoint(o + d * s);
			float distance = (world - ray.origin).magnitude;
			if (distance > maxDistance) return false;
			hitInfo.point = world;
			hitInfo.distance = distance;
			hitInfo.collider = this;
			return true;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool any = false;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider col = (Collider)o;
				RaycastHit h = new RaycastHit();
				if (col.enabled && !col.destroyed && col.Hit(ray, distance, ref h) && (!any || h.distance < hitInfo.distance))
				{
					hitInfo = h;
					any = true;
				}
			}
			return any;
		}
	}
}

namespace UnityEngine
{
	public partial struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}
}
