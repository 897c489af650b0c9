/// <summary>
/// 地域。ボタン番号 0..4 と同じ並びで、表の添字にも使う
/// </summary>
public enum CountryArea : int
{
	None = -1,
	Asia = 0,
	Europa = 1,
	Africa = 2,
	America = 3,
	Oceania = 4,
}
