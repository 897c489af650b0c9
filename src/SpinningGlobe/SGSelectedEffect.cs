using UnityEngine;

namespace SpinningGlobe
{
	/// <summary>
	/// The beam from the globe's centre out to the active flag; it turns from the last flag toward
	/// the next one.
	/// </summary>
	public class SGSelectedEffect : MonoBehaviour
	{
		private bool _isShow;
		private bool _hasNextFlag;
		private Quaternion _nextFlagRotation;

		// Update is called once per frame
		void Update ()
		{
			renderer.enabled = _isShow;
			// The next flag's rotation is in the space of the flags' parent, a sibling of this
			// object, so the local rotations compare directly.
			if(_hasNextFlag){
				transform.localRotation = Quaternion.Slerp(transform.localRotation, _nextFlagRotation, 0.2f);
			}
		}

		public void SetEnableShow(bool show){
			_isShow = show;
		}

		/// <summary>
		/// The beam runs along its local up; the length is the flags' distance from the centre.
		/// </summary>
		public void SetLength(float length){
			Vector3 scale = transform.localScale;
			scale.y = length;
			transform.localScale = scale;
		}

		public void SetNextFlagTransform(Quaternion rotation){
			_nextFlagRotation = rotation;
			_hasNextFlag = true;
		}

		public void SetClearNextFlag(){
			_hasNextFlag = false;
		}
	}
}
