/*
 * Yes resets the current user, rebuilds the temporary settings from that user, hides the popup
 * close button and returns to page 0; No returns to page 10.
 */
using UnityEngine;
using Passport;

public class PassportPopupPage11 : PassportPopupPageBase
{
    void OnEnable()
    {
        current = this;
    }

    void OnClickYes()
    {
        DebugUtil.Log("OnClickLeave");
        SharedSettings.currentUser.Reset();
        PassportTemporarySettings.shared.Reset(SharedSettings.currentUser);
        PassportSceneHirarchy.PopupCloseButton().gameObject.SetActive(false);
        GotoPage(0);
    }

    void OnClickNo()
    {
        GotoPage(10);
    }
}
