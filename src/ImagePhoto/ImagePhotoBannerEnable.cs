using UnityEngine;

namespace ImagePhoto {
    /// <summary>
    /// Keeps this banner's collider off while the next-image arrow is shown, so taps go to the
    /// arrow.
    /// </summary>
    public class ImagePhotoBannerEnable : MonoBehaviour {
        // 画像ボタン
        GameObject _btnNext = null;
        bool _prevActive = false;

        // Use this for initialization
        void Start () {
            _btnNext = GameObject.Find("RightArrowBtn");
            // Find sees only an active arrow, so a hidden one counts as hidden until Update finds it.
            _prevActive = _btnNext && _btnNext.activeSelf;
            // Set once at start since Update only acts when the arrow's state changes.
            gameObject.collider.enabled = !_prevActive;
        }
        
        // Update is called once per frame
        void Update () {
            if ( ! _btnNext ) {
                _btnNext = GameObject.Find("RightArrowBtn");
            }
            bool activeStatus = _btnNext && _btnNext.activeSelf;
            if ( activeStatus == _prevActive ) {
                return;
            }
            _prevActive = activeStatus;
            gameObject.collider.enabled = !_prevActive;
        }
    }
}
