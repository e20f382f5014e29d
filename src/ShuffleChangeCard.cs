/*
 * Card that uses the shared item, match or miss click routing. It also draws a card from the deck
 * every _thiefCount turns through turncountSetting. The count is static, so every instance shares
 * the value from the most recent constructor call, and getmummyCount returns it.
 */
using UnityEngine;
using SmoothMoves;
using Holoville.HOTween;

public class ShuffleChangeCard : CardData
{
	/// <summary>
	/// Static: a later constructor call overwrites the interval for all instances.
	/// </summary>
	public static int _thiefCount;
	public ShuffleChangeCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int __thiefCount)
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
				
				if(Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
				{
					m_isbRemove = true;
				}
				return;
			}
			
			if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
			{
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.ShuffleC, this);

				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ShuffleC, this);
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ShuffleC, this);
		}
		
		base.ClickOn ();
	}

	public void turncountSetting(int _turnCount)
	{
		bool ischencard = false;
		
		// Example: with a count of 3, turns 3, 6 and 9 trigger a draw. A count of 0 makes the
		// modulo throw DivideByZeroException.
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
