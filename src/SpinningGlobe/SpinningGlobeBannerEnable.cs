/*
 * Disables this object's collider while the dialog from CountryDetailDialogAction.GetInstance is
 * active and re-enables it when that dialog is inactive or missing. The collider is changed only
 * when that state flips.
 */
using UnityEngine;

namespace SpinningGlobe {
    public class SpinningGlobeBannerEnable : MonoBehaviour {
        bool _prevActive = false;

        // Use this for initialization
        void Start () {
            gameObject.collider.enabled = ! _prevActive;
        }
        
        // Update is called once per frame
        void Update () {
            GameObject detailDialog = CountryDetailDialogAction.GetInstance ();
            bool activeStatus = ! detailDialog ? false : detailDialog.activeSelf;

            if ( activeStatus == _prevActive ) {
                return;
            }

            _prevActive = activeStatus;
            gameObject.collider.enabled = !_prevActive;
        }
    }
}
