using UnityEngine;

/// <summary>
/// 現在選択の場所、部を記録しておく
/// </summary>
public class FFContext
{
	/// <summary>地域</summary>
	public static CountryArea area;
	/// <summary>部</summary>
	public static int part = 1;
}
