using UnityEngine;

/// <summary>
/// Shared match and sync state for both players; Init resets it between matches.
/// </summary>
public class PacketSyncInfo
{

	//페이스북
	string fb_id;			//FB ID
	string fb_name;			//FB NAME
	string fb_jsonData;		//FB JSON DATA
	bool m_bFBReward;		//FB Reward Check

	bool m_bFacebookWall;	//Facebook Wall Open
	bool m_bPopUpShow;		//Pop up Show

	bool m_bFirstMatch;		//처음 매칭 성공

	private bool bNetworkInitComplete;
	private int nWinID;
	private int nReadyCount;
	private int nRequestCount;
	private int nReReadyCount;
	private bool m_bCardMiss;
	private float m_MissTime;
	private float m_ShowOpenTime;
	private float m_WaitTime;
	private float m_LogoTime;
	private bool bSuffleSync;
	private int nInAppItem;
	private bool bLevelUpAni;
	private bool bStageClear;
	private bool bInAppProcessing;
	private bool bNetAiMode;				//진행중인 게임이 네크워크 지리 시스템을 사용한다!!!
	private int nAiIndex;

	private bool m_bChnageFB;
	private bool m_bFBData;	

	//생성자
	private PacketSyncInfo()
	{
		Init ();
	}
	
	private static PacketSyncInfo instance = null;
	private static object syncRoot = new object();
	
	//c#용 싱글톤. .특별히 움직이지 않으면 Thread-safe
	public static PacketSyncInfo getInstance
	{
		get 
		{
			if(instance == null)
			{
				lock(syncRoot)
				{
					if (instance == null) 
					{
						instance = new PacketSyncInfo();
					}
				}
			}
			
			
			return instance;
		}
	}
	
	//페이스북 정보 읽기
	//FaceBook ID
	public void setfbid(string id)
	{
		fb_id = id;
	}

	//FaceBook name Set
	public void setfbName(string name)
	{
		//페이스북 이름 8글자까지만 표시하도록 막음!!
		if( name.Length > 8 )
		{
			// Cut to the first 8 characters for display; a null name throws.
			fb_name = name.Substring(0, 8);
		}
		else
		{
			fb_name = name;
		}		
	}	

	//FaceBook name Get
	public string getfbname()
	{
		return fb_name;
	}
	
	// FaceBook ID
	public string getfbid()
	{
		return fb_id;
	}

	//FaceBook Data
	public void setFbData(bool bData)
	{
		m_bFBData = bData;
	}

	public bool IsFbData ()
	{
		return m_bFBData;
	}

	public void setfbjsonData(string strData)
	{
		fb_jsonData = strData;
	}
	// FaceBook  json data
	public string getfbjsonData()
	{
		return fb_jsonData;
	}


	//등장화면 가지고있는 시간
	public void AddShowOpenTime (float nTime) {

		m_ShowOpenTime += nTime;

	}

	//등장화면 시간 초기화
	public void InitShowOpenTime () {
		m_ShowOpenTime = 0;
	}

	//등장화면 시간 반환
	public float getShowOpenTime () {
		return m_ShowOpenTime;
	}

	//등장화면 시간 제한
	public float getShowOpenLimitTime () {

		// Limits are fixed seconds; callers compare the summed frame times against them.
		return 5.0f;
		
	}

	//Team Logo 시간 가지고있는
	public void AddLogoTime (float nTime) {
		
		m_LogoTime += nTime;
		
	}
	
	//Team Logo 화면 시간 초기화
	public void InitLogoTime () {
		m_LogoTime = 0;
	}
	
	//Team Logo 화면 시간 제한
	public float getLogoLimitTime () {

		return 3.0f;
		
	}

	//Team Logo 화면 시간 반환
	public float getLogoTime () {
		return m_LogoTime;
	}

	//기다리는 시간 가지고있는
	public void AddWaitTime (float nTime) {
		
		m_WaitTime += nTime;
		
	}
	
	//기다리는 화면 시간 초기화
	public void InitWaitTime () {
		
		m_WaitTime = 0;

	}
	
	//기다리는 화면 시간 제한
	public float getWaitLimitTime () {
		
		return 10.0f;
		
	}

	//기다리는 화면 시간 반환
	public float getWaitTime () {
		return m_WaitTime;
	}



	//miss 시간 가지고있는
	public void AddMissTime (float nTime) {

		m_MissTime += nTime;

	}

	//miss 시간 초기화
	public void InitMissTime () {
	
		m_MissTime = 0;
	}

	//컴브지연 시간 제한
	public float getMissLimitTime () {

		return 0.5f;

	}

	//컴브지연 시간 반환
	public float getMissTime () {

		return m_MissTime;

	}

	//카드 상호작용 미스 설정
	public void SetCardMiss (bool bMiss) {

		m_bCardMiss = bMiss;

	}

	//카드 상호작용 미스 체크
	public bool IsCardMiss () {

		return m_bCardMiss;

	}

	//카드 셔플링 했음을 체크
	public void SetShffle (bool bSend) {

		bSuffleSync = bSend;

	}

	//카드 셔플링 체크
	public bool IsShffleSend () {

		return bSuffleSync;

	}
	
	//승자 설정
	public void SetWinID (int nID) {
		nWinID = nID;
	}

	//승자 ID 초기화
	public void InitWinID () {

		//초기값 설정
		nWinID = 0;

	}
	
	//승자 ID 반환
	public int getWinID () {

		return nWinID;

	}

	//레디 카운트 증가
	public void IncrementReadyCount()
	{
		//증가 하고 검사
		nReadyCount++;
		// Ready, re-ready and request counts stop at 2, one per player.
		if (nReadyCount > 2)
			nReadyCount = 2;

	}

	//레디 카운트 증가
	public void IncrementReReadyCount()
	{
		//증가 하고 검사
		nReReadyCount++;
		if (nReReadyCount > 2)
			nReReadyCount = 2;
	}

	//리퀘스트 카운트 증가
	public void IncrementRequestCount()
	{
		//증가 하고 검사
		nRequestCount++;
		if (nRequestCount > 2)
			nRequestCount = 2;
	}
		
	//레디 카운트 초기화
	public void InitReadyCount()
	{
		nReadyCount = 0;
	}

	//레디 카운트 초기화
	public void InitReReadyCount()
	{
		nReReadyCount = 0;

	}

	//리퀘스트 카운트 초기화
	public void InitRequestCount()
	{
		nRequestCount = 0;
	}
	
	//레디 카운트 반환
	public int getReadyCount()
	{
		return nReadyCount;
	}

	//레디 카운트 반환
	public int getReReadyCount()
	{
		return nReReadyCount;
	}
	
	//리퀘스트 카운트 반환
	public int getRequestCount()
	{
		return nRequestCount;
	}


	//모든 동기화 데이터 초기화
	public void Init()
	{
		//모든 싱크 데이터 초기화
		nReadyCount = 0;
		nReReadyCount = 0;
		nRequestCount = 0;
		nWinID = 0;
		bSuffleSync = false;
		m_bCardMiss = false;
		m_MissTime = 0f;
		m_ShowOpenTime = 0f;
		m_WaitTime = 0f;
		m_LogoTime = 0f;
		bNetworkInitComplete = false;
		// -1 means no purchase is pending; InitInAppItem restores it.
		nInAppItem = -1;
		bInAppProcessing = false;
		bLevelUpAni = false;
		bStageClear = false;
		bNetAiMode = false;
		nAiIndex = 0;
		// Starts true, so a freshly reset state counts as the first match.
		m_bFirstMatch = true;
		m_bPopUpShow = false;
		m_bFacebookWall = false;
		m_bFBReward = false;
		// Facebook fields reset to empty strings rather than null, so string calls on them do not
		// throw.
		fb_jsonData = string.Empty;
	
		m_bChnageFB = false;
		fb_id = string.Empty;
		fb_name = string.Empty;
		m_bFBData = false;
	}

	//페이스북 계정 변경되었는지 체크
	public void setChnageFB (bool bChnageFB) {

		m_bChnageFB = bChnageFB;

	}

	//페이스북 계정 변경되었는지 체크
	public bool IsChnageFB () {

		return m_bChnageFB;
		
	}

	//해당 FB 계정으로 Reward를 받았는지 체크
	public void setFBReward (bool bFBReward) {
		
		m_bFBReward = bFBReward;

	}
	
	//해당 FB 계정으로 Reward를 받았는지 체크
	public bool IsFBReward () {
		
		return m_bFBReward;

	}

	//FaceBook Wall 설정
	public void setFacebookWall (bool bFacebookWall) {

		m_bFacebookWall = bFacebookWall;

	}

	//FaceBook Wall 체크
	public bool IsFacebookWall () {
		
		return m_bFacebookWall;
		
	}

	//매칭 팝업 설정
	public void setPopUpShow (bool bPopUpShow) {

		m_bPopUpShow = bPopUpShow;
	}

	//매칭 팝업 체크
	public bool IsPopUpShow () {

		return m_bPopUpShow;
		
	}

	//첫 매칭 설정
	public void setFirstMatch (bool bFirstMatch) {
	
		m_bFirstMatch = bFirstMatch;
	}

	//첫 매칭 체크
	public bool IsFirstMatch () {
	
		return m_bFirstMatch;
	}

	//AI Index 설정
	public void setAiIndex (int nIndex) {

		nAiIndex = nIndex;

	}

	//AI Index 얻기
	public int getAiIndex () {

		return nAiIndex;

	}

	//인앱 구매 항목
	public void setInAppItem (int nItem) {

		nInAppItem = nItem;

	}

	//인앱 구매 항목 얻기
	public int getInAppItem () {

		return nInAppItem;
	}

	//레벨업 연출 체크
	public void setLevelUpAni (bool bAni) {

		bLevelUpAni = bAni;

	}

	//레벨업 연출 체크
	public bool IsLevelUpAni () {
		
		return bLevelUpAni;
		
	}

	//스테이지 클리어 체크
	public void setStageClearAni (bool bAni) {
		
		bStageClear = bAni;
		
	}

	//스테이지 클리어 체크
	public bool IsStageClearAni () {
		
		return bStageClear;
		
	}

	//인앱 구매중 체크
	public void setInAppProcess (bool bProcess) {

		bInAppProcessing = bProcess;

	}
	
	//인앱 구매중 체크
	public bool IsInAppProcess () {
		
		return bInAppProcessing;
		
	}

	//AI 모드 설정
	public void setAiMode (bool bAreaNetAiMode) {

		bNetAiMode = bAreaNetAiMode;

	}
	
	//AI 모드 체크
	public bool IsAiMode () {
		
		return bNetAiMode;
		
	}

	//인앱 구매항목 초기화
	public void InitInAppItem () {
	
		nInAppItem = -1;

	}

	public void setNetworkComplete( bool bComplete) {
	
		bNetworkInitComplete = bComplete;
	}

	public bool IsNetworkComplete() {
	
		return bNetworkInitComplete;
	}

}
