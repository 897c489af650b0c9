/*
 * Moves data from an older SQLite database into the current settings objects. Convert loads the
 * shared common settings and the three user settings, then copies each legacy table into them in a
 * fixed order. Only when every step succeeds does it clear needConvertLegacyDB, write a marker
 * file next to the old database and save all four settings objects. If a step fails, Convert stops
 * without saving and without the marker, so a later run starts the conversion again.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using SimpleSQL;
using UnityEngine;


public class LegacyDBConverter
{
	/// <summary>
	/// Row types for the typed queries below; SimpleSQL maps result columns to these properties by
	/// name.
	/// </summary>
	private class Common
	{
		public Common() { }
		[PrimaryKey]
		public int loginuserid { get; set; }
		public int tutorial { get; set; }
		public int language { get; set; }
	}
	private class UserID
	{
		public UserID() { }
		[PrimaryKey]
		public int id { get; set; }
		public string name{ get; set; }
		public int gender { get; set; }
		public int tutorial { get; set; }
		public int casecolor { get; set; }
	}
	private class FlagFlash
	{
		public FlagFlash(){ }
		[PrimaryKey]
		public int motion { get; set; }
		public int speed { get; set; }
		public int read { get; set; }
		public int show { get; set; }
		public int ordertype { get; set; }
	}

	private SQLiteConnection _db;

	/// <summary>
	/// Opens the connection only when the legacy file exists. An SQLiteException is logged and
	/// leaves _db null, which Convert treats as nothing to convert.
	/// </summary>
	public LegacyDBConverter()
	{
		try
		{
			if (LegacyDBConverter.isExistsLegacy)
			{
				this._db = new SQLiteConnection(LegacyDBConverter.legacyDBPath);
			}
		}
		catch (SQLiteException ex)
		{
			Debug.Log ("### LegacyDBConverter" + ex.Message);
			DebugUtil.LogError(ex.Message);
		}
	}

	private static readonly int numberOfUsers = 3;
	public static bool isExistsLegacy
	{
		get { return System.IO.File.Exists(LegacyDBConverter.legacyDBPath); }
	}
	/// <summary>
	/// Returns true when there is nothing to migrate, and false when the marker file already exists
	/// or any step fails. The finally block closes the connection whenever _db is set, on every
	/// exit.
	/// </summary>
	public bool Convert()
	{
		try
		{
			if (this._db == null) return true;				// Database instance has not initialized yet .

			if (!LegacyDBConverter.isExistsLegacy) return true;		// legacy DB is not exists

			if (File.Exists(LegacyDBConverter.completeConvertFilePath)) return false;		// already done.

			var commonSettings = SharedSettings.common;

			// Pre Load. Important !
			var user0Settings = SharedSettings.UserWithId(0);
			var user1Settings = SharedSettings.UserWithId(1);
			var user2Settings = SharedSettings.UserWithId(2);

			if (!_Convert_Common(commonSettings)) return false;
			if (!_Convert_UserID(new UserSettings[]{ user0Settings, user1Settings, user2Settings })) return false;
			if (!_Convert_MapQuiz(new UserSettings[]{ user0Settings, user1Settings, user2Settings })) return false;
			if (!_Convert_MapPuzzle(new UserSettings[]{ user0Settings, user1Settings, user2Settings })) return false;
			if (!_Convert_FlagQuiz(new UserSettings[]{ user0Settings, user1Settings, user2Settings })) return false;
			if (!_Convert_FlagFlash(new UserSettings[]{ user0Settings, user1Settings, user2Settings })) return false;
			if (!_Convert_Sticker(new UserSettings[]{ user0Settings, user1Settings, user2Settings })) return false;

			// The flag, the marker and the saves happen only after all seven steps have succeeded.
			commonSettings.common.needConvertLegacyDB = false;
			WriteCompleteFlag();
			commonSettings.Synchronize();
			user0Settings.Synchronize();
			user1Settings.Synchronize();
			user2Settings.Synchronize();

			return true;
		}
		catch (Exception e)
		{
			Debug.Log("# Convert Error : " + e.Message);
			Debug.Log(e.StackTrace);
			return false;
		}
		finally
		{
			if (this._db != null) this._db.Close();
		}
	}
	/// <summary>
	/// Uses the first row only. An empty table leaves the settings unchanged and still counts as
	/// success. Language 0 maps to Japanese and any other value to English.
	/// </summary>
	private bool _Convert_Common(CommonSettings commonSettings)
	{
		try
		{
			string query = "SELECT rowid, * FROM common";
			var rows = this._db.Query<Common>(query);
			if (rows.Count > 0)
			{
				var c = rows[0];
				commonSettings.common.loginUserID = c.loginuserid;
				commonSettings.common.doneTutorial = c.tutorial != 0;
				commonSettings.common.language = (c.language==0?SystemLanguage.Japanese:SystemLanguage.English);
			}
			return true;
		}
		catch (Exception e)
		{
			DebugUtil.LogError(e.Message);
		}
		return false;
	}
	/// <summary>
	/// Copies name, gender, case color and photo only when the table has at least one row per user;
	/// with fewer rows nothing is copied, yet the step succeeds. Row i goes to user i in query
	/// order, and the gender and color integers are cast straight to their enums.
	/// </summary>
	private bool _Convert_UserID(UserSettings[] usersSettings)
	{
		try
		{
			string query = "SELECT rowid, * FROM userid";
			var users = this._db.Query<UserID>(query);
			if (users.Count >= usersSettings.Length)
			{
				for (int i=0;i<usersSettings.Length;i++)
				{
					usersSettings[i].userId.name = users[i].name;
					usersSettings[i].userId.gender = (UserSettings.UserId.Gender)users[i].gender;
					usersSettings[i].userId.caseColor = (UserSettings.UserId.CaseColor)users[i].casecolor;
					
					string photopath = LegacyDBConverter.legacyPhotoPath(i);
					if (File.Exists(photopath))
					{
						var bytes = File.ReadAllBytes(photopath);
						// LoadImage replaces the 0x0 size with the size of the decoded image; if
						// decoding fails, the user keeps the current face image.
						var tex = new Texture2D (0, 0);
						if (tex.LoadImage(bytes))
						{
							usersSettings[i].userId.faceImage = tex;
						}
					}
				}
			}
			return true;
		}
		catch (Exception e)
		{
			DebugUtil.LogError(e.Message);
		}
		return false;
	}
	/// <summary>
	/// Rows go to users in query order, and rows after the third are ignored. Fields 0 and 1 are
	/// skipped, field 0 being rowid, so category i reads field i+2, and the count is capped at MAX.
	/// For example, with MAX 6 a row of 10 fields sets categories 0 to 5, while a row of 5 fields
	/// sets only 0 to 2.
	/// </summary>
	private bool _Convert_MapQuiz(UserSettings[] usersSettings)
	{
		try
		{
			string query = "SELECT rowid, * FROM mapquiz";
			var table = this._db.CreateCommand(query).ExecuteQueryGeneric();

			int userIndex = 0;
			foreach(var row in table.rows)
			{
				if (userIndex >= usersSettings.Length) break;
				int numOfItems = System.Math.Min(row.fields.Count-2,(int)UserSettings.MapQuiz.ProgressCategory.MAX);
				UserSettings userSettingToUpdate = usersSettings[userIndex];

				for (int i=0;i<numOfItems;i++)
				{
					userSettingToUpdate.mapQuiz.ChangeCategoryProgress((UserSettings.MapQuiz.ProgressCategory)i, 
					                                                   (UserSettings.MapQuiz.ProgressStatus)((int)row[i+2]));
				}

				userIndex ++;
			}
			return true;
		}
		catch (Exception e)
		{
			DebugUtil.LogError(e.Message);
		}
		return false;
	}
	/// <summary>
	/// Uses the same row-to-user order and field offset as _Convert_MapQuiz, applied to map puzzle
	/// progress.
	/// </summary>
	private bool _Convert_MapPuzzle(UserSettings[] usersSettings)
	{
		try
		{
			string query = "SELECT rowid, * FROM mappuzzle";
			var table = this._db.CreateCommand(query).ExecuteQueryGeneric();
			
			int userIndex = 0;
			foreach(var row in table.rows)
			{
				if (userIndex >= usersSettings.Length) break;
				int numOfItems = System.Math.Min(row.fields.Count-2,(int)UserSettings.MapPuzzle.ProgressCategory.MAX);
				UserSettings userSettingToUpdate = usersSettings[userIndex];
				
				for (int i=0;i<numOfItems;i++)
				{
					userSettingToUpdate.mapPuzzle.ChangeCategoryProgress((UserSettings.MapPuzzle.ProgressCategory)i, 
					                                                   (UserSettings.MapPuzzle.ProgressStatus)((int)row[i+2]));
				}
				userIndex ++;
			}
			return true;
		}
		catch (Exception e)
		{
			DebugUtil.LogError(e.Message);
		}
		return false;
	}
	/// <summary>
	/// Uses the same row-to-user order and field offset as _Convert_MapQuiz, applied to flag quiz
	/// progress.
	/// </summary>
	private bool _Convert_FlagQuiz(UserSettings[] usersSettings)
	{
		try
		{
			string query = "SELECT rowid, * FROM flagquiz";
			var table = this._db.CreateCommand(query).ExecuteQueryGeneric();
			
			int userIndex = 0;
			foreach(var row in table.rows)
			{
				if (userIndex >= usersSettings.Length) break;
				int numOfItems = System.Math.Min(row.fields.Count-2,(int)UserSettings.FlagQuiz.ProgressCategory.MAX);
				UserSettings userSettingToUpdate = usersSettings[userIndex];
				
				for (int i=0;i<numOfItems;i++)
				{
					userSettingToUpdate.flagQuiz.ChangeCategoryProgress((UserSettings.FlagQuiz.ProgressCategory)i, 
					                                                   (UserSettings.FlagQuiz.ProgressStatus)((int)row[i+2]));
				}
				userIndex ++;
			}
			return true;
		}
		catch (Exception e)
		{
			DebugUtil.LogError(e.Message);
		}
		return false;
	}
	/// <summary>
	/// Needs at least one row per user, like _Convert_UserID. Nonzero integers become true, and
	/// speed is cast directly to the card speed enum.
	/// </summary>
	private bool _Convert_FlagFlash(UserSettings[] usersSettings)
	{
		try
		{
			string query = "SELECT rowid, * FROM flagflashsetting";
			var flagList = this._db.Query<FlagFlash>(query);
			if (flagList.Count >= usersSettings.Length)
			{
				for (int i=0;i<System.Math.Min(flagList.Count,usersSettings.Length);i++)
				{
					usersSettings[i].flagFlash.autoMotion = flagList[i].motion != 0;
					usersSettings[i].flagFlash.cardSpeed = (UserSettings.FlagFlash.CardSpeed)(flagList[i].speed);
					usersSettings[i].flagFlash.enableSpeech = flagList[i].read != 0;
					usersSettings[i].flagFlash.enableDisplayCountryName = flagList[i].show != 0;
					usersSettings[i].flagFlash.isRandomOrder = flagList[i].ordertype != 0;
				}
			}
			return true;
		}
		catch (Exception e)
		{
			DebugUtil.LogError(e.Message);
		}
		return false;
	}
	/// <summary>
	/// Fails the whole conversion when country data is unavailable. From field 2 on, each column
	/// name is a country code; unknown codes are skipped, and each nonzero cell adds that country's
	/// number to the user's stickers.
	/// </summary>
	private bool _Convert_Sticker(UserSettings[] usersSettings)
	{
		try
		{
			var countriesInfo = CountriesInfo.SharedInstance;
			if (countriesInfo == null) return false;

			string query = "SELECT rowid, * FROM sticker";
			var table = this._db.CreateCommand(query).ExecuteQueryGeneric();
			
			int userIndex = 0;
			foreach(var row in table.rows)
			{
				if (userIndex >= usersSettings.Length) break;
				UserSettings userSettingToUpdate = usersSettings[userIndex];
				
				for (int i=2;i<row.fields.Count;i++)
				{
					string countryCode = table.columns[i].name;
					var country = countriesInfo.GetCountryWithCode(countryCode);
					if (country == null) continue;
					if ((int)row[i] != 0)
					{
						userSettingToUpdate.sticker.AddCountryIdToStickers(country.countryNumber);
					}
				}
				userIndex ++;
			}
			return true;
		}
		catch (Exception e)
		{
			DebugUtil.LogError(e.Message);
		}
		return false;
	}
	/// <summary>
	/// Convert checks only that this file exists; the text written to it is never read back.
	/// </summary>
	private void WriteCompleteFlag()
	{
		using (FileStream file = File.Create(LegacyDBConverter.completeConvertFilePath))
		{
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes("complete");
			file.Write(bytes,0,bytes.Length);
			file.Close();
		}
	}

	/// <summary>
	/// Finds the old database per platform. On iOS and Android the path leaves the persistent data
	/// folder for the legacy app's storage folder; on other platforms the file sits directly in the
	/// persistent data folder.
	/// </summary>
	public static string legacyDBPath
	{
		get
		{
			string filename = "userdata.db";
			
			string resultPath;
			string dbDir = "jp.co.dalroro.chizukokki/Local Store/db/"+filename;
			switch (Environment.osType)
			{
			case Environment.OSType.iOS:
				resultPath = Application.persistentDataPath + "/../Library/Application Support/" + dbDir;
				break;
			case Environment.OSType.Android:
				resultPath = Application.persistentDataPath + "/../" + dbDir;
				break;
			default:
				resultPath =  Application.persistentDataPath + "/" + filename;
				break;
			}
			return resultPath;		
		}
	}
	/// <summary>
	/// Follows the same platform rules as legacyDBPath for each user's photo, named pic plus the
	/// user index, for example pic2.jpg for index 2.
	/// </summary>
	private static string legacyPhotoPath(int userId)
	{
		string filename = String.Format("pic{0}.jpg",userId);
		
		string resultPath;
		string imgDir = "jp.co.dalroro.chizukokki/Local Store/photo/"+filename;
		switch (Environment.osType)
		{
		case Environment.OSType.iOS:
			resultPath = Application.persistentDataPath + "/../Library/Application Support/" + imgDir;
			break;
		case Environment.OSType.Android:
			resultPath = Application.persistentDataPath + "/../" + imgDir;
			break;
		default:
			resultPath =  Application.persistentDataPath + "/" + filename;
			break;
		}
		return resultPath;		
	}
	/// <summary>
	/// Marker path: the database path with a dollar sign added, so the marker sits beside the old
	/// file.
	/// </summary>
	public static string completeConvertFilePath
	{
		get { return legacyDBPath + "$"; }
	}
}
