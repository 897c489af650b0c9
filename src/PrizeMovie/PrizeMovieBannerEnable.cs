/*
 * Shows the "Banner" child only while no Chizuko instance is showing, no movie event is running
 * and the scene's back object is active. SetActive is called only when that result changes.
 */
using UnityEngine;

namespace PrizeMovie {
	public class PrizeMovieBannerEnable : MonoBehaviour {
		// 画像ボタン
		GameObject _banner = null;
		/// <summary>
		/// Starts true, so Start shows the banner.
		/// </summary>
		bool _prevBannerActive = true;

		// Use this for initialization
		void Start () {
			_banner = transform.FindChild("Banner").gameObject;
			_banner.SetActive(_prevBannerActive);
		}

		// Update is called once per frame
		void Update () {
			var chizuko = Chizuko.theInstance;
			bool showBanner = chizuko == null ? true : ! chizuko.isShow;
			if (showBanner) {
				showBanner = ! PrizeMovieLoader.isMovieEventMode;
			}
			if (showBanner) {
				showBanner = SceneHierarchy.sceeenBack.gameObject.activeSelf;
			}

			if (showBanner == _prevBannerActive) {
				return;
			}

			_prevBannerActive = showBanner;
			_banner.SetActive(_prevBannerActive);
		}
	}
}
