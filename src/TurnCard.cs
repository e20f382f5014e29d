/*
 * Countdown obstacle card that can be played only once its turn counter has run out.
 * turncountSetting either redraws the count sprite for the current value or counts an activated
 * card down one step and updates the sprite. The step from 1 to 0 removes the count overlays and
 * plays the knight out animation. ClickOn accepts a one-step match only when the counter is zero
 * or below; otherwise it reports a miss.
 */
using UnityEngine;
using SmoothMoves;
using Holoville.HOTween;

public class TurnCard : CardData
{
	/// <summary>
	/// Turns left before the card is playable, drawn as the sprite obstacle_count followed by this
	/// number.
	/// </summary>
	public int _turnCount;
	public bool _isEffect;
	public TurnCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int __turnCount)
	{
		m_type = CardCommon.OBSTACLE_TURN_CARD;

		_turnCount = __turnCount;
		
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
					Object.DestroyObject(_SoldierAni1);
					c_util.RemoveSprite(SoldierAniPrefab1);
				}
				return;
			}
			
			//1\uD134\uACBD\uACFC\uB41C \uCE74\uB4DC\uAC00 \uB9DE\uB294\uC9C0 \uD655\uC778
			if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) && _turnCount <= 0)
			{
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.TurnC, this);
				Object.DestroyObject(_SoldierAni1);
				c_util.RemoveSprite(SoldierAniPrefab1);
				//\uCE74\uB4DC\uB97C \uC774\uB3D9\uD588\uC73C\uBBC0\uB85C \uC81C\uAC70
				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.TurnC, this);
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.TurnC, this);
		}
		
		base.ClickOn ();
	}

	public void turncountSetting(bool _init = false)
	{
		// With _init set, the sprites are redrawn for the current count and the count itself is
		// left unchanged.
		if(_init)
		{
			if(m_flcard2 != null && m_flcard2.activeSelf)
			{
				m_flcard2.GetComponentInChildren<tk2dSprite>().SetSprite("obstacle_count"+_turnCount);
			}
			
			if(flcard2 != null && flcard2.activeSelf)
			{
				flcard2.GetComponentInChildren<tk2dSprite>().SetSprite("obstacle_count"+_turnCount);
			}
		}
		else
		{
			
			// Only activated cards count down. A count already at 0 or below falls through both
			// branches unchanged.
			if(m_isActivation)
			{
				// Example: starting at 3, successive calls give 2 and then 1, drawing
				// obstacle_count2 and obstacle_count1. The next call reaches 0 and plays the
				// knight animation.
				if(_turnCount > 1)
				{
					_turnCount --;
					
					if(m_flcard2 != null && m_flcard2.activeSelf)
					{
						m_flcard2.GetComponentInChildren<tk2dSprite>().SetSprite("obstacle_count"+_turnCount);
					}
					
					if(flcard2 != null && flcard2.activeSelf)
					{
						flcard2.GetComponentInChildren<tk2dSprite>().SetSprite("obstacle_count"+_turnCount);
					}
					
				}
				else if(_turnCount == 1)
				{
					_turnCount = 0;
					
					// At zero, both count overlays are removed so no number stays on the card.
					if(flcard != null)
					{
						c_util.RemoveSprite(flcard);	
					}
					
					if(flcard2 != null)
					{
						c_util.RemoveSprite(flcard2);	
					}
					
					// Slot of this card in the Game map arrays, used to parent the knight
					// animation under its sprite object.
					int i = Game.getcard (m_posX, m_posY, m_posZ);
					
					SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle_count_knight");
					
					_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>();
					_SoldierAni.CrossFade ("obstacle_count_out");
					_SoldierAni.transform.parent = Game.spMapCards[i].transform; 	
					_SoldierAni.transform.localPosition = new Vector3(0, 3f, -0.3f);
					_SoldierAni.transform.rotation =  Quaternion.Euler(0f,0f,0f);		
					_SoldierAni.RegisterUserTriggerDelegate(LiveUserTrigger1);
					_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
					
				}
			}
		}
	}
}
