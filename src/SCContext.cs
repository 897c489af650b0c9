/// <summary>
/// Static shared state: the current country code, a flag marking the period as ended, the launch
/// mode, whether the suitcase is closed, a sticker total, and two sticker lists of twenty entries
/// each, one of country codes and one of numeric ids.
/// </summary>
public class SCContext
{
    public const int STICKER_TOTAL = 2;//スタンプの数加算のために使用

    //いま装飾されているぼうし（アバタータイプ）
    public static string nowCountryCode = "AUS";

	//期間外(データを送らない)
    public static bool eventEnded = false;

    public enum startingMode
    {
        none,
        getEvent,
        suitecaseView,
    };

    public static startingMode launch = startingMode.getEvent;//非永続

    public static bool suitecaseClosed = true;

    // enumの定義とかを移動したのでこちらに移動
    public static string[] StickerCollectionCountries = {
                "AUS", "BRA", "CAN", "CHL", "EGY", "FRA", "GRC", "IND", "ITA", "JPN", "MDG", "NLD", "NZL", "PER",
                "PHL", "RUS", "THA", "TUR", "UGA", "USA"
            };

    public static int[] StickerCountryId = {
                31, 140, 40, 103, 26, 141, 51, 19, 16, 119, 161, 34, 120, 151,
                137, 192, 95, 112, 21, 4
            };

}
