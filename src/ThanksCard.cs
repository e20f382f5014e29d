/*
 * Thanks obstacle card. Clicks follow the shared item, match or miss routing. When the card leaves
 * the board through the hammer, the magnet or a match, it destroys its extra animation
 * _SoldierAni1 and removes the sprite SoldierAniPrefab1.
 */
using UnityEngine;
using SmoothMoves;
using Holoville.HOTween;
public class ThanksCard : CardData
{
	public ThanksCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
	{
		m_type = CardCommon.OBSTACLE_THANKS_CARD;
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
				
				SolitaireUtil.ItemEffectRun(this);

				if(Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
				{
					m_isbRemove = true;
					// Only the hammer and magnet remove the card, so only they tear down its
					// overlay; other items keep it.
					Object.DestroyObject(_SoldierAni1);
					c_util.RemoveSprite(SoldierAniPrefab1);
				}
				return;
			}
			
			//1\uD134\uACBD\uACFC\uB41C \uCE74\uB4DC\uAC00 \uB9DE\uB294\uC9C0 \uD655\uC778
			if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
			{
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.ThanksC, this);

				// The overlay is cleared after the move event is sent and before the card is
				// flagged for removal.
				Object.DestroyObject(_SoldierAni1);
				c_util.RemoveSprite(SoldierAniPrefab1);
				//\uCE74\uB4DC\uB97C \uC774\uB3D9\uD588\uC73C\uBBC0\uB85C \uC81C\uAC70
				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ThanksC, this);
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ThanksC, this);
		}
		
		base.ClickOn ();
	}
}
