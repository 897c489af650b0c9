/*
 * Drives the first-run dialog. SetMode shows the page for the current step, and each of the two
 * buttons reports the current mode with index 0 or 1 to delegateDidSelectedAtIndex. SetMode may be
 * called before Start: the mode is stored, and Start applies it once the pages are found.
 */
using UnityEngine;

/// <summary>
/// 初回起動・言語選択時のダイアログを表示するクラス
/// </summary>
public class TitleInitialSettingView : MonoBehaviour
{
    public enum SelectMode : int
    {
        Language = 0,
        ConfirmLanguage,
        SelectPassportCreation,
        MAX,
    }

    private enum ObjectType : int
    {
        Page0Assets = 0,
        Page1Assets,
        Page2Assets,
        MainController,
        MAX,
    }

    private static readonly string[] _objectNameTbl = new string[(int)ObjectType.MAX]
    {
        "SelectLangDialog/page0Assets",
        "SelectLangDialog/page1Assets",
        "SelectLangDialog/page2Assets",
        "MainController",
    };

    private bool isStart = false;
    private GameObject[] _objectList = new GameObject[(int)ObjectType.MAX];

    // 選択時のコールバック
    public delegate void DidSelectAtIndex(SelectMode mode, int index);
    public DidSelectAtIndex delegateDidSelectedAtIndex;

    // 初期表示画面のモード
    private SelectMode _mode = SelectMode.MAX;

    private void Start()
    {
        for (int i = 0; i < (int)ObjectType.MAX; ++i)
        {
            _objectList[i] = GameObject.Find(_objectNameTbl[i]);
        }

        if (isStart == false)
        {
            isStart = true;
            SetMode(_mode);
        }

        var tween = GetComponent<TweenScale>();
        tween.eventReceiver = GameObject.Find("MainController");
    }

    public void SetMode(SelectMode mode)
    {
        if (isStart)
        {
            // SelectMode values double as ObjectType indices, so the three modes map to
            // page0Assets through page2Assets in order. The MainController slot at index 3 is
            // never toggled.
            for (int i = 0; i < (int)SelectMode.MAX; ++i)
            {
                _objectList[i].SetActive(i == (int)mode);
            }
        }
        _mode = mode;
    }

    void Update()
    {
    }

    private void ClickButton00()
    {
        if (delegateDidSelectedAtIndex != null)
        {
            delegateDidSelectedAtIndex(_mode, 0);
        }
    }

    private void ClickButton01()
    {
        if (delegateDidSelectedAtIndex != null)
        {
            delegateDidSelectedAtIndex(_mode, 1);
        }
    }
}
