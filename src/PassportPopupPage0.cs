/*
 * Name entry and gender choice. On enable, the page shows its message, moves the selection frame
 * onto the button for the stored gender, and adds a NameInitializer to the name field. The gender
 * buttons update PassportTemporarySettings and tween the frame. OK reads the label, treats the
 * localized placeholder as empty, then validates and stores the name and opens page 1.
 * ValidateName reports each failure through a timed error message.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
using Passport;

public class PassportPopupPage0 : PassportPopupPageBase
{
    /// <summary>
    /// Seconds the error messages stay visible; passed to Chizuko.ShowMessage.
    /// </summary>
    [SerializeField] float _alertDuration = 3.0f;

    Transform maleButton{get{return transform.FindChild("GenderBtnM");}}
    Transform femaleButton{get{return transform.FindChild("GenderBtnF");}}
    Transform genderSelectFrame{get{return transform.FindChild("GenderSelectFrame");}}
    Transform nameValue{get{return transform.FindChild("NameValue");}}

    void OnEnable()
    {
        DebugUtil.Log("OnEnabled " + enabled);

        current = this;

        Chizuko.ShowMessage("PP_Page0_Chizuko", MessageType.Info);

        //set gender selection frame
        Vector3 pos;
        // Any gender other than Boy places the frame on the female button.
        if (PassportTemporarySettings.shared.gender == UserSettings.UserId.Gender.Boy)
        {
            pos = maleButton.localPosition;
        }
        else
        {
            pos = femaleButton.localPosition;
        }
        // Only x and y come from the button, so the frame keeps its own depth.
        pos.z = genderSelectFrame.localPosition.z;
        genderSelectFrame.localPosition = pos;

        //attach NameInitializer when this enabled
        nameValue.gameObject.AddComponent<NameInitializer>();
    }

    void OnSubmitName(string inputString)
    {
        DebugUtil.Log("OnSubmitName:" + inputString);
        // An empty trimmed input whose field default text equals the stored name returns silently.
        // Otherwise the input is only validated here and nothing is stored.
        var trimed = inputString.Trim();
        //invalidate
        if (string.IsNullOrEmpty(trimed) &&
            nameValue.GetComponent<UIInput>().defaultText == PassportTemporarySettings.shared.name)
        {
            //default text
            return;
        }

        // Validation runs only for its messages; the name itself is saved in OnOK.
        if (!ValidateName(trimed)) return;
    }

    void OnClickMale()
    {
        // Choosing the gender that is already selected does nothing, so the tween is not replayed.
        if (PassportTemporarySettings.shared.gender != UserSettings.UserId.Gender.Boy)
        {
            PassportTemporarySettings.shared.gender = UserSettings.UserId.Gender.Boy;
            PlaySelectFrameTween(maleButton.localPosition);
        }
    }

    void OnClickFemale()
    {
        if (PassportTemporarySettings.shared.gender != UserSettings.UserId.Gender.Girl)
        {
            PassportTemporarySettings.shared.gender = UserSettings.UserId.Gender.Girl;
            PlaySelectFrameTween(femaleButton.localPosition);
        }
    }

    void OnOK()
    {
        var inputLabel = nameValue.GetComponent<UILabel>();
        var inputString = inputLabel.text;

        inputString = inputString.Trim();
        // The label shows the localized placeholder when nothing was typed; turning it into an
        // empty string makes ValidateName reject it.
        if (inputString == Localization.instance.Get("PP_Page0_NameValue"))
        {
            inputString = string.Empty;
        }

        DebugUtil.Log("Name:" + inputString);
        if (!ValidateName(inputString)) return;

        PassportTemporarySettings.shared.name = inputString;
        GotoPage(1);
    }

    void PlaySelectFrameTween(Vector3 to)
    {
        var tween = genderSelectFrame.GetComponent<TweenPosition>();
        // The tween starts from the frame's current position, so a click during a running tween
        // continues from where the frame is.
        tween.from = genderSelectFrame.localPosition;
        tween.to = to;
        tween.to.z = tween.from.z;//keep z position
        TweenUtility.Replay(tween, true);
    }

    bool ValidateName(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            DebugUtil.Log("Name is empty.");
            Chizuko.ShowMessage("PP_Alert_NameEmpty", MessageType.Error, _alertDuration);
            return false;
        }

        // Allowed characters are ASCII digits and letters, hiragana, katakana, the long-vowel
        // mark, full-width digits and letters, and half-width katakana. Anything else, spaces
        // included, fails.
        if (!Regex.IsMatch(name, @"^[0-9A-Za-zぁ-ゖァ-ヶー０-９Ａ-Ｚａ-ｚｦ-ﾟ]+$"))
        {
            DebugUtil.Log("used invalidate character in name.");
            Chizuko.ShowMessage("PP_Alert_InvalidateLetter", MessageType.Error, _alertDuration);
            return false;
        }

        // Half-width characters count 1 and all others count 2, with a limit of 16. For example,
        // eight full-width letters count 16 and pass, while ten ASCII letters plus four kana count
        // 10+8 = 18 and fail.
        var charCount = 0;
        foreach (char c in name.ToCharArray())
        {
            if (('0' <= c && c <= '9') ||
                ('A' <= c && c <= 'Z') ||
                ('a' <= c && c <= 'z') ||
                (0xFF66 <= c && c <= 0xFF9F) || c == 'ｰ')//半角文字
            {
                charCount += 1;
            }
            else
            {
                charCount += 2;//全角文字
            }
        }

        if (charCount > 16)
        {
            DebugUtil.Log("Name is too long.");
            Chizuko.ShowMessage("PP_Alert_NameTooLong", MessageType.Error, _alertDuration);
            return false;
        }
        // Success restores the page's info message, replacing any earlier error.
        Chizuko.ShowMessage("PP_Page0_Chizuko", MessageType.Info);
        return true;
    }
}
