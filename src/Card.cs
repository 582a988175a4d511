/*
 * Models one playing card and animates it frame by frame. The constructor loads a face image from
 * the card number, and a back image when asked. draw renders by nState: state 1 shows the card at
 * rest, and states 2 to 6 move it between its own position, one of two center spots, an offscreen
 * x or a slide-in y. When the moving point reaches its target, draw resets the timer, returns the
 * card to rest through SetState and returns true for that frame. setState starts a move and plays
 * sounds for some states, while SetState only records the change.
 */
using UnityEngine;

public class Card
{
	public const int CARDANI_CENTER_MOVE = 2;
	public const int CARDANI_NO_CARD_DECK_MOVE = 4;
	public const int CARDANI_OPEN_CARD_KILL_MOVE = 5;
	public const int CARDANI_OPEN_CARD_MISS = 6;
	public const int CARDANI_MISS = 7;

	/// <summary>
	/// Face image, the extra back image added by SetBack, and the back image chosen at
	/// construction.
	/// </summary>
	public Image2D img, imgBihind, imgBack;
	/// <summary>
	/// Rank from 1 to 13, derived from the card number in the constructor.
	/// </summary>
	public int idx;
	public int m_nXpos;
	public int m_nYpos;
	public int m_nWidth;
	public int m_nHeight;
	public int nCenterPlace;
	public int m_nPlyaer;
	public int nState;
	public bool bBack;
	public bool bBihind;
	public int m_nPrevState;
	public string strIdx;
	/// <summary>
	/// Seconds elapsed in the current move; reset to zero when the move ends.
	/// </summary>
	public float NowTime;
	/// <summary>
	/// Start y of the state 4 slide: the entry of nCardShowYpos opposite the constructor's
	/// nCardPos.
	/// </summary>
	public int nCardSlideYpos;
	
	private float cardspeed;
	
	public int	nCardNum;
	public int m_nHandCard;
	
	public int[]		nCardShowYpos = { 731, -131 };
	
	/// <summary>
	/// Indexed by nCenterPlace, so nCenterPlace must stay 0 or 1.
	/// </summary>
	public int[]		nCenterCardXpos = { 368, 588 };
	public int[]		nCenterCardYpos = { 240, 240 };
	
	/// <summary>
	/// Offscreen x targets for state 3, also indexed by nCenterPlace.
	/// </summary>
	public int[]		nCenterCardMoveXpos = { 1111, -87 };
	private int			nTempXpos;
	private int			nTempYpos;
	
	public int			m_nCardPos;
	
	public Card()
	{
	}

	public Card(int idx, int x, int y, bool bBack, int nPlayer, int nCardPos, int nHandCard = 0)
	{
		m_nHandCard = 0;
		nCardNum = idx;
		m_nPlyaer = nPlayer;
		this.bBack = bBack;
		
		prepare();
		
		img = new Image2D(5, Converter(idx), false);
		if (this.bBack)
			imgBack = new Image2D(5, "back", false);
		else
	       	imgBack = null;
		imgBihind = null;
		
		m_nHandCard = nHandCard;
		
		m_nCardPos = nCardPos;
		
		// The slide starts opposite nCardPos: -131 gives 731, 731 gives -131, and any other value
		// gives 731.
		nCardSlideYpos = nCardPos;
		if (nCardSlideYpos == nCardShowYpos[0])
			nCardSlideYpos = nCardShowYpos[1];
		else
			nCardSlideYpos = nCardShowYpos[0];
		// Rank wraps into 1..13: 26 % 13 is 0, so card 26 gets rank 13, and card 27 gets rank 1.
		this.idx = idx % 13;
		if (this.idx == 0)
			this.idx = 13;
		
		m_nXpos = x;
		m_nYpos = y;
        // The hit box size comes from the face image, so that image must be loaded first.
        m_nWidth = (int)img.getWidth();
        m_nHeight = (int)img.getHeight();
        
        nCenterPlace = 0;
		cardspeed = 0.2f;
		
		nState = 1;
	}
	
	/// <summary>
	/// True adds one back image at depth 1.9, reused on repeated calls, and draw shows it in state
	/// 1 instead of the face; false destroys it.
	/// </summary>
	public void		SetBack(bool bBack2)
	{
		if (bBack2)
		{
			if (imgBihind == null)
			{
				imgBihind = new Image2D(5, "back", false);
				imgBihind.setZ(1.9f);
			}
		}
		else
		{
			if (imgBihind != null)
			{
				imgBihind.destroy();
				imgBihind = null;
			}
		}
		
		bBihind = bBack2;
		
	}
	
	/// <summary>
	/// Strict comparisons exclude the edges: with m_nXpos 100 and width 80, x 100 and x 180 miss
	/// while 101 hits.
	/// </summary>
	public bool		IsTouch(int nX, int nY)
	{
		bool		bTouch = false;
		
		if (nX > m_nXpos && nX < m_nXpos + m_nWidth
			&& nY > m_nYpos && nY < m_nYpos + m_nHeight)
		{
			bTouch = true;
		}
		
		return bTouch;
	}
	
	public void		setPlayerKind(int nPlayerKind)
	{
		m_nPlyaer = nPlayerKind;
	}

	public void		setCenterPlace(int nCenterPlace)
	{
		this.nCenterPlace = nCenterPlace;
	}
	
	/// <summary>
	/// False turns the card face up; true leaves the current flag as it is.
	/// </summary>
	public void SetPos(int nXpos, int nYpos, bool bBack = true)
	{
		m_nXpos = nXpos;
		m_nYpos = nYpos;
		
		if (!bBack)
		{
			this.bBack = false;
		}
	}
	
	/// <summary>
	/// Each image is released and nulled, so a second call finds nothing left to release.
	/// </summary>
	public void destroy()
	{
		if (img != null)
		{
			img.destroy();
			img = null;
		}
		
		if (imgBack != null)
		{
			imgBack.destroy();
			imgBack = null;
		}
		
		if (imgBihind != null)
		{
			imgBihind.destroy();
			imgBihind = null;
		}
	}

	/// <summary>
	/// Returns nCenterPlace so the caller knows which center spot the move uses; the kill move
	/// always targets spot 1.
	/// </summary>
	public int setState(int nState)
	{
		if (nState == CARDANI_OPEN_CARD_KILL_MOVE)
		{
			nCenterPlace = 1;
		}
		this.nState = nState;
		
		switch(this.nState)
		{
			case 1 : 
				// On return to rest, the extra back image is dropped only once SetBack has cleared
				// bBihind.
				if (bBihind == false && imgBihind != null)
				{
					Debug.Log("imgBihind destroy()!!!");
					Debug.Log("imgBihind destroy()!!!");
					imgBihind.destroy();
					imgBihind = null;
				}
				break;
			case CARDANI_CENTER_MOVE : Ctrl.theSoundMgr.playFX(SoundManager.SND_CARDDEAL); break;	
			case CARDANI_OPEN_CARD_KILL_MOVE : break;
			case CARDANI_OPEN_CARD_MISS : break;
			case 3 : break;
			case CARDANI_NO_CARD_DECK_MOVE : Ctrl.theSoundMgr.playFX(SoundManager.SND_CARDGET); break;	
			default : break;
		}
		return nCenterPlace;
	}
	
    /// <summary>
    /// The quotient of idx - 1 by 13 picks the suit letter and the remainder picks the rank: 27
    /// gives level 2 and sort 1, so "h1", and 13 gives "c13". For a level outside 0..3, strIdx
    /// keeps its previous value.
    /// </summary>
    public string Converter(int idx)
    {
		int level = (idx - 1) / 13; //무늬마다 13개의 이미지가
		int sort = idx % 13;//개별 카드 이미지
        
		if (sort == 0)
			sort = 13;
		
		switch (level)
		{
			case 0 : strIdx = "c" + sort; break;
			case 1 : strIdx = "s" + sort; break;
			case 2 : strIdx = "h" + sort; break;
			case 3 : strIdx = "d" + sort; break;
			
			default : break;
		}
		
		return strIdx;
        
	}

	private void prepare()
	{
	}
    
    /// <summary>
    /// Renders one frame and returns true only on the frame a move completes; nothing is drawn
    /// while MainApp.bPlayerDraw is false.
    /// </summary>
    public bool		draw()
	{
		if (MainApp.getInstance.bPlayerDraw == false)
		{
			return false;
		}
		
		bool		bEnd = false;
		float		nDeltaTime = 0.0f;
		
		switch (nState) //프로그램에 사용하는 카드의 여러 상태를 처리한다.
		{
			case 1 : //기본상태
				// At rest, the extra back image wins over the initial back image, which wins over
				// the face.
				if (bBihind == true)
					imgBihind.draw(m_nXpos, m_nYpos).setZ(1.9f);
		        else if (bBack == true)
					imgBack.drawFlipY(m_nXpos, m_nYpos, true);
				else if (img != null)
		        	img.draw(m_nXpos, m_nYpos);
				
				bEnd = false;
				break;
			case CARDANI_CENTER_MOVE : //주인이 카드를 캔다.
				nDeltaTime = Time.deltaTime;
				NowTime += nDeltaTime;
					
				// The card is drawn at the interpolated point while m_nXpos and m_nYpos stay
				// unchanged, so after SetState(1) it is drawn at its own position again.
				nTempXpos = BKUtility.getInstance.GetMoveXpos(m_nXpos, nCenterCardXpos[nCenterPlace], NowTime, cardspeed / 2);
				nTempYpos = BKUtility.getInstance.GetMoveYpos(m_nYpos, nCenterCardYpos[nCenterPlace], NowTime, cardspeed / 2);
		        
				if (img != null)
		        	img.draw(nTempXpos, nTempYpos); //mX에 대입을 하지 않도록 한다.
				
				if (nCenterCardXpos[nCenterPlace] == nTempXpos
				&& nCenterCardYpos[nCenterPlace] == nTempYpos)
	        	{
	            	bEnd = true;
					NowTime = 0.0f;
					// SetState skips setState's sound and image cleanup.
					SetState(1);
				}
				break;
			case CARDANI_OPEN_CARD_KILL_MOVE :
				nDeltaTime = Time.deltaTime;
				NowTime += nDeltaTime;

				nTempXpos = BKUtility.getInstance.GetMoveXpos(m_nXpos, nCenterCardXpos[nCenterPlace], NowTime, cardspeed / 2);
				nTempYpos = BKUtility.getInstance.GetMoveYpos(m_nYpos, nCenterCardYpos[nCenterPlace], NowTime, cardspeed / 2);
		        
				if (img != null)
		        	img.draw(nTempXpos, nTempYpos); //mX에 대입을 하지 않도록 한다.
				
				if (nCenterCardXpos[nCenterPlace] == nTempXpos
				&& nCenterCardYpos[nCenterPlace] == nTempYpos)
	        	{
	            	bEnd = true;
					NowTime = 0.0f;
					// After reaching the center, the kill move continues as state 6, which carries
					// the card back.
					SetState(6);
				}
				break;
			case CARDANI_OPEN_CARD_MISS :
				nDeltaTime = Time.deltaTime;
				NowTime += nDeltaTime;
		
				// Reverse direction: from the center spot back to the card's own position.
				nTempXpos = BKUtility.getInstance.GetMoveXpos(nCenterCardXpos[nCenterPlace], m_nXpos, NowTime, cardspeed / 2);
				nTempYpos = BKUtility.getInstance.GetMoveYpos(nCenterCardYpos[nCenterPlace], m_nYpos, NowTime, cardspeed / 2);
		        
				if (img != null)
		        	img.draw(nTempXpos, nTempYpos); //mX에 대입을 하지 않도록 한다.
				
				if (m_nXpos == nTempXpos
				&& m_nYpos == nTempYpos)
	        	{
	            	bEnd = true;
					NowTime = 0.0f;
					SetState(1);
				}
				break;
			case 3 : //AI가 카드를 캔다.
				nDeltaTime = Time.deltaTime;
				NowTime += nDeltaTime;

				// Only x moves, at twice the base speed, toward an offscreen x.
				nTempXpos = BKUtility.getInstance.GetMoveXpos(m_nXpos, nCenterCardMoveXpos[nCenterPlace], NowTime, cardspeed * 2);
				nTempYpos = m_nYpos;

				if (img != null)
		        	img.draw(nTempXpos, nTempYpos); //mX에 대입을 하지 않도록 한다.

				if (nCenterCardMoveXpos[nCenterPlace] == nTempXpos)
				{
					bEnd = true;
					NowTime = 0.0f;
					// Unlike the other moves, this one commits the final position, so the card
					// stays where it went.
					m_nXpos = nTempXpos;
					m_nYpos = nTempYpos;
					SetState(1);
				}
				break;
			case CARDANI_NO_CARD_DECK_MOVE :
				nDeltaTime = Time.deltaTime;
				NowTime += nDeltaTime;

				nTempXpos = m_nXpos;
				// Slides vertically from nCardSlideYpos to the card's own y.
				nTempYpos = BKUtility.getInstance.GetMoveYpos(nCardSlideYpos, m_nYpos, NowTime, cardspeed / 2);
				
				if (img != null)
		        	img.draw(nTempXpos, nTempYpos); //mX에 대입을 하지 않도록 한다.

				if (m_nYpos == nTempYpos)
				{
					if (MainApp.getInstance.bPlayerDraw == false)
					{
						bEnd = false;
					}
					else
					{
						bEnd = true;
					}
					NowTime = 0.0f;
					SetState(1);
				}
				break;
			default :
				break;
		}
		
		return bEnd;
	}
	
	/// <summary>
	/// Keeps the old state in m_nPrevState.
	/// </summary>
	public void		SetState(int nNowState)
	{
		m_nPrevState = nState;
		nState = nNowState;
	}
}
