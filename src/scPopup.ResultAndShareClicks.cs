/*
 * Handles popup clicks for results, "need more" prompts and sharing, and applies shop purchases to
 * the shared game state. buyItem branches on a shop category and an item index. It changes lives,
 * magic-shop flags, key count or in-game item stock. For guests it then deducts jewels, adds coins
 * and saves locally, and finally refreshes either the lobby counters or the in-game jewel display.
 * NeedMoreClick either builds the friend grid for asking lives or prices a life-store item. A
 * priced item is sent to the server exchange when logged in, or passed straight to buyItem
 * otherwise. PopupSequenceSave pushes popup ids onto the front of the shared popupSequence list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;


public partial class scPopup : MonoBehaviour {

	/// <summary>
	/// _type1 selects the category (0 coin shop, 1 life shop, 2 magic shop, 3 stage key, 4 in-game
	/// item) and _type2 the item within it. _honey is the jewel cost and _coin the coins gained.
	/// Both are applied after the switch, for guests only.
	/// </summary>
	private void buyItem(int _honey, int _coin, int _type1, int _type2)
	{

		c_util.L_LOG (" type1  "+ _type1 +"  type2  "+ _type2);
		switch(_type1){

		case 0: // coin_shop
			// Lobby counters are only touched outside the running game state.
			if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START) {
				scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
				scLobby.Instance.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
			}
			if( game.define.GLOBAL_SM.EFF_ON == true ){
				AudioController.Play(SOUND_TYPE.COMMON_EFF5); //sound	
			}
		break;
		
		// 라이프 상점		
		case 1: // life_shop
			switch(_type2){
			case 0:
				game.define.GLOBAL_SM.lifeCnt++; //+1
				
				// The buy buttons are hidden by threshold. At 99 or more, buttons 0 to 2 are
				// hidden; above 96, buttons 1 and 2; above 94, button 2 only. Example: lifeCnt 95
				// hides only button 2, and 97 hides 1 and 2.
				if( game.define.GLOBAL_SM.lifeCnt >= 99 ){
					for( int i=0; i<3; i++)
						life_buy_btn[i].SetActive(false);
				}else if( game.define.GLOBAL_SM.lifeCnt > 96 ){
					for( int i=1; i<3; i++)
						life_buy_btn[i].SetActive(false);
				}else if( game.define.GLOBAL_SM.lifeCnt > 94 ){
					life_buy_btn[2].SetActive(false);		
				}
				c_data.saveLifeTime();
			break;
			
			case 1:
				
				game.define.GLOBAL_SM.lifeCnt += 3; //+3
				
				if( game.define.GLOBAL_SM.lifeCnt >= 99 ){
					for( int i=0; i<3; i++)
						life_buy_btn[i].SetActive(false);
				}else if( game.define.GLOBAL_SM.lifeCnt > 96 ){
					for( int i=1; i<3; i++)
						life_buy_btn[i].SetActive(false);
				}else if( game.define.GLOBAL_SM.lifeCnt > 94 ){
					life_buy_btn[2].SetActive(false);		
				}
				c_data.saveLifeTime();
			break;
			
			case 2:
				// Adds LIFE_MAX on top of the current count rather than setting it, so the count
				// can exceed LIFE_MAX.
				game.define.GLOBAL_SM.lifeCnt += game.define.GAME_STATE.LIFE_MAX; // 풀 충전
				if( game.define.GLOBAL_SM.lifeCnt >= 99 ){
					for( int i=0; i<3; i++)
						life_buy_btn[i].SetActive(false);
				}else if( game.define.GLOBAL_SM.lifeCnt > 96 ){
					for( int i=1; i<3; i++)
						life_buy_btn[i].SetActive(false);
				}else if( game.define.GLOBAL_SM.lifeCnt > 94 ){
					life_buy_btn[2].SetActive(false);		
				}
				c_data.saveLifeTime();
				
				// Restart refill runs only while in GAME_START and when bRestartBuyLife was set by
				// the lifestore_9 click in NeedMoreClick.
				if( game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START && bRestartBuyLife ) { // playing part restart
					int pay_coin = game.define.GLOBAL_SM.coinCnt ;
					// Each selected magic tool id costs coins: id 1 costs 2000, id 2 costs 3000,
					// id 3 costs 3500, and other ids cost nothing. Example: 5000 coins with tools
					// [1,3] gives 5000-2000-3500 = -500, so the game quits.
					if( game.define.GAME_STATE.MAGIC_TOOL_IID.Length > 0) {
						for( int i = 0; i < game.define.GAME_STATE.MAGIC_TOOL_IID.Length;i++) {
							if( game.define.GAME_STATE.MAGIC_TOOL_IID[i] > 0) {
								switch( game.define.GAME_STATE.MAGIC_TOOL_IID[i]){
								case 1:
									pay_coin -= 2000;
									break;
								case 2:
									pay_coin -= 3000;
									break;
								case 3:
									pay_coin -= 3500;
									break;
								}
							}
						}
					}
					
					if( pay_coin < 0 ) {
						// 코인부족상태 
						game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_QUIT;
						game.define.GLOBAL_SM.bLoadingScene = true;
						game.define.GLOBAL_SM.Mission_Result = Game.C_missionInfoWindow.getMissionState();
						Game.TestQuit();
						
					}else {
						// Coins are committed only after the total is known to be non-negative, so
						// a quit leaves coinCnt unchanged.
						game.define.GLOBAL_SM.coinCnt = pay_coin;
						
						Game.b_retry = true;
						gotoGame(); // new start
						// The play popup is queued only if at least one life is available after
						// the refill.
						if( game.define.GLOBAL_SM.lifeCnt >= 1) {
							ClosePopup();
							game.define.GLOBAL_SM.popupSequence.Add( game.define.GAME_STATE.POPUP_PLAYPOPUP);
						}
					}
				}
			break;
				
			case 3: //무한 라이브
				game.define.SHOP.MORE_ENERGY_ON = true;
				life_buy_btn[3].SetActive(false);
				// LIFE_MAX is raised to 8 and the count is topped up to it when lower. A higher
				// count is left as it is.
				game.define.GAME_STATE.LIFE_MAX = 8;
				if( game.define.GLOBAL_SM.lifeCnt < game.define.GAME_STATE.LIFE_MAX )
				{
					game.define.GLOBAL_SM.lifeCnt = game.define.GAME_STATE.LIFE_MAX;
				}
				
			break;
				
			case 4: //라이브 무제한 사용
				game.define.SHOP.ONEDAY_ENERGY_ON = true;
				// Cases 4 and 5 index life_buy_btn up to 4 and 5, so the array needs at least six
				// entries.
				for( int i = 0;i < 5; i++)
					life_buy_btn[i].SetActive(false);
				
				//게임 지역변수에 시간기록
				game.define.GLOBAL_SM.onedaytime = System.DateTime.Now.AddHours(24);
				
				scLobby.Instance.setLife(game.define.GLOBAL_SM.lifeCnt);
				
				c_data.saveonedayLifeTime();
			break;
			
			case 5: //라이브 무한 사용
				game.define.SHOP.INFINITE_ENERGY_ON = true;
				
				for( int i = 0;i < 6; i++)
					life_buy_btn[i].SetActive(false);
			
			break;
			
			case 6: // +5
				game.define.GLOBAL_SM.lifeCnt += 5; //+5
				c_data.saveLifeTime();
			break;
			
			case 7: //라이프 +10
				game.define.GLOBAL_SM.lifeCnt += 10; //+ 10
				c_data.saveLifeTime();
			break;
			
			case 8: //라이프 +20
				game.define.GLOBAL_SM.lifeCnt += 20; //+ 20
				c_data.saveLifeTime();
			break;
			}
			
			if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START) {
				scLobby.Instance.setLife(game.define.GLOBAL_SM.lifeCnt);
				scLobby.Instance.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
			}
			
			if( game.define.GLOBAL_SM.EFF_ON == true ){
				AudioController.Play(SOUND_TYPE.COMMON_EFF7); //sound	
			}
			
			// Runs after every life case, including those that already saved inside their branch.
			c_data.saveLifeTime();
		break;
			
		// 마법상점
		case 2:
			c_util.L_LOG("shop item buy end");
			switch(_type2){
				
				case 0://홀드+
					// The purchase flag is always set, but the sprite swaps only when the magic
					// shop is the current popup.
					game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.HOLD_PLUS] = true;
					if( game.define.GLOBAL_SM.popup_idx== game.define.GAME_STATE.POPUP_MAGICSHOP ){
						magic_item_pic[0].GetComponent<UISprite>().spriteName = "bg_magicshop_holdplus_Sel";
					}
				break;
				
				case 1: //화끈
					game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.HIGHLIGHT] = true;
					if( game.define.GLOBAL_SM.popup_idx== game.define.GAME_STATE.POPUP_MAGICSHOP ){
						magic_item_pic[1].GetComponent<UISprite>().spriteName = "bg_magicshop_hightlight_sel";
					}
				break;
				
				case 2: //라이프업
					game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.LIFEUP] = true;
					if( game.define.GLOBAL_SM.popup_idx== game.define.GAME_STATE.POPUP_MAGICSHOP ){
						magic_item_pic[2].GetComponent<UISprite>().spriteName = "bg_magicshop_lifeup_Sel";
					}
					
					// Life-up also applies the same LIFE_MAX 8 top-up as the life-shop case 3.
					game.define.SHOP.MORE_ENERGY_ON = true;
					game.define.GAME_STATE.LIFE_MAX = 8;
					if( game.define.GLOBAL_SM.lifeCnt < game.define.GAME_STATE.LIFE_MAX )
					{
						game.define.GLOBAL_SM.lifeCnt = game.define.GAME_STATE.LIFE_MAX;
					}
					c_data.saveLifeTime();
					if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START) {
						scLobby.Instance.setLife(game.define.GLOBAL_SM.lifeCnt);
					}
					
					
				break;
				
				case 3: //코인 업
					game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.COINUP] = true;
					if( game.define.GLOBAL_SM.popup_idx== game.define.GAME_STATE.POPUP_MAGICSHOP ){
						magic_item_pic[3].GetComponent<UISprite>().spriteName = "bg_magicshop_coinup_sel";
					}
				break;
				
				case 4: //플립
					game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.FLIP] = true;
					if( game.define.GLOBAL_SM.popup_idx== game.define.GAME_STATE.POPUP_MAGICSHOP ){
						magic_item_pic[4].GetComponent<UISprite>().spriteName = "bg_magicshop_flip_sel";
					}
				break;
				
				case 5: //점수업
					game.define.SHOP.SHOP_PURCHASED[game.define.SHOP.SCOREUP] = true;
					if( game.define.GLOBAL_SM.popup_idx== game.define.GAME_STATE.POPUP_MAGICSHOP ){
						magic_item_pic[5].GetComponent<UISprite>().spriteName = "bg_magicshop_scoreup_sel";
					}
				break;
			}
		// buy_btn disable
			if(game.define.GLOBAL_SM.popup_idx== game.define.GAME_STATE.POPUP_MAGICSHOP ){
				// magic_buy_btn is indexed by _type2 directly, so its order must match cases 0 to
				// 5.
				magic_buy_btn[_type2].SetActive(false);
			}
			
		break;
			
		
		// 스테이지 열쇠 
		case 3:
		// Sets the key count to 3 instead of adding to it.
		game.define.GLOBAL_SM.currentKeyCnt = 3;
		ClosePopup();
		game.define.GLOBAL_SM.popupSequence.Add( game.define.GAME_STATE.POPUP_UNLOCKNEXTSTAGE);
		
		break;
			
		// Ingame items
		case 4:
			if(game.define.GLOBAL_SM.EFF_ON == true){
				AudioController.Play(SOUND_TYPE.INGAME_EFF25);
			}
			// Item 5 (bomb) keeps the popup-click flag: online the reply clears it (setLoading),
			// a guest's bomb case below clears it once the bomb is recovered.
			if(_type2 != 5){
				Game.b_PopupClick = false;
			}
		switch(_type2){
			
			// 해머
			case 0: 
			c_util.L_LOG(" hammer ");
			// Guest path: if stock remains, one unit is consumed and the effect plays. If stock is
			// empty, the purchase refills both counters to 3 and closes the popup. Logged-in
			// players only get the fail code cleared here.
			if(!game.define.GLOBAL_SM.bLogin) {
				if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] > 0){
					game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER]--;
					Game.C_itemUseEffect.play(ItemSlotWindow.HAMMER_ITEM_ID, _IngameItemBuyCardData);				
				} else {
					game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = 3;
					Game.C_gameData.m_hammerItemNum = 3;
					ClosePopup();
					
				}
				
				Game.InGameItemCountSetting();
				Game.b_ClockState = false;
				Game.s_util.CheckMissonClear();
			}
			
			// Every hammer, wand and magnet purchase clears the fail code, whether or not the
			// player is logged in.
			Game.C_gameData.m_FailCode = -1;
			break;
			
			// 지팡이
			case 1: 
			c_util.L_LOG(" wand ");
			if(!game.define.GLOBAL_SM.bLogin) {
				if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] > 0){
					game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND]--;
					Game.C_itemUseEffect.play(ItemSlotWindow.NUMBERCHANGE_ITEM_ID, _IngameItemBuyCardData);				
				} else {
					game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = 3;
					Game.C_gameData.m_numberChangeItemNum = 3;
					ClosePopup();
					
				}
				Game.InGameItemCountSetting();
				Game.b_ClockState = false;
				Game.s_util.CheckMissonClear();
			}
			
			Game.C_gameData.m_FailCode = -1;
			break;
				
			// 자석
			case 2: 
			c_util.L_LOG(" mag ");
			if(!game.define.GLOBAL_SM.bLogin) {
				if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] > 0){
					game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET]--;
					Game.C_itemUseEffect.play(ItemSlotWindow.MAGNET_ITEM_ID, _IngameItemBuyCardData);				
				} else {
					game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = 3;
					Game.C_gameData.m_magnetItemNum = 3;
					
					ClosePopup();
					
				}
				Game.InGameItemCountSetting();
				Game.b_ClockState = false;
				Game.s_util.CheckMissonClear();
			}
			
			Game.C_gameData.m_FailCode = -1;
			break;
		
			// 무료 폭탄
			case 3:
			// Free bomb and free joker change nothing in this method.
			break;
			
			// 무료 조커
			case 4:
			break;
			
			// 폭탄 구매			
			case 5:
			if(!game.define.GLOBAL_SM.bLogin) {
				Game.b_GameStop = false;
				Game.C_messageWindow.C_messageContinue.onTryBomb();
				
				// The continue popup and black background are closed only when the failure came
				// from a bomb.
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB) {
					Game.C_messageWindow.C_messageContinue.closePopup();
					Game.background_black.SetActive(false);
				}
				
				Game.b_ClockState = false;
				Game.b_buybomb = false;
				Game.bBombBuy = false;
				Game.b_PopupClick = false;
			}
			
			Game.C_gameData.m_FailCode = -1;
			break;
			
			// ClickBuy and the joker flags run for every player; only guests have the clock flag
			// cleared here.
			case 9:
			
			Game.C_jokerWindow.ClickBuy();
			
			Game.b_joker = false;
			Game.b_buyJoker = true;
			if(!game.define.GLOBAL_SM.bLogin) {
				Game.b_ClockState = false;
			}
			break;
			
			// 스코어 업 3 추가 구매
			case 10: 
				
			// A stopped game continues through the message window; otherwise the card purchase
			// alarm receives the click.
			if(Game.b_GameStop) {
				Game.C_messageWindow.C_messageContinue.onTryBuy();
				Game.b_GameStop = false;
			}else{
				Game.C_alarmWindow.C_flCardPurchaseAlarm.mouseClick();
			}
			
			if(!game.define.GLOBAL_SM.bLogin) {
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY) {
					Game.C_messageWindow.C_messageContinue.closePopup();
				}else if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB) {
					Game.C_messageWindow.C_messageContinue.closePopup();
				}
				Game.b_ClockState = false;
			}
			
			Game.b_SlidePopup = false;
			Game.background_black.SetActive(false);
			
			Game.C_gameData.m_FailCode = -1;
				
			break;
			
			// 턴 취소
			case 11: 
			Game.C_undoWindow.undoBuyCall();
			if(!game.define.GLOBAL_SM.bLogin) {
				Game.b_ClockState = false;
			}
			break;
		}
		break;
		}
		
		c_util.L_LOG(" GAME_STATE.CURRENT_STATE "+game.define.GAME_STATE.CURRENT_STATE);
		if(!game.define.GLOBAL_SM.bLogin) {
		// The jewel count is stored encrypted, so it is decoded, reduced and re-encrypted.
		// Example: 10 jewels with _honey 3 stores the encrypted value of 7. The caller
		// NeedMoreClick compares the price with the balance before calling.
		game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt( (EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) - _honey)) ;
		game.define.GLOBAL_SM.coinCnt = game.define.GLOBAL_SM.coinCnt + _coin;
		
		c_data.saveLocalGameData();
		}
		
		// Outside play and the three fail states, all lobby counters are refreshed. Inside them,
		// only guests get the in-game jewel display refreshed.
		if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START 
		&& game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY
		&& game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_BOMB
		&& game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_COMBO) {
			scLobby.Instance.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
			scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
			scLobby.Instance.setLife(game.define.GLOBAL_SM.lifeCnt);
		}else if(!game.define.GLOBAL_SM.bLogin){
			Game.topJewelSetting();
		}

	}
	/// <summary>
	/// Clicks are ignored while any loading or popup animation flag is set. Both tags close the
	/// popup, and tryAgain also queues the play popup.
	/// </summary>
	public void ResultClick(GameObject _obj){
		if(game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart)	{
			return;
		}
		if(game.define.GLOBAL_SM.EFF_ON == true){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);//sound	
		}
		string m_tag = _obj.tag;
		c_util.L_LOG("m_tag="+m_tag);
		if(m_tag.ToString().Equals("clear_share"))
		{
			//share_clear
			ClosePopup();
		}else if(m_tag.ToString().Equals("tryAgain"))
		{
			//share_again
			c_util.N_LOG("1 GLOBAL_SM.select_level="+game.define.GLOBAL_SM.select_level);
			ClosePopup();
			game.define.GLOBAL_SM.popupSequence.Add( game.define.GAME_STATE.POPUP_PLAYPOPUP);
			
		}
	}
	/// <summary>
	/// Puts type at the front of popupSequence and keeps the old entries after it. Example: [A,B]
	/// with type C becomes [C,A,B]. An empty list becomes [C].
	/// </summary>
	public void PopupSequenceSave(int type)
	{
		List<int> tmp_list = new List<int>();
		if(game.define.GLOBAL_SM.popupSequence.Count!=0 )
		{
			for(int i=0;i<game.define.GLOBAL_SM.popupSequence.Count;i++)
			{
				tmp_list.Add(game.define.GLOBAL_SM.popupSequence[i]);
			}	
			game.define.GLOBAL_SM.popupSequence.Clear();
		}
		game.define.GLOBAL_SM.popupSequence.Add(type);
		if(tmp_list.Count!=0 )
		{
			for(int i=0;i<tmp_list.Count;i++)
			{
				game.define.GLOBAL_SM.popupSequence.Add(tmp_list[i]);
			}	
		}
	}
	public void NeedMoreClick(GameObject _obj){
		c_util.N_LOG("NeedMoreClick");
		if(game.define.GLOBAL_SM.bLoading || bAni  || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		
		if(game.define.GLOBAL_SM.EFF_ON == true){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);//sound	
		}
		string m_tag = _obj.tag;
		c_util.N_LOG("m_tag="+m_tag);
		if(m_tag.ToString().Equals("gotoshop"))
		{	
			// shopType values 1 to 4 queue the matching shop. Any other value queues nothing, but
			// the popup still closes.
			switch(game.define.GLOBAL_SM.shopType)
			{	
			case 1:
				PopupSequenceSave(game.define.GAME_STATE.POPUP_COINSHOP);
				break;
			case 2:
				PopupSequenceSave(game.define.GAME_STATE.POPUP_HEARTSHOP);
				break;
			case 3:
				PopupSequenceSave(game.define.GAME_STATE.POPUP_JEWELSHOP);
				break;
			case 4:
				PopupSequenceSave(game.define.GAME_STATE.POPUP_MAGICSHOP);
				break;
			}
			ClosePopup();
		}else if(m_tag.ToString().Equals("nothanks"))
		{
			ClosePopup();
		}
		else if(m_tag.ToString().Equals("ask_life"))
		{
			ClosePopup();
			// The friend grid is built only with the friends permission; otherwise the permission
			// is requested.
			if( c_FaceBook.isPermissionUserFriends ==true)
			{
				CallPopup(game.define.GAME_STATE.POPUP_ASK_LIVES, "23_asklives");
				if(help_Friend_slot!=null)
				{
					help_Friend_slot.Clear();
					help_Friend_slot = null;
				}
				help_Friend_slot = new List<GameObject>(); // 라이프 리스트
				Firend_help_select = new List<bool>();
				GameObject ListTable = GameObject.Find("LivesGrid");
		
				float _startPos = 0f;
				float _y = (-60.0f);
				// Friends are shown three per cell, capped at 48 and so at most 16 cells. Example:
				// s_numOfRankinList 8 gives f_count 7, which creates cells at i = 0, 3 and 6.
				int f_count = game.define.GLOBAL_SM.s_numOfRankinList -1;
				if(f_count>48)
					f_count =48;
				for(int i=0;i<f_count;i++)
				{
					// A new cell is created on every index divisible by 3, so
					// help_Friend_slot[i/3] is always the cell holding friend i.
					if(i%3==0)
					{
						help_Friend_slot.Add((GameObject)Instantiate(Resources.Load("Prefabs/Popup/ngui/user_cell", typeof(GameObject)),c_util.getNGUIposition2(_startPos,_startPos,_y), Quaternion.identity));
						help_Friend_slot[i/3].transform.parent = ListTable.transform;
						help_Friend_slot[i/3].transform.localScale = new Vector3(1,1,1);
						
						
						UISprite[] _tmpSprite = help_Friend_slot[i/3].GetComponentsInChildren<UISprite>();
						for(int j=0;j<_tmpSprite.Length;j++)
						{
							if(_tmpSprite[j].tag=="ask_slot1" || _tmpSprite[j].tag=="help_box1")
							{
								// Slot tags are renamed to "t_" plus the friend index of that
								// column (i, i+1, i+2). This lets a later click tag map back to a
								// friend.
								_tmpSprite[j].tag = "t_"+i;
							}else if(_tmpSprite[j].tag=="ask_slot2" || _tmpSprite[j].tag=="help_box2")
							{
								_tmpSprite[j].tag = "t_"+(i+1);
							}else if(_tmpSprite[j].tag=="ask_slot3" || _tmpSprite[j].tag=="help_box3")
							{
								_tmpSprite[j].tag = "t_"+(i+2);
							}
						}
						UIButtonMessage[] _tmpMessage = help_Friend_slot[i/3].GetComponentsInChildren<UIButtonMessage>();
						for(int j=0;j<_tmpMessage.Length;j++)
						{
							// Every button in the cell sends its messages to the object named
							// "Popup".
							_tmpMessage[j].target = GameObject.Find("Popup");
						}
						
					}				
					// One selection flag per friend, starting as selected.
					Firend_help_select.Add(true);
					// Only the label for column i%3 is filled from friendsModel2[i], with names
					// cut to their first 9 characters.
					UILabel[] _tmpLabel = help_Friend_slot[i/3].GetComponentsInChildren<UILabel>();
					for(int j=0;j<_tmpLabel.Length;j++)
					{
						if(_tmpLabel[j].tag=="ask_name1")
						{
							if(i%3==0)
							{
								if(game.define.GLOBAL_SM.friendsModel2[i].firstName.Length>9)
									_tmpLabel[j].text = game.define.GLOBAL_SM.friendsModel2[i].firstName.Substring(0, 9);
								else
									_tmpLabel[j].text = game.define.GLOBAL_SM.friendsModel2[i].firstName;
							}
						}else if(_tmpLabel[j].tag=="ask_name2")
						{
							if(i%3==1)
							{
								if(game.define.GLOBAL_SM.friendsModel2[i].firstName.Length>9)
									_tmpLabel[j].text = game.define.GLOBAL_SM.friendsModel2[i].firstName.Substring(0, 9);
								else
									_tmpLabel[j].text = game.define.GLOBAL_SM.friendsModel2[i].firstName;
							}
						}else if(_tmpLabel[j].tag=="ask_name3")
						{
							if(i%3==2)
							{
								if(game.define.GLOBAL_SM.friendsModel2[i].firstName.Length>9)
									_tmpLabel[j].text = game.define.GLOBAL_SM.friendsModel2[i].firstName.Substring(0, 9);
								else
									_tmpLabel[j].text = game.define.GLOBAL_SM.friendsModel2[i].firstName;
							}
						}
					}
				}
				ListTable.GetComponent<UIGrid>().repositionNow = true;
				// The last cell may be partly empty. With one friend left, columns 2 and 3 are
				// hidden and their buttons untargeted; with two left, only column 3. Example:
				// f_count 7 makes cell (7-1)/3 = 2 hold friend 6 alone.
				if(f_count%3==1)
				{
					UILabel[] _tmpLabel = help_Friend_slot[(f_count-1)/3].GetComponentsInChildren<UILabel>();
					for(int j=0;j<_tmpLabel.Length;j++)
					{
						if(_tmpLabel[j].tag=="ask_name2")
						{
							_tmpLabel[j].alpha = 0f;
							
						}else if(_tmpLabel[j].tag=="ask_name3")
						{
							_tmpLabel[j].alpha = 0f;
						}
					}	
					
					UISprite[] _tmpSprite = help_Friend_slot[(f_count-1)/3].GetComponentsInChildren<UISprite>();
					for(int j=0 ;j<_tmpSprite.Length;j++)
					{
						if(_tmpSprite[j].tag =="ask_slot2" || _tmpSprite[j].tag =="ask_chk2"
							|| _tmpSprite[j].tag =="ask_slot3" || _tmpSprite[j].tag =="ask_chk3"
							|| _tmpSprite[j].tag =="help_box2" || _tmpSprite[j].tag =="help_box3")
						{
							_tmpSprite[j].alpha = 0f;
						}else if(_tmpSprite[j].tag.ToString().Contains("t_") && int.Parse(_tmpSprite[j].tag.ToString().Substring(2))%3!=0 )
						{
							_tmpSprite[j].alpha = 0f;
						}
					}
						
					UIButtonMessage[] _tmpMessage = help_Friend_slot[(f_count-1)/3].GetComponentsInChildren<UIButtonMessage>();
					for(int j=0;j<_tmpMessage.Length;j++)
					{
						if(_tmpMessage[j].tag.ToString().Contains("t_") && int.Parse(_tmpMessage[j].tag.ToString().Substring(2))%3!=0 )
						{
							_tmpMessage[j].target=null;
						}
					}
				}else if(f_count%3==2)
				{
					UILabel[] _tmpLabel = help_Friend_slot[(f_count-1)/3].GetComponentsInChildren<UILabel>();
					for(int j=0;j<_tmpLabel.Length;j++)
					{
						if(_tmpLabel[j].tag=="ask_name3")
						{
							_tmpLabel[j].alpha = 0f;
						}
					}	
					UISprite[] _tmpSprite = help_Friend_slot[(f_count-1)/3].GetComponentsInChildren<UISprite>();
					for(int j=0 ;j<_tmpSprite.Length;j++)
					{
						if(_tmpSprite[j].tag=="ask_slot3" || _tmpSprite[j].tag=="ask_chk3"
							|| _tmpSprite[j].tag=="help_box3")
						{
							_tmpSprite[j].alpha = 0f;
						}
						else if(_tmpSprite[j].tag.ToString().Contains("t_") && int.Parse(_tmpSprite[j].tag.ToString().Substring(2))%3==2 )
						{
							_tmpSprite[j].alpha = 0f;
						}
					}
					UIButtonMessage[] _tmpMessage = help_Friend_slot[(f_count-1)/3].GetComponentsInChildren<UIButtonMessage>();
					for(int j=0;j<_tmpMessage.Length;j++)
					{
						if(_tmpMessage[j].tag.ToString().Contains("t_") && int.Parse(_tmpMessage[j].tag.ToString().Substring(2))%3==2 )
						{
							_tmpMessage[j].target=null;
						}
					}
				}
			}else
			{
				game.define.GLOBAL_SM.bGamePermissionClick = true;
				c_FaceBook.checkUserFriendsPermission();//permission_friends
				
			}
		}else if( m_tag.ToString().Contains("lifestore_")){ // 라이프 샵 클릭에 대한 처리
			 
			// The item number is the text after the 10-character "lifestore_" prefix. Example:
			// "lifestore_3" gives 3.
			int item_num = int.Parse(m_tag.ToString().Substring(10));
			// Item 9 is the in-game restart refill. It sets bRestartBuyLife and is remapped to
			// item 6 or 2, depending on which price table is active.
			if(item_num == 9) { // restart 라이프 보충 캐쉬
				bRestartBuyLife=true;
				ClosePopup();
				if( game.define.CONST_VALUE.LIFE_STORE_UPDATE )
					item_num = 6;
				else 
					item_num = 2;
			}
			
			int price = 0;
			int select_iid = 0;
			// LIFE_STORE_UPDATE selects which price and id tables are read, for both price and
			// server id.
			if( game.define.CONST_VALUE.LIFE_STORE_UPDATE ) {
				price = game.define.SHOP.LIFESTORE_UPDATE_PRICE[item_num];
				select_iid = game.define.SHOP.LIFESTORE_UPDATE_IID  [item_num];
			}else {
				price = game.define.SHOP.LIFESTORE_PRICE[item_num];
				select_iid = game.define.SHOP.LIFESTORE_IID  [item_num];
			}
			
			// The decoded jewel balance must cover the price on both the online and the guest
			// path. Otherwise NEEDMOREJEWELS is pushed in front of NEEDMORELIVES.
			if(EncryptedPlayerPrefs.decodingInt( game.define.GLOBAL_SM.jewelCnt ) >= price){
				if( game.define.GLOBAL_SM.bLogin)
				{
					// payment
					Dictionary<string, string> param = new Dictionary<string, string>(); // 필수
					param.Add("access_token", c_FaceBook.s_userAccessToken); // 필수
					if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null) {
						param.Add("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
					}
					param.Add("device", "android"); // 옵션
					param.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString()); // 옵션
					param.Add("target_item","life");		
					param.Add("target_id",select_iid.ToString());		
		
					// Category 1 and the item number are recorded on the popup, and the retry type
					// and target are recorded in GLOBAL_SM, alongside the request.
					item_idx = 1;
					item_idx2 = item_num;	// buy_idx값 처리 위해...	
					
					game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
					game.define.GLOBAL_SM.buyshop_target_item = "life";		
					game.define.GLOBAL_SM.buyshop_target_id = select_iid.ToString();	// buy_idx값 처리 위해...				
					// BEST_HTTP_HTTPS picks the coroutine request over the direct exchangePOST
					// call.
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS) {
						StartCoroutine(exchangePOST_Http(game.define.URL.EXCHANGE, param ));
					}else {
						exchangePOST(game.define.URL.EXCHANGE, param );
					}
					
				}else
				{
					// Guests skip the server and apply the purchase at once, paying price in
					// jewels and gaining no coins.
					buyItem(price, 0 , 1, item_num) ;
				}
				
			}else{
				// 해당팝업 위에 젬 부족 팝업하나 더 올린다
				PopupSequenceSave( game.define.GAME_STATE.POPUP_NEEDMORELIVES);
				PopupSequenceSave( game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
				ClosePopup();
			}
		}
		
	}
	/// <summary>
	/// Uses the same busy guards and click sound as the other handlers, then only closes the popup.
	/// </summary>
	public void ShareClick(GameObject _obj){
		if(game.define.GLOBAL_SM.bLoading || bAni  || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		if(game.define.GLOBAL_SM.EFF_ON == true){
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);//sound	
		}
		
		ClosePopup();
	}
		
}
