/**
 * Description
 *		중앙에 중앙에 표시
 *		아이템이 다 사용되고 점수 올라가는 표시
 */
using UnityEngine;
using Holoville.HOTween;
using SmoothMoves;

public class ItemApplyEffect : tk2dSprite {

	/// <summary>
	/// effectPlay parses these with int.Parse: "0" selects the joker effect and "1" the score
	/// effect. Other numbers do nothing, and non-numeric text throws FormatException.
	/// </summary>
	public static string ADD_JOKER_EFFECT = "0";
	public static string SCORE_PLUS_EFFECT = "1";
	
	public GameObject ItemApplyPrefab = null;
	public GameObject ItemApplyJokerPrefab = null;
	
	public BoneAnimation _ItemApplyAni;
	public BoneAnimation _ItemApplyJokerAni;
	
	
	public void effectPlay(string _type)
	{
		switch (int.Parse(_type))
		{
			case 0: // 조커
				// The effect loads only while no joker effect object is held, and nothing here
				// sets the field back to null.
				if(ItemApplyJokerPrefab == null)
				{
					ItemApplyJokerPrefab = c_util.LoadSmoothMoves("e_item_joker");
					// Parenting to spJoker2 makes the effect follow the second joker sprite, drawn
					// 10 units toward negative z from it.
					ItemApplyJokerPrefab.transform.parent = Game.spJoker2.transform;
					ItemApplyJokerPrefab.transform.localPosition = new Vector3(0,0,-10);
					_ItemApplyJokerAni = ItemApplyJokerPrefab.GetComponent<BoneAnimation>();
					_ItemApplyJokerAni.CrossFade("e_item_joker");
					_ItemApplyJokerAni.RegisterUserTriggerDelegate(this.LiveUserTrigger);
        			_ItemApplyJokerAni.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
				}
				break;
			case 1: // 스코어 +
				if(ItemApplyPrefab == null)
				{
					GameObject goScoreboard = GameObject.Find("board_score");
					ItemApplyPrefab = c_util.LoadSmoothMoves("e_plus_score");
					ItemApplyPrefab.layer = 8;
					ItemApplyPrefab.transform.parent = goScoreboard.transform;
					if (game.define.CONST_VALUE.UI_UX_CHANGE)
					{
						ItemApplyPrefab.transform.localPosition = new Vector3 (-305f,
						-310f,
						-20);
					}
					else
					{
					ItemApplyPrefab.transform.localPosition = new Vector3 (-351f,
					-232f,
					-20);
					}
					ItemApplyPrefab.transform.localScale = new Vector3(1,1,1);
					_ItemApplyAni = ItemApplyPrefab.GetComponent<BoneAnimation>();
					// This checks the same flags in the same order as
					// RemainJokerEffect.setScoreText, which applies the 1.5, 1.2 and 1.3
					// multipliers. When neither flag is set, no clip is cross-faded.
					if(Game.C_gameData.m_IsMultiply && Game.C_gameData.m_IsScoreUp)
					{
						_ItemApplyAni.CrossFade("e_plus_score_50");
					}
					else if(Game.C_gameData.m_IsMultiply)
					{
						_ItemApplyAni.CrossFade("e_plus_score_20");
					}
					else if(Game.C_gameData.m_IsScoreUp)
					{
						_ItemApplyAni.CrossFade("e_plus_score_30");
					}
				}
				break;
		}
	}
	
	
	/// <summary>
	/// Destroys each effect's BoneAnimation component before removing its object. The fields keep
	/// their references afterwards.
	/// </summary>
	public void init()
	{
		if (ItemApplyJokerPrefab != null)
		{
			UnityEngine.Object.DestroyObject(_ItemApplyJokerAni);
			c_util.RemoveSprite(ItemApplyJokerPrefab);
		}
		if (ItemApplyPrefab != null)
		{
			UnityEngine.Object.DestroyObject(_ItemApplyAni);
			c_util.RemoveSprite(ItemApplyPrefab);
		}
	}
	
	// animation compelte
    public void LiveUserTrigger( UserTriggerEvent utEvent ) {
        // Only the joker effect registers this delegate. The score effect is removed only through
        // init.
        if( utEvent.tag == "item_joker_end" )
        {
        	UnityEngine.Object.DestroyObject(_ItemApplyJokerAni);	
        	c_util.RemoveSprite(ItemApplyJokerPrefab);	
        }
		
    }
    public void LiveColliderTrigger(ColliderTriggerEvent ctEvent)
    {
    	c_util.G_LOG("  ctEvent.tag  " + ctEvent.tag);
    	if(ctEvent.tag=="Attack")
	    {
	    	c_util.G_LOG(" Attack "); 
	    	if(ctEvent.triggerType==ColliderTriggerEvent.TRIGGER_TYPE.ENTER)
	    	{ 
	    	}
	    }
    }
}
