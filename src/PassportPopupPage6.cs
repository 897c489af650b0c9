/*
 * Fills the labels with the chosen case colour, gender and name, and fills the frame with the
 * cropped photo. Yes hides the page and sends OnCreatePassport to the passport object, which does
 * not have to handle it; No returns to page 0.
 */
using UnityEngine;

using Passport;

public class PassportPopupPage6 : PassportPopupPageBase
{
    /// <summary>
    /// Both arrays are indexed by the enum's integer value, so their order must follow Gender (two
    /// entries) and CaseColor (three entries).
    /// </summary>
    readonly Color32[] LabelColorGender = new Color32[]{new Color32(47, 110, 201, 255), new Color32(237, 46, 124, 255), };
    readonly Color32[] LabelCaseColor = new Color32[]{new Color32(96, 76, 63, 255), new Color32(82, 193, 255, 255), new Color32(255, 187, 242, 255)};

    void OnEnable()
    {
        current = this;

        {
            var labelTransform = transform.FindChild("CaseColorLabel");
            labelTransform.GetComponent<UILabel>().color = LabelCaseColor[(int)PassportTemporarySettings.shared.caseColor];
            // The label key is built from the enum name, for example "PP_Blue" for Blue; the
            // gender label below uses the same pattern.
            LabelUtility.UpdateLabelKey(labelTransform, "PP_" + PassportTemporarySettings.shared.caseColor);
        }
        {
            var labelTransform = transform.FindChild("GenderLabel");
            labelTransform.GetComponent<UILabel>().color = LabelColorGender[(int)PassportTemporarySettings.shared.gender];
            LabelUtility.UpdateLabelKey(labelTransform, "PP_" + PassportTemporarySettings.shared.gender);
        }
        {
            var labelTransform = transform.FindChild("NameLabel");
            var label = labelTransform.GetComponent<UILabel>();
            label.text = PassportTemporarySettings.shared.name;
        }
        {
            var photoFrame = transform.FindChild("PhotoFrame");
            photoFrame.GetComponent<PhotoFrame>().photo = PassportTemporarySettings.shared.trimedTexture;
        }

        Chizuko.ShowMessage("PP_Page6_Chizuko", MessageType.Info);
    }

    void OnClickYes()
    {
        DebugUtil.Log("OnCreatePassport");
        Chizuko.HideMessage();

        gameObject.SetActive(false);
        PassportSceneHirarchy.Passport().gameObject.SendMessage("OnCreatePassport", gameObject, SendMessageOptions.DontRequireReceiver);
    }

    void OnClickNo()
    {
        DebugUtil.Log("OnClickNo");
        GotoPage(0);
    }
}
