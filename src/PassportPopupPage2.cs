/*
 * Shows the trunk that matches the chosen case colour; Yes moves on to page 3 and No goes back to
 * page 1.
 */
using UnityEngine;
using System;

using Passport;


public class PassportPopupPage2 : PassportPopupPageBase
{
    void OnEnable()
    {
        current = this;

        // Every colour's trunk is hidden first, skipping any missing child, so after the next line
        // only the selected one is visible.
        foreach (UserSettings.UserId.CaseColor color in Enum.GetValues(typeof(UserSettings.UserId.CaseColor)))
        {
            var trank = transform.FindChild("Tranks/Trank" + color);
            if (trank)
            {
                trank.gameObject.SetActive(false);
            }
        }

        transform.FindChild("Tranks/Trank" + PassportTemporarySettings.shared.caseColor).gameObject.SetActive(true);

        Chizuko.ShowMessage("PP_Page2_Chizuko", MessageType.Info);
    }

    void OnClickYes()
    {
        GotoPage(3);
    }

    void OnClickNo()
    {
        GotoPage(1);
    }
}
