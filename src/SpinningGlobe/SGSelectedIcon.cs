using UnityEngine;

namespace SpinningGlobe
{
	/// <summary>
	/// Marks the active flag, the one a second tap opens, and follows it as the globe turns.
	/// </summary>
	public class SGSelectedIcon : MonoBehaviour
	{
		private SGFlagObject _flag;
		private bool _isShow;

		// Update is called once per frame
		void Update ()
		{
			renderer.enabled = _isShow && _flag != null;
			if(_flag != null){
				transform.position = _flag.transform.position;
			}
		}

		public void SetEnableShow(bool show){
			_isShow = show;
		}

		/// <summary>
		/// Not the engine's Start: the flag that becomes active hands itself over.
		/// </summary>
		public void Start(SGFlagObject flag){
			_flag = flag;
		}

		public void End(){
			_flag = null;
		}
	}
}
