/*
 * Runs one part of the flag quiz. Awake reads the area and part from FQContext, then builds the
 * country list, results, two flag dialogs and three answer buttons; Start shows the first flag and
 * fills the buttons. A button click locks input, scores the answer and starts the answer action,
 * whose finish event slides in the next flag. OnHideSelection then advances the country, refills
 * the buttons and unlocks input. After the last country a fade loads the result dialog, and a
 * first full clear of the area shows the reward button.
 */
using UnityEngine;

/// <summary>
/// Manage FlagsQuiz scene.
/// </summary>
public class FQSceneManager : MonoBehaviour
{
	private const int 				SELECTION_COUNT = 3;
	
	[SerializeField] CountryArea 		_countryArea;
	[SerializeField] int				_part 	= 1;
	private FFCountries					_countries = new FFCountries();
	private FQResults					_results = new FQResults();
	
	/// <summary>
	/// The two dialogs take turns: the main one shows the current flag while the sub one is
	/// preloaded with the next and slides in; DidAppearDialog swaps their roles.
	/// </summary>
	private FQCountryFlagDialog[] 		_flagDlg 		= new FQCountryFlagDialog[2];
	private FQSelection[]				_selection		= new FQSelection[SELECTION_COUNT];
	private FQCountryFlagDialog			_flagMainDlg;
	private FQCountryFlagDialog			_flagSubDlg;
	private FQClearMedal				_clearMedal;
	/// <summary>
	/// Set on the first click of a round and cleared only in OnHideSelection, so clicks made while
	/// the answer plays out are ignored.
	/// </summary>
	private bool						_selectionLock;
	private FQAnswerAction				_answerAction;
	
	//---- Properties ---------------------
	private FQAnswerAction AnswerAction
	{
		get {
			// The finish handler is attached only when the component is first fetched, so
			// GoNextCountry runs once per finished action rather than once per property access.
			if (!_answerAction) {
				_answerAction = GetComponent<FQAnswerAction>();
				_answerAction.OnFinish += () =>{ GoNextCountry(); };
			}
			return _answerAction;
		}
	}
	//---- Event methods ------------------
	void OnSecletionClick(FQSelection selected)
	{
		if (_selectionLock) {
			DebugUtil.Log("locking select buttons");
			return;
		}
		_selectionLock = true;
		AnswerAction.StartAction(_countries.CurrentCountry, selected, _selection);

		// Countries are compared by number; the result goes under the current index into both the
		// medal row and FQResults, which the result dialog reads later.
		FQAnswerType answer = (selected.Country.countryNumber == _countries.CurrentCountry.countryNumber)
								? FQAnswerType.Good : FQAnswerType.Bad;
		_clearMedal.SetResult(_countries.CurrentIndex, answer);
		_results.SetResult(_countries.CurrentIndex, answer);
	}
	
	public void OnHideSelection()
	{
		// The index must advance before UpdateSelection so the buttons get the new current
		// country; the first Selection tween replays before input is unlocked.
		_countries.Progress();
		UpdateSelection();

		TweenPosition[] tween = FQSceneObject.Selection().GetComponents<TweenPosition>();
		DebugUtil.Assert(tween.Length > 0);
		TweenUtility.Replay(tween[0], true);
		_selectionLock = false;
	}

	void OnClickPresentGetBtn(GameObject go)
	{
		// Disabling the collider stops further clicks on this button from starting the prize event
		// again.
		go.collider.enabled = false;
		PrizeMovie.PrizeMovieLoader.StartEvent(_countryArea);
	}
	//---- Unity methods ------------------
	private void Awake()
	{
		DebugUtil.Assert(1 <= _part);
		CountriesInfo.SharedInstance.SetLanguageFromSettings();
		Localization.instance.currentLanguage = SharedSettings.common.language.ToString();

		// 前のシーンで指定されたエリア及びパートを記憶
		_countryArea = FQContext.area;
		_part  = FQContext.part;
		
		Initialize();
	}
	
	// Use this for initialization
	private void Start()
	{
		FQSceneObject.Camera2D.gameObject.SetActive(true);

		StartGame();
	}
	
	// Update is called once per frame
	private void Update()
	{
	}
	
	void DidAppearDialog (FQCountryFlagDialog dlg, bool fromRtoL)
	{
		// If the sub dialog has just appeared, the two swap, so the newly shown flag becomes main
		// and the old one becomes sub, ready for the next country.
		if (dlg == _flagSubDlg) {
			_flagSubDlg  = _flagMainDlg;
			_flagMainDlg = dlg;
		}
	}
	//---- Private methods ----------------
	/// <summary>
	/// Inits the game.
	/// </summary>
	private void Initialize()
	{
		// The country list comes first because its Count sizes both the results array and the
		// medal row.
		_countries.Initialize(_countryArea, _part, false);
		_results.Initialize(_countries.Count);
		
		for (int i=0; i<_flagDlg.Length; i++) {
			// Dialogs are found as CountryFlagDialog0 and 1 and buttons as Selection/SelectButton0
			// to 2 under the 2D root, each getting this manager's handler added.
			_flagDlg[i] = FQSceneObject.CountryFlagDialog(i).GetComponent<FQCountryFlagDialog>();
			_flagDlg[i].didAppearDelegate += DidAppearDialog;
		}
		for (int i=0; i<_selection.Length; i++) {
			_selection[i] = FQSceneObject.SelectButton(i).GetComponent<FQSelection>();
			_selection[i].onClickChain += OnSecletionClick;
		}
		
		_clearMedal = FQSceneObject.ClearMedalsArea().GetComponent<FQClearMedal>();
		_clearMedal.MedalCount = _countries.Count;
	}
	/// <summary>
	/// Starts the game.
	/// </summary>
	private void StartGame()
	{
		_flagMainDlg = _flagDlg[0];
		_flagSubDlg  = _flagDlg[1];
		// Index 0 makes CurrentCountry the first question; the sub dialog is loaded with
		// NextCountry in advance so it can slide in after the first answer.
		_countries.CurrentIndex = 0;

		_flagMainDlg.SetCountry(_countries.CurrentCountry);
		_flagSubDlg.SetCountry(_countries.NextCountry);
		_flagMainDlg.Appear();
		
		UpdateSelection();
	}
	
	private void UpdateSelection()
	{
		// A new generator picks the correct slot each round; Next(3) yields 0, 1 or 2, so the
		// assert below always holds.
		System.Random random = new System.Random();
		
		// 正解を出す場所を決めます。
		int correctPos = random.Next(SELECTION_COUNT);
		DebugUtil.Assert(correctPos < SELECTION_COUNT);

		FQDebug.contryName   = _countries.CurrentCountry.countryName;
		FQDebug.correctPosition = correctPos;

		
		// ランダムに国をピックアップします
		Country[] randamCountries = _countries.RandomPickup(SELECTION_COUNT-1);
		
		// 各ボタンに国をセットします。
		
		// 正解ボタン
		_selection[correctPos].Country = _countries.CurrentCountry;
		
		// その他のボタン
		for (int i=0, r=0; i<SELECTION_COUNT; ++i) {
			// r counts only the wrong buttons: with correctPos 1, button 0 gets
			// randamCountries[0], button 1 is skipped, and button 2 gets randamCountries[1].
			if (i == correctPos) {
			} else {
				_selection[i].Country = randamCountries[r];
				++r;
			}
		}
	}
	
	private void GoNextCountry()
	{
		// 次の国がある場合
		if (_countries.IsExistNextCountry()) {
			// The sub dialog takes the next country, the main one slides out to -1500 and the sub
			// slides in from 1500; the second Selection tween is used when there is one, else the
			// first.
			_flagSubDlg.SetCountry(_countries.NextCountry);
			_flagMainDlg.Disapper(true);
			_flagSubDlg.Appear(true);
			
			TweenPosition[] tween = FQSceneObject.Selection().GetComponents<TweenPosition>();
			TweenUtility.Replay(tween[tween.Length > 1 ? 1 : 0], true);
			
			_clearMedal.MoveGuide();
		}
		// 次の国がない場合
		else {
			// Without a fader nothing happens; with one, the back button is disabled, the result
			// scene loads additively, and the fade may finish only once MessageDlg/ResultDialog
			// can be found.
			FFFaderScreen fader = FQSceneObject.FaderScreen().GetComponent<FFFaderScreen>();
			if (fader) {
				FQSceneObject.Component.BackBtn().enabled = false;
				fader.StartFade(Color.black, 0, 0.75f, 1f, 0.5f);
				Application.LoadLevelAdditiveAsync("FlagQuiz#ResultDialog");
				fader.OnCheckAllowFinish += () => { return FQSceneObject.ResultDlg() != null; };
				fader.OnFinish += () => {
					// On a first full clear of the area the back button is hidden and the reward
					// button set shown, with its message target set to this manager; otherwise the
					// reverse.
					bool first = IsFirstCompleteAllPart();
					FQSceneObject.ResultDlgBackBtn().SetActive(!first);
					FQSceneObject.ResultDlgRewardBtn().GetComponent<UIButtonMessage>().target = gameObject;
					FQSceneObject.ResultDlgRewardBtnSet().SetActive(first);
					ResultDialog resultDialog = FQSceneObject.ResultDlg().GetComponent<ResultDialog>();
                    // A question index counts as correct when its stored answer is Good.
                    resultDialog.ShowDialog(
						_results.Count, i=>{ return _results[i] == FQAnswerType.Good; }, SharedSettings.common.language);
				};
			}
		}
	}

	private bool IsFirstCompleteAllPart()
	{
		// Nothing is saved unless every answer in this part is Good.
		if (!_results.IsComplete) {
			return false;
		}

		// Gives the number of parts per area, indexed by area, which bounds the categories checked
		// below.
		int[] PARTS = { 4, 4, 4, 3, 1 }; // [_countryArea]
		// Accomplished only this part
		UserSettings.FlagQuiz.ProgressCategory accomplishedCategory
			= UserSettings.FlagQuiz.ProgressCategory.AsiaRank1 + (int)_countryArea * 4 + (_part - 1);
		DebugUtil.Log("Accomplished: " + accomplishedCategory);
		// The part's category is AsiaRank1 plus four per area plus part minus one, so area 2 part
		// 3 gives AsiaRank1 + 10; it is saved as Accomplished before the all-parts check.
		SharedSettings.currentUser.flagQuiz.ChangeCategoryProgress(accomplishedCategory,
			UserSettings.FlagQuiz.ProgressStatus.Accomplished);
		SharedSettings.currentUser.Synchronize();
		// 同じエリアの全パートを制覇しているかを調べる。
		UserSettings.FlagQuiz.ProgressCategory beginPart = UserSettings.FlagQuiz.ProgressCategory.AsiaRank1 + (int)_countryArea * 4;
		// For area 3 PARTS gives 3, so categories AsiaRank1 + 12 through + 14 must all be
		// Accomplished.
		for (UserSettings.FlagQuiz.ProgressCategory i=beginPart, end=beginPart + PARTS[(int)_countryArea]; i<end; ++i) {
			if (SharedSettings.currentUser.flagQuiz.CategoryProgressStatus(i)
				!= UserSettings.FlagQuiz.ProgressStatus.Accomplished)
			{
				DebugUtil.Log("not Accomplished: " + i);
				return false;
			}
		}
		// 全クリア報酬取得済みかどうかを調べる。
		UserSettings.FlagQuiz.ProgressCategory completeCategory
			= UserSettings.FlagQuiz.ProgressCategory.AsiaCompleteReward + (int)_countryArea;
		// The area's reward category works as a once-only flag: already Accomplished returns
		// false, otherwise it is marked and saved so later clears return false.
		UserSettings.FlagQuiz.ProgressStatus completeStatus = SharedSettings.currentUser.flagQuiz.CategoryProgressStatus(completeCategory);
		if (completeStatus == UserSettings.FlagQuiz.ProgressStatus.Accomplished) {
			DebugUtil.Log("already cleared all parts");
			return false;
		}
		SharedSettings.currentUser.flagQuiz.ChangeCategoryProgress(completeCategory, UserSettings.FlagQuiz.ProgressStatus.Accomplished);
		SharedSettings.currentUser.Synchronize();
		DebugUtil.Log("first clear");
		return true;
	}
}
