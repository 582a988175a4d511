/// <summary>
/// Texts of the server notices and the achievements, by locale.
/// </summary>
public class csText {
	public enum Type { SERVER_DOWN, CITY_ROMA, CITY_LONDON, CITY_BARCELONA }

	private static string[,] strText = {
		{ "{0}분 후 서버 점검이 시작됩니다.", "로마", "런던", "바르셀로나" },
		{ "The server stops for maintenance in {0} minutes.", "Roma", "London", "Barcelona" },
		{ "{0}分後にサーバーの点検が始まります。", "ローマ", "ロンドン", "バルセロナ" }
	};

	public static string get(Type t) {
		return strText[Locale.getLocale(), (int)t];
	}
}
