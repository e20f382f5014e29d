/*
 * Thief card. Clicks follow the shared item, match or miss routing, and turncountSetting draws a
 * card from the deck every _thiefCount turns. The count is static, so every instance shares the
 * value from the most recent constructor call; getmummyCount returns it.
 */
using UnityEngine;
using SmoothMoves;
using Holoville.HOTween;

public class ThiefCard : CardData
{
	/// <summary>
	/// Static: constructing another ThiefCard overwrites the interval for all of them.
	/// </summary>
	public static int _thiefCount;
	public ThiefCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int __thiefCount)
	{
		_thiefCount = __thiefCount;
		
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
				
				// Only the hammer and magnet flag the card for removal; other items leave it in
				// place.
				if(Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
				{
					m_isbRemove = true;
				}
				return;
			}
			
			//1\uD134\uACBD\uACFC\uB41C \uCE74\uB4DC\uAC00 \uB9DE\uB294\uC9C0 \uD655\uC778
			if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
			{
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.ThiefC, this);

				//\uCE74\uB4DC\uB97C \uC774\uB3D9\uD588\uC73C\uBBC0\uB85C \uC81C\uAC70
				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ThiefC, this);
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ThiefC, this);
		}
		
		base.ClickOn ();
	}

	public void turncountSetting(int _turnCount)
	{
		bool ischencard = false;
		
		// Example: with a count of 4, turns 4 and 8 trigger a draw and turn 6 does not. A count of
		// 0 makes the modulo throw DivideByZeroException.
		if(_turnCount % _thiefCount == 0)
		{
			ischencard = true;
		}
		
		// Even on a trigger turn, nothing is drawn while the deck is empty.
		if(ischencard && Game.C_gameData.m_cardDeck.Count > 0)
		{
			Game.C_gameData.getCardNum();
		}
	}

	public static int getmummyCount()
	{
		return _thiefCount;
	}
}
