/*
 * Holds the countries of one area and part, with a cursor for flash-card navigation. Initialize
 * fills the list and moves the cursor to 0. Progress and the Current, Next and Prev accessors then
 * move along it, and the neighbours return null past either end.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using System;

/// <summary>
/// Flash Card で内部で使う国のリストを定義するクラス
/// </summary>
public class FFCountries
{
	/// <summary>選択可能な国リスト</summary>
	private List<Country> _countries;

	/// <summary>現在の位置</summary>
	private int _currentCountryIndex;

	/// <summary>現在の国</summary>
	public Country CurrentCountry {
		// The list is indexed directly, so an empty list or an out-of-range index throws.
		get { return _countries [_currentCountryIndex]; }
	}
	/// <summary>現在のインデックス</summary>
	public int CurrentIndex {
		get{ return _currentCountryIndex;}
		// Not range-checked, unlike Progress.
		set{ _currentCountryIndex = value;}
	}

	/// <summary>次に行く国</summary>
	public Country NextCountry {
		get {
			int newIndex = _currentCountryIndex + 1;
			if (newIndex < _countries.Count) {
				return _countries [newIndex];
			}
			return null;
		}
	}

	/// <summary>戻る国</summary>
	public Country PrevCountry {
		get {
			int newIndex = _currentCountryIndex - 1;
			if (0 <= newIndex) {
				return _countries [newIndex];
			}
			return null;
		}
	}

	/// <summary>国のリスト数</summary>
	public int Count {
		get{ return _countries.Count; }
	}

	/// <summary>初期化</summary>
	public void	Initialize( CountryArea countryArea, int part, bool orderFixed ){
		_currentCountryIndex = 0;
		// Passes the negation of orderFixed as the third argument.
		_countries = CountriesInfo.SharedInstance.GetCountriesWithArea( countryArea, part, !orderFixed );
	}

	/// <summary>戻ることが出来るか</summary>
	public bool IsExistPrevCountry(){
		return _currentCountryIndex > 0;
	}

	/// <summary>次を表示できるか</summary>
	public bool IsExistNextCountry(){
		return (_currentCountryIndex+1) < _countries.Count;
	}

	/// <summary>次の国へ移動</summary>
	/// <param name="step">何国進むか、マイナスなら戻る</param>
	public void Progress(int step = 1){
		int newIndex = _currentCountryIndex + step;
		// A step that would leave the list is ignored. For example, with 5 countries at index 4, a
		// step of 1 gives 5 and the index stays 4.
		if (0 <= newIndex && newIndex < _countries.Count) {
			_currentCountryIndex = newIndex;
		}
	}

	/// <summary>ランダムで限られた国を抽出</summary>
	public Country[] RandomPickup(int limit)
		{
		var rnd = new System.Random();

		// Drops the current country by number and sorts the rest on a random key per element. It
		// takes up to limit of them, so it returns fewer when not enough remain.
		var pickedUp = _countries
			.Where(p => p.countryNumber != CurrentCountry.countryNumber)
			// ランダムに並べ替え
			.OrderBy(p => rnd.Next())
			// 先頭から所定数取得
			.Take(limit);

		return pickedUp.ToArray<Country>();
	}
}
