/*
 * Runs the passport screen's create and change flow on top of PassportTemporarySettings.
 * ShowDialog must run first: it loads the settings every other handler reads, fills the labels,
 * and hooks page-turn events so the change button hides while page 1's front side turns away and
 * returns when it comes back. OnClickChange opens the popup; OnCreatePassport commits the edits
 * and OnCancelChangePassport discards them, both closing it through HidePopup.
 */
using UnityEngine;
using Passport;

public class PassportDialog : MonoBehaviour
{
	CommonSettings _commonSettings = null;
	UserSettings _userSettings = null;

	bool _bPopupActive = false;

	/// <summary>
	/// Awake()だとSharedSettingsが読み込まれないため
	/// </summary>
	public void ShowDialog()
	{
		_commonSettings = SharedSettings.common;
		_userSettings = SharedSettings.currentUser;

		Passport.PassportTemporarySettings.shared.Reset(_userSettings);
		UpdateUserData();

		var pageTurn = PassportSceneHirarchy.PageTurn().GetComponent<PassportPageTurn>();

		pageTurn.OnStartPageTurn += (int page, bool isFrontSide, bool forward) =>
		{
			if (page == 1 && isFrontSide)
			{
				PassportSceneHirarchy.ChangeBtn().gameObject.SetActive(false);
			}
		};
		pageTurn.OnFinishPageTurn += (int page, bool isFrontSide, bool forward) =>
		{
			if (page == 1 && isFrontSide)
			{
				PassportSceneHirarchy.ChangeBtn().gameObject.SetActive(true);
			}
		};

		// While no passport exists, page turning stays hidden.
		ShowPageTurnBtn(PassportTemporarySettings.createMode != CreateMode.Create);
	}


	void OnClickChange()
	{
		DebugUtil.Log("OnClickChange");
		// _bPopupActive makes repeat clicks ignored until HidePopup clears it.
		if (_bPopupActive)
		{
			return;
		}
		_bPopupActive = true;

		// 変更ボタンを隠す
		PassportSceneHirarchy.ChangeBtn().gameObject.SetActive(false);

		// An existing passport opens the popup at page 10, a new one at page 0.
		var firstPageIndex = PassportTemporarySettings.createMode == CreateMode._Update ? 10 : 0;

		// ポップアップを表示
		PassportSceneHirarchy.Popup().gameObject.SetActive(true);
		// In Create mode the close button stays hidden.
		PassportSceneHirarchy.PopupCloseButton().gameObject.SetActive(PassportTemporarySettings.createMode != CreateMode.Create);
		PassportSceneHirarchy.PopupPage(firstPageIndex).gameObject.SetActive(true);

		PassportSceneHirarchy.BackButton().gameObject.SetActive(false);

		// ページめくりボタンを隠す
		ShowPageTurnBtn(false);
	}
	
	void OnCreatePassport()
	{
		DebugUtil.Log("OnCreatePassport");
		// Read before Apply and Reset, because Reset recomputes the mode: after a first creation
		// the name is set, so it would already read _Update.
		var createMode = PassportTemporarySettings.createMode;
		PassportTemporarySettings.shared.Apply(_userSettings);
		PassportTemporarySettings.shared.Reset(_userSettings);
		UpdateUserData();

		if (createMode == CreateMode.Create)
		{
			PassportSceneHirarchy.ChangeBtn().gameObject.SetActive(false);
			PassportSceneHirarchy.StartGameBtn().gameObject.SetActive(true);

			// The tutorial flag is written and synchronized only the first time.
			if (!_commonSettings.common.doneTutorial)
			{
				_commonSettings.common.doneTutorial = true;
				_commonSettings.Synchronize();
			}

			Chizuko.ShowMessage("PP_CreatePassport", MessageType.Info);
			ShowPageTurnBtn(false);
		}
		else
		{
			PassportSceneHirarchy.ChangeBtn().gameObject.SetActive(true);
			Chizuko.HideMessage();
			ShowPageTurnBtn(true);
		}

		HidePopup();
	}

	void OnCancelChangePassport()
	{
		PassportTemporarySettings.shared.Reset(_userSettings);
		UpdateUserData();
		Chizuko.HideMessage();
		HidePopup();
		PassportSceneHirarchy.ChangeBtn().gameObject.SetActive(true);
		ShowPageTurnBtn(PassportTemporarySettings.createMode != CreateMode.Create);
	}


	void Start ()
	{
	}

	void Update ()
	{
	}

	void UpdateUserData()
	{
		LabelUtility.UpdateLabelKey(PassportSceneHirarchy.ChangeBtnLabel(), PassportTemporarySettings.createMode == CreateMode.Create ? "PP_BtnCreate" : "PP_BtnUpdate");
		// Labels and photo come from the saved user settings, not the working copy; only the
		// button label depends on the mode.
		PassportSceneHirarchy.PassportPhotoFrame().GetComponent<PhotoFrame>().photo = _userSettings.userId.faceImage;
		PassportSceneHirarchy.NameLabel().GetComponent<UILabel>().text = _userSettings.userId.NameWithHonorific();
		LabelUtility.UpdateLabelKey(PassportSceneHirarchy.GenderLabel(), "PP_Gender" + _userSettings.userId.gender.ToString());
	}

	void HidePopup()
	{
		PassportSceneHirarchy.Popup().gameObject.SetActive(false);
		PassportPopupPageBase.current = null;
		PassportSceneHirarchy.BackButton().gameObject.SetActive(true);

		_bPopupActive = false;
	}
	
	void ShowPageTurnBtn(bool bShow)
	{
		var pageTurn = PassportSceneHirarchy.PageTurn().GetComponent<PassportPageTurn>();
		// The setter also refreshes the buttons.
		pageTurn.forceHideButton = !bShow;
	}
}
