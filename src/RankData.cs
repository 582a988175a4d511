/*
 * Holds one ranking entry, whose rank, id, score, level and user name can be filled from a
 * comma-separated line.
 */
using System;

public class RankData
{
	public long nData = 0;
	public int nRank;
	public int nLv;
	public string strID = string.Empty;
	public string strUserName = string.Empty;
	public string strFace = string.Empty;
	public string strLanguage = string.Empty;
	public string strFID = string.Empty;

    public RankData()
    {
        nRank = -1;
    }
	public RankData(int nRank, long nD, string strID)
	{
		this.nRank = nRank;
		this.nData = nD;
		this.strID = strID;
	}

	/// <summary>
	/// Resets to an empty entry, with the rank set to 999999999 instead of the -1 the default
	/// constructor uses.
	/// </summary>
	public void initialize()
	{
		nData = 0;
		nRank = 999999999;
		strID = string.Empty;
	}

	/// <summary>
	/// Fields come in the order rank, id, score, level, name, and the name stops at any further
	/// comma. "3,abc,1200pts,7,player" gives rank 3, score 1200, level 7. Non-numeric rank or level
	/// throws. A line with fewer than five fields throws once the text runs out.
	/// </summary>
	public void put(string strData)
	{
		int nValStart;
		string	str = string.Empty;
		for(int i = 0; i < 5; i++)
		{
			nValStart = strData.IndexOf(",");
			if(nValStart == -1)
			{
				nValStart = strData.Length;
			}
			str = strData.Substring(0, nValStart);
			switch(i)
			{
			case 0:
				nRank = System.Int32.Parse(str);
				break;
			case 1:
				strID = str;
				break;
			case 2:
				nData = pickLNumber(str);
				break;
			case 3:
				nLv = int.Parse(str);
				break;
			case 4:
				this.strUserName = str;
				return;
			}
			strData = strData.Substring(nValStart + 1);
		}
		
	}

	/// <summary>
	/// Reads leading digits only and stops at the first other character, so "1200pts" gives 1200,
	/// while "-5" or "" give 0.
	/// </summary>
	private long pickLNumber(string strText)
	{
		if (strText == null)
		{
			return 0L;
		}
		int i = 0;
		int length = strText.Length;
		char c = '0';
		long nValue = 0L;
		while (i < length)
		{
			c = strText[i];
			if (c >= '0' && c <= '9')
			{
				nValue *= 10L;
				nValue += c - '0';
			}
			else
			{
				break;
			}
			i++;
		}
		return nValue;
	}
}
