/*
 * Shows the cropped photo in the frame; Yes continues to page 6 and No returns to page 7. The
 * assert expects a raw capture to exist.
 */
using UnityEngine;
using Passport;

public class PassportPopupPage5 : PassportPopupPageBase
{
    void OnEnable()
    {
        current = this;

        DebugUtil.Assert(PassportTemporarySettings.shared.rawTexture != null);

        var photoFrame = transform.FindChild("PhotoFrame");
        photoFrame.GetComponent<PhotoFrame>().photo = PassportTemporarySettings.shared.trimedTexture;
    }

    void OnClickYes()
    {
        GotoPage(6);
    }

    void OnClickNo()
    {
        GotoPage(7);
    }
}
