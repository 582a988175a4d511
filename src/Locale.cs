using UnityEngine;

/// <summary>
/// The game's language: Korean, English or Japanese, the order of defText's arrays. It starts as
/// the system language's.
/// </summary>
public class Locale {
	public const int KOREA = 0;
	public const int ENGLISH = 1;
	public const int JAPAN = 2;

	private static int nLocale = getDefaultLocale();

	public static bool isKorea() {
		return nLocale == KOREA;
	}

	public static bool isJapan() {
		return nLocale == JAPAN;
	}

	public static int getLocale() {
		return nLocale;
	}

	public static void setLocale(int n) {
		nLocale = n;
	}

	public static int getDefaultLocale() {
		switch (Application.systemLanguage) {
			case SystemLanguage.Korean: return KOREA;
			case SystemLanguage.Japanese: return JAPAN;
			default: return ENGLISH;
		}
	}
}
