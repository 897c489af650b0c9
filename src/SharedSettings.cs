/*
 * Gives the whole process shared, lazily created settings: one CommonSettings loaded from disk and
 * three UserSettings, each created under a shared lock with a second null check.
 */
using System;
using System.Collections.Generic;


public class SharedSettings
{
	private static CommonSettings _commonInstance = null;
	private static UserSettings[] _userInstance = null;
	private static System.Object _sync = new System.Object();

	public static CommonSettings common
	{
		get
		{
			if (_commonInstance == null)
			{
				lock(_sync)
				{
					if (_commonInstance == null)
					{
						_commonInstance = new CommonSettings(true);
					}
				}
			}
			return _commonInstance;
		}
	}

	/// <summary>
	/// Returns null for an index outside 0 to 2 rather than throwing.
	/// </summary>
	public static UserSettings UserWithId(int index)
	{
		CreateUserSettings();
		if (index >= 0 && index < _userInstance.Length)
		{
			return _userInstance[index];
		}
		return null;
	}

	/// <summary>
	/// Null when the stored loginUserID is outside 0 to 2.
	/// </summary>
	public static UserSettings currentUser
	{
		get
		{
			return UserWithId(common.loginUserID);
		}
	}

	/// <summary>
	/// Returns a copy, so callers cannot replace entries in the shared array; the UserSettings
	/// objects themselves are still shared.
	/// </summary>
	public static UserSettings[] users
	{
		get
		{
			CreateUserSettings();
			var copy = new UserSettings[_userInstance.Length];
			_userInstance.CopyTo(copy, 0);
			return copy;
		}
	}

	static void CreateUserSettings()
	{
		if (_userInstance == null)
		{
			lock(_sync)
			{
				if (_userInstance == null)
				{
					// The array is stored only after every entry is built, so no caller sees a
					// partly filled array.
					var created = new UserSettings[3];
					for (int i=0;i<created.Length;i++)
					{
						created[i] = new UserSettings(i, true);
					}
					_userInstance = created;
				}
			}
		}
	}
}
