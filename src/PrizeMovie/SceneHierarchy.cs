using UnityEngine;

namespace PrizeMovie
{
	/// <summary>
	/// Scene paths of the prize-movie scene, looked up on every call.
	/// </summary>
	public sealed class SceneHierarchy
	{
		public static GameObject Root2D { get { return GameObject.Find("2D"); } }

		/// <summary>
		/// The back screen, found under the active root because it may itself be inactive.
		/// </summary>
		public static Transform sceeenBack { get { return Root2D.transform.FindChild("ScreenBack"); } }
	}
}
