/*
 * Case colour selection: each colour button stores its colour in PassportTemporarySettings and
 * moves to page 2, and enabling the page makes it current and shows its message.
 */
using UnityEngine;

using Passport;

public class PassportPopupPage1 : PassportPopupPageBase
{
    void OnEnable()
    {
        current = this;
        Chizuko.ShowMessage("PP_Page1_Chizuko", MessageType.Info);
    }

    void OnClickBlue()
    {
        GoToNextPage(UserSettings.UserId.CaseColor.Blue);
    }

    void OnClickPink()
    {
        GoToNextPage(UserSettings.UserId.CaseColor.Pink);
    }

    void OnClickWhite()
    {
        GoToNextPage(UserSettings.UserId.CaseColor.White);
    }

    void GoToNextPage(UserSettings.UserId.CaseColor color)
    {
        PassportTemporarySettings.shared.caseColor = color;
        GotoPage(2);
    }
}
