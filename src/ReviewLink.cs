/*
 * Review page address comes from localized strings chosen by store; uri always returns the free
 * edition link, with the Amazon key on Kindle Fire and the Android key otherwise.
 */
using UnityEngine;

/// <summary>
/// レビュー(評価)ページへのリンクを管理する。
/// </summary>
public class ReviewLink {
	/// <summary>
	/// レビュー(評価)ページへのリンクを得る。
	/// ターゲットストアのレビュー(評価)ページに移動するのであれば、ここで設定したURIを使用する。
	/// </summary>
	public static string uri
	{
		get { return uriToFreeEdition; }
	}

	public static string uriToNormalEdition
	{
		get
		{
			if(Environment.isKindleFire)
				return Localization.instance.Get("TT_ReviewURLAmazon_NormalEdition");
			else
				return Localization.instance.Get("TT_ReviewURLAndroid_NormalEdition");
		}
	}

	public static string uriToFreeEdition
	{
		get
		{
			if(Environment.isKindleFire)
				return Localization.instance.Get("TT_ReviewURLAmazon_FreeEdition");
			else
				return Localization.instance.Get("TT_ReviewURLAndroid_FreeEdition");
		}
	}
}
