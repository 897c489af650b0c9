/*
 * Keeps app-wide settings in memory and saves them to an encrypted binary file under the
 * persistent data path. Synchronize serializes a Header block and a Common block, puts each
 * block's byte length before it, encrypts the whole buffer and overwrites the file. Load decrypts
 * the file and reads the blocks back, using those lengths to jump to the start of each next block.
 * The public properties read and write the one Common instance, so changes reach disk only when
 * Synchronize is called.
 */
using UnityEngine;
using System.IO;
using System.Text;


public class CommonSettings
{
	/// <summary>
	/// Versioning block that is written first; Load reads the Common block only when this block's
	/// stored version is 1.
	/// </summary>
	public class Header
	{
		public Header() { }

		/// <summary>
		/// Four-character tag that marks the block; fromMemoryStream reads back the same number of
		/// bytes and compares them with it.
		/// </summary>
		private static readonly string _chunk = "$HDR";
		private static readonly int _version = 1;

		public int version { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Header");
			sb.AppendLine("{");
			sb.AppendFormat("    version : {0}\n", version.ToString());
			sb.AppendLine("}");

			return sb.ToString();
		}

		/// <summary>
		/// Sets the in-memory version to the current format version; toMemoryStream writes the
		/// constant either way.
		/// </summary>
		internal void prepareSynchronize()
		{
			this.version = Header._version;
		}

		/// <summary>
		/// Writes the tag and the constant format version, 8 bytes in all. The stream is closed
		/// before it is returned; MemoryStream.ToArray still works on a closed stream, and
		/// Synchronize depends on that.
		/// </summary>
		internal System.IO.MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();

			msw.WriteFixedSizeString(Header._chunk);
			msw.WriteInt32(Header._version);

			msw.Close();
			return msw;
		}

		/// <summary>
		/// On a tag mismatch this logs, returns and leaves version unchanged; Load's position
		/// adjustment then skips the rest of the block.
		/// </summary>
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			if (msw.ReadFixedSizeString(Header._chunk.Length) != Header._chunk)
			{
				DebugUtil.LogWarning("chunk error");
				return;
			}

			this.version = msw.ReadInt32();
		}
	}

	public class Common
	{
		public Common()
		{
			// These defaults stay for any field that an older file does not contain, such as
			// enableBGM and enableReviewDialog when the stored version is below 20.
			needConvertLegacyDB = true;
			language = Application.systemLanguage;
			enableBGM = true;
			enableReviewDialog = true;
			versionOfDisplayedNewFeaturesDialog = string.Empty;
		}

		private static readonly string _chunk = "$COM";
		/// <summary>
		/// Written into every saved Common block; fromMemoryStream uses the stored value to decide
		/// which trailing fields the block has.
		/// </summary>
		private static readonly int _version = 20;

		public int version { get; set; }
		public bool agreedTOS { get; set; }					// TOSダイアログに同意した In Use
		public string versionOfDisplayedNewFeaturesDialog { get; set; }	// 機能紹介ダイアログがで写されたバージョン In Use

		public bool needConvertLegacyDB { get; set; }
		public int loginUserID { get; set; }
		public bool doneTutorial { get; set; }

		public SystemLanguage language { get; set; }
		public bool enableBGM { get; set; }
		public bool enableReviewDialog { get; set; }

		/// <summary>
		/// Only Japanese gives JP; every other language gives EN.
		/// </summary>
		public string languageCode
		{
			get
			{
				switch (language)
				{
					case SystemLanguage.Japanese:
						return "JP";
					default:
						return "EN";
				}
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Cpommon");
			sb.AppendLine("{");
			sb.AppendFormat("    needConvertLegacyDB : {0}\r\n", needConvertLegacyDB);
			sb.AppendFormat("    agreedTOS : {0}\r\n", agreedTOS);
			sb.AppendFormat("    doneTutorial : {0}\r\n", doneTutorial);
			sb.AppendFormat("    versionOfDisplayedNewFeaturesDialog : {0}\r\n", versionOfDisplayedNewFeaturesDialog);
			sb.AppendFormat("    loginUserID : {0}\r\n", loginUserID);
			sb.AppendFormat("    language : {0}\r\n", language.ToString());
			sb.AppendFormat("    BGM : {0}\r\n", enableBGM.ToString());
			sb.AppendFormat("    Review : {0}\r\n", enableReviewDialog.ToString());
			sb.AppendLine("}");

			return sb.ToString();
		}

		internal void prepareSynchronize()
		{
			this.version = Common._version;
		}

		/// <summary>
		/// Field order must match fromMemoryStream exactly, because fields carry no names or tags.
		/// Language is reduced to 0 for Japanese and 1 for anything else, so any other system
		/// language comes back as English after a save and load. With an empty dialog-version
		/// string the block is 4+4+3+(4+0)+4+4+2 = 25 bytes.
		/// </summary>
		internal System.IO.MemoryStream toMemoryStream()
		{
			MemoryStreamWrapper msw = new MemoryStreamWrapper();

			msw.WriteFixedSizeString(Common._chunk);
			msw.WriteInt32(Common._version);
			msw.WriteBool(this.needConvertLegacyDB);
			msw.WriteBool(this.agreedTOS);
			msw.WriteBool(this.doneTutorial);
			msw.WriteString(this.versionOfDisplayedNewFeaturesDialog);
			msw.WriteInt32(this.loginUserID);
			switch (this.language)
			{
				case SystemLanguage.Japanese: msw.WriteInt32(0); break;
				default: msw.WriteInt32(1); break;
			}
			msw.WriteBool(this.enableBGM);
			msw.WriteBool(this.enableReviewDialog);

			msw.Close();
			return msw;
		}

		/// <summary>
		/// Reads fields in write order and stops early by stored version: below 10 only the version
		/// is read, and below 20 the BGM and review flags keep their constructor defaults.
		/// </summary>
		internal void fromMemoryStream(MemoryStreamWrapper msw)
		{
			if (msw.ReadFixedSizeString(Common._chunk.Length) != Common._chunk)
			{
				DebugUtil.LogWarning("chunk error");
				return;
			}
			this.version = msw.ReadInt32();
			if (this.version < 10) return;
			needConvertLegacyDB = msw.ReadBool();
			this.agreedTOS = msw.ReadBool();
			this.doneTutorial = msw.ReadBool();
			this.versionOfDisplayedNewFeaturesDialog = msw.ReadString();
			this.loginUserID = msw.ReadInt32();
			switch (msw.ReadInt32())
			{
				// Any stored value other than 0 loads as English.
				case 0: this.language = SystemLanguage.Japanese; break;
				default: this.language = SystemLanguage.English; break;
			}
			if (this.version < 20) return;
			this.enableBGM = msw.ReadBool();
			this.enableReviewDialog = msw.ReadBool();
		}
	}

	private string _filePath;
	/// <summary>
	/// Set to true when Load starts and false only when it finishes. While it is true and the file
	/// exists, Synchronize refuses to write, so a file that could not be read is not overwritten.
	/// </summary>
	private bool _loadFaild;
	/// <summary>
	/// Absolute offset where the next block starts; storeMemoryStreamStatus sets it and
	/// adjustMemoryStreamPosition moves the stream there.
	/// </summary>
	private long _nextBlockPositionOfMemoryStream;

	private Header _header = new Header();
	private Common _common = new Common();

	/// <summary>
	/// With autoload, an existing file is read at once; otherwise the instance starts with defaults
	/// and Load can be called later.
	/// </summary>
	public CommonSettings(bool autoload = true)
	{
		this._filePath = CommonSettings.dBPath();

		DebugUtil.Log("Save Path : " + this._filePath);

		if (autoload && System.IO.File.Exists(this._filePath))
		{
			this.Load();
		}
	}

	/// <summary>
	/// Returns false when the file is missing. The length before each block is recorded before the
	/// block is parsed, and the stream is moved after parsing. So a parser that reads less than its
	/// block, after a tag mismatch or for an older version, still leaves the next block aligned.
	/// </summary>
	public bool Load()
	{
		this._loadFaild = true;
		if (!System.IO.File.Exists(this._filePath)) return false;

		byte[] cryptedData = null;

		using (var fileStream = new FileStream(this._filePath, FileMode.Open, FileAccess.Read))
		{
			cryptedData = new byte[fileStream.Length];
			fileStream.Read(cryptedData, 0, cryptedData.Length);
		}

		if (cryptedData == null) return false;

		// An exception from decryption or parsing leaves Load with _loadFaild still true.
		byte[] decrypted = Crypt.Decrypt(cryptedData);
		using (MemoryStreamWrapper msw = new MemoryStreamWrapper(decrypted))
		{
			this._nextBlockPositionOfMemoryStream = 0;

			// Header
			this.storeMemoryStreamStatus(msw);
			this._header.fromMemoryStream(msw);
			this.adjustMemoryStreamPosition(msw);

			if (this._header.version == 1)
			{
				// Common
				this.storeMemoryStreamStatus(msw);
				this._common.fromMemoryStream(msw);
				this.adjustMemoryStreamPosition(msw);
			}

			msw.Close();
		}

		this._loadFaild = false;
		return true;
	}

	public void Reset()
	{
		// Sets the logged-in user index to 0 and saves at once.
		this.loginUserID = 0;
		this.Synchronize();
	}

	private void storeMemoryStreamStatus(MemoryStreamWrapper msw)
	{
		// Reads the int32 length and targets the byte after the block. For example, a header
		// length of 8 read at offset 0 leaves Position at 4 and sets the target to 12. A length of
		// zero or less leaves the previous target as it was.
		int data_length = msw.ReadInt32();
		if (data_length > 0)
		{
			this._nextBlockPositionOfMemoryStream = msw.Position + data_length;
		}
	}
	private void adjustMemoryStreamPosition(MemoryStreamWrapper msw)
	{
		if (this._nextBlockPositionOfMemoryStream == msw.Position) return;
		msw.Position = this._nextBlockPositionOfMemoryStream;
	}

	/// <summary>
	/// Rewrites the whole file each time. Before encryption the layout is: header length, header
	/// bytes, common length, common bytes. Returns false when an existing file failed to load or
	/// when encryption returned null.
	/// </summary>
	public bool Synchronize()
	{
		if (System.IO.File.Exists(this._filePath))
		{
			if (_loadFaild) return false;
		}

		byte[] cryptedData = null;

		using (MemoryStreamWrapper msw = new MemoryStreamWrapper())
		{
			using (System.IO.MemoryStream ms = this._header.toMemoryStream())
			{
				byte[] data = ms.ToArray();
				msw.WriteInt32(data.Length);
				msw.WriteByte(data);
			}
			using (System.IO.MemoryStream ms = this._common.toMemoryStream())
			{
				byte[] data = ms.ToArray();
				msw.WriteInt32(data.Length);
				msw.WriteByte(data);
			}

			cryptedData = Crypt.Encrypt(msw.ToArray());
			msw.Close();
		}

		if (cryptedData == null) return false;
		using (var fileStream = new FileStream(this._filePath, FileMode.Create, FileAccess.Write))
		{
			fileStream.Write(cryptedData, 0, cryptedData.Length);
		}
		return true;
	}
	/// <summary>
	/// Path of the settings file, used by the constructor for both loading and saving.
	/// </summary>
	public static string dBPath()
	{
		return Application.persistentDataPath + "/common.bin";
	}

	#region API
	public bool agreedTOS
	{
		get { return this.common.agreedTOS; }
		set { this.common.agreedTOS = value; }
	}

	public string versionOfDisplayedNewFeaturesDialog
	{
		get { return this.common.versionOfDisplayedNewFeaturesDialog; }
		set { this.common.versionOfDisplayedNewFeaturesDialog = value; }
	}

	public bool needConvertLegacyDB
	{
		get { return this.common.needConvertLegacyDB; }
		set { this.common.needConvertLegacyDB = value; }
	}
	public int loginUserID
	{
		get { return this.common.loginUserID; }
		set { this.common.loginUserID = value; }
	}
	public bool doneTutorial
	{
		get { return this.common.doneTutorial; }
		set { this.common.doneTutorial = value; }
	}
	public SystemLanguage language
	{
		get { return this.common.language; }
		set { this.common.language = value; }
	}

	public string languageCode
	{
		get { return this.common.languageCode; }
	}

	public bool enableBGM
	{
		get { return this.common.enableBGM; }
		set { this.common.enableBGM = value; }
	}

	public bool enableReviewDialog
	{
		get { return this.common.enableReviewDialog; }
		set { this.common.enableReviewDialog = value; }
	}

	/// <summary>
	/// Exposes the live Common instance, so edits through it have the same effect as edits through
	/// the properties above.
	/// </summary>
	public CommonSettings.Common common
	{
		get
		{
			return this._common;
		}
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("- COMMON SETTINGS -");
		sb.AppendLine(this._header.ToString());
		sb.AppendLine(this._common.ToString());

		return sb.ToString();
	}
	#endregion
}
