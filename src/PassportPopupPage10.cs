/*
 * OnClickLeave returns to page 0 and OnClickNotLeave opens page 11; enabling the page makes it
 * current and shows its message.
 */
using UnityEngine;

using Passport;

public class PassportPopupPage10 : PassportPopupPageBase
{
    void OnEnable()
    {
        current = this;
        Chizuko.ShowMessage("PP_Page10_Chizuko", MessageType.Info);
    }

    void OnClickLeave()
    {
        DebugUtil.Log("OnClickLeave");
        GotoPage(0);
    }

    void OnClickNotLeave()
    {
        DebugUtil.Log("OnClickLater");
        GotoPage(11);
    }
}
