/// <summary>
/// The game's states and constants, its texts by locale, the protection of counted values and the
/// save files' checksum.
/// </summary>
public class def {
	public const int ONSCENE = 0;
	public const int NONWINDOW = 0;
	public const int ONWINDOW = 1;
	public const int GO_BACK = -1;

	public const int GAMESTATE_TITLE = 1;
	public const int GAMESTATE_MAINMENU = 2;
	public const int GAMESTATE_INTRO = 3;
	public const int GAMESTATE_POPUP = 4;
	public const int GAMESTATE_AGREE = 5;
	public const int GAMESTATE_INRESULT = 6;
	public const int GAMESTATE_INMENU = 7;
	public const int GAMESTATE_NETWORK_PLAY = 8;
	public const int GAMESTATE_SINGLEPLAY = 9;
	public const int GAMESTATE_CONFIGURATION = 10;
	public const int GAMESTATE_SHOP = 11;
	public const int GAMESTATE_IDINPUT = 12;
	public const int GAMESTATE_SLOTMACHINE = 13;
	public const int GAMESTATE_INGAME = 14;
	public const int GAMESTATE_STAGECLEAR = 15;
	public const int GAMESTATE_SELECT_CHARACTER = 16;
	public const int GAMESTATE_POPGAME = 17;
	public const int GAMESTATE_DEFAULT = 978;

	public static string strCFG = "config";
	public static string strGameData = "gamedata";
	public static string strGameData2 = "gamedata2";

	/// <summary>Spades of the four shop items, and their prices: Korea (won), others (dollars), Japan (yen).</summary>
	public static int[] nInappNumer = { 20, 50, 80, 150 };
	public static string[,] strInappPrice = {
		{ "1,100", "2,200", "3,300", "5,500" },
		{ "0.99", "1.99", "2.99", "4.99" },
		{ "100", "200", "300", "500" }
	};

	public static string[] strAiName = {
		"Ace", "Bingo", "Clover", "Dash", "Echo", "Flash", "Gale", "Hawk", "Iris", "Jazz",
		"Kite", "Lucky", "Max", "Nova", "Orbit", "Pixel", "Quick", "Rally", "Storm", "Turbo"
	};

	/// <summary>Seconds between the computer's plays in each of the ten stages.</summary>
	public static float[] singleAiTime = { 3.0f, 2.6f, 2.3f, 2.0f, 1.8f, 1.6f, 1.4f, 1.2f, 1.0f, 0.8f };

	/// <summary>Counted values are kept multiplied by this, so that they stay linear.</summary>
	public static int PROTECTION_DATA = 1;

	public static string getString(defText.Type t) {
		switch (Locale.getLocale()) {
			case Locale.KOREA: return defText.txtRscKO[(int)t];
			case Locale.JAPAN: return defText.txtRscJA[(int)t];
			default: return defText.txtRscEN[(int)t];
		}
	}

	public static long protectData(long n) {
		return n * PROTECTION_DATA;
	}

	public static long getProtectData(long n) {
		return n / PROTECTION_DATA;
	}

	public static long getSystemTime() {
		return System.DateTime.Now.Ticks / System.TimeSpan.TicksPerMillisecond;
	}

	/// <summary>CRC-32 of the bytes, starting from the seed.</summary>
	public static int crc(byte[] buf, int offset, int length, uint seed) {
		uint c = seed;
		for (int i = offset; i < offset + length; i++) {
			c ^= buf[i];
			for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
		}
		return (int)~c;
	}
}
