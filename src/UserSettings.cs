/*
 * Keeps one user's saved state and stores it as one encrypted file per user id under the
 * persistent data path. The state covers the profile, progress in the map quiz, map puzzle and
 * flag quiz, flag show options and collected stickers. Synchronize asks each section for its
 * bytes, writes them as length-prefixed blocks, encrypts the whole buffer with Crypt and
 * overwrites the file, then lets UserId write or delete the face photo PNG. Load decrypts the file
 * and reads the blocks back in the same order, using each block's length to seek to the next block
 * whatever the section reader consumed. A failed load sets a flag that stops Synchronize from
 * overwriting the existing file, and Reset replaces every section with defaults and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

/// ユーザー設定クラス.
/// アプリケーションの状態（領域）を保有する.
public class UserSettings
{
	private string _filePath;						// データファイルのパス.
	/// <summary>
	/// True after a failed Load; it stays false when no load was attempted, so a new user's file
	/// can be created by the first Synchronize.
	/// </summary>
	private bool _loadFaild;						// 読み込みに失敗したか.
	/// <summary>
	/// Absolute offset in the decrypted buffer where the block after the current one begins; set by
	/// storeMemoryStreamStatus and used by adjustMemoryStreamPosition.
	/// </summary>
	private long _nextBlockPositionOfMemoryStream;	// 次のブロックの位置.

	/// <summary>
	/// The id is not stored in its block; it comes from the constructor argument and also names the
	/// data and photo files.
	/// </summary>
	private UserId _userId;								// ユーザID.
	private Header _header		= new Header();			// ヘッダー.
	private MapQuiz _mapQuiz	= new MapQuiz();		// MapQuiz.
	private MapPuzzle _mapPuzzle	= new MapPuzzle();	// MapPuzzle.
	private FlagQuiz _flagQuiz	= new FlagQuiz();		// FlagQuiz.
	private FlagFlash _flagFlash	= new FlagFlash();	// 国旗ショー.
	private Sticker _sticker	= new Sticker();		// ステッカー.

	/// コンストラクタ.
	public UserSettings(int userId,bool autoload = true)
	{
		_userId = new UserId(userId);
		_filePath = dBPath(userId);
		// With autoload false, or when no file exists yet, every section keeps its defaults and
		// _loadFaild stays false, so the first Synchronize creates the file.
		if(autoload && File.Exists(_filePath)) {
			Load();
		}
	}

	/// ファイルから読み込む.
	public bool Load()
	{
		// Set first, so a read that throws or a header that does not match leaves it set and
		// Synchronize will not overwrite the file.
		_loadFaild = true;
		if(!File.Exists(_filePath)) {
			return false;
		}

		byte[] encrypted = null;
		// Reads the whole encrypted file into one buffer, because Crypt.Decrypt works on a
		// complete byte array.
		using(FileStream fs = new FileStream(_filePath,FileMode.Open,FileAccess.Read)) {
			encrypted = new byte[fs.Length];
			fs.Read(encrypted,0,encrypted.Length);
		}

		if(encrypted == null) {
			return false;
		}

		byte[] decrypted = Crypt.Decrypt(encrypted);
		using(MemoryStreamWrapper msw = new MemoryStreamWrapper(decrypted)) {
			// Offsets are relative to the decrypted buffer, so the block cursor restarts at zero
			// for each load.
			_nextBlockPositionOfMemoryStream = 0;

			// Every block is read in three steps: storeMemoryStreamStatus reads the block length
			// and remembers where the next block starts, the section parses what it understands,
			// and adjustMemoryStreamPosition jumps to the remembered start. This keeps the stream
			// aligned when a section returns early on a tag mismatch or leaves bytes unread.
			storeMemoryStreamStatus(msw);
			_header.fromMemoryStream(msw);
			adjustMemoryStreamPosition(msw);

			// Only a version 1 header leads to reading the other sections, and their order here
			// must match the write order in Synchronize: user id, map quiz, map puzzle, flag quiz,
			// flag show, stickers.
			if(_header.version == 1) {
				storeMemoryStreamStatus(msw);
				_userId.fromMemoryStream(msw);
				adjustMemoryStreamPosition(msw);

				storeMemoryStreamStatus(msw);
				_mapQuiz.fromMemoryStream(msw);
				adjustMemoryStreamPosition(msw);

				storeMemoryStreamStatus(msw);
				_mapPuzzle.fromMemoryStream(msw);
				adjustMemoryStreamPosition(msw);

				storeMemoryStreamStatus(msw);
				_flagQuiz.fromMemoryStream(msw);
				adjustMemoryStreamPosition(msw);

				storeMemoryStreamStatus(msw);
				_flagFlash.fromMemoryStream(msw);
				adjustMemoryStreamPosition(msw);

				storeMemoryStreamStatus(msw);
				_sticker.fromMemoryStream(msw);
				adjustMemoryStreamPosition(msw);
			}
			msw.Close();
		}

		// Success depends only on the header version. A header block whose tag does not match
		// keeps its previous version, which is 0 on a fresh instance, so the load counts as failed
		// and Synchronize will not overwrite the file.
		_loadFaild = (_header.version != 1);
		return !_loadFaild;
	}

	/// 初期状態に戻す.
	public void Reset()
	{
		// Builds a default instance for the same id without loading the file, then copies every
		// field from it. This includes _loadFaild, which is false, so the Synchronize below
		// overwrites the file even if it could not be read.
		UserSettings initial = new UserSettings(userId.id,false);
		_filePath = initial._filePath;
		_loadFaild = initial._loadFaild;
		_nextBlockPositionOfMemoryStream = initial._nextBlockPositionOfMemoryStream;
		_header = initial._header;
		_userId = initial._userId;
		_mapQuiz = initial._mapQuiz;
		_mapPuzzle = initial.mapPuzzle;
		_flagFlash = initial.flagFlash;
		_flagQuiz = initial._flagQuiz;
		_sticker = initial._sticker;

		// The photo file is deleted here directly, because the new UserId has no cached image and
		// a clear sync flag, so its SynchronizeFiles would leave the file in place.
		string photoPath = userId.faceImagePath();
		if(File.Exists(photoPath)) {
			File.Delete(photoPath);
		}

		Synchronize();
	}

	/// ブロックサイズを読み、次のブロックの位置を記憶する.
	private void storeMemoryStreamStatus(MemoryStreamWrapper msw)
	{
		// Example: if the length field ends at offset 4 and holds 12, the next block starts at 16.
		// Only a positive length updates the target; otherwise the previous value is kept.
		int size = msw.ReadInt32();
		if(size > 0) {
			_nextBlockPositionOfMemoryStream = msw.Position + size;
		}
	}

	/// 次のブロックの位置へ移動する.
	private void adjustMemoryStreamPosition(MemoryStreamWrapper msw)
	{
		// Skips the seek when the section consumed exactly its block; otherwise it moves forward
		// past unread bytes, or back if the reader went past the block end.
		if(_nextBlockPositionOfMemoryStream == msw.Position) {
			return;
		}
		msw.Position = _nextBlockPositionOfMemoryStream;
	}

	/// ファイルへ書き込む.
	public bool Synchronize()
	{
		// An existing file that failed to load, for example one with a header version other than
		// 1, is left untouched rather than replaced with current in-memory values.
		if(File.Exists(_filePath) && _loadFaild) {
			return false;
		}

		byte[] encrypted = null;
		using(MemoryStreamWrapper msw = new MemoryStreamWrapper()) {
			// Each section is written as a 32-bit length followed by its bytes, and Load uses
			// these lengths to find block boundaries.
			using(MemoryStream block = _header.toMemoryStream()) {
				byte[] bytes = block.ToArray();
				msw.WriteInt32(bytes.Length);
				msw.WriteByte(bytes);
			}
			using(MemoryStream block = _userId.toMemoryStream()) {
				byte[] bytes = block.ToArray();
				msw.WriteInt32(bytes.Length);
				msw.WriteByte(bytes);
			}
			using(MemoryStream block = _mapQuiz.toMemoryStream()) {
				byte[] bytes = block.ToArray();
				msw.WriteInt32(bytes.Length);
				msw.WriteByte(bytes);
			}
			using(MemoryStream block = _mapPuzzle.toMemoryStream()) {
				byte[] bytes = block.ToArray();
				msw.WriteInt32(bytes.Length);
				msw.WriteByte(bytes);
			}
			using(MemoryStream block = _flagQuiz.toMemoryStream()) {
				byte[] bytes = block.ToArray();
				msw.WriteInt32(bytes.Length);
				msw.WriteByte(bytes);
			}
			using(MemoryStream block = _flagFlash.toMemoryStream()) {
				byte[] bytes = block.ToArray();
				msw.WriteInt32(bytes.Length);
				msw.WriteByte(bytes);
			}
			using(MemoryStream block = _sticker.toMemoryStream()) {
				byte[] bytes = block.ToArray();
				msw.WriteInt32(bytes.Length);
				msw.WriteByte(bytes);
			}
			// The whole concatenated buffer is encrypted at once, matching the single Decrypt call
			// in Load.
			encrypted = Crypt.Encrypt(msw.ToArray());
			msw.Close();
		}

		if(encrypted == null) {
			return false;
		}

		// FileMode.Create truncates any existing file, so the previous contents are fully
		// replaced.
		using(FileStream fs = new FileStream(_filePath,FileMode.Create,FileAccess.Write)) {
			fs.Write(encrypted,0,encrypted.Length);
		}

		// The face photo is written or deleted only after the data file has been written; the
		// early returns above skip it.
		_userId.SynchronizeFiles();
		return true;
	}

	/// ユーザーデータファイルのパス.
	public static string dBPath(int userId)
	{
		// Example: user id 3 gives the path ending in /userdata3.bin, so each id has its own file.
		return dataDirectoryPath() + "/userdata" + userId + ".bin";
	}

	/// データディレクトリのパス.
	public static string dataDirectoryPath()
	{
		// Unity's per-app writable directory; both the data file and the face photo are stored
		// here.
		return Application.persistentDataPath;
	}

	public UserId userId		{ get { return _userId; } }
	public MapQuiz mapQuiz		{ get { return _mapQuiz; } }
	public MapPuzzle mapPuzzle	{ get { return _mapPuzzle; } }
	public FlagQuiz flagQuiz	{ get { return _flagQuiz; } }
	public FlagFlash flagFlash	{ get { return _flagFlash; } }
	public Sticker sticker		{ get { return _sticker; } }

	/// 文字列に変換する.
	public override string ToString()
	{
		// Joins each section's own ToString into a multi-line dump for logging.
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("- USER SETTINGS DUMP -");
		sb.AppendLine(_header.ToString());
		sb.AppendLine(_userId.ToString());
		sb.AppendLine(_mapQuiz.ToString());
		sb.AppendLine(_mapPuzzle.ToString());
		sb.AppendLine(_flagQuiz.ToString());
		sb.AppendLine(_flagFlash.ToString());
		return sb.ToString();
	}

	/// ヘッダー情報.
	public class Header
	{
		/// <summary>
		/// Tag written at the start of the block and compared by fromMemoryStream to confirm the
		/// block belongs to this section.
		/// </summary>
		private static readonly string _chunk	= "$HDR";	// チャンク文字列.
		private static readonly int _version	= 1;		// バージョン.
		/// <summary>
		/// Version read from the file; Load compares it with 1 to decide both whether to read the
		/// remaining sections and whether the load succeeded.
		/// </summary>
		internal int version;	// 現在のデータのバージョン.

		/// 文字列に変換する.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Header");
			sb.AppendLine("{");
			sb.AppendFormat("    version : {0}\n",_version.ToString());
			sb.AppendLine("}");
			return sb.ToString();
		}

		/// 現在のデータをMemoryStreamに変換する.
		internal MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();
			// Layout: fixed-size tag, then 32-bit version. The closed stream is returned, and
			// Synchronize copies its bytes with ToArray.
			msw.WriteFixedSizeString(_chunk);
			msw.WriteInt32(_version);
			msw.Close();

			return msw;
		}

		/// MemoryStreamから現在のインスタンスを構築する.
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			// On a tag mismatch, version keeps its previous value, and Load's seek skips the rest
			// of the block.
			if(msw.ReadFixedSizeString(_chunk.Length) != _chunk) {
				DebugUtil.LogWarning("chunk error");
				return;
			}

			version = msw.ReadInt32();

			if(version == 1) {
			}
		}
	}

	/// ユーザIDクラス.
	public class UserId
	{
		private static readonly string _chunk	= "$UID";	// チャンク文字列.
		private static readonly int _version	= 1;		// バージョン.

		/// <summary>
		/// Version from the last block read; only 1 makes fromMemoryStream read the profile fields.
		/// </summary>
		private int version;	// 現在のデータのバージョン.

		/// プレイヤーの性別.
		public enum Gender
		{
			Boy,	// 男の子.
			Girl	// 女の子.
		}

		/// プレイヤーの顔写真のベースカラー.
		public enum CaseColor
		{
			White,	// 白.
			Blue,	// 青.
			Pink,	// ピンク.
			/// <summary>
			/// Max has the value 3, the number of colors listed before it.
			/// </summary>
			Max
		}
		/// <summary>
		/// Not stored in the user id block; set by the constructor and used in file names and in
		/// the temporary name.
		/// </summary>
		public int id		{get;set;}	// ユーザID.
		public string name	{get;set;}	// ユーザー名.
		/// ユーザー名がnullであれば代替名を返す.
		public string NameOrTempName(SystemLanguage lang)
		{			
			// すでに名前が決まってる場合.
			if(!string.IsNullOrEmpty(name)) {
				return name;
			}
			
			// はじめて遊ぶ場合.
			if(lang == SystemLanguage.Japanese) {
				// Temporary names count from 1, so id 0 gives a name ending in 1 in either
				// language.
				return "ユーザー" + (id + 1);
			} else {
				return "User" + (id + 1);
			}
		}
		public string NameOrTempName()
		{
			// Uses the app-wide language from SharedSettings.common.
			return NameOrTempName(SharedSettings.common.language);
		}
		public string NameWithHonorific(SystemLanguage lang)
		{
			// In Japanese a suffix chosen by gender is appended to the name; other languages
			// return the name alone.
			if(lang == SystemLanguage.Japanese) {
				return NameOrTempName() + ((gender == Gender.Boy) ? " くん" : " ちゃん");
			} else {
				return NameOrTempName();
			}
		}
		public string NameWithHonorific()
		{
			return NameWithHonorific(SharedSettings.common.language);
		}
		public Gender gender		{get;set;}	// 性別.
		public CaseColor caseColor	{get;set;}	// 顔写真のベースカラ.

		/// <summary>
		/// Cache for the photo; null means it has not been loaded yet or there is no photo.
		/// </summary>
		private Texture2D _faceImage;	// 顔写真.
		/// 顔写真プロパティ.
		public Texture2D faceImage { 
			get { 
				// Loads lazily from the PNG file on first access. If the file is missing or cannot
				// be decoded, the getter returns null and tries the disk again on the next call.
				if(_faceImage == null) {
					string path = faceImagePath();
					if(File.Exists(path)) {
						_faceImage = loadImageFromPath(path);
						if(_faceImage != null) {
							// Apply uploads the decoded pixels to the GPU before the texture is
							// handed out.
							_faceImage.Apply();
						}
					}
				}
			    return _faceImage;
			}
			set {
				// Clearing the photo schedules a file deletion only when a photo file exists,
				// while assigning a different texture always schedules a write. Nothing touches
				// the disk until SynchronizeFiles runs from UserSettings.Synchronize.
				if(value == null) {
					_faceImage = null;
					string path = faceImagePath();
					if(File.Exists(path)) {
						_isNeedSynchronizeFiles = true;
					}
				} else if(_faceImage != value) {
					_faceImage = value;
					_isNeedSynchronizeFiles = true;
				}
			}
		}

		/// <summary>
		/// Set by the faceImage setter and cleared by SynchronizeFiles.
		/// </summary>
		private bool _isNeedSynchronizeFiles;	// ファイルの同期が必要か.

		private Texture2D loadImageFromPath(string path)
		{
			byte[] blob = System.IO.File.ReadAllBytes(path);
			// LoadImage resizes the 0x0 placeholder to the decoded image's size; if decoding
			// fails, null is returned instead.
			var tex	= new Texture2D(0,0);
			return tex.LoadImage(blob) ? tex : null;
		}

		/// コンストラクタ.
		public UserId(int userId)
		{
			// The name starts empty, so NameOrTempName returns a temporary name until one is set.
			name = string.Empty;
			id = userId;
		}

		[System.Obsolete()]
		public UserId()
		{
			name = string.Empty;
		}

		/// 文字列に変換する.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("UserID");
			sb.AppendLine("{");
			sb.AppendFormat("    id : {0}\n",id);
			sb.AppendFormat("    name : {0}\n",name);
			sb.AppendFormat("    gender : {0}\n",gender.ToString());
			sb.AppendFormat("    caseColor : {0}\n",caseColor.ToString());
			sb.AppendLine("}");
			return sb.ToString();
		}

		/// 現在のデータをMemoryStreamに変換する.
		internal MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();
			// Layout: tag, version, name, then gender and case color as 32-bit ints; the id is not
			// written.
			msw.WriteFixedSizeString(_chunk);
			msw.WriteInt32(_version);
			msw.WriteString(name);
			msw.WriteInt32((int)gender);
			msw.WriteInt32((int)caseColor);
			msw.Close();
			
			return msw;
		}		

		/// MemoryStreamから現在のインスタンスを構築する.
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			if(msw.ReadFixedSizeString(_chunk.Length) != _chunk) {
				DebugUtil.LogWarning("chunk error");
				return;
			}
			
			version = msw.ReadInt32();

			// Only version 1 fields are read; for any other version the profile keeps its current
			// values and Load's seek skips the rest of the block.
			if(version == 1) {
				name = msw.ReadString();
				gender	= (Gender)msw.ReadInt32();
				caseColor = (CaseColor)msw.ReadInt32();
			}
		}

		/// 画像ファイルへ保存する.
		internal void SynchronizeFiles()
		{
			// Does nothing unless the photo changed since the last sync.
			if(!_isNeedSynchronizeFiles) {
				return;
			}
			
			// Encodes the texture to PNG and writes it over the old file; with no texture, the
			// file is deleted.
			if(_faceImage != null) {
				byte[] bytes = faceImage.EncodeToPNG();
				if(bytes != null) {
					System.IO.File.WriteAllBytes(faceImagePath(),bytes);
				}
			} else {
				string path = faceImagePath();
				if(File.Exists(path)) {
					File.Delete(path);
				}
			}
			
			// Cleared on every path, so later calls do nothing until the photo changes again.
			_isNeedSynchronizeFiles = false;			
		}

		internal string faceImagePath()
		{
			// Example: id 3 gives the path ending in /user_photo_3.png; Reset deletes this same
			// path.
			return UserSettings.dataDirectoryPath() + "/user_photo_" + id.ToString() + ".png";
		}
	}

	// MapQuizのマップ攻略状況クラス.
	public class MapQuiz
	{
		private static readonly string _chunk	= "$MPQ";	// チャンク文字列.
		private static readonly int _version	= 1;		// バージョン.

		/// <summary>
		/// Version from the last block read; only 1 makes fromMemoryStream replace the progress
		/// list.
		/// </summary>
		private int version;	// 現在のデータのバージョン.

		/// ステージ攻略状況
		public enum ProgressCategory
		{
			/// <summary>
			/// Values 0 to 19 are four stages per region in the order Asia, Europe, Africa,
			/// America, Oceania. Values 20 to 24 are the region-wide entries in the same order, and
			/// MAX is 25, the list length.
			/// </summary>
			ASIA_CFP1,		// アジア・地政学的テーマ１.
			ASIA_CFP2,		// アジア・地政学的テーマ２.
			ASIA_CFP3,		// アジア・地政学的テーマ３.
			ASIA_CFP4,		// アジア・地政学的テーマ４.

			EUROPE_CFP1,	// ヨーロッパ・地政学的テーマ１.
			EUROPE_CFP2,	// ヨーロッパ・地政学的テーマ２.
			EUROPE_CFP3,	// ヨーロッパ・地政学的テーマ３.
			EUROPE_CFP4,	// ヨーロッパ・地政学的テーマ４.
			
			AFRICA_CFP1,	// アフリカ・地政学的テーマ１.
			AFRICA_CFP2,	// アフリカ・地政学的テーマ２.
			AFRICA_CFP3,	// アフリカ・地政学的テーマ３.
			AFRICA_CFP4,	// アフリカ・地政学的テーマ４.

			AMERICA_CFP1,	// アメリカ・地政学的テーマ１.
			AMERICA_CFP2,	// アメリカ・地政学的テーマ２.
			AMERICA_CFP3,	// アメリカ・地政学的テーマ３.
			AMERICA_CFP4,	// アメリカ・地政学的テーマ４.

			OCEANIA_CFP1,	// オセアニア・地政学的テーマ１.
			OCEANIA_CFP2,	// オセアニア・地政学的テーマ２.
			OCEANIA_CFP3,	// オセアニア・地政学的テーマ３.
			OCEANIA_CFP4,	// オセアニア・地政学的テーマ４.

			/// <summary>
			/// StampCompleteChecker adds a region value to ALL_ASIA to pick one of these entries,
			/// so their order must stay as it is.
			/// </summary>
			ALL_ASIA,		// アジア全部.
			ALL_EUROPE,		// ヨーロッパ全部.
			ALL_AFRICA,		// アフリカ全部.
			ALL_AMERICA,	// アメリカ全部.
			ALL_OCEANIA,	// オセアニア全部.
			MAX,				// パズルのカテゴリ数.
			/// <summary>
			/// Declared after MAX, so this alias does not change the value of MAX.
			/// </summary>
			ASIA_CFP_ALL = ALL_ASIA,	// 全部の最初（ALL_ASIA と同じ）.
		}

		/// ステージの状態.
		public enum ProgressStatus
		{
			/// <summary>
			/// Stored as these int values; 0 is also the padding for categories missing from the
			/// file.
			/// </summary>
			UnAccomplished,	// 未達成.
			Accomplished,	// 達成.
			Challenging,		// 挑戦中.
			/// <summary>
			/// Alias with the value 0, so after a save and load it reads back as UnAccomplished.
			/// </summary>
			LockedWithPuzzle = UnAccomplished,	// 未達成（UnAccomplished と同じ）.
		}

		
		// ステージ攻略状況リスト.
		private List<ProgressStatus> _progressions = new List<ProgressStatus>((int)ProgressCategory.MAX);
		
		/// コンストラクタ.
		public MapQuiz()
		{
			// Starts with one UnAccomplished entry per category, so every index below MAX is
			// valid.
			for(int i=0;i<(int)ProgressCategory.MAX;i++) {
				_progressions.Add(ProgressStatus.UnAccomplished);
			}
		}

		/// ステージの状態を変更する.
		public void ChangeCategoryProgress(ProgressCategory category,ProgressStatus status)
		{
			// Indexes the list by the category's int value; MAX or any out-of-range value throws.
			_progressions[(int)category] = status;
		}

		/// ステージの状態を取得する.
		public ProgressStatus CategoryProgressStatus(ProgressCategory category)
		{
			return _progressions[(int)category];
		}

		/// 文字列に変換する.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("MapQuiz");
			sb.AppendLine("{");
			sb.AppendLine("    _progressions :");
			sb.AppendLine("    {");
			for(int i=0;i<_progressions.Count;i++) {
				sb.AppendFormat("        [{0}] : {1}\r\n",((ProgressCategory)i).ToString(),_progressions[i].ToString());
			}
			sb.AppendLine("    }");
			sb.AppendLine("}");
			return sb.ToString();
		}

		/// 現在のデータをMemoryStreamに変換する.
		internal MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();
			msw.WriteFixedSizeString(_chunk);
			msw.WriteInt32(_version);
			// The entry count is written before the entries, so a file with a different number of
			// categories can still be read.
			msw.WriteInt32(_progressions.Count);
			for(int i=0;i<_progressions.Count;i++) {
				msw.WriteInt32((int)_progressions[i]);
			}
			msw.Close();
			
			return msw;
		}
		
		/// MemoryStreamから現在のインスタンスを構築する.
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			// On a tag or version mismatch, the current progress is kept unchanged.
			if(msw.ReadFixedSizeString(_chunk.Length) != _chunk) {
				DebugUtil.LogWarning("chunk error");
				return;
			}
			
			version = msw.ReadInt32();
			
			if(version == 1) {
				// Entries beyond the stored count are padded with UnAccomplished; for example, a
				// count of 20 leaves categories 20 to 24 unaccomplished. If the count exceeds MAX,
				// the extra values stay unread and Load's seek skips them.
				int count = msw.ReadInt32();
				_progressions.Clear();
				for(int i=0;i<(int)ProgressCategory.MAX;i++) {
					if(i < count) {
						_progressions.Add((ProgressStatus)msw.ReadInt32());
					} else {
						_progressions.Add(ProgressStatus.UnAccomplished);
					}
				}

			} 
		}
		
	}

	// MapPuzzleのマップ攻略状況クラス.
	public class MapPuzzle
	{
		private static readonly string _chunk	= "$MPP";	// チャンク文字列.
		private static readonly int _version	= 1;		// バージョン.
		
		private int version;	// 現在のデータのバージョン.
		
		/// ステージ攻略状況
		public enum ProgressCategory
		{
			/// <summary>
			/// Same layout as the map quiz categories: four stages per region in 0 to 19,
			/// region-wide entries in 20 to 24, MAX 25.
			/// </summary>
			ASIA_CFP1,		// アジア・地政学的テーマ１.
			ASIA_CFP2,		// アジア・地政学的テーマ２.
			ASIA_CFP3,		// アジア・地政学的テーマ３.
			ASIA_CFP4,		// アジア・地政学的テーマ４.
			
			EUROPE_CFP1,	// ヨーロッパ・地政学的テーマ１.
			EUROPE_CFP2,	// ヨーロッパ・地政学的テーマ２.
			EUROPE_CFP3,	// ヨーロッパ・地政学的テーマ３.
			EUROPE_CFP4,	// ヨーロッパ・地政学的テーマ４.
			
			AFRICA_CFP1,	// アフリカ・地政学的テーマ１.
			AFRICA_CFP2,	// アフリカ・地政学的テーマ２.
			AFRICA_CFP3,	// アフリカ・地政学的テーマ３.
			AFRICA_CFP4,	// アフリカ・地政学的テーマ４.
			
			AMERICA_CFP1,	// アメリカ・地政学的テーマ１.
			AMERICA_CFP2,	// アメリカ・地政学的テーマ２.
			AMERICA_CFP3,	// アメリカ・地政学的テーマ３.
			AMERICA_CFP4,	// アメリカ・地政学的テーマ４.
			
			OCEANIA_CFP1,	// オセアニア・地政学的テーマ１.
			OCEANIA_CFP2,	// オセアニア・地政学的テーマ２.
			OCEANIA_CFP3,	// オセアニア・地政学的テーマ３.
			OCEANIA_CFP4,	// オセアニア・地政学的テーマ４.
			
			/// <summary>
			/// StampCompleteChecker reaches these entries as ALL_ASIA plus a region value, so their
			/// order must be kept.
			/// </summary>
			ALL_ASIA,		// アジア全部.
			ALL_EUROPE,		// ヨーロッパ全部.
			ALL_AFRICA,		// アフリカ全部.
			ALL_AMERICA,	// アメリカ全部.
			ALL_OCEANIA,	// オセアニア全部.
			MAX				// パズルのカテゴリ数.
		}
		
		/// ステージの状態.
		public enum ProgressStatus
		{
			/// <summary>
			/// Only two states; values are stored as ints and padding uses UnAccomplished.
			/// </summary>
			UnAccomplished,	// 未達成.
			Accomplished	// 達成.
		}
		
		
		// ステージ攻略状況リスト.
		private List<ProgressStatus> _progressions = new List<ProgressStatus>((int)ProgressCategory.MAX);
		
		/// コンストラクタ.
		public MapPuzzle()
		{
			// Fills one entry per category, so every index below MAX is valid.
			for(int i=0;i<(int)ProgressCategory.MAX;i++) {
				_progressions.Add(ProgressStatus.UnAccomplished);
			}
		}
		
		/// ステージの状態を変更する.
		public void ChangeCategoryProgress(ProgressCategory category,ProgressStatus status)
		{
			// Indexes the list by the category's int value; MAX or any out-of-range value throws.
			_progressions[(int)category] = status;
		}
		
		/// ステージの状態を取得する.
		public ProgressStatus CategoryProgressStatus(ProgressCategory category)
		{
			return _progressions[(int)category];
		}
		
		/// 文字列に変換する.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("MapPuzzle");
			sb.AppendLine("{");
			sb.AppendLine("    progressions :");
			sb.AppendLine("    {");
			for(int i=0;i<_progressions.Count;i++) {
				sb.AppendFormat("        [{0}] : {1}\r\n",((ProgressCategory)i).ToString(),_progressions[i].ToString());
			}
			sb.AppendLine("    }");
			sb.AppendLine("}");
			return sb.ToString();
		}
		
		/// 現在のデータをMemoryStreamに変換する.
		internal MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();
			msw.WriteFixedSizeString(_chunk);
			msw.WriteInt32(_version);
			msw.WriteInt32(_progressions.Count);
			for(int i=0;i<_progressions.Count;i++) {
				msw.WriteInt32((int)_progressions[i]);
			}
			msw.Close();
			
			return msw;
		}
		
		/// MemoryStreamから現在のインスタンスを構築する.
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			if(msw.ReadFixedSizeString(_chunk.Length) != _chunk) {
				DebugUtil.LogWarning("chunk error");
				return;
			}
			
			version = msw.ReadInt32();
			
			if(version == 1) {
				// Reads at most MAX stored entries and pads the rest with UnAccomplished; Load's
				// seek skips any surplus values.
				int count = msw.ReadInt32();
				_progressions.Clear();
				for(int i=0;i<(int)ProgressCategory.MAX;i++) {
					if(i < count) {
						_progressions.Add((ProgressStatus)msw.ReadInt32());
					} else {
						_progressions.Add(ProgressStatus.UnAccomplished);
					}
				}
			} 
		}
		
	}

	/// FlagQuizのマップ攻略状況クラス.
	public class FlagQuiz
	{
		private static readonly string _chunk	= "$FLQ";	// チャンク文字列.
		private static readonly int _version	= 1;		// バージョン.
		
		private int version;	// 現在のデータのバージョン.
		
		/// ステージ攻略状況
		public enum ProgressCategory
		{
			/// <summary>
			/// Same layout as the other games: four stages per region in 0 to 19, region-wide
			/// entries in 20 to 24, MAX 25.
			/// </summary>
			ASIA_CFP1,		// アジア・地政学的テーマ１.
			ASIA_CFP2,		// アジア・地政学的テーマ２.
			ASIA_CFP3,		// アジア・地政学的テーマ３.
			ASIA_CFP4,		// アジア・地政学的テーマ４.
			
			EUROPE_CFP1,	// ヨーロッパ・地政学的テーマ１.
			EUROPE_CFP2,	// ヨーロッパ・地政学的テーマ２.
			EUROPE_CFP3,	// ヨーロッパ・地政学的テーマ３.
			EUROPE_CFP4,	// ヨーロッパ・地政学的テーマ４.
			
			AFRICA_CFP1,	// アフリカ・地政学的テーマ１.
			AFRICA_CFP2,	// アフリカ・地政学的テーマ２.
			AFRICA_CFP3,	// アフリカ・地政学的テーマ３.
			AFRICA_CFP4,	// アフリカ・地政学的テーマ４.
			
			AMERICA_CFP1,	// アメリカ・地政学的テーマ１.
			AMERICA_CFP2,	// アメリカ・地政学的テーマ２.
			AMERICA_CFP3,	// アメリカ・地政学的テーマ３.
			AMERICA_CFP4,	// アメリカ・地政学的テーマ４.
			
			OCEANIA_CFP1,	// オセアニア・地政学的テーマ１.
			OCEANIA_CFP2,	// オセアニア・地政学的テーマ２.
			OCEANIA_CFP3,	// オセアニア・地政学的テーマ３.
			OCEANIA_CFP4,	// オセアニア・地政学的テーマ４.
			
			ALL_ASIA,		// アジア全部.
			ALL_EUROPE,		// ヨーロッパ全部.
			ALL_AFRICA,		// アフリカ全部.
			ALL_AMERICA,	// アメリカ全部.
			ALL_OCEANIA,	// オセアニア全部.
			MAX,				// パズルのカテゴリ数.
			/// <summary>
			/// These aliases follow MAX, so they name existing indexes without changing the list
			/// length.
			/// </summary>
			AsiaRank1 = ASIA_CFP1,	// 部の最初（ASIA_CFP1 と同じ）.
			AsiaCompleteReward = ALL_ASIA,	// 全部の最初（ALL_ASIA と同じ）.
		}
		
		/// ステージの状態.
		public enum ProgressStatus
		{
			UnAccomplished,	// 未達成.
			Accomplished	// 達成.
		}
		
		
		// ステージ攻略状況リスト.
		private List<ProgressStatus> _progressions = new List<ProgressStatus>((int)ProgressCategory.MAX);
		
		/// コンストラクタ.
		public FlagQuiz()
		{
			// Fills one entry per category, so every index below MAX is valid.
			for(int i=0;i<(int)ProgressCategory.MAX;i++) {
				_progressions.Add(ProgressStatus.UnAccomplished);
			}
		}
		
		/// ステージの状態を変更する.
		public void ChangeCategoryProgress(ProgressCategory category,ProgressStatus status)
		{
			// Indexes the list by the category's int value; MAX or any out-of-range value throws.
			_progressions[(int)category] = status;
		}
		
		/// ステージの状態を取得する.
		public ProgressStatus CategoryProgressStatus(ProgressCategory category)
		{
			return _progressions[(int)category];
		}
		
		/// 文字列に変換する.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("FlagQuiz");
			sb.AppendLine("{");
			sb.AppendLine("    _progressions :");
			sb.AppendLine("    {");
			for(int i=0;i<_progressions.Count;i++) {
				sb.AppendFormat("        [{0}] : {1}\r\n",((ProgressCategory)i).ToString(),_progressions[i].ToString());
			}
			sb.AppendLine("    }");
			sb.AppendLine("}");
			return sb.ToString();
		}
		
		/// 現在のデータをMemoryStreamに変換する.
		internal MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();
			msw.WriteFixedSizeString(_chunk);
			msw.WriteInt32(_version);
			msw.WriteInt32(_progressions.Count);
			for(int i=0;i<_progressions.Count;i++) {
				msw.WriteInt32((int)_progressions[i]);
			}
			msw.Close();
			
			return msw;
		}
		
		/// MemoryStreamから現在のインスタンスを構築する.
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			if(msw.ReadFixedSizeString(_chunk.Length) != _chunk) {
				DebugUtil.LogWarning("chunk error");
				return;
			}
			
			version = msw.ReadInt32();
			
			if(version == 1) {
				// Reads at most MAX stored entries and pads the rest with UnAccomplished; Load's
				// seek skips any surplus values.
				int count = msw.ReadInt32();
				_progressions.Clear();
				for(int i=0;i<(int)ProgressCategory.MAX;i++) {
					if(i < count) {
						_progressions.Add((ProgressStatus)msw.ReadInt32());
					} else {
						_progressions.Add(ProgressStatus.UnAccomplished);
					}
				}
			} 
		}
	}

	/// 国旗ショークラス.
	public class FlagFlash
	{
		private static readonly string _chunk	= "$FLF";	// チャンク文字列.
		private static readonly int _version	= 1;		// バージョン.
		
		private int version;	// 現在のデータのバージョン.

		public bool autoMotion	{get;set;}	// オート.

		/// カードのスピード列挙
		public enum CardSpeed
		{
			/// <summary>
			/// Fast has the value 0 and is the default; the int value feeds cardSpeedScale.
			/// </summary>
			Fast,
			Normal,
			Slow
		}
		public CardSpeed cardSpeed	{get;set;}	// カードスピード.

		public float cardSpeedScale { 
			get {
				// With autoMotion on, the scale is (speed + 1) × 0.5, giving Fast 0.5, Normal 1.0
				// and Slow 1.5; with it off, the scale is always 0.5.
				if(autoMotion) {
					return ((int)cardSpeed + 1) * 0.5f;
				} else {
					return 0.5f;
				}
			}
			
		}

		public bool enableSpeech				{get;set;}	// スピーチ有効.
		public bool enableDisplayCountryName	{get;set;}	// 国名を表示.
		public bool isRandomOrder				{get;set;}	// ランダムに表示.

		public FlagFlash()
		{
			// Speech is on by default; the other options start false, and cardSpeed starts at
			// Fast.
			enableSpeech = true;
		}

		/// 文字列に変換する.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("FlagFlash");
			sb.AppendLine("{");
			sb.AppendFormat("    autoMotion : {0}\r\n",autoMotion.ToString());
			sb.AppendFormat("    cardSpeed : {0}\r\n",cardSpeed.ToString());
			sb.AppendFormat("    enableSpeech : {0}\r\n",enableSpeech.ToString());
			sb.AppendFormat("    enableDisplayCountryName : {0}\r\n",enableDisplayCountryName.ToString());
			sb.AppendFormat("    isRandomOrder : {0}\r\n",isRandomOrder.ToString());
			sb.AppendLine("}");
			return sb.ToString();
		}
		
		/// 現在のデータをMemoryStreamに変換する.
		internal MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();
			msw.WriteFixedSizeString(_chunk);
			msw.WriteInt32(_version);
			// The field order must match fromMemoryStream: autoMotion, cardSpeed, speech, country
			// name, random order.
			msw.WriteBool(autoMotion);
			msw.WriteInt32((int)cardSpeed);
			msw.WriteBool(enableSpeech);
			msw.WriteBool(enableDisplayCountryName);
			msw.WriteBool(isRandomOrder);

			msw.Close();
			
			return msw;
		}
		
		/// MemoryStreamから現在のインスタンスを構築する.
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			if(msw.ReadFixedSizeString(_chunk.Length) != _chunk) {
				DebugUtil.LogWarning("chunk error");
				return;
			}
			
			version = msw.ReadInt32();
			
			// For any version other than 1, the options keep their current values.
			if(version == 1) {
				autoMotion = msw.ReadBool();
				cardSpeed = (CardSpeed)msw.ReadInt32();
				enableSpeech = msw.ReadBool();
				enableDisplayCountryName = msw.ReadBool();
				isRandomOrder = msw.ReadBool();
			}
		}
	}

	/// ステッカーのマップ攻略状況クラス.
	public class Sticker
	{
		private static readonly string _chunk	= "$STC";	// チャンク文字列.
		private static readonly int _version	= 1;		// バージョン.

		private int version;	// 現在のデータのバージョン.

		// ステッカーリスト.
		private List<int> _stickers = new List<int>();

		/// <summary>
		/// Ignores negative ids and ids already present, so each country id appears at most once,
		/// in the order it was added.
		/// </summary>
		public void AddCountryIdToStickers(int countryId)
		{
			if(countryId < 0) {
				return;
			}

			if(existsCountryIdInStcikers(countryId)) {
				return;
			}

			_stickers.Add(countryId);
		}

		public bool existsCountryIdInStcikers(int countryId)
		{
			// Linear search through the list.
			return _stickers.Contains(countryId);
		}

		/// 文字列に変換する.
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("FlagQuiz");
			sb.AppendLine("{");
			sb.AppendLine("    _stickers :");
			sb.AppendLine("    {");
			for(int i=0;i<_stickers.Count;i++) {
				sb.AppendFormat("        [{0}] : {1}\r\n",i,_stickers[i].ToString());
			}
			sb.AppendLine("    }");
			sb.AppendLine("}");
			return sb.ToString();
		}

		/// 現在のデータをMemoryStreamに変換する.
		internal MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();
			msw.WriteFixedSizeString(_chunk);
			msw.WriteInt32(_version);
			// The count comes first, then each id as a 32-bit int.
			msw.WriteInt32(_stickers.Count);
			for(int i=0;i<_stickers.Count;i++) {
				msw.WriteInt32(_stickers[i]);
			}
			msw.Close();
			
			return msw;
		}
		
		/// MemoryStreamから現在のインスタンスを構築する.
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			if(msw.ReadFixedSizeString(_chunk.Length) != _chunk) {
				DebugUtil.LogWarning("chunk error");
				return;
			}
			
			version = msw.ReadInt32();
			
			if(version == 1) {
				// Reads exactly the stored count and replaces the list; unlike the progress
				// sections, there is no upper limit or padding.
				int count = msw.ReadInt32();
				_stickers.Clear();
				for(int i=0;i<count;i++) {
					_stickers.Add(msw.ReadInt32());
				}
			} 
		}
	}
}
