/*
 * Random obstacle card that rerolls its own rank when activated. randomCardAction checks
 * activation and calls action, which picks a new rank, finds the card's slot in Game.m_cardDataArr
 * by position, updates the shared sprite arrays and starts a flip tween. When the tween completes
 * it calls changeEnd with the slot index and rank, which resets the rotation and replaces the
 * overlay with the spinning random animation. Clicks follow the shared item, match or miss routing
 * and clear _SoldierAni1 on removal.
 */
using UnityEngine;
using SmoothMoves;
using Holoville.HOTween;

public class RandomCard : CardData
{
	
	public bool _isEffect;
	public RandomCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
	{
		m_type = CardCommon.OBSTACLE_RANDOM_CARD;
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
			if(SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
			{
				C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.RandomC, this);
				Object.DestroyObject(_SoldierAni1);
				c_util.RemoveSprite(SoldierAniPrefab1);
				//\uCE74\uB4DC\uB97C \uC774\uB3D9\uD588\uC73C\uBBC0\uB85C \uC81C\uAC70
				m_isbRemove = true;
			}
			else
			{
				C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
				C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.RandomC, this);
			}
		}
		else
		{
			C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
			C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.RandomC, this);
		}
		
		base.ClickOn ();
	}

	public void randomCardAction()
	{
		// Inactive cards keep their rank; only an activated card rerolls.
		if(SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
		{
				
				action ();
		}
	}
	
	void action()
	{
		c_util.G_LOG (" action  " + m_value);

		// Random.Range with int bounds excludes the maximum, so this yields 1 to 13. A draw of 0
		// gives 1 and a draw of 12 gives 13.
		int randomkind = Random.Range (0, 13)+1;

		// Any value above CardCommon.CARD_NUMBER_THIRTEEN wraps to CardCommon.CARD_NUMBER_ONE.
		randomkind = randomkind > CardCommon.CARD_NUMBER_THIRTEEN ? CardCommon.CARD_NUMBER_ONE : randomkind;

		for (int k =0; k<Game.m_cardDataArr.Count; k++)
		{
			// Each non-null slot whose stored x, y and z equal this card's position is updated.
			if(Game.m_cardDataArr[k] != null && Game.m_cardDataArr[k].x ==   m_posX && Game.m_cardDataArr[k].y ==   m_posY && Game.m_cardDataArr[k].z ==   m_posZ )
			{
				Game.spCardNum[k] = randomkind;

				// Relative rotation tween lasting Game.moveSpeed. The slot index and new rank are
				// passed as OnComplete parameters so that changeEnd can reach the same card.
				HOTween.To(Game.spMapCards[k].transform, Game.moveSpeed,
				           new TweenParms()
				           .Prop("rotation", Quaternion.Euler (0, 180f, 0.5f), true)
				           .Loops(1)
				           .OnComplete(changeEnd, new object [] { k ,  randomkind})
				           );

				string modelName = null;

				// A face-down card shows a back sprite chosen by the active skin, while spCardName
				// below still receives the face name.
				if(m_isEvertCard)
				{
					if(game.define.GLOBAL_SM.Christmas_Card_Skin)
					{
						modelName = "christmas_card_back";
						
					}else if(game.define.GLOBAL_SM.bPatrick_Skin_Card)
					{
						modelName = "patrick_skin_back";
						
					}else
					{

						modelName = "Obj_card_flbackcard";				
					}
					
				}
				else if(game.define.GLOBAL_SM.Christmas_Card_Skin)
				{
					modelName = "christmas_card_" + Game.spCardColor[k] + randomkind;
					
				}else if(game.define.GLOBAL_SM.bPatrick_Skin_Card)
				{
					modelName = "patrick_" + Game.spCardColor[k] + randomkind;
					
				}else
				{
					// Face sprite names join a prefix, the slot's colour string and the rank, so
					// rank 7 ends in 7.
					modelName = "Obj_card_" + Game.spCardColor[k] + randomkind;	
				}

				Game.spMapCards[k].GetComponentInChildren<tk2dSprite>().SetSprite (modelName);

				if(game.define.GLOBAL_SM.Christmas_Card_Skin)
				{
					modelName = "christmas_card_" + Game.spCardColor[k] + randomkind;
					
				}else if(game.define.GLOBAL_SM.bPatrick_Skin_Card)
				{
					modelName = "patrick_" + Game.spCardColor[k] + randomkind;
					
				}else
				{

					modelName = "Obj_card_" + Game.spCardColor[k] + randomkind;	
				}

				Game.spCardName[k] = modelName;
				
				// The object name records slot and rank; slot 3 with rank 7 becomes card_3_num_7.
				Game.spMapCards[k].name = "card_"+k.ToString()+"_num_" + randomkind;
				Game.spMapCards[k].transform.localRotation =  Quaternion.Euler(0,180f,0);
			}
		}

		// m_value changes only after every slot is updated, then highlights are cleared and
		// recomputed for the new rank.
		m_value = randomkind;
		
		refreshCardState ();

		SolitaireUtil.removeHighlight ();

		SolitaireUtil.highlightCardCheck (false);
	}

	public void changeEnd (TweenEvent data)
	{
		// The parameters arrive in the order action packed them: slot index first, then rank.
		int i = (int)((object [])data.parms)[0];
		int kindnum = (int)((object [])data.parms)[1];
		
		c_util.G_LOG ("changeEnd"+i + " m_chang  "+kindnum);
		
		Game.spMapCards[i].transform.localRotation = Quaternion.Euler (Vector3.zero);

		// Any existing overlay is destroyed and both fields are nulled, so the block that follows
		// always loads a fresh obstacle_random animation.
		if(SoldierAniPrefab != null)
		{
			Object.DestroyObject(_SoldierAni);
			_SoldierAni = null;
			c_util.RemoveSprite(SoldierAniPrefab);
			SoldierAniPrefab = null;
		}

		if(SoldierAniPrefab == null)
		{
			SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle_random");
			
			_SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>();
			_SoldierAni.CrossFade ("obstacle_random_rotate");
			_SoldierAni.transform.parent = Game.spMapCards[i].transform; 	
			_SoldierAni.transform.localPosition = new Vector3(13f, 29f, -0.5f);
			_SoldierAni.transform.rotation =  Quaternion.Euler(0f,0f,0f);	
			_SoldierAni.transform.localScale = new Vector3(1f, 1f, 1f);
			_SoldierAni.RegisterUserTriggerDelegate(LiveUserTrigger1);
			_SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
		}

		// When the second overlay exists, it is levelled again after the flip.
		if(SoldierAniPrefab1 != null)
		{
			_SoldierAni1.transform.rotation =  Quaternion.Euler(0f,0f,0f);	
		}
	}
}
