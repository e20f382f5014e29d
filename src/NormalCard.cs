/*
 * Plain playable card. A click on an activated card is handled one of three ways: an active item
 * consumes it, it moves when CheckOneDifference accepts it against the shuffle card, or it reports
 * a miss with a swing animation. Mission cards also drop their mission sprite when they leave the
 * board.
 */
using UnityEngine;


public class NormalCard : CardData 
{
	public NormalCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
	{
		NormalCardinit(_x, _y, _z, _value, _isMissionCard, _isEvertCard);
	}
	
	/// <summary>
	/// Public so that a card can be reset in place. It fixes the type to TYPE_NORMAL_CARD before
	/// handing the rest to init.
	/// </summary>
	public void NormalCardinit(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
	{
		m_type = CardCommon.TYPE_NORMAL_CARD;
		
		init (_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
	}

	override public void ClickOn ()
	{
		c_util.G_LOG ("    NormalCard     + ClickOn "+Game.C_shuffleCard + " value "+m_value +" m_posX  "+m_posX+"   m_posY  "+m_posY + "  m_isbRemove "+m_isbRemove+ m_isTimerCard);

		if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
		{
			//\uC544\uC774\uD15C \uCE74\uB4DC\uC778\uC9C0 \uD655\uC778
			if(SolitaireUtil.CheckItemUseing())
			{
				Game.b_itemPlay = true;
				
				SolitaireUtil.ItemEffectRun(this);
				
				if(m_isMissionCard)
				{
					c_util.RemoveSprite(MissionAniPrefab);
				}
				
				// Only the hammer and magnet flag the card for removal; other items run their
				// effect and leave it on the board.
				if(Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
				{
					m_isbRemove = true;
				}
				// The item path returns before base.ClickOn, so the base handler runs only for
				// match and miss clicks.
				return;
			}
			
			//1\uD134\uACBD\uACFC\uB41C \uCE74\uB4DC\uAC00 \uB9DE\uB294\uC9C0 \uD655\uC778
			if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
			{
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.NormalC, this);
				
				// On a move, a mission card clears both its animation and its mission sprite.
				if(m_isMissionCard)
				{	
					RemoveAni();
					c_util.RemoveSprite(MissionAniPrefab);
				}
				
				//\uCE74\uB4DC\uB97C \uC774\uB3D9\uD588\uC73C\uBBC0\uB85C \uC81C\uAC70
				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.NormalC, this);
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.NormalC, this);
		}
		
		base.ClickOn ();

	}
}
