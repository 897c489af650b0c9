/*
 * Take opens the camera on page 4, and Later skips straight to page 6; both log the click.
 */
using UnityEngine;

using Passport;

public class PassportPopupPage3 : PassportPopupPageBase
{
    void OnEnable()
    {
        current = this;
        Chizuko.ShowMessage("PP_Page3_Chizuko", MessageType.Info);
    }

    void OnClickTake()
    {
        DebugUtil.Log("OnClickTake");
        GotoPage(4);
    }

    void OnClickLater()
    {
        DebugUtil.Log("OnClickLater");
        GotoPage(6);
    }
}
