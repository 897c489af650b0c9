/*
 * Covers the data the game loads and saves: the country table in both languages and its reaction
 * to short rows, the encrypted settings files, and the one-time import of the old SQLite database.
 * The settings files have to come back after a restart and refuse to overwrite a file that does
 * not decrypt. Tests that need files write them under dataPath before the settings are first read,
 * and Restart lets the later assertions see what came back from disk.
 */
using System.IO;
using System.Security.Cryptography;
using SQLite;
using StbImageWriteSharp;
using UnityEngine;
using Xunit;

public class SettingsDataTests : GameTest
{
	[Fact]
	public void CountriesLoadInBothLanguagesEveryOneNamed()
	{
		CountriesInfo info = CountriesInfo.SharedInstance;
		// There are 193 countries, each named in both languages, and id 119 is Japan. Each sticker
		// country code maps back to the id at the same index.
		Assert.Equal(193, info.NumberOfCountry());
		foreach (SystemLanguage lang in new[] { SystemLanguage.Japanese, SystemLanguage.English })
		{
			SharedSettings.common.language = lang;
			Assert.True(info.SetLanguageFromSettings());
			for (int id = 0; id < 193; id++) Assert.NotEmpty(info.GetCountryWithID(id).countryName);
			Assert.Equal(lang == SystemLanguage.Japanese ? "日本" : "Japan", info.GetCountryWithID(119).countryName);
		}
		for (int i = 0; i < SCContext.StickerCountryId.Length; i++)
			Assert.Equal(SCContext.StickerCountryId[i], info.GetCountryWithCode(SCContext.StickerCollectionCountries[i]).countryNumber);
	}

	// A short common row ends the list there (later numbers no longer follow on); a short language
	// row leaves the load unfinished, so the language is read again on the next call.
	[Fact]
	public void ShortDataRows()
	{
		string folder = Resources.folder;
		// The short rows go into a copy under dataPath, and the finally block restores the folder
		// so that later tests read the real files.
		Resources.folder = Path.Combine(dataPath, "res");
		try
		{
			Directory.CreateDirectory(Path.Combine(Resources.folder, "Data"));
			string[] common = File.ReadAllLines(Path.Combine(folder, "Data/CountryInfo-Common.txt"));
			common[10] = "10\t0\t1\tXXX";
			File.WriteAllLines(Path.Combine(Resources.folder, "Data/CountryInfo-Common.txt"), common);
			string[] en = File.ReadAllLines(Path.Combine(folder, "Data/CountryInfo-EN.txt"));
			en[3] = "3\tShort";
			File.WriteAllLines(Path.Combine(Resources.folder, "Data/CountryInfo-EN.txt"), en);

			CountriesInfo info = CountriesInfo.SharedInstance;
			// Row 10 of the common file is short, so only ids 0 to 9 count and a code such as AUS
			// is not found.
			Assert.Equal(10, info.NumberOfCountry());
			Assert.Null(info.GetCountryWithCode("AUS"));
			Assert.False(info.SetLanguage("EN"));
			// The failed load still leaves id 0 with its English name.
			Assert.Equal("Mongolia", info.GetCountryWithID(0).countryName);
			Assert.False(info.SetLanguage("EN"));
		}
		finally { Resources.folder = folder; }
	}

	[Fact]
	public void SettingsSavedAreThereAfterARestart()
	{
		Start("Title");
		// A fresh start has no settings file yet and marks the legacy import as still needed.
		Assert.True(SharedSettings.common.needConvertLegacyDB);
		Assert.False(File.Exists(CommonSettings.dBPath()));
		Tap("SelectLangDialog/page0Assets/Button01");
		Tap("SelectLangDialog/page1Assets/Button00");
		Tap("SelectLangDialog/page2Assets/Button01");
		UserSettings user = SharedSettings.UserWithId(2);
		user.userId.name = "Hana";
		user.userId.faceImage = new Texture2D(4, 3);
		user.flagQuiz.ChangeCategoryProgress(UserSettings.FlagQuiz.ProgressCategory.ALL_OCEANIA, UserSettings.FlagQuiz.ProgressStatus.Accomplished);
		user.sticker.AddCountryIdToStickers(120);
		Assert.True(user.Synchronize());

		Restart();
		Assert.Equal(SystemLanguage.Japanese, SharedSettings.common.language);
		user = SharedSettings.UserWithId(2);
		Assert.Equal("Hana", user.userId.name);
		Assert.Equal(3, user.userId.faceImage.height);
		Assert.Equal(UserSettings.FlagQuiz.ProgressStatus.Accomplished, user.flagQuiz.CategoryProgressStatus(UserSettings.FlagQuiz.ProgressCategory.ALL_OCEANIA));
		Assert.True(user.sticker.existsCountryIdInStcikers(120));
		// The restored settings also keep the first-run dialog away and set the localization to
		// Japanese.
		Start("Title");
		Assert.Null(GameObject.Find("SelectLangDialog"));
		Assert.Equal("Japanese", Localization.instance.currentLanguage);
	}

	// A file that does not decrypt, or whose header does not match: loading fails, and the settings
	// refuse to overwrite it.
	[Fact]
	public void ASettingsFileThatDoesNotDecrypt()
	{
		Directory.CreateDirectory(dataPath);
		// The files hold twenty bytes that do not decrypt. Constructors given true load at once
		// and throw, while those given false leave the throw to Load.
		File.WriteAllBytes(CommonSettings.dBPath(), new byte[20]);
		File.WriteAllBytes(UserSettings.dBPath(1), new byte[20]);
		Assert.ThrowsAny<CryptographicException>(() => new CommonSettings(true));
		Assert.ThrowsAny<CryptographicException>(() => new UserSettings(1, true));
		CommonSettings common = new CommonSettings(false);
		Assert.ThrowsAny<CryptographicException>(() => common.Load());
		// Synchronize then returns false and leaves the file at its 20 bytes instead of
		// overwriting it.
		Assert.False(common.Synchronize());
		Assert.Equal(20, new FileInfo(CommonSettings.dBPath()).Length);
		UserSettings user = new UserSettings(1, false);
		Assert.ThrowsAny<CryptographicException>(() => user.Load());
		Assert.False(user.Synchronize());
		Assert.Equal(20, new FileInfo(UserSettings.dBPath(1)).Length);

		// This file decrypts but has no header. Load returns false instead of throwing, and the
		// file stays byte for byte as it was.
		byte[] noHeader = Crypt.Encrypt(new byte[16]);
		File.WriteAllBytes(UserSettings.dBPath(2), noHeader);
		user = new UserSettings(2, true);
		Assert.False(user.Load());
		Assert.False(user.Synchronize());
		Assert.Equal(noHeader, File.ReadAllBytes(UserSettings.dBPath(2)));
	}

	[Fact]
	public void TheLegacyDatabaseIsImportedOnce()
	{
		Directory.CreateDirectory(dataPath);
		// Builds an old-format database of three users, each row varied by i so that each user's
		// import can be told apart.
		using (SQLiteConnection db = new SQLiteConnection(Path.Combine(dataPath, "userdata.db")))
		{
			db.Execute("CREATE TABLE common (loginuserid INTEGER, tutorial INTEGER, language INTEGER)");
			db.Execute("INSERT INTO common VALUES (?, ?, ?)", 1, 1, 0);
			db.Execute("CREATE TABLE userid (id INTEGER, name TEXT, gender INTEGER, tutorial INTEGER, casecolor INTEGER)");
			db.Execute("CREATE TABLE flagflashsetting (motion INTEGER, speed INTEGER, read INTEGER, show INTEGER, ordertype INTEGER)");
			foreach (string table in new[] { "mapquiz", "mappuzzle", "flagquiz" }) db.Execute("CREATE TABLE " + table + " (id INTEGER, c0 INTEGER, c1 INTEGER)");
			db.Execute("CREATE TABLE sticker (id INTEGER, NZL INTEGER, AUS INTEGER, XYZ INTEGER)");
			for (int i = 0; i < 3; i++)
			{
				db.Execute("INSERT INTO userid VALUES (?, ?, ?, 0, ?)", i, "Kid" + i, i % 2, i);
				db.Execute("INSERT INTO flagflashsetting VALUES (1, ?, 0, 1, 1)", i);
				foreach (string table in new[] { "mapquiz", "mappuzzle", "flagquiz" }) db.Execute("INSERT INTO " + table + " VALUES (?, 0, ?)", i, i == 1 ? 1 : 0);
				db.Execute("INSERT INTO sticker VALUES (?, 1, ?, 1)", i, i);
			}
		}
		// An 8 by 6 JPEG becomes user 0's old photo; no other user has one, so user 1's face image
		// stays null.
		using (FileStream jpg = File.Create(Path.Combine(dataPath, "pic0.jpg")))
			new ImageWriter().WriteJpg(new byte[8 * 6 * 3], 8, 6, ColorComponents.RedGreenBlue, jpg, 90);

		Start("Title");
		// The imported common row carries the tutorial and the language, so no language dialog
		// opens.
		Assert.Null(GameObject.Find("SelectLangDialog"));
		Restart();
		// After a restart the import is marked done and the rows come back: login user 1, language
		// 0 as Japanese, names Kid0 to Kid2, casecolor 2 as Pink and speed 2 as Slow.
		Assert.False(SharedSettings.common.needConvertLegacyDB);
		Assert.Equal(1, SharedSettings.common.loginUserID);
		Assert.Equal(SystemLanguage.Japanese, SharedSettings.common.language);
		UserSettings[] users = SharedSettings.users;
		Assert.Equal(new[] { "Kid0", "Kid1", "Kid2" }, System.Array.ConvertAll(users, u => u.userId.name));
		Assert.Equal(UserSettings.UserId.CaseColor.Pink, users[2].userId.caseColor);
		Assert.Equal(6, users[0].userId.faceImage.height);
		Assert.Null(users[1].userId.faceImage);
		Assert.Equal(UserSettings.MapPuzzle.ProgressStatus.Accomplished, users[1].mapPuzzle.CategoryProgressStatus(UserSettings.MapPuzzle.ProgressCategory.ASIA_CFP2));
		Assert.Equal(UserSettings.FlagFlash.CardSpeed.Slow, users[2].flagFlash.cardSpeed);
		Assert.True(users[0].sticker.existsCountryIdInStcikers(120) && !users[0].sticker.existsCountryIdInStcikers(31));
		Assert.True(users[1].sticker.existsCountryIdInStcikers(31));

		// The old database is still on disk, yet the rename survives a restart, so the import does
		// not run again over the saved settings.
		users[0].userId.name = "Renamed";
		users[0].Synchronize();
		Restart();
		Start("Title");
		Assert.Equal("Renamed", SharedSettings.UserWithId(0).userId.name);
	}
}
