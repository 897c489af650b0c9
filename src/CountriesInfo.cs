/*
 * Loads the country table from tab-separated text resources and answers lookups by index, code,
 * area or name order. The lazily created shared instance reads the language-independent file once
 * in its constructor; each Country built there is indexed by its sequence number. Localized names
 * and attributes arrive later through SetLanguage or SetLanguageFromSettings, which fill those
 * same Country objects in place. Lines that fail to parse are skipped silently.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using System;
using System.Linq;

public class CountriesInfo
{
	/// <summary>
	/// Position in this list equals each country's countryNumber, because loadCommon only accepts
	/// rows numbered in sequence; loadLanguage depends on that to find a country by number.
	/// </summary>
	private List<Country> _countryList = new List<Country>();
	private Dictionary<string, Country> _countryCodeMap = new Dictionary<string, Country>();
	/// <summary>
	/// Holds the language code whose load fully succeeded, so repeating a request for it skips
	/// reloading.
	/// </summary>
	private string _lastLoadLangCode = string.Empty;

	// コンストラクタ
	CountriesInfo()
	{
		loadCommon();
	}
	
	// プロパティ
	private static CountriesInfo _instance = null;
	private static System.Object _sync = new System.Object();
	public static CountriesInfo SharedInstance
	{
		get
		{
			// Double-checked locking: the outer test avoids the lock after creation, and the inner
			// test stops two threads that both saw null from each building an instance.
			if (_instance == null) {
				lock (_sync){
					if (_instance == null) {
						_instance = new CountriesInfo();
					}
				}
			}
			return _instance;
		}
	}

	// 国の数
	public  int		NumberOfCountry()
	{
		return _countryList.Count;
	}
	
	// 国情報ID指定による取得
	// @param id    国のID
	// @return		国情報
	public Country GetCountryWithID(int id) 
	{
		if(id < 0 || id >= _countryList.Count) {
			return null;
		} 

		return _countryList[id];	
	}
	
	// 国情報コード指定による取得
	// @param code  国コード
	// @return		国情報
	public Country GetCountryWithCode(string code) 
	{
		Country retVal = null;
		if (_countryCodeMap.TryGetValue(code, out retVal)) {
			return retVal;
		}
		return null;
	}

	// 地域を指定して取得
	public List<Country> GetCountriesWithArea(CountryArea area, int part = 1, bool bRandom = false)
	{
		DebugUtil.AssertWithMessage(part >= 1, "part >= 1");		// 0以下はあり得ない
		System.Random rnd = new System.Random();
		// When bRandom is set the sort key is a fresh random number per country, giving a shuffled
		// order. Otherwise countries come in countryNumber order; either way only those matching
		// both area and part are kept.
		IOrderedEnumerable<Country> sortedList = from p in _countryList
												 where p.areaID == (int)area &&
													   p.partID == part
												 orderby bRandom ? rnd.Next() : p.countryNumber
												 select p;
		return sortedList.ToList();
	}

	// 国情報リストを国名順で取得する
	public List<Country> GetCountriesOrderName(SystemLanguage lang)
	{
		// Sorting a copy leaves the index order of _countryList intact for GetCountryWithID.
		List<Country> sortedList = new List<Country>(_countryList);
		if(lang == SystemLanguage.Japanese) {
			// Japanese sorts by the kana reading; every other language sorts by the localized
			// country name, so a language must be loaded first for these names to be set.
			sortedList.Sort (delegate(Country a, Country b) {
				return a.countryKanaName.CompareTo(b.countryKanaName);
			});
		} else {
			sortedList.Sort (delegate(Country a, Country b) {
				return a.countryName.CompareTo(b.countryName);
			});
		}
		return sortedList;
	}

	// CountriesInfoの言語をSharedSettingから取得する
	// @return bool 読み込みの成否
	public bool SetLanguageFromSettings()
	{
		string lang = SharedSettings.common.language == SystemLanguage.Japanese ? "JP" : "EN";
		return loadLanguage(lang);
	}

	// CountriesInfoの言語設定
	// @return bool 読み込みの成否
	public bool SetLanguage(string lang)
	{
		return loadLanguage(lang);
	}
	
	// 国情報（言語に依存しない分）を読み込む
	// @return bool 読み込めたかどうかを返す（読み込んだ件数が0だった場合はfalseを返す）
	private bool loadCommon()
	{
		DebugUtil.Log("path : " + filePathCountriesInfo("Common"));
		TextAsset assetFile = ResourcesEx.Load(filePathCountriesInfo("Common")) as TextAsset;	// ファイルを読み込む
		
		string[] strLine = assetFile.text.Split('\n');						// 1行単位で分割する
		
		// n counts accepted rows and is the number the next row must carry; for example, after
		// rows 0 and 1 are loaded, a row numbered 3 is skipped.
		int		n = 0;
		foreach ( string str in strLine ) {
			try {
				string[] strLineItem = splitTSVLine(str);										// タブ区切りに分割する

				if(strLineItem.Length < 8) {													// 8列未満は読み込まない
					continue;
				}

				for(int i = 0; i < strLineItem.Length; ++i) {
					// Cells may be wrapped in quotes, so quotes and spaces are stripped before
					// parsing.
					strLineItem[i] = strLineItem[i].Trim(new char[]{' ', '"'});					// strLineItemの両端から空白と"を取り除く
				}

				int countryNumber = int.Parse(strLineItem[0]);		 							// 国番号（通し）
				if(countryNumber != n) {														// 番号が増えていなかったらおかしい。
					continue;
				}

				++n;
				int areaID = int.Parse(strLineItem[1]);		 									// 地域ID
				int partID = int.Parse(strLineItem[2]);		 									// パートID
				string countryCode = strLineItem[3];		 									// 国コード
				float latitude = float.Parse(strLineItem[4]);		 							// 緯度
				float longitude = float.Parse(strLineItem[5]);		 							// 経度
				string rotateAngleString = strLineItem[8];		 								// 回転情報
				Vector3 rotateAngle = parseVector3(rotateAngleString);							// Vector3へ変換
				// ロード
				Country countryInfomation = new Country(countryNumber,areaID,partID,countryCode,latitude,longitude,rotateAngle);
				_countryList.Add(countryInfomation);
				_countryCodeMap.Add (countryCode, countryInfomation);
			} catch(System.Exception) {
				// do nothing
			}
		}
		return _countryList.Count > 0;															// 読み込めていたらtrueを返す
	}
	
	// Vector3の(x,y,z)を正規表現で読み込む
	private Vector3 parseVector3(string str)
	{
		// Matches text like "(1.0, -2.5, 0.0)": three signed decimals that must contain a
		// fraction, separated by comma and one whitespace. With no match the result is the zero
		// vector.
		Regex reg = new Regex(@"\((-?\d+\.\d+),\s(-?\d+\.\d+),\s(-?\d+\.\d+)\)", RegexOptions.IgnoreCase);
		Match match = reg.Match(str);
		
		float x = 0, y = 0, z = 0;
		
		while(match.Success)
		{
			if(match.Groups.Count >= 4) {
				x = float.Parse(match.Groups[1].Value);
				y = float.Parse(match.Groups[2].Value);
				z = float.Parse(match.Groups[3].Value);
				break;
			} 
		}
		
		return new Vector3(x,y,z);
	}
	
	// 指定された言語に対応させる
	// #指定された言語名の世界地図データをロードする。
	// ※　ロード失敗時に初期化は行わずにfalseを返すのは不正な処理発生を避けるため。
	// 失敗する状況は、多重アクセスなどのリソースの競合、Unity、resourceファイルの不具合などを想定。
	// @return ロード/非ロード確認 bool ロード実施時、もしくはロードする言語指定とロードが完了している言語であった場合は、true
	//									ロード失敗時はfalse
	private bool loadLanguage(string lang) {
		// すでにロード/非ロードの確認や、選択している言語の妥当性を満たしている場合はここで終了
		if(_lastLoadLangCode == lang) {
			// Only a load that reached every country sets this code, so after a partial failure
			// the same language is read again on the next call.
			return true;				// 現在読み込み済みのファイルを判定済み。
		}
		
		// ロード処理
		int loadCount = 0;
		DebugUtil.Log("path : " + filePathCountriesInfo(lang));
		TextAsset assetFile = ResourcesEx.Load(filePathCountriesInfo(lang)) as TextAsset;	// ファイルを読み込む
		
		string[] strLine = assetFile.text.Split('\n');		// 1行単位で分割する

		foreach ( string str in strLine ) {					// 要素分ループ
			try {
				string[] strLineItem = splitTSVLine(str);			// タブ区切りに分割する
				
				// A full row has 20 columns. After the number (column 0) and nine text fields
				// (columns 1 to 9), greeting and greetingID sit in 10 and 11 and the character
				// flag in 12. The famous item is in 13 and a skipped column in 14; the sticker is
				// in 15 and another skipped column in 16. Briefcase is in 17, the culled value in
				// 18 and the piece flag in 19.
				if (strLineItem.Length < 20 ) {				// 要素数が20未満ではバグがあるとみなし、ループをスキップ
					continue;
				}
				
				for(int i = 0; i < strLineItem.Length; ++i) {		// 要素数分ループ
					strLineItem[i] = strLineItem[i].Trim(new char[]{' ', '"'});		// strLineItemの両端から空白と"を取り除く
				}
				

				int j = 0;															// 対象国ID

				int countryNumber = int.Parse( strLineItem[j++] );		 			// 国番号

				// A row numbered beyond the loaded common data has no Country to attach to.
				if(_countryList.Count <= countryNumber) {							// 読み込んだ言語データの国数が、既存のデータより多いと不正のため、ループをスキップ
					continue;
				}
				
				Country countryInfomation = _countryList[countryNumber];				// 行数=国番号
				
				Country.LaunguageOption option = new Country.LaunguageOption();		// 言語依存のデータクラスをnew
				
				option.countryName = strLineItem[j++];				 				// 国名
				option.countryKanaName = strLineItem[j++];			 				// 国名カナ
				option.countryFullName = strLineItem[j++];					 		// 国名フル
				option.countryFullKanaName = strLineItem[j++];		 				// 国名フルカナ
				option.countryEngName = strLineItem[j++];						 	// 国名英語
				option.capital = strLineItem[j++];								 	// 首都
				option.currency = strLineItem[j++];									// 通貨
				option.language = strLineItem[j++];									// 言語
				option.population = strLineItem[j++]; option.population = option.population.Replace(",", string.Empty);		// 人口

				// The greeting is taken only when its ID column (j+1) is filled; otherwise both
				// columns are passed and greetingID stays 0.
				if(!string.IsNullOrEmpty(strLineItem[j+1])) { // 挨拶IDが入っていれば挨拶有り
					option.greeting = strLineItem[j++];								// 挨拶
					option.greetingID = int.Parse( strLineItem[j++] );				// 挨拶ID
				}  else {
					j +=2;  // ダミーを通過する
				}

				// Each optional column advances j whether it is filled or empty, so later fields
				// stay at fixed positions.
				if(!string.IsNullOrEmpty(strLineItem[j])) {
					option.isCharacterExists = int.Parse( strLineItem[j++] ) != 0;			// キャラ有無
				} else {
					option.isCharacterExists = false;
					j++;
				}

				if(!string.IsNullOrEmpty( strLineItem[j] )) { // もし、データが無ければstring.Emptyで無ければ代入して進む
					option.famousOnes = strLineItem[j++];								// 名物のもの
				} else {
					j++;//string.Emptyが無ければダミー通過
				}
				j++; // ダミー通過
				
				if(!string.IsNullOrEmpty(strLineItem[j])) {
					option.sticker = strLineItem[j++];									// Sticker
				} else {
					j++;
				}
				j++; // ダミー通過
				
				if(!string.IsNullOrEmpty(strLineItem[j])) {
					option.briefcaseID = int.Parse( strLineItem[j++] );					// Briefcase
				} else {
					j++;
				}
				option.isCulled = int.Parse( strLineItem[j++] ) == 0;		// 取りころ（数字が1なら取り残し）
 				option.isPieceExists = int.Parse( strLineItem[j++] ) != 0;	// ピース有無
				
				// 国情報セット
				countryInfomation.setLanguage( option );
				
				++loadCount;												// 読み込んだ言語データの国数が1増えたので、ロードした件数をカウントするために+1する
			} catch(System.Exception) {
				// do nothing
			}
		}
		
		// Success needs exactly one valid row for each country; a row repeated for one country
		// also counts toward this total.
		if ( _countryList.Count == loadCount ) {							// 読み込んだ言語データの国数が、既存のデータと同数であれば、ロードが完了したと確認できるため
			_lastLoadLangCode = lang;
			return true;
		}
		return false;														// ロードできなかった時はここが実行される
	}
	
	// 国情報のファイルPathの取得
	private static string filePathCountriesInfo(string prefex) 
	{
		return "Data/CountryInfo-" + prefex;
	}
	
	// TSVの行を分解する
	private string[] splitTSVLine(string lineStr) {
		if(lineStr == null) {	// nullはnullで返す
			return null;
		}
		return lineStr.Split('\t');
	}
}
