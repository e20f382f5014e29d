using UnityEngine;

public class HoldArea:tk2dSprite
{
	/* hold having card */
	public HoldCard m_holdCard;
	
	/* index */ 
	public static int m_index;
	
	/* index of this area */
	private int m_slotIndex;
	
	/* is use Able */
	public bool m_isUseAble;

	/* card event manager */
	public CardEventManager C_CardEventManager = new CardEventManager();

	/**
	 * constructor
	 */
	public HoldArea(int _index)
	{
		// m_index is static, so every HoldArea shares one index; each area keeps its own copy
		// for the slot rule.
		m_index = _index;	
		m_slotIndex = _index;
		
		this.stateSetting();
	}

	/***
	 * init hold area
	 */
	public void init()
	{
		// Clears the held card without sending an event; init also re-enables the slot before the
		// lock check, reinit does not.
		if(m_holdCard != null)
		{
			// have card
			m_holdCard = null;
		}
		
		this.m_isUseAble = true;
		this.stateSetting();
	}

	/***
	 * undo시 사용하는 init
	 */
	public void reinit()
	{
		if(m_holdCard != null)
		{
			// have card
			m_holdCard = null;
		}
		this.stateSetting();
	}

	/***
	 * state setting
	 * 왼쪽 가장자리부터 index가 0부터 시작하기 때문에
	 * 1보다 클 경우만 상태를 check하면 된다. 
	 */
	private void stateSetting()
	{
		// Without the hold bonus only indices 0 and 1 stay usable; this never sets the flag back
		// to true.
		if(!Game.C_gameData.m_IsHoldPlus && m_slotIndex > 1)
		{
			this.m_isUseAble = false;
		}
	}
	
	/**
	 * @methood to click
	 */
	public void ClickOn()
	{	
		// Holding is refused while exactly one shuffle-card history entry remains, and while the
		// draw card is a joker.
		if(Game.C_gameMannager.getShuffleCardHistorySize() == 1)
		{
			// history is one remend
			return;
		}
		else if(Game.C_shuffleCard.m_value == CardCommon.CARD_NUMBER_JOKER)
		{
			// joker state is not moveable
			return;
		}

		if(CardMotion.IS_PLAYING_MOTION)
		{
			// playing motion not do this
			return;
		}
		
		if(Game.C_flipoverUtil.isFlipovering())
		{
			// flip over playing
			return;
		}
		
		// is exception check
		this.m_isUseAble = (this.m_holdCard == null);
		this.stateSetting();
		// The flag is recomputed just above, so a locked or occupied slot takes no card.
		if(this.m_isUseAble)
		{// ok to check no using
			// An occupied slot takes no new card.
			if(this.m_holdCard == null)
			{// is not have card
				
				// add undo count setting
				Game.C_undoWindow.undoAfterAddCount();
				
				// game mannager shuffle card have last history
				int _value = Game.C_gameMannager.getShuffleCardLastHistory(true);
				
				// add hold card
				this.m_holdCard = Game.addHoldCard(_value, this);
				
				// calc setting for have card
				Game.beforSuffleCardSetting(false);
								
				// event send 
				this.C_CardEventManager.sendEvent(CardEvent.HOLD_IN, null, CardEventManager.HoldA,this);
				
				// is using 
				this.m_isUseAble = false;
				
				// Game keeps only the most recently held card, so a second hold overwrites this
				// reference.
				Game.m_holdCard = this.m_holdCard;
				Game.HoldDeck(_value);
				
				// effect sound
				if(game.define.GLOBAL_SM.EFF_ON)
				{
					AudioController.Play(SOUND_TYPE.INGAME_EFF9);
				}
			}			
			
			// cardPointer setting
			Game.pointerExposeSetting();
			
			// highlight setting
			SolitaireUtil.highlightCardCheck(false);
		}
	}
}
