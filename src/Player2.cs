/*
 * Holds one player's side of the card game: a face-down deck in m_pCloseCard, whose top is the
 * last element, and four face-up hand slots in m_pOpenCard. ChangeOpenCard moves the top deck card
 * into the first empty slot and queues it, and GetPutCard reads the queue while InitPutCard
 * removes from it. draw animates the cards. draw2 shows the deck count, an alarm once five or
 * fewer cards remain and, for the local player after five idle seconds, a hint over a hand card
 * that fits the floor. Init must run before deck cards are removed, since it creates the count
 * sprite.
 */
using UnityEngine;
using System.Collections;

public class Player2
{
	private EffectParticle	DeckAlarm;
	public bool				bDeckAlarmAni;

	private EffectParticle	ShowCard;
	public bool				bShowCard;

	/// <summary>
	/// Layout per player kind: row 0 at y 450, row 1 at y 20.
	/// </summary>
	public int[,]			nCardXpos			= { {308, 418, 528, 638}, {308, 418, 528, 638} };
	public int[,]			nCardYpos			= { {450, 450, 450, 450}, {20, 20, 20, 20} };
	public int[]			nCardNumXpos		= { 796, 170 };
	public int[]			nCardNumYpos		= { 532, 46 };
	/// <summary>
	/// Passed to new cards, which slide in from the opposite value.
	/// </summary>
	public int[]			nCardShowYpos		= { -131, 731 };
	/// <summary>
	/// Idle seconds before the hint appears, counted in nNowCardTime.
	/// </summary>
	public float			nShowCardTime		= 5.0f;
	public float			nNowCardTime		= 0.0f;
	/// <summary>
	/// Hand slot the hint points at, or -1.
	/// </summary>
	public int				m_nHandShowCard		= -1;

    public Floor			m_pFloor;
    public int				m_nPlayerKind;
    public Card[]			m_pOpenCard			= new Card[4];
	public bool[]			m_bCommandSend		= new bool[4];
    public System.Collections.Generic.List<Card>		m_pCloseCard		= new System.Collections.Generic.List<Card>();

	private Card			m_pPutCard;

	private int				m_nPutCardCount;
    /// <summary>
    /// Cards put out, oldest first.
    /// </summary>
    System.Collections.Queue putCards			= new System.Collections.Queue();

	private int				m_nHandIndex;
	public bool				m_bNoCorrectCard;

	public NumberSprite	m_pCloseCardNumber;
	public bool			m_bRingTouch;
	
	private bool			m_bRoomMaster;
	
	public Player2(int nKind, bool bRoomMaster = true)
	{
		bDeckAlarmAni = false;
		DeckAlarm = null;
		m_bNoCorrectCard = false;
		m_nPlayerKind = nKind;
		m_pCloseCardNumber = null;
		
		for (int i = 0; i < 4; i++)
		{
			if (m_pOpenCard[i] != null)
			{
				m_pOpenCard[i].destroy();
				m_pOpenCard[i] = null;
			}
			
			m_pOpenCard[i] = null;
		}
		m_bRingTouch = false;
		m_pFloor = null;
		m_nPutCardCount = 0;
		
		m_bRoomMaster = bRoomMaster;
		// A player who is not the room master swaps both rows of every layout table, so kind 0
		// uses y 20 and kind 1 uses y 450. The tables are per instance, so other players keep
		// their own.
		if (!bRoomMaster)
		{
			int nTemp = 0;
			nTemp = nCardNumXpos[0];
			nCardNumXpos[0] = nCardNumXpos[1];
			nCardNumXpos[1] = nTemp;
			
			nTemp = nCardNumYpos[0];
			nCardNumYpos[0] = nCardNumYpos[1];
			nCardNumYpos[1] = nTemp;
			
			nTemp = nCardShowYpos[0];
			nCardShowYpos[0] = nCardShowYpos[1];
			nCardShowYpos[1] = nTemp;
			
			for (int i = 0;i<4;i++)
			{
				nTemp = nCardXpos[0,i];
				nCardXpos[0,i] = nCardXpos[1,i];
				nCardXpos[1,i] = nTemp;
				
				nTemp = nCardYpos[0,i];
				nCardYpos[0,i] = nCardYpos[1,i];
				nCardYpos[1,i] = nTemp;
				
			}
		}
	}
	/// <summary>
	/// Local player's kind: 0 for the room master, 1 otherwise.
	/// </summary>
	public int GetPlayerMyIndex()
	{
		int		nMyIndex = 0;
		
		if (m_bRoomMaster == false)
			nMyIndex = 1;
		
		return nMyIndex;
	}
	public void	setFloorCard(Floor pFloor)
	{
		m_pFloor = pFloor;
	}
	public void		Init()
	{
		m_nPutCardCount = 0;
		bDeckAlarmAni = false;
		if (DeckAlarm != null)
		{
			DeckAlarm.destroy();
			DeckAlarm = null;
		}
		
		bShowCard			= false;
		if (ShowCard != null)
		{
			ShowCard.destroy();
			ShowCard = null;
		}
		
		nShowCardTime		= 5.0f;
		nNowCardTime		= 0.0f;
		
		if (m_pCloseCardNumber == null)
			m_pCloseCardNumber = new NumberSprite(10, m_pCloseCard.Count, 12, true);
		else
			m_pCloseCardNumber.setNum(m_pCloseCard.Count);
	}
	
	/// <summary>
	/// The deck must not be empty.
	/// </summary>
	public Card		GetCloseCard()
	{
		int			nAllCount;
		
		nAllCount = m_pCloseCard.Count;
		return m_pCloseCard[nAllCount - 1];
	}
	
	public void		destroy()
	{
		clearEffectAll();
		if (m_pCloseCardNumber != null)
		{
			m_pCloseCardNumber.destroy();
			m_pCloseCardNumber = null;
		}
		
		for (int i = 0; i < 4; i++)
		{
			if (m_pOpenCard[i] != null)
			{
				m_pOpenCard[i].destroy();
				m_pOpenCard[i] = null;
			}
		}
		
		foreach (Card card in m_pCloseCard)
			card.destroy();
		
		m_pCloseCard.Clear();
		m_pCloseCard = null;
		
		m_bNoCorrectCard = false;
		m_bRingTouch = false;
	}
	
	/// <summary>
	/// A hand rank fits when it is one above or below the floor rank, wrapping between 13 and 1:
	/// floor 13 accepts 12 and 1, and floor 1 accepts 2 and 13.
	/// </summary>
	public bool		CheckCard(int nFloorCard, int nHandCard)
	{
		bool		bAvailableCard = false;
		int			nGoAfwerCard = 0;
		int			nGoPreCard = 0;
		
		nGoAfwerCard = nFloorCard + 1;
		if (nGoAfwerCard == 14)
			nGoAfwerCard = 1;
		
		nGoPreCard = nFloorCard - 1;
		if (nGoPreCard == 0)
			nGoPreCard = 13;
		
		if (nHandCard == nGoAfwerCard || nHandCard == nGoPreCard)
			bAvailableCard = true;
		
		return bAvailableCard;
	}
	
	public int		IsHandShowCard()
	{
		int			nPlayerIndex = -1;
		
		m_nHandShowCard = -1;
		// With an empty floor slot any hand card fits, so the first filled slot is chosen.
		if (m_pFloor.GetCardNumber(0) == 0 || m_pFloor.GetCardNumber(1) == 0)
		{
			if (m_pOpenCard[0] != null)
				nPlayerIndex = 0;
			else if (m_pOpenCard[1] != null)
				nPlayerIndex = 1;
			else if (m_pOpenCard[2] != null)
				nPlayerIndex = 2;
			else if (m_pOpenCard[3] != null)
				nPlayerIndex = 3;
			
			m_nHandShowCard = nPlayerIndex;
			return nPlayerIndex;
		}
	
		// Otherwise the first slot adjacent to any nonzero floor card wins; -1 means no card fits.
		for (int i = 0; i < 4; i++)
		{
			if (m_pOpenCard[i] != null)
			{
				for (int j = 0; j < 2; j++)
				{
					if (m_pFloor.GetCardNumber(j) > 0
						&& CheckCard(m_pFloor.GetCardNumber(j), m_pOpenCard[i].idx) == true)
					{
						nPlayerIndex = i;
						m_nHandShowCard = nPlayerIndex;
						return nPlayerIndex;
					}
				}
			}
		}
		m_nHandShowCard = nPlayerIndex;
		return nPlayerIndex;
	}
	public void		setBack(bool bBack2)
	{
		for (int i =0; i<4; i++)
		{
			if (m_pOpenCard[i] != null)
			{
				m_pOpenCard[i].SetBack(bBack2);
			}
		}
	}
	
	/// <summary>
	/// Destroys the top card and refreshes the count; falling to five or fewer starts the alarm
	/// (e.g. from 6 to 5), and reaching zero stops it.
	/// </summary>
	public void		RemoveCloseCard()
	{
		int			nAllCount;
		
		nAllCount = m_pCloseCard.Count;
		m_pCloseCard[nAllCount - 1].destroy();
		m_pCloseCard.Remove(m_pCloseCard[nAllCount - 1]);
		m_pCloseCardNumber.setNum(m_pCloseCard.Count);
		
		
		if (m_pCloseCard.Count <= 5 && bDeckAlarmAni == false && m_pCloseCard.Count != 0)
		{
			bDeckAlarmAni = true;
		}
		
		if (m_pCloseCard.Count == 0)
		{
			bDeckAlarmAni = false;
		}
	}

	/// <summary>
	/// Removes by index without touching the alarm.
	/// </summary>
	public void		RemoveCloseCard(int nIndex)
	{
		m_pCloseCard[nIndex].destroy();
		m_pCloseCard.Remove(m_pCloseCard[nIndex]);
		m_pCloseCardNumber.setNum(m_pCloseCard.Count);
	}
	
	public int GetOpenCardCount()
	{
		int		nCount = 0;
		
		for (int i = 0; i < 4; i++)
		{
			if (m_pOpenCard[i] != null)
				nCount++;
		}
		
		return nCount;
	}
	
	public int		getHandCardIndex()
	{
		return m_nHandIndex;
	}
	
	/// <summary>
	/// Queues the slot's card and records the slot in it; a played card ends any hint.
	/// </summary>
	public bool		SetPutCard(int nHandIndex)
	{
		bool		bSetCard = false;
		
		
		if (m_pOpenCard[nHandIndex] != null)
		{
			m_pOpenCard[nHandIndex].m_nHandCard = nHandIndex;

			m_pPutCard = m_pOpenCard[nHandIndex];
			m_pPutCard.m_nHandCard = nHandIndex;
			putCards.Enqueue(m_pPutCard);
			
	        bSetCard = true;

			if (ShowCard != null)
			{
				nNowCardTime = 0.0f;
				bShowCard = false;
				ShowCard.destroy();
				ShowCard = null;
			}
		}
		
		return bSetCard;
	}
	
	/// <summary>
	/// Frees a hand slot and restarts the idle timer.
	/// </summary>
	public void 	InitPutFloorHand(int nHandCard = 0)
	{
		if (m_pOpenCard[nHandCard] != null)
		{
			Debug.Log("m_pOpenCard InitPutFloorHand() DELETE!!");
			m_pOpenCard[nHandCard].destroy();
			m_pOpenCard[nHandCard] = null;
		}
		
		m_pOpenCard[nHandCard] = null;
		nNowCardTime = 0.0f;
	}
	
	public Card GetPutCard()
	{
		if (putCards.Count > 0)
		{
			m_pPutCard = (Card)putCards.Peek();
			return m_pPutCard;
		}
		
		return null;
	}
	
    /// <summary>
    /// Drops the oldest queued card without destroying it.
    /// </summary>
    public void InitPutCard(bool bNull = true)
	{
		if (putCards.Count > 0)
		{
			Card card = (Card)putCards.Dequeue();
		}
	}

	public void	AddCloseCard(Card pCard)
	{
		m_pCloseCard.Add(pCard);
	}
	
	public void	setRingTouch(bool bTouch)
	{
		m_bRingTouch = bTouch;
	}
	
	/// <summary>
	/// Needs an empty side and the ring touched.
	/// </summary>
	public bool IsRealGameOver()
	{
		bool	bEmpty = false;
		
		if (IsGameOver() && m_bRingTouch)
			bEmpty = true;
			
		return bEmpty;
	}

	public bool IsGameOver()
	{
		bool	bEmpty = false;
		
		int nAllCount = m_pCloseCard.Count;
        
		if (nAllCount == 0 && m_pOpenCard[0] == null && m_pOpenCard[1] == null && m_pOpenCard[2] == null && m_pOpenCard[3] == null)
			bEmpty = true;
		
		return bEmpty;
	}
	
	/// <summary>
	/// Only the first empty slot is tried: with an empty deck it returns false without checking
	/// later slots. bPlayerDraw stays false while the card is built and the deck card removed, so
	/// no card draw runs in between.
	/// </summary>
	public bool		ChangeOpenCard()
	{
		for (int i = 0; i < 4; i++)
		{
			if (m_pOpenCard[i] == null)
			{
				int	nAllCount = m_pCloseCard.Count;
				
				if (nAllCount > 0)
				{
					MainApp.getInstance.bPlayerDraw = false;
					// The new face-up card copies the top card's number and slides into the slot.
					m_pOpenCard[i] = new Card (m_pCloseCard[nAllCount-1].nCardNum, nCardXpos[m_nPlayerKind, i], nCardYpos[m_nPlayerKind, i], false, m_nPlayerKind, nCardShowYpos[m_nPlayerKind]);
                	m_pOpenCard[i].setState(Card.CARDANI_NO_CARD_DECK_MOVE);
	                RemoveCloseCard();
					SetPutCard(i);
					nNowCardTime = 0.0f;
					MainApp.getInstance.bPlayerDraw = true;
					return true;
				}
				break;
			}
		}
		return false;
	}
	
	public void	DeleteOpenCard(int nIndex)
	{
		if (nIndex >= 0 && nIndex < 4)
		{
			if (m_pOpenCard[nIndex] != null)
			{
			}
		}
	}
	/// <summary>
	/// Fills the first empty slot, or ignores the card when all four are taken.
	/// </summary>
	public void	AddOpenCard(Card pCard)
	{
		for (int i = 0; i < 4; i++)
		{
			if (m_pOpenCard[i] == null)
			{
				m_pOpenCard[i] = pCard;
				return;
			}
		}
	}
	
	public void		draw2()
	{
		if (m_pCloseCardNumber != null)
		{
			// Single-digit counts shift 18 px right.
			if (m_pCloseCard.Count < 10)
				m_pCloseCardNumber.draw(nCardNumXpos[m_nPlayerKind] + 18, nCardNumYpos[m_nPlayerKind]);
			else
				m_pCloseCardNumber.draw(nCardNumXpos[m_nPlayerKind], nCardNumYpos[m_nPlayerKind]);
		}
		
		float		nDeltaTime = 0.0f;
		
		nDeltaTime = Time.deltaTime;
		nNowCardTime += nDeltaTime;
		
		// Past the idle limit, the hint turns on if a card fits, or is removed if none does.
		if (nNowCardTime > nShowCardTime)
		{
			if (IsHandShowCard() >= 0)
			{
				bShowCard = true;
			}
			else if (ShowCard != null)
			{
				nNowCardTime = 0.0f;
				bShowCard = false;
				ShowCard.destroy();
				ShowCard = null;
			}
		}

		// Only the local player sees the hint; creating it restarts the idle timer.
		if (bShowCard && m_nPlayerKind == GetPlayerMyIndex())
		{
			if (ShowCard == null)
			{
				ShowCard = new EffectParticle("show_card");
				ShowCard.setPosition(nCardXpos[m_nPlayerKind, m_nHandShowCard] + 43, nCardYpos[m_nPlayerKind, m_nHandShowCard] + 65);
				nNowCardTime = 0.0f;
				ShowCard.play(false);		
			}
			else if (ShowCard != null && ShowCard.isPlay() == false)
			{
				ShowCard.play(false);
			}
		}
		
		// The alarm follows bDeckAlarmAni: created once, replayed when it stops, destroyed when
		// the flag clears.
		if (bDeckAlarmAni == true)
		{
			if (DeckAlarm == null)
			{
				DeckAlarm = new EffectParticle("deck_alarm");
				DeckAlarm.setPosition(nCardNumXpos[m_nPlayerKind] + 34, nCardNumYpos[m_nPlayerKind] + 20);
				DeckAlarm.play(false);
			}
			else
			{
				if (DeckAlarm.isPlay() == false)
					DeckAlarm.play(false);
			}
		}
		else if (DeckAlarm != null)
		{
			DeckAlarm.destroy();
			DeckAlarm = null;
		}
	}
	
	/// <summary>
	/// Returns true when any card ends a move this frame; deck cards are drawn from last to first.
	/// </summary>
	public bool		draw()
	{
		if (MainApp.getInstance.bPlayerDraw == false)
		{
			return false;
		}
		
		bool bRet = false;
		
		for (int i = 0; i < 4; i++)
		{
			if (m_pOpenCard[i] != null)
			{
				m_pOpenCard[i].img.setZ(2.0f);
				if (m_pOpenCard[i].draw())
					bRet = true;
			}
		}
		
		for (int i = m_pCloseCard.Count - 1; i >= 0; i--)
		{
			if (m_pCloseCard[i] != null)
			{
				if (m_pCloseCard[i].draw())
					bRet = true;
			}
		}
		
		return bRet;
	}
	
	public void	clearEffectAll()
	{
		if (ShowCard != null)
		{
			nNowCardTime = 0.0f;
			bShowCard = false;
			ShowCard.destroy();
			ShowCard = null;
		}
		
		if (DeckAlarm != null)
		{
			bDeckAlarmAni = false;
			DeckAlarm.destroy();
			DeckAlarm = null;
		}
	}
	
	/// <summary>
	/// Re-evaluates the hint after a change: it is removed when no card fits, otherwise moved to
	/// the new slot.
	/// </summary>
	public void	ReomveShowCard()
	{
		if (ShowCard != null)
		{
			int		nNowHandShowCard;
			
			nNowHandShowCard = m_nHandShowCard;
			int nPlayerIndex = IsHandShowCard();
			if (nPlayerIndex < 0)
			{
				nNowCardTime = 0.0f;
				bShowCard = false;
				ShowCard.destroy();
				ShowCard = null;
			}
			else
			{
				ShowCard.setPosition(nCardXpos[m_nPlayerKind, m_nHandShowCard] + 43, nCardYpos[m_nPlayerKind, m_nHandShowCard] + 65);
			}
		}
	}
}
