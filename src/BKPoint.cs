using UnityEngine;

public class BKPoint {


	//변수
	public int m_nXpos;			//x 좌표 위치
	public int m_nYpos;			//y 좌표 위치
	public int m_nCheckLoadCount;					//구름 애니메이션 로딩 계산


	public BKPoint (int nXpos = 0, int nYpos = 0) {

		init (nXpos, nYpos);

	}

	public void init (int nXpos = 0, int nYpos = 0) {

		m_nXpos = nXpos;
		m_nYpos = nYpos;
		m_nCheckLoadCount = 0;	//구름 애니메이션 로딩 횟수


	}

	//x 좌표 설정
	public void SetXpos (int nXpos) {

		m_nXpos = nXpos;
		

	}

	//y 좌표 설정
	public void SetYpos (int nYpos) {
	
		m_nYpos = nYpos;

	}

	//좌표 값 1씩 증가
	public void Increment () {
	
		m_nXpos ++;
		m_nYpos ++;

	}

	//x 좌표 값 리턴
	public int GetXpos() {
	
		return m_nXpos;

	}

	//y 좌표 값 리턴
	public int GetYpos() {

		return m_nYpos;
		
	}

	//스토리형 x 좌표 값 리턴
	public int GetStoryXpos() {
	
		// Story coordinates are one lower than the stored ones, e.g. a stored x of 5 gives 4.
		return m_nXpos-1;

	}

	//스토리형 y 좌표 값 리턴
	public int GetStoryYpos() {

		return m_nYpos-1;
		
	}


	//구름 이팩트 카운트 설정
	public void SetCheckLoadCount (int nCount) {
		
		m_nCheckLoadCount = nCount;
		
	}
	
	//구름 이팩트 카운트 체크
	public bool IsCheckLoadAni () {
		
		// Counts 0 to 3 still play the cloud load animation; 4 and above stop it.
		if (m_nCheckLoadCount > 3)
			return false;
		
		return true;
		
	}

	//구름 이팩트 카운트 1 증가
	public int IncrementLoadCount () {

		m_nCheckLoadCount ++;
		// Clamps at 4 so repeated calls never overflow and IsCheckLoadAni stays false.
		if (m_nCheckLoadCount > 3)
			m_nCheckLoadCount = 4;

		return m_nCheckLoadCount;

	}

	//구름 이팩트 카운트 초기화
	public void InitCheckLoadCount () {

		m_nCheckLoadCount = 0;

	}

	// 구름 이팩트 카운트 리턴
	public int GetLoadCount () {
	
		return m_nCheckLoadCount;

	}

}
