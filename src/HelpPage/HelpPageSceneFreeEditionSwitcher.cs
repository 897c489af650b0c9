/*
 * On Awake, finds the "HelpAssets" object and, for each of JP and EN, loads the Free-edition text
 * assets from Resources into the matching UILabel on the terms-of-use and for-parents help pages.
 * A missing asset blanks its label, and a missing label is skipped.
 */
using UnityEngine;

namespace HelpPage
{
    /// <summary>
    /// Free版の場合ヘルプの各種ドキュメントをそれっぽいものに置き換える
    /// </summary>
    public class HelpPageSceneFreeEditionSwitcher : MonoBehaviour
    {
        // Use this for initialization
        void Awake()
        {
            SetupFreeEdition();
        }

        /// <summary>
        /// Free版の場合、アセットとして敷かれているドキュメントを置き
        /// 換える
        /// </summary>
        private void SetupFreeEdition()
        {
            // GameObject.Find returns null when no active object has this name, and both blocks
            // below are then skipped.
            GameObject helpAssets = GameObject.Find("HelpAssets");
            // 利用規約
            if (helpAssets)
            {
                string[] kLanguageCodes = new string[] { "JP", "EN" };
                foreach (string lc in kLanguageCodes)
                {
                    for (int page = 0; page < 2; ++page)
                    {
                        // For example, page 1 with "EN" loads "Documents/TermsOfUse1_EN_Free", so
                        // each language fills two labels.
                        TextAsset asset = Resources.Load("Documents/TermsOfUse" + page + "_" + lc + "_Free", typeof(TextAsset)) as TextAsset;
                        Transform label = helpAssets.transform.FindChild("ContentsAndDialogs/ContentsDilog/2_Agreement/ScrollText/Contents" + lc + "/TOULabel" + page);
                        if (label)
                        {
                            // A missing asset clears the label rather than keeping its existing
                            // text.
                            label.GetComponent<UILabel>().text = (asset == null) ? string.Empty : asset.text;
                        }
                    }
                }
            }

            // ForParent
            if (helpAssets)
            {
                string[] kLanguageCodes = new string[] { "JP", "EN" };
                foreach (string lc in kLanguageCodes)
                {
                    TextAsset asset = Resources.Load("Documents/ForParent_" + lc + "_Free", typeof(TextAsset)) as TextAsset;
                    // Each language has only one label here, MessageLabel0.
                    Transform label = helpAssets.transform.FindChild("ContentsAndDialogs/ContentsDilog/3_ForParent/ScrollText/Contents" + lc + "/MessageLabel0");
                    if (label)
                    {
                        label.GetComponent<UILabel>().text = (asset == null) ? string.Empty : asset.text;
                    }
                }
            }
        }

        /// <summary>
        /// Appends ".disable" to the found object's name and deactivates it, or does nothing when
        /// Find returns null.
        /// </summary>
        private void Diactive(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go)
            {
                go.name = go.name + ".disable";
                go.SetActive(false);
            }
        }
    }
}
