/*
 * On each enable, writes the current user's name with honorific into the MVNameLabel under both
 * the _Close and _Open children of every area except None, then plays the parent's TweenRotation
 * forward.
 */
using UnityEngine;
using PrizeMovie;

/// <summary>
/// DVD制御クラス 
/// </summary>
public class DVD : MonoBehaviour
{
	void OnEnable()
	{
		this.UpdatePackageName();
		
		this.transform.parent.GetComponent<TweenRotation> ().Play (true);
	}

	void Start ()
	{
		
	}

	void Update ()
	{
	}
	//	DVDの中にパッケージ名の登録
	private void UpdatePackageName()
	{
		//	パッケージ名の取得
		string packageName = SharedSettings.currentUser.userId.NameWithHonorific();
		//	挿入パッケージ名の設定
		foreach (CountryArea area in System.Enum.GetValues(typeof(CountryArea)))
		{
			if (area == CountryArea.None)
				continue;
			LabelUtility.SetText(this.transform.FindChild(string.Format("{0}/{0}_Close/MVNameLabel", area)), packageName);
			LabelUtility.SetText(this.transform.FindChild(string.Format("{0}/{0}_Open/MVNameLabel", area)), packageName);
		}
	}
}
