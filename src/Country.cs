/*
 * Holds one country's data: fixed values set at construction from the common table, and
 * language-dependent text and flags replaced as a whole by setLanguage. Until setLanguage runs,
 * the language string fields are null. Instances are created and updated by CountriesInfo, which
 * passes a filled LaunguageOption for each loaded language.
 */
using UnityEngine;

public sealed class Country
{
	/// <summary>
	/// Carries one language's values from the loader into setLanguage; unset strings default to
	/// empty and the ID and flags to zero or false.
	/// </summary>
	internal class LaunguageOption {
		public int greetingID							= 0;
		public bool isCharacterExists					= false;
		public int briefcaseID							= 0;
		public bool isCulled							= false;
		public bool isPieceExists						= false;
		public string countryName						= string.Empty;
		public string countryKanaName					= string.Empty;
		public string countryFullName					= string.Empty;
		public string countryFullKanaName				= string.Empty;
		public string countryEngName					= string.Empty;
		public string capital							= string.Empty;
		public string currency							= string.Empty;
		public string language							= string.Empty;
		public string population						= string.Empty;
		public string greeting							= string.Empty;
		public string famousOnes						= string.Empty;
		public string sticker							= string.Empty;
	}
	
	private int 	_countryNumber											= 0;
	private int 	_areaID													= 0;
	private int 	_partID													= 0;
	private float	_latitude												= 0.0f;
	private float	_longitude												= 0.0f;
	private string	_countryName;
	private string	_countryKanaName;
	private string	_countryFullName;
	private string	_countryFullKanaName;
	private string	_countryEngName;
	private string	_capital;
	private string	_currency;
	private string	_language;
	private string	_population;
	private string	_greeting;
	private int	_greetingID													= 0;
	private bool _isCharacterExists											= false;
	private string	_famousOnes;
	private string	_sticker;
	private int		_briefcaseID											= 0;
	private	bool	_isCulled												= false;
	private bool	_isPieceExists											= false;
	/// <summary>
	/// Rotation parsed from the common table and returned unchanged by localRotateAngleOfSGFlag.
	/// </summary>
	private Vector3	_localRotateAngleOfSGFlag;
	private string _countryCode												= string.Empty;

	public Country( int countryNumber, int areaID, int partID,
	                string countryCode, float latitude, float longitude,
	                Vector3 rotateAngle )
	{
		_countryNumber	= countryNumber;
		_areaID			= areaID;
		_partID			= partID;
		_countryCode	= countryCode;
		_latitude		= latitude;
		_longitude		= longitude;
		_localRotateAngleOfSGFlag = rotateAngle;
		// -1 marks that no language data has arrived yet. After a language load, a country without
		// a greeting gets the option default of 0, so ExistsGreeting also tests the text.
		_greetingID		= -1;	// 挨拶IDは-1で初期化 41.3 ≠ 0
	}

	// 国情報-国情報インデックス番号
	public int countryNumber {
		get { return _countryNumber; }
	}

	// 国情報-地域ID
	public int areaID {
		get { return _areaID; }
	}

	// 国情報-パートID
	public int partID {
		get { return _partID; }
	}

	// 国情報-国コード
	public string countryCode {
		get { return _countryCode; }
	}

	// 国情報-緯度
	public float latitude {
		get { return _latitude; }
	}

	// 国情報-経度
	public float longitude {
		get { return _longitude; }
	}

	// 国情報-国名
	public string countryName {
		get { return _countryName; }
	}

	// 国情報-国名カナ
	public string countryKanaName {
		get { return _countryKanaName; }
	}

	// 国情報-国名フル
	public string countryFullName {
		get { return _countryFullName; }
	}

	// 国情報-国名フルカナ
	public string countryFullKanaName {
		get { return _countryFullKanaName; }
	}

	// 国情報-国名英語
	public string countryEngName {
		get { return _countryEngName; }
	}

	// 国情報-首都
	public string capital {
		get { return _capital; }
	}

	// 国情報-通貨
	public string currency {
		get { return _currency; }
	}

	// 国情報-公用語
	public string language {
		get { return _language; }
	}

	// 国情報-人口
	public string population {
		get { return _population; }
	}

	// 挨拶があるかどうかを判定する
	public bool ExistsGreeting()
	{
		// Both parts must hold. A country loaded without a greeting has ID 0 and empty text, so it
		// reports none; one never loaded has ID -1 and null text.
		return _greetingID >= 0 && !string.IsNullOrEmpty(_greeting);
	}

	// 国情報-挨拶 41.3ver よりgreetingが空白な国、あるので判定を挨拶が空白かどうかでも行うためにgreetingIDの初期化を0エラーから-1にしてみる
	public string greeting {
		get { return _greeting; }
	}

	// 国情報-挨拶ID
	public int greetingID {
		get { return _greetingID; }
	}

	// 国情報-キャラ有無
	public bool isCharacterExists {
		get { return _isCharacterExists; }
	}

	// 国情報-名物
	public string famousOnes {
		get { return _famousOnes; }
	}

	// 国情報-Sticker
	public string sticker {
		get { return _sticker; }
	}

	// 国情報-Briefcase
	public int briefcaseID {
		get { return _briefcaseID; }
	}

	// 国情報-取りころがし対象か
	public bool isCulled {
		get { return false; }
	}

	// 国情報-ピース有無
	public bool isPieceExists {
		get { return _isPieceExists; }
	}
	
	// 国情報-セルフグルグルFLAGを回転させる角度
	public Vector3 localRotateAngleOfSGFlag {
		get { return _localRotateAngleOfSGFlag; }
	}

	// [private] 言語依存情報を更新
	internal void	setLanguage( Country.LaunguageOption option ) {
		_countryName					= option.countryName;
		_countryKanaName				= option.countryKanaName;
		_countryFullName				= option.countryFullName;
		_countryFullKanaName			= option.countryFullKanaName;
		_countryEngName					= option.countryEngName;
 		_capital						= option.capital;
		_currency						= option.currency;
		_language						= option.language;
		_population						= option.population;
		_greeting						= option.greeting;
		_greetingID						= option.greetingID;
		_isCharacterExists				= option.isCharacterExists;
		_famousOnes						= option.famousOnes;
		_sticker						= option.sticker;
		_briefcaseID					= option.briefcaseID;
		_isCulled						= option.isCulled;
		_isPieceExists					= option.isPieceExists;
	}

}
