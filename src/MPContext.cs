using UnityEngine;

/// <summary>
/// 現在選択の場所を記録しておく
/// </summary>
public class MPContext
{
	/// <summary>地域</summary>
	public static CountryArea area;
}
