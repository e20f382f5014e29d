/*
 * Joker obstacle card. When it is played, either by an item or by a valid one-step match, its
 * value becomes CardCommon.CARD_NUMBER_JOKER before the effect or move event goes out, and any
 * other click is reported as a miss.
 */
using UnityEngine;
using SmoothMoves;
using Holoville.HOTween;
public class OjokerCard : CardData
{
	public OjokerCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
	{
		m_type = CardCommon.OBSTACLE_JOKER_CARD;
		init (_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
	}

	override public void ClickOn ()
	{
		if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
		{
			//\uC544\uC774\uD15C \uCE74\uB4DC\uC778\uC9C0 \uD655\uC778
			if(SolitaireUtil.CheckItemUseing())
			{
				Game.b_itemPlay = true;
				
				//\uC870\uCEE4 \uC810\uD504\uB85C \uBCC0\uACBD
				m_value = CardCommon.CARD_NUMBER_JOKER;
				// The joker value is copied into Game.clicknum before ItemEffectRun is called.
				Game.clicknum = m_value;
				SolitaireUtil.ItemEffectRun(this);
				
				if(Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
				{
					m_isbRemove = true;
				}
				return;
			}
			
			// The match is tested against the card's original value. Only after it passes is the
			// value swapped to the joker and the state refreshed, ahead of the move event.
			if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
			{
				//\uC870\uCEE4 \uC810\uD504\uB85C \uBCC0\uACBD
				m_value = CardCommon.CARD_NUMBER_JOKER;
				refreshCardState();
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.OjokerC, this);
				
				RemoveAni();
				
				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.OjokerC, this);
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.OjokerC, this);
		}
		
		base.ClickOn ();
	}
}
