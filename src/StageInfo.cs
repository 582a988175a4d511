/*
 * Keeps game progress in one shared instance reached through getInstance: stage counters capped at
 * a maximum of 10, player and opponent ids, the opponent's win count, and two timers that callers
 * advance with frame time. Init resets all of them and runs in the constructor.
 */
using UnityEngine;
public class		StageInfo
{
	private int		m_nStage;
	
	private int		m_nNowStage;
	private int		m_nMaxStage;
	
	private float	m_NowTime;
	private float	m_NetNowTime;
	private float	m_NetAiTime;
	public string	m_strPID;
	public string	m_strOtherPID;
	public string	m_strID;
	public string	m_strOtherID;
	public int		m_nOtherWinCount;
	
	StageInfo()
	{
		Init();
	}
	
	//instance 는 유일한 인스턴스를 저장한 변수
	private static StageInfo instance = null;
	
	//syncRoot는 lock에 쓰는 동기화 키
	private static object syncRoot = new object();
	
	//인스턴스를 가져오면서 인스턴스를 생성하지 않았다면 생성하는 코드.
	public static StageInfo		getInstance	{
		get	{
			// The lock makes concurrent first calls create a single instance.
			lock (syncRoot)	{
				if (instance == null)
				{
					instance = new StageInfo();
				}
				
				return instance;
			}
		}
	}
	
	public void		SetOtherWin(int nOtherWinCount)
	{
		m_nOtherWinCount	= nOtherWinCount;
	}
	public int			getOtherWinCount()
	{
		return m_nOtherWinCount;
	}
	
	public void		SetOtherID(string str)
	{
		m_strOtherID	= str;
	}
	public string	getOtherID()
	{
		return m_strOtherID;
	}
	public void		SetMyID(string str)
	{
		m_strID			= str;
	}
	public string	getMyID()
	{
		return m_strID;
	}
	public void		SetOtherPID(string str)
	{
		m_strOtherPID		= str;
	}
	public string	getOtherPID()
	{
		return m_strOtherPID;
	}
	public void		SetMyPID(string str)
	{
		m_strPID			= str;
	}
	public string	getMyPID()
	{
		return m_strPID;
	}
	
	public void	Init()
	{
		m_nStage			= 1;
        m_nNowStage			= 1;
        m_nMaxStage			= 10;
		m_NowTime			= 0.0f;

		m_strID				= string.Empty;
		m_strOtherID		= string.Empty;
		m_strPID			= string.Empty;
		m_strOtherPID		= string.Empty;
		m_nOtherWinCount	= 0;
		
		m_NetNowTime		= 0.0f;
		// The network limit starts at 2 seconds and can be changed through SetNetAiTime.
		m_NetAiTime			= 2.0f;
	}
	
	public void InitNowTime()
	{
		m_NowTime = 0.0f;
	}
	
	public void AddNowTime(float nTime)
	{
		m_NowTime += nTime;
	}
	
	public float GetNowTime()
	{
		return m_NowTime;
	}

	/// <summary>
	/// Reads the per-stage time from def.singleAiTime at index m_nNowStage - 1, so stage 1 reads
	/// index 0; an exact 0.2 becomes 0.3.
	/// </summary>
	public float GetAiTime()
	{
		float	nTime = 0.0f;
		
        nTime = def.singleAiTime[m_nNowStage - 1];
		if (nTime == 0.2f)
			nTime = 0.3f;
		
		return nTime;
	}
	
	public void InitNetNowTime()
	{
		m_NetNowTime = 0.0f;
	}
	
	public void AddNetNowTime(float nTime)
	{
		m_NetNowTime += nTime;		
	}
	
	public float GetNetNowTime()
	{
		return m_NetNowTime;
	}
	
	public float GetNetAiTime()
	{
		return m_NetAiTime;
	}
	
	public void SetNetAiTime(float nNetAiTime)
	{
		m_NetAiTime = nNetAiTime;
	}
	
	/// <summary>
	/// At stage 10 an increment leaves it at 10.
	/// </summary>
	public void IncrementStage()
	{
        m_nStage++;
		
        if (m_nStage > m_nMaxStage)
            m_nStage = m_nMaxStage;
	}
	
	public int GetStage()
	{
        return m_nStage;
	}
	/// <summary>
	/// No cap here, unlike IncrementStage and SetNowStage.
	/// </summary>
	public void SetStage(int nStage)
	{
		m_nStage = nStage;
	}
	
	public int GetNowStage()
	{
		return m_nNowStage;
	}
	
	/// <summary>
	/// Only the upper limit is enforced.
	/// </summary>
	public void SetNowStage(int nStage)
	{
		if (nStage > m_nMaxStage)
			nStage = m_nMaxStage;
		
		m_nNowStage = nStage;
	}
	
}
