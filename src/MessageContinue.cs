/*
 * Runs the continue popup shown when a round fails, either on a bomb card or on an empty deck.
 * typeSetting pauses play through Game flags, replaces any earlier popup with the matching prefab
 * and sets the failure state. The bomb, buy and quit handlers each close the popup and clear
 * b_buyitem, so the next opening plays its sound again. For the empty-deck case, ItemBuySetting
 * lays out the owned-item slots before the open animation starts.
 */
using UnityEngine;
using game.define;

/// <summary>
/// 컨티뉴 팝업, 각각 구매, 퀴트, 게임오버의 3가지 상황에 대하여 핸들러 함수를 가지고 있음
/// </summary>
public class MessageContinue : MonoBehaviour
{
	/// <summary>
	/// Set to 9 by timerinit, which init calls.
	/// </summary>
	public int m_continueCount;

	public GameObject ContinuePopup ;
	/// <summary>
	/// True once an opening sound has played; cleared by every handler here and by the
	/// card-purchase alarm.
	/// </summary>
	public bool b_buyitem;

	// 보유 아이템 이미지
	public GameObject ItemMag;
	public GameObject ItemWand;
	public GameObject ItemHammer;

	public void init ()
	{
		timerinit();
		b_buyitem = false;
	}

	/// <summary>
	/// 컨티뉴창 표현
	/// </summary>
	/// <param name="_isBombType">true=폭탄 카드, false=카드 소진</param>
	public void typeSetting( bool _isBombType )
	{
		Game.b_Popup = true; // 팝업구매
		Game.b_ClockState = true;//게임시간 !

		GLOBAL_SM.Mission_Result = Game.C_missionInfoWindow.getMissionState();

		Game.b_SlidePopup = true;

		if ( _isBombType )
		{
			// Any popup left from an earlier call is destroyed first, so only one continue prefab
			// exists at a time.
			if ( ContinuePopup != null )
			{
				GameObject.DestroyObject( ContinuePopup );
			}

			Game.background_black.SetActive(true); // 팝업백
			ContinuePopup = c_util.LoadPopupPrefab( "ingame_popup", "InGame/ngui/03_continue", "tk2dCamera" );
			GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_FAIL_BOMB;

			c_util.popupAniStart( ContinuePopup, true );
		}
		else
		{
			if ( ContinuePopup != null )
			{
				GameObject.DestroyObject( ContinuePopup );
			}

			GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_FAIL_CARD_EMPTY;

			Game.background_black.SetActive(true); // 팝업백
			ContinuePopup = c_util.LoadPopupPrefab( "ingame_popup", "InGame/ngui/02_01_buyitem", "tk2dCamera" );

			ItemBuySetting();
			c_util.popupAniStart( ContinuePopup, true );
		}

		// The sound plays once per opening cycle: a second typeSetting before a handler clears
		// b_buyitem stays silent.
		if( !b_buyitem )
		{
			if( GLOBAL_SM.EFF_ON) 
			{
				AudioController.Play( SOUND_TYPE.INGAME_EFF28 );
			}
			
			b_buyitem = true;
		}
	}

	public void timerinit()
	{
		m_continueCount = 9;
	}

	/// <summary>
	/// 카드폭탄의 문제를 해결하며 폭탄카드를 원위치 시킴
	/// </summary>
	public void onTryBomb()
	{
		bombExchangeComplete();
		closePopup();
		Game.C_gameData.m_FailCode = -1;
		
		b_buyitem = false;
		Game.b_buybomb = false;
	}
	
	private void bombExchangeComplete()
	{
		SolitaireUtil.bombCardRecover();
		
		Game.pointerExposeSetting();
		SolitaireUtil.highlightCardCheck(false);
	}

	public void onTryQuit()
	{
		closePopup();
		b_buyitem = false;
	}

	public void onTryBuy()
	{
		Game.C_gameData.m_FailCode = -1;
		exchangeComplete();
		// Each bought continue lowers the message window's extra-card limit by one.
		Game.C_messageWindow.extraCardBuyLimit--;
		closePopup();
		
		b_buyitem = false;
	}
	
	private void exchangeComplete()
	{
		Game.C_gameData.Use_AddCard++;
		GAME_STATE.CURRENT_LOG_ADD_CARD = Game.C_gameData.Use_AddCard;
		// Buying cards also puts a bomb card back, as the bomb handler does.
		SolitaireUtil.bombCardRecover();
		
		if(CONST_VALUE.UI_UX_CHANGE)
		{
			// Ten cards fly from the horizontal screen centre, 150 scaled units up; the older
			// layout starts 80 scaled units further right.
			Game.addCardEffect(10, new Vector2(Screen.width / 2, 150 * CONST_VALUE.SCALE_Y), -1);
		}
		else
		{
			Game.addCardEffect(10, new Vector2(Screen.width / 2 + 80 * CONST_VALUE.SCALE_X, 150 * CONST_VALUE.SCALE_Y), -1);
		}
		
		Game.FlbackCardDeck();
		
		Game.pointerExposeSetting();


		// Only the mission panel is reinitialised here; unlike the card-purchase alarm, no success
		// check follows.
		if (Game.C_gameData.m_missionData != null && Game.C_gameData.m_missionData[GameCommon.MISSION_TYPE_TIME] != 0)
		{
			Game.C_missionInfoWindow.init(Game.C_gameData.m_missionData);
		}
		
		SolitaireUtil.highlightCardCheck(false);
	}

	public void closePopup()
	{
		c_util.InGamepopupCloseAniStart( ContinuePopup, true );
		Game.b_Popup = false;
	}

	public void ItemBuySetting()
	{
		c_util.G_LOG( "ItemBuySetting  " + game.define.GLOBAL_SM.max_level );
		
		// The popup is activated because GameObject.Find returns only active objects, so the item
		// slots below could not be found otherwise; it is deactivated again at the end.
		ContinuePopup.SetActive(true);
		
		ItemMag = GameObject.Find("01_mag");
		ItemWand = GameObject.Find("02_wand");
		ItemHammer = GameObject.Find("03_hammer");
		
		
		// Unlock levels are checked in ascending order: below the first none of the items show,
		// below the second only the hammer, below the third the hammer and wand, otherwise all
		// three.
		if ( GLOBAL_SM.max_level < SHOP.INGAME_ITEM_UNLOCK_LEVEL[0] ) // 보유 아이템 없음
		{
			ItemMag.SetActive(false);
			ItemWand.SetActive(false);
			ItemHammer.SetActive(false);
			
			GameObject.Find("txt_name").transform.localPosition = new Vector3(0 ,-51 , 0);
			GameObject.Find("txt_name_1").transform.localPosition = new Vector3(0 ,50 , 0);
		}
		else if ( GLOBAL_SM.max_level < SHOP.INGAME_ITEM_UNLOCK_LEVEL[1] ) // 보유 아이템 망치
		{
			ItemMag.SetActive(false);
			ItemWand.SetActive(false);
			ItemHammer.SetActive(true);
			
			// A lone hammer is placed at x = -129.
			ItemHammer.transform.localPosition = new Vector3(-129 ,0,0);
			
			
			// With no hammers the count badge is hidden and the plus button stays; with some, the
			// plus button is hidden and the badge shows the number.
			if ( Game.C_gameData.m_hammerItemNum == 0)
			{
				GameObject.Find("03_hammer/clip_item_count").SetActive(false);
			}
			else
			{
				GameObject.Find("03_hammer/btn_plus").SetActive(false);
				GameObject.Find("03_hammer/clip_item_count/count").GetComponentInChildren<UILabel>().text = Game.C_gameData.m_hammerItemNum.ToString();
			}
		}
		else if ( GLOBAL_SM.max_level < SHOP.INGAME_ITEM_UNLOCK_LEVEL[2] ) // 보유 아이템 망치, 요술봉
		{
			ItemMag.SetActive(false);
			ItemWand.SetActive(true);
			ItemHammer.SetActive(true);
			
			// The wand keeps its original distance from the hammer: if it started 120 to the
			// right, it ends at -69 + 120 = 51.
			Vector3 wandOffset = ItemWand.transform.localPosition - ItemHammer.transform.localPosition;
			ItemHammer.transform.localPosition = new Vector3(-69 ,0,0);
			ItemWand.transform.localPosition = ItemHammer.transform.localPosition + wandOffset;
			
			
			if ( Game.C_gameData.m_hammerItemNum == 0)
			{
				GameObject.Find("03_hammer/clip_item_count").SetActive(false);
			}
			else
			{
				GameObject.Find("03_hammer/btn_plus").SetActive(false);
				GameObject.Find("03_hammer/clip_item_count/count").GetComponentInChildren<UILabel>().text = Game.C_gameData.m_hammerItemNum.ToString();
			}
			
			if ( Game.C_gameData.m_numberChangeItemNum == 0)
			{
				GameObject.Find("02_wand/clip_item_count").SetActive(false);
			}
			else
			{
				GameObject.Find("02_wand/btn_plus").SetActive(false);
				GameObject.Find("02_wand/clip_item_count/count").GetComponentInChildren<UILabel>().text = Game.C_gameData.m_numberChangeItemNum.ToString();
			}
		}
		else // 보유 아이템 모두
		{
			if ( Game.C_gameData.m_hammerItemNum == 0)
			{
				GameObject.Find("03_hammer/clip_item_count").SetActive(false);
			}
			else
			{
				GameObject.Find("03_hammer/btn_plus").SetActive(false);
				GameObject.Find("03_hammer/clip_item_count/count").GetComponentInChildren<UILabel>().text = Game.C_gameData.m_hammerItemNum.ToString();
			}
			
			if ( Game.C_gameData.m_numberChangeItemNum == 0)
			{
				GameObject.Find("02_wand/clip_item_count").SetActive(false);
			}
			else
			{
				GameObject.Find("02_wand/btn_plus").SetActive(false);
				GameObject.Find("02_wand/clip_item_count/count").GetComponentInChildren<UILabel>().text = Game.C_gameData.m_numberChangeItemNum.ToString();
			}
			
			if ( Game.C_gameData.m_magnetItemNum == 0)
			{
				GameObject.Find("01_mag/clip_item_count").SetActive(false);
			}
			else
			{
				GameObject.Find("01_mag/btn_plus").SetActive(false);
				GameObject.Find("01_mag/clip_item_count/count").GetComponentInChildren<UILabel>().text = Game.C_gameData.m_magnetItemNum.ToString();
			}
		}
		
		ContinuePopup.SetActive(false);
	}
}
