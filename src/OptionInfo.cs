/*
 * Keeps the sound flag and the chosen bet amount in one lazily created instance. ToggleSound flips
 * the flag and sets the shared sound manager's volumes to match.
 */
using UnityEngine;

public class OptionInfo
{
	//배팅 금액
	public static int[] bettingMoney =
  	{ 
  		0,10
  		,100
  		,1000
  		,5000 };

	private bool m_bSoundOn;
	private int m_nBetting;

	//생성자
	private OptionInfo()
	{
		init ();
	}
	
	private static OptionInfo instance = null;
	private static object syncRoot = new object();
	
	//c#용 싱글톤. .특별히 움직이지 않으면 Thread-safe
	public static OptionInfo getInstance
	{
		get 
		{
			if(instance == null)
			{
				lock(syncRoot)
				{
					if (instance == null) 
					{
						instance = new OptionInfo();
					}
				}
			}


			return instance;
		}
	}

	public void init() {

		m_bSoundOn = true;
		m_nBetting = 0;

	}

	//베팅 머니 설정
	public void setBetting (int nBetting) {
		
		// nBetting is an index into bettingMoney, not an amount: index 3 stores 1000, and any
		// index outside 0–4 throws.
		m_nBetting = bettingMoney[nBetting];

	}

	//베팅 머니 반환
	public int getBetting () {
		
		return m_nBetting;

	}

	//사운드 온오프 설정
	public void SetSoundOn (bool bSoundOn) {

		// Changes only the flag; volumes change only through ToggleSound.
		m_bSoundOn = bSoundOn;

	}

	//사운드 온오프 체크
	public bool IsSoundOn () {

		return m_bSoundOn;

	}

	//사운드 토글
	public void ToggleSound () {

		if (m_bSoundOn) {

			m_bSoundOn = false;
			Ctrl.theSoundMgr.volBGM = 0;
			Ctrl.theSoundMgr.volFX = 0;
			// Both volumes are set first, so one flush applies the pair.
			Ctrl.theSoundMgr.flushSoundVolume();
		
		} else {

			m_bSoundOn = true;
			Ctrl.theSoundMgr.volBGM = 50;
			Ctrl.theSoundMgr.volFX = 50;
			Ctrl.theSoundMgr.flushSoundVolume();
		}

	}
}
