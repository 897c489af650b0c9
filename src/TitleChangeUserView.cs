/*
 * Writes each stored user's name on its button and marks the current user. A pick hides the dialog
 * and hands the delegate 0 to 2, or -1 on cancel.
 */
using UnityEngine;

/// <summary>
/// ユーザー切り替えダイアログ
/// 3人のユーザー名を表示し、選ばれたユーザー番号 (0..2)、キャンセル時は範囲外の番号を返す
/// </summary>
public class TitleChangeUserView : MonoBehaviour
{
    private static readonly int _cancelIndex = -1;

    // 選択時のコールバック
    public delegate void DidSelectedUserAtIndex(int index);
    public DidSelectedUserAtIndex delegateDidSelectedUserAtIndex;

    public void Show(int currentUserId)
    {
        gameObject.SetActive(true);

        UserSettings[] users = SharedSettings.users;
        for (int i = 0; i < users.Length; ++i)
        {
            // Each stored user needs a child User<i> holding NameLabel and CurrentMark, or this
            // line throws.
            Transform button = transform.Find("User" + i);
            button.Find("NameLabel").GetComponent<UILabel>().text = users[i].userId.NameWithHonorific();
            button.Find("CurrentMark").gameObject.SetActive(i == currentUserId);
        }
    }

    private void ClickUser0()
    {
        Select(0);
    }

    private void ClickUser1()
    {
        Select(1);
    }

    private void ClickUser2()
    {
        Select(2);
    }

    private void ClickCancel()
    {
        Select(_cancelIndex);
    }

    private void Select(int index)
    {
        // Hiding comes before the callback, so a callback that calls Show again leaves the dialog
        // open.
        gameObject.SetActive(false);
        if (delegateDidSelectedUserAtIndex != null)
        {
            delegateDidSelectedUserAtIndex(index);
        }
    }
}
