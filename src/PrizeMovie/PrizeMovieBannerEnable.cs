using UnityEngine;

namespace PrizeMovie {
	/// <summary>
	/// Shows the banner only when no Chizuko dialog is showing, no movie event is running and the
	/// back screen is active.
	/// </summary>
	public class PrizeMovieBannerEnable : MonoBehaviour {
		// 画像ボタン
		GameObject _banner = null;
		bool _prevBannerActive = true;

		// Use this for initialization
		void Start () {
			_banner = transform.FindChild("Banner").gameObject;
			_banner.SetActive(_prevBannerActive);
		}

		// Update is called once per frame
		void Update () {
			var ins = Chizuko.theInstance;
			// With no Chizuko instance the dialog counts as hidden.
			bool b = ins == null ? true : ! ins.isShow;
			if (b) {
				b = ! PrizeMovieLoader.isMovieEventMode;
			}
			if (b) {
				b = SceneHierarchy.sceeenBack.gameObject.activeSelf;
			}

			// Only writes SetActive when the result changes, not every frame.
			if (b == _prevBannerActive) {
				return;
			}

			_prevBannerActive = b;
			_banner.SetActive(_prevBannerActive);
		}
	}
}
