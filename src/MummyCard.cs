/*
 * Mummy obstacle card that must be clicked a set number of times before it can be played onto the
 * shuffle card. ClickOn sends each click on an activated card down one of three paths. An active
 * item consumes the card; a positive count absorbs the click and advances the game; a zero count
 * lets the one-step match decide between a move and a miss. When the count reaches zero,
 * SoldierEffect plays the shield-out animation on the card's map object.
 */
using UnityEngine;
using SmoothMoves;
using Holoville.HOTween;

public class MummyCard : CardData
{
	/// <summary>
	/// Clicks still needed before the card can match. Set by the constructor, decremented in
	/// ClickOn and returned by getmummyCount.
	/// </summary>
	public int _mummyCount;

	/// <summary>
	/// Effect kinds for SoldierEffect. Only TYPE_UNLOCK does anything; TYPE_MISS falls through its
	/// case with no effect.
	/// </summary>
	private const int TYPE_MISS = 1;
	private const int TYPE_UNLOCK = 2;

	public MummyCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int __mummyCount)
	{
		m_type = CardCommon.OBSTACLE_MUMMY_CARD;

		_mummyCount = __mummyCount;

		init (_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
	}

	override public void ClickOn ()
	{
		c_util.G_LOG (" MummyCard + ClickOn ");

		if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
		{
			//\uC544\uC774\uD15C \uCE74\uB4DC\uC778\uC9C0 \uD655\uC778
			if(SolitaireUtil.CheckItemUseing())
			{
				Game.b_itemPlay = true;
				
				SolitaireUtil.ItemEffectRun(this);

				// Unlike the other card types here, the item path also advances the game through
				// nextCard. It then returns without reaching base.ClickOn.
				Game.nextCard(null, false);
				
				if(Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
				{
					m_isbRemove = true;
				}
				return;
			}
			
			// A positive count absorbs the click whatever the card's value. Example: built with 2,
			// the first click leaves 1, the second leaves 0 and plays the unlock animation, and
			// only the third is checked against the shuffle card. When isHat is set, the count is
			// skipped and the click goes straight to the match check.
			if(_mummyCount > 0 && !isHat)
			{
				_mummyCount--;
				if(_mummyCount == 0)
				{
					SoldierEffect(TYPE_UNLOCK);
				}
				
				// The absorbed click still advances the game, the same way the item path does.
				Game.nextCard(null, false);
			}
			else
			{	
				//1\uD134\uACBD\uACFC\uB41C \uBBF8\uC774\uB77C\uCE74\uB4DC\uAC00 \uB9DE\uB294\uC9C0 \uD655\uC778
				if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
				{
					C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.MummyC, this);
					
					//\uCE74\uB4DC\uB97C \uC774\uB3D9\uD588\uC73C\uBBC0\uB85C \uC81C\uAC70
					m_isbRemove = true;
				}
				else
				{
					C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
					C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.MummyC, this);
				}
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.MummyC, this);
		}
		
		
		base.ClickOn ();
	}

	void SoldierEffect(int _type)
	{
		GameObject temGameObj = getSoldier();
		c_util.G_LOG (" SoldierEffect   " + m_cardColor);
		// Index of this card in the Game map arrays. It is used below to parent the animation
		// under the card's sprite object.
		int i = Game.getcard (m_posX, m_posY, m_posZ);
		switch(_type)
		{
		case TYPE_UNLOCK:
			// With an item active, the shield animation plays only for the hammer or magnet, and
			// any other item leaves it out. ClickOn calls this only on paths where its own
			// CheckItemUseing test was false.
			if(SolitaireUtil.CheckItemUseing())
			{
				if(Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
				{
					string ani = "obstacle1_blue_shield_out";
					
					
					// Blue is the default, and red cards switch to the red variant of the same
					// animation.
					if (m_cardColor == CardData.RED_CARD)
					{
						ani = "obstacle1_red_shield_out";
					}
					
					// An animation left from before is removed through RemoveAni before a new one
					// is loaded into SoldierAniPrefab.
					if(SoldierAniPrefab != null)
					{
						RemoveAni ();
					}
					
					SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle1_shield");
					
					_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>();
					_SoldierAni.CrossFade(ani);
					// Parenting to the card's map object makes the animation follow the card, and
					// the local offset is measured from that card.
					_SoldierAni.transform.parent = Game.spMapCards[i].transform; 	
					_SoldierAni.transform.localPosition = new Vector3(-0.5f, 3, -0.35f);
					_SoldierAni.transform.rotation =  Quaternion.Euler(0f,0f,0f);		
					_SoldierAni.RegisterUserTriggerDelegate(LiveUserTrigger3);
					_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
					
					playShield = true;
				}
			}
			else
			{
				string ani = "obstacle1_blue_shield_out";
				
				
				if (m_cardColor == CardData.RED_CARD)
				{
					ani = "obstacle1_red_shield_out";
				}
				
				if(SoldierAniPrefab != null)
				{
					RemoveAni ();
				}
				
				SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle1_shield");
				
				_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>();
				_SoldierAni.CrossFade(ani);
				_SoldierAni.transform.parent = Game.spMapCards[i].transform; 	
				_SoldierAni.transform.localPosition = new Vector3(-0.5f, 3, -0.35f);
				_SoldierAni.transform.rotation =  Quaternion.Euler(0f,0f,0f);		
				_SoldierAni.RegisterUserTriggerDelegate(LiveUserTrigger3);
				_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
				
				playShield = true;
			}
			break;
		case TYPE_MISS:
			break;
		}
	}

	public int getmummyCount()
	{
		return _mummyCount;
	}
}
