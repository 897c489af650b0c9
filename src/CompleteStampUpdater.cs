using UnityEngine;

/// <summary>
/// The stamps on the passport page of the stamp event. A page holds one stamp a game, named by the
/// game code, with one child a language (JP, EN): only the stamped one of that language shows.
/// </summary>
public class CompleteStampUpdater : MonoBehaviour
{
	Transform passport { get { return GameObject.Find("StampRoot/3D/Passport").transform; } }

	public void SetStampState(bool stamped, CountryArea area, Stamp.GameCode gameCode, string languageCode)
	{
		var stamp = passport.FindChild(area.ToString() + "/" + gameCode.ToString());
		foreach (Transform language in stamp)
		{
			language.gameObject.SetActive(stamped && language.name == languageCode);
		}
	}
}
