// Stands in for the engine's UnityEngine.RaycastHit (what a ray cast hit); partial so the physics stand-in adds collider/transform.
namespace UnityEngine
{
	public partial struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
	}
}
