using UnityEngine;

public class BKUtility
{
	/// <summary>
	/// 360000 ms is 6 minutes.
	/// </summary>
	public const int DF_TIME_OUT_TIME = 360000;		//6 분

	//변수
	string m_strCordinate;
	int[] nCheckYpos = {38, 61, 87, 114, 139, 171, 202, 236};
	int[] nEatAniYpos = {-14, 6, 30, 53, 79, 105, 125, 165};
	int[] nHourseYpos = {17, 41, 65, 91, 118, 145, 177, 208};
	int[] nHourseCanEatYpos = {11, 35, 60, 85, 113, 139, 171, 201};
	int[] nHourseCursorYpos = {11, 35, 60, 85, 113, 139, 171, 201};
	int[] nHourseCanMoveYpos = {43, 67, 93, 119, 148, 177, 210, 244};
	int[] nKingDieAniYpos = {4, 29, 52, 77, 103, 130, 161, 191};

	bool initialized = false;

	int m_nAiThinkMoveXpos;
	int m_nAiThinkCount;
	bool m_bThinkMoveRight;

	int [] m_nTimerCount = new int[2];
	BKTimer [] m_Timer = new BKTimer[2];
	byte [] m_nSecond = new byte[2];

	private static BKUtility instance = null;
	private static object syncRoot = new object();

	//c#용 싱글톤. .특별히 움직이지 않으면 Thread-safe
	public static BKUtility getInstance
	{
		get 
		{
			// Double-checked lock: the instance is built at most once even when first reached from
			// two threads.
			if(instance == null)
			{
				lock(syncRoot)
				{
					if (instance == null) 
					{
						instance = new BKUtility();
					}
				}
			}
			
			
			return instance;
		}
	}
	
	//생성자
	private BKUtility()
	{

	}

	//x, y 좌표를 연결한 문자열 반환
	public string GetSumString (int nXpos, int nYpos) {
		
		//인덱스 문자열 초기화
		m_strCordinate = string.Empty;
		
		//문자열 연결
		m_strCordinate += nXpos;
		// The two numbers are joined with no separator, so 1,12 and 11,2 both give "112".
		m_strCordinate += nYpos;	
		
		//인덱스 문자열 반환
		return m_strCordinate;
	}

	public int GetAlphaPercent (int nAlphaVlaue) {

		// Maps a percent to 0..255, e.g. 50 gives 127.
		int tempValue = (0xFF * nAlphaVlaue)/100;
		
		return tempValue;
		
	}

	public void InitTimerRelation (bool bAni) {

		SetMiniute (60);

		for (int i = 0; i < 2; i ++) {

			// Both timer slots start from the full 6 minutes; slot 1 is the server, slot 0 the
			// client.
			m_nTimerCount[i] = DF_TIME_OUT_TIME;
			m_nSecond[i] = 60;
			if (bAni)
				m_nSecond[i] += 10;
		
			if (m_Timer[i] == null)
				m_Timer[i] = new BKTimer();
			m_Timer[i].Reset ();
		}
	}

	//타이머 일시정지
	public void TimerPause(int nPlayer ) {//1 = server, 0 = client

		m_Timer [nPlayer].Pause ();

	}

	//타이머 시작
	public void TimerUnPause (int nPlayer) {//1 = server, 0 = client

		m_Timer [nPlayer].Unpause ();
	}

	public bool IsTimeGameOver (int nPlayer) {

		bool bGameOver = false;

		if (m_nTimerCount[nPlayer] <= 0 )
			bGameOver = true;

		return bGameOver;
	}

	public string GetTimeInfo (int nPlayer) {

		string strTimerInfo = "Time 00 : 00";

			return strTimerInfo;
	}

	public void SetMiniute (byte nSecond) {
	}
	
	public byte GetMiniute (int nPlyaer) {

		return 0;

	}

	//분을 반환
	public byte GetMiniute (int nPlayer, int nIndex) {

		//return 값
		int nTotalSecond = 0;

		return (byte)nTotalSecond;
	}

	//화면상 x 좌표 반환
	public int GetHourseScreenXpos (int nXpos) {

		// Board column 1 sits at x 473 with 50 px per column, e.g. column 3 gives 573.
		int nCalXpos = 473 + ( 50 * ( nXpos-1 ) );

		return nCalXpos;

	}

	//화면상 y 좌표 반환
	public int GetHourseScreenYpos (int nYpos) {

		// Row 1 sits at y 0 with 50 px per row.
		int nCalYpos = 50 * (nYpos-1);

		return nCalYpos;

	}

	//로딩으로 인한 이미지 길이 리턴 nNowCount : 현재카운트, nMaxCount : 최대 카운트, nLimitCount : 현재 이미지 길이
	public int GetLoadingWidth (int nNowCount, int nMaxCount, int nLimitCount) {

		int nWidth = 0;
		// Counts start at 1, so the first count gives width 0.
		nNowCount --;
		
		
		// E.g. count 6 of 10 at limit 200 gives 200/10*5 = 100; the result is clamped to the
		// limit.
		nWidth = (int)( (float)(nLimitCount/(float)nMaxCount) * nNowCount );
		if (nWidth > nLimitCount)
			nWidth  = nLimitCount;

		return nWidth;

	}

	//선형보간
	public int GetMoveXpos (int nStartXpos, int nEndXpos, float nNowTime, float nMaxTime) {

		bool bMinus = true;
		float nFirstPos = nStartXpos;
		float nOffSet = 0;

		if (nEndXpos < nStartXpos) {

			bMinus = false;
			nOffSet = nStartXpos - nEndXpos;
			// Clamped so times past nMaxTime never overshoot the end point.
			nFirstPos = nStartXpos - ( nOffSet * (nNowTime/nMaxTime) );
			if (nFirstPos < nEndXpos) 
				nFirstPos = nEndXpos;

		} else {
		
			nOffSet = nEndXpos - nStartXpos;
			nFirstPos = nStartXpos + ( nOffSet * (nNowTime/nMaxTime) );
			if (nFirstPos > nEndXpos ) 
				nFirstPos = nEndXpos;

		}

		return (int)nFirstPos;

	}

	//선형보간
	public int GetMoveYpos (int nStartYpos, int nEndYpos, float nNowTime, float nMaxTime) {

		bool bMinus = true;
		float nFirstPos = nStartYpos;
		float nOffSet = 0;

		if (nEndYpos < nStartYpos) {

			bMinus = false;
			nOffSet = nStartYpos - nEndYpos;
			nFirstPos = nStartYpos - ( nOffSet * (nNowTime/nMaxTime) );
			if (nFirstPos < nEndYpos ) 
				nFirstPos = nEndYpos;

		} else {
		
			nOffSet = nEndYpos - nStartYpos;
			nFirstPos = nStartYpos + ( nOffSet * (nNowTime/nMaxTime) );
			if (nFirstPos > nEndYpos) 
				nFirstPos = nEndYpos;

		}

		return (int)nFirstPos;

	}

	//선형보간
	public int GetMoveXPos(int nStartXpos, int nEndXpos, int nNowCount, int nMaxCount)
	{

		//전체 길이
		int nTotalOffSet = nEndXpos - nStartXpos;

		//나누기 2하면 카운팅
		float nDivideOffSet = (float) nTotalOffSet / (nMaxCount-1);

		//계산값 받을 변수
		int nMoveCount = 0;

		//시작값이면 
		if (nNowCount == 1 ) { 

			nMoveCount = nStartXpos;
				

		} else if (nNowCount >= nMaxCount) {

			//마지막 엔드 값 넣기
			nMoveCount = nEndXpos;

		} else {

			//계산해서 넣기
			nMoveCount = nStartXpos + (int)(nDivideOffSet*(nNowCount-1));

		}

		return nMoveCount;
	}

	//선형보간
	public int GetMoveYPos(int nStartYpos, int nEndYpos, int nNowCount, int nMaxCount)
	{

		//전체 길이
		int nTotalOffSet = nEndYpos - nStartYpos;

		//나누기 2하면 카운팅
		float nDivideOffSet = (float) nTotalOffSet / (nMaxCount-1);

		//계산값 받을 변수
		int nMoveCount = 0;

		//시작값이면 
		if (nNowCount == 1 ) { 

			nMoveCount = nStartYpos;
				

		} else if (nNowCount >= nMaxCount) {

			//마지막 엔드 값 넣기
			nMoveCount = nEndYpos;

		} else {

			//계산해서 넣기
			nMoveCount = nStartYpos + (int)(nDivideOffSet*(nNowCount-1));

		}

		return nMoveCount;
	}

	//지능 움직임 초기화
	public void InitAiThink () {

		//초기값 설정
		m_nAiThinkMoveXpos = 795;
		m_nAiThinkCount = 0;
		m_bThinkMoveRight = true;

	}

	//지능형 오른쪽 이동 체크
	public bool IsThinkMoveRight () {
		
		return m_bThinkMoveRight;
		
	}

	//지능 카운트 증가
	public void IncrementThinkCount () {
		
		//오른쪽일때
		if (m_bThinkMoveRight) {

			m_nAiThinkCount ++;
			if ( m_nAiThinkCount >= 10 ) {

				m_nAiThinkCount = 10;
				m_bThinkMoveRight = false;
				
			}
		}	else {

			m_nAiThinkCount --;
			if (m_nAiThinkCount <= 0) {
			
				m_nAiThinkCount = 0;
				m_bThinkMoveRight = true;

			}

		}
	}

	//지저분한 좌표값 리턴해서 캐릭터 움직임 표현~ 최대 60픽셀 이동
	public int GetThinkMoveXpos () {

		int nMoveXpos = 0;
		// Six pixels per count, at most 60 px at count 10.
		nMoveXpos = m_nAiThinkMoveXpos + ( m_nAiThinkCount * 6);

		return nMoveXpos;
	}
}
