/*
 * Each frame, Update reads flags in game.define.GLOBAL_SM to retry the network, queue the
 * connection-lost popup, time out pending requests and handle exit requests. It then runs
 * frame-counted tutorial hint animations and, when no popup is showing, draws the popup at the
 * head of GLOBAL_SM.popupSequence and removes it. The remaining methods build message-center
 * entries from loaded XML rows, convert text to and from Base64, post purchase results and apply
 * the returned jewel count, and open popup prefabs. CallPopup sets GLOBAL_SM.bShowpopup, and while
 * that flag is true Update leaves the popup queue untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using BestHTTP;
using Data.Storage.GameInfo;
using game;

public partial class scPopup : MonoBehaviour
{
	/// <summary>
	/// The order matters: a pending network retry returns before anything else runs, and every
	/// queue or exit check happens before the bShowpopup gate.
	/// </summary>
	private void Update()
	{ 
		if (game.define.GLOBAL_SM.bRetry_net==true)
		{
			// The flag stays set while retryNet returns true, so the retry runs again next frame
			// and the rest of Update is skipped until it returns false.
			game.define.GLOBAL_SM.bRetry_net = retryNet();
			return;
		}
		//scStartScene의 connect함수에서 연결 끊어졌을 때 팝업 띄움
		if (game.define.GLOBAL_SM.bConnectionload == true)
		{
			this.setLoading(false);
			// The flag is cleared at once so a single disconnect queues the popup in one frame
			// only.
			game.define.GLOBAL_SM.bConnectionload = false;
			// Queued, so a popup still closing does not drop it; once, and not over itself.
			if (game.define.GLOBAL_SM.popup_idx != game.define.GAME_STATE.POPUP_CONNECTIONLOST && !game.define.GLOBAL_SM.popupSequence.Contains(game.define.GAME_STATE.POPUP_CONNECTIONLOST))
				game.define.GLOBAL_SM.popupSequence.Insert(0, game.define.GAME_STATE.POPUP_CONNECTIONLOST);
		}
		
		// The timeout is checked only while a request is flagged as in flight and loading is not
		// suppressed; IAPresultWaitForRequest clears bConnect, which ends these checks.
		if (game.define.GLOBAL_SM.bConnect == true
			&& game.define.GLOBAL_SM.bNoLoading == false)
		{ 			
			 if (game.define.GLOBAL_SM.bConnectInit == false)
			 {
			 }
			 
			//if time over, connection lost occurs
			 if (c_util.remainRequestTime() == false)
			 {
			 	Debug.Log("Enter here 2222");
				// This stops coroutines on this component, including an IAPresultPOST_Http still
				// polling, so its result handler cannot run after the connection has been declared
				// lost.
				StopAllCoroutines();//손대지마
				c_util.connectionLost();
			 }
		}

		if (game.define.GLOBAL_SM.bExit == true)
		{
			// The flag is cleared before the guards below, so an exit request that arrives during
			// loading or an animation is dropped rather than deferred.
			game.define.GLOBAL_SM.bExit = false;
			
			if (game.define.GLOBAL_SM.bLoading == true
				|| bAni == true
				|| game.define.GLOBAL_SM.bPopupAniStart == true
				|| game.define.GLOBAL_SM.bLoadingScene == true)
				return;
			if (game.define.GLOBAL_SM.popup_idx == game.define.GAME_STATE.POPUP_RELOAD)
				return;
			
			// With a popup open, exit closes it. Otherwise the queue is cleared first so no queued
			// popup appears behind the exit dialog.
			if (game.define.GLOBAL_SM.bShowpopup == true)
			{
				ClosePopup();
			}
			else
			{
				if (game.define.GLOBAL_SM.popupSequence != null)
				{
					game.define.GLOBAL_SM.popupSequence.Clear();	
				}
				DrawExitpopup();
			}			
		}
		
		// In game, every 30 frames the hint images step through a cycle. Example: with
		// Tutorial_help[2] active, at frame 30 tuto_idx is 0, so image 1 shows. At frame 60
		// tuto_idx is 1, so image 0 shows, and tuto_idx and tuto_cnt return to 0.
		if (game.define.GLOBAL_SM.popup_idx == game.define.GAME_STATE.POPUP_TUTORIAL_HELP)
		{
			if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START)
			{
				tuto_cnt++;
				if (tuto_cnt % 30 == 0)
				{
					if (this.Tutorial_help[2].activeSelf == true)
					{
						if (tuto_idx == 0)
						{
							this.ingame_tutoable4[0].SetActive(false);
							this.ingame_tutoable4[1].SetActive(true);
						}
						else if (tuto_idx == 1)
						{
							this.ingame_tutoable4[0].SetActive(true);
							this.ingame_tutoable4[1].SetActive(false);
						}
						// tuto_idx is shared by the two-image and three-image cycles, so if both
						// panels are active in the same tick they advance it twice.
						tuto_idx++;
						if (tuto_idx > 1)
						{
							tuto_idx = 0;
							tuto_cnt = 0;
						}
					}
					
					if (this.Tutorial_help[3].activeSelf == true)
					{
						// The three-image cycle runs only when exactly three objects are assigned;
						// otherwise the panel stays static.
						if (ingame_tutoable5.Length == 3)
						{
							if (tuto_idx == 0)
							{
								this.ingame_tutoable5[0].SetActive(false);
								this.ingame_tutoable5[1].SetActive(true);
								this.ingame_tutoable5[2].SetActive(false);
							}
							else if (tuto_idx == 1)
							{
								this.ingame_tutoable5[0].SetActive(false);
								this.ingame_tutoable5[1].SetActive(false);
								this.ingame_tutoable5[2].SetActive(true);							
							}
							else if (tuto_idx == 2)
							{
								this.ingame_tutoable5[0].SetActive(true);
								this.ingame_tutoable5[1].SetActive(false);
								this.ingame_tutoable5[2].SetActive(false);						
							}
							tuto_idx++;
							if (tuto_idx > 2)
							{
								tuto_idx = 0;
								tuto_cnt = 0;
							}
						}
					}
				}
			}
			else
			{
				// Outside the game state, the lobby hint blinks, toggling every 20 frames: 20
				// frames on, then 20 frames off.
				tuto_cnt++;
				if (tuto_cnt % 20 == 0)
				{
					bShow_tutoable = !bShow_tutoable;
					if (this.lobby_tutoable != null)
						this.lobby_tutoable.SetActive(bShow_tutoable);
				}
			}
		}
		if (game.define.GLOBAL_SM.popup_idx == game.define.GAME_STATE.POPUP_TUTO_HELP)
		{
			// The counter is incremented once here and then tested by each panel check below, so
			// the 30-frame cycles and the 20-frame blink share one count.
			tuto_cnt++;
			if (this.Tutorial_help[2].activeSelf == true && tuto_cnt % 30 == 0)
			{
				if (tuto_idx == 0)
				{
					this.ingame_tutoable4[0].SetActive(false);
					this.ingame_tutoable4[1].SetActive(true);
				}
				else if (tuto_idx == 1)
				{
					this.ingame_tutoable4[0].SetActive(true);
					this.ingame_tutoable4[1].SetActive(false);
				}
				tuto_idx++;
				if (tuto_idx > 1)
				{
					tuto_idx = 0;
					// Resetting tuto_cnt at the end of a cycle also restarts the 20-frame blink
					// phase.
					tuto_cnt = 0;
				}
			}
			
			if (this.Tutorial_help[3].activeSelf == true && tuto_cnt % 30 == 0)
			{
				if (ingame_tutoable5.Length == 3)
				{
					if (tuto_idx == 0)
					{
						this.ingame_tutoable5[0].SetActive(false);
						this.ingame_tutoable5[1].SetActive(true);
						this.ingame_tutoable5[2].SetActive(false);
					}
					else if (tuto_idx == 1)
					{
						this.ingame_tutoable5[0].SetActive(false);
						this.ingame_tutoable5[1].SetActive(false);
						this.ingame_tutoable5[2].SetActive(true);							
					}
					else if (tuto_idx == 2)
					{
						this.ingame_tutoable5[0].SetActive(true);
						this.ingame_tutoable5[1].SetActive(false);
						this.ingame_tutoable5[2].SetActive(false);						
					}
					tuto_idx++;
					if (tuto_idx > 2)
					{
						tuto_idx = 0;
						tuto_cnt = 0;
					}
				}
			}
			
			// Panels 6, 11 and 14 use the lobby blink instead of the image cycles.
			if(this.Tutorial_help[6].activeSelf || this.Tutorial_help[11].activeSelf|| this.Tutorial_help[14].activeSelf)
			{
				if (tuto_cnt % 20 == 0)
				{
					bShow_tutoable = !bShow_tutoable;
					if (this.lobby_tutoable != null)
						this.lobby_tutoable.SetActive(bShow_tutoable);
				}
			}
		}
		
		//팝업창이 떠있으면 리턴
		if (game.define.GLOBAL_SM.bShowpopup == true) return;
		
		// 팝업창 순회하면서 해당 팝업 그림 
		if (game.define.GLOBAL_SM.popupSequence != null)
		{
			// With nothing queued, the frame ends here.
			if (game.define.GLOBAL_SM.popupSequence.Count == 0)
				return;
				
			// Each index maps to one Draw method. Event cases draw only when login and their event
			// flags hold; otherwise the entry is removed without showing anything. Indexes 22 and
			// 51, and values with no case, are also removed without showing anything.
			switch (game.define.GLOBAL_SM.popupSequence[0])
			{
					case 0:		DrawSuggestionCoin();	break;
					case 1:		DrawSuggestionJewel();	break;
					case 2:		DrawCongratulation();	break;
					case 3:		DrawScorepassed();	break;
					case 4:		DrawKeyreceved();	break;
					
					case 5:		DrawNeedMoreCoinspopup();	break;
					case 23:	DrawNeedMoreJewelpopup();	break;
					case 24:	DrawNeedMoreLivespopup();	break;
					
					case 6:		DrawUnlocknextstage();	break;
					case 7:		DrawToBeContinuedpopup();	break;
					case 8:		DrawMessageCenter();	break;
					
					case 9:		DrawHelpFriends();	break;
					case 10:	DrawCoinStorepopup();	break;
					case 11:	DrawJewelStorepopup();	break;
					case 12:	DrawMagicShoppopup();	break;
					
					case 13:	DrawLifeStorepopup();	break;
					case 14:	DrawConnectionlostpopup();	break;
					case 15:	DrawGameupdate();	break;
					
					case 16:	DrawTutorialMagicshop();	break;
					case 17:	DrawTutorialHelp();	break;
					case 18:	DrawClearpopup();	break;
					
					case 19:	DrawItembuy();	break;
					case 20:	DrawPlaypopup();	break;
					case 21:	DrawOptionpopup();	break;
					
					case 22:	break;
					case 25:	DrawFailpopup();	break;
					case 26:	DrawNewItemUnlockedpopup();	break;
					
					case 27:	DrawExitpopup();	break;
					case 30:	if (game.define.CONST_VALUE.MOBIL_EVENT_MODE)	DrawMobileEventpopup();	break;
					case 31:	if (game.define.CONST_VALUE.MOBIL_EVENT_MODE)	DrawMobileRewardpopup();	break;
					case 32:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Halloween_Event)	DrawHalloweenInfopopup();	break;
					case 33:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Halloween_Event)	DrawHalloweenRewardpopup();	break;
					case 34:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Halloween_Event)	DrawHalloweenPumpkinpopup();	break;
					case 35:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Thanks_Event)	DrawThanksInfopopup();	break;
					case 36:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Thanks_Event)	DrawThanksCardpopup();	break;
					case 37:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Thanks_Event)	DrawThanksRewardpopup();	break;
					case 38:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Thanks_Event)	DrawThanksClosepopup();	break;
					
					case 40:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Christmas_Event)	DrawChristmasInfopopup();	break;
					case 41:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Christmas_Event)	DrawChristmasCardSkinpopup();	break;
					
					case 42:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Christmas_Event)	DrawChristmasJewelpopup();	break;
					case 43:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Christmas_Event)	DrawChristmasIngame();	break;
					case 44:	if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Christmas_Event)	DrawChristmasRewardpopup();	break;
					case 45:	DrawReloadpopup();	break;//스킨 마켓 리로드 
					case 46:	DrawValentineDayInfo();	break;
					case 47:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.DAILY_COIN_CARD)				DrawDailyCoinCardInfo();	break;
					case 48:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.DAILY_COIN_CARD)				DrawDailyCoinCardTotal();	break;
					case 49:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.SYNC_EVENT_MODE && game.define.GLOBAL_SM.Sync_Event)		DrawSyncEventInfo();	break;
					case 50:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.SYNC_EVENT_MODE && game.define.GLOBAL_SM.Sync_Event)		DrawSyncEventResult();	break;
					case 51:	break;
					case 52:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.STPATRICK_EVENT_MODE && game.define.GLOBAL_SM.Patrick_Event)	DrawPatrickEventInfo();	break;
					case 53:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.STPATRICK_EVENT_MODE && game.define.GLOBAL_SM.Patrick_Event)	DrawPatrickEventCard();	break;
					case 54:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.STPATRICK_EVENT_MODE && game.define.GLOBAL_SM.Patrick_Event)	DrawPatrickEventReward();	break;
					case 55:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.STPATRICK_EVENT_MODE && game.define.GLOBAL_SM.Patrick_Event)	DrawPatrickEventSkin();	break;
					case 56:	if (game.define.GLOBAL_SM.bLogin && game.define.CONST_VALUE.COMBO_TEXT_SYSTEM)	DrawComboSystemPopup();	break;
					case 57:	DrawIngameHelp();	break;
					case 58:	DrawRating();	break;
					case 59:	DrawNewStageOpen();	break;
					
			}
			// The head is removed in the same frame it is dispatched, so each queued entry is
			// handled at most once.
			game.define.GLOBAL_SM.popupSequence.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Rebuilds mcModel from the first s_numOfMail rows of c_xmlLoad.obj3, one entry per row, in
	/// row order. With zero or fewer mails, mcModel stays null rather than becoming an empty array.
	/// </summary>
	public void setMc_item()
	{
//init
		mcModel = null;

		if (game.define.GLOBAL_SM.s_numOfMail > 0)
		{
			mcModel = new MessageCenterData[game.define.GLOBAL_SM.s_numOfMail];
			c_util.N_LOG("GlobalLobby.s_numOfMai=" + game.define.GLOBAL_SM.s_numOfMail);
			for (int i = 0; i < game.define.GLOBAL_SM.s_numOfMail; i++)
			{
				string strTarget_box = null;
				// target_box is optional per row and is passed as null when absent. The other six
				// keys are read directly, so every row must contain them.
				if (c_xmlLoad.obj3[i].ContainsKey("target_box"))
					strTarget_box = c_xmlLoad.obj3[i]["target_box"];
				mcModel[i] = new MessageCenterData(c_xmlLoad.obj3[i]["senduid"],
												   c_xmlLoad.obj3[i]["recvuid"],
												   c_xmlLoad.obj3[i]["type"],
												   c_xmlLoad.obj3[i]["fb_name"],
												   c_xmlLoad.obj3[i]["fb_fname"],
												   c_xmlLoad.obj3[i]["fb_imgsrc"],
												   strTarget_box
												   );
			}
		}
	}
	
	void ReqInApp(string url, Dictionary<string, string> post)
	{
	}
	
	/// <summary>
	/// Text is encoded to bytes with UTF-8 by default, then to Base64. Example: "ab" gives bytes
	/// 0x61 0x62, which become "YWI=".
	/// </summary>
	public static string Base64Encoding(string EncodingText, System.Text.Encoding oEncoding = null)
	{
	    if (oEncoding == null)
	        oEncoding = System.Text.Encoding.UTF8;
	 
	    byte[] arrB = oEncoding.GetBytes(EncodingText);
	 
	    return Convert.ToBase64String(arrB);     
	}
	public static string Base64Decoding(string DecodingText, System.Text.Encoding oEncoding = null)
	{
	    if (oEncoding == null)
	        oEncoding = System.Text.Encoding.UTF8;
	 
	    // Convert.FromBase64String throws FormatException on input that is not valid Base64;
	    // nothing here catches it.
	    byte[] arrB = Convert.FromBase64String(DecodingText); 
	 
	    return oEncoding.GetString(arrB);        	
	}
	
	/// <summary>
	/// Marks the pending network work as a purchase, posts the pairs as form fields and waits for
	/// completion. The response is not read.
	/// </summary>
	IEnumerator IAPresultPOST(string url, Dictionary<string, string> post) 
	{
        game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_PURCHASE;
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key,post_arg.Value);
		}
		WWW www = new WWW(url, form);
		c_util.N_LOG("test IAP22222223333");
		yield return www;
	}
	
	IEnumerator IAPresultPOST_Http(string url, Dictionary<string, string> post) 
	{
        // retry_type is set before sending so that retry handling elsewhere knows a purchase was
        // in flight.
        game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_PURCHASE;

	  	c_util.N_LOG("test IAPresultPOST_Http : " + url);

		BestHTTP.HTTPRequest webHttp;
		BestHTTP.HTTPMethods type;
		type = BestHTTP.HTTPMethods.Post;
		
		webHttp = new BestHTTP.HTTPRequest(new Uri(url), type);
		foreach (KeyValuePair<string, string> post_arg in post)
		{
			Debug.Log ("post_arg.Key=" + post_arg.Key);
			Debug.Log ("post_arg.Value=" + post_arg.Value);
			webHttp.AddField(post_arg.Key,post_arg.Value);
		}
		webHttp.Send();
		// Records the send time that c_util.remainRequestTime compares against in Update's timeout
		// check.
		c_util.setRequestTime();
		// HTTPRequestStates values below Finished mean the request is still in progress, so the
		// loop polls every 0.1 seconds until it finishes, errors, is aborted or times out.
		while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			// Process Events
			yield return new WaitForSeconds(0.1f);
		}
		// The handler treats a code of 0 as success and any other value as failure.
		IAPresultWaitForRequest(c_util.Https_State(webHttp), webHttp);
		
	}
	
	/// <summary>
	/// On success, the jewel count is taken from element 0 of getExchangeXML2's result. Logged-in
	/// players get that value as their new total. Guests add it to their decoded local total, and
	/// the result is saved. Example: a guest with 10 jewels and a returned value of 5 ends with 15,
	/// stored encrypted.
	/// </summary>
	private void IAPresultWaitForRequest(int _error, BestHTTP.HTTPRequest https) 
	{
		// This allocation is replaced on success, and only index 0 is ever read.
		int[] nGetExchangeVal = new int[2];
		if (_error == 0) {
			c_util.N_LOG("result Ok!: " + https.Response.DataAsText);
			 nGetExchangeVal = c_xmlLoad.getExchangeXML2(https.Response.DataAsText);
			if(game.define.GLOBAL_SM.bLogin)
			{
				game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(nGetExchangeVal[0]);
			}else{
				game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt((EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt))+nGetExchangeVal[0]);
				c_data.saveLocalGameData();	
			}
			
			// The lobby display is refreshed unless play is running or in one of the three fail
			// states, in which case the in-game jewel display is refreshed instead.
			if(game.define.GAME_STATE.CURRENT_STATE!= game.define.GAME_STATE.GAME_START 
				&& game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY 
				&& game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_BOMB 
				&& game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_COMBO )
						scLobby.Instance.setJewel (EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
			else 
				Game.topJewelSetting();
			// Clearing bConnect on both paths stops Update from raising a timeout for a request
			// that has already finished.
			game.define.GLOBAL_SM.bConnect = false;
            game.define.GLOBAL_SM.bConnectInit = false;
			if (game.define.GLOBAL_SM.EFF_ON == true)
				AudioController.Play(SOUND_TYPE.COMMON_EFF6);
				
			this.setLoading(false);
		} else {
			Debug.Log("_error = " + _error);
				
			this.setLoading(false);
			game.define.GLOBAL_SM.bConnect = false;
            game.define.GLOBAL_SM.bConnectInit = false;
			// On failure, the jewel count is left unchanged and the connection-lost handling runs
			// instead.
			c_util.connectionLost();
		}		
	}
	
	/// <summary>
	/// Shows the popup prefab at "Popup/ngui/"+filename and records idx in popup_idx. Setting
	/// bShowpopup first makes Update hold the queue while this popup is open.
	/// </summary>
	public void CallPopup(int idx, string filename)
	{
		game.define.GLOBAL_SM.bShowpopup = true;
		if (game.define.GLOBAL_SM.EFF_ON == true)
			AudioController.Play(SOUND_TYPE.COMMON_EFF3);
		game.define.GLOBAL_SM.popup_idx = idx;
		
		// The previous popup object is destroyed before loading, so only one popup instance exists
		// at a time.
		DestroyObject(this.PopupObject);
		this.PopupObject = null;
		this.PopupObject = c_util.LoadPopupPrefab("Popup", "Popup/ngui/"+filename, "Popup");
		c_util.popupAniStart(this.PopupObject, true);
		
		// black_bg is looked up by name only when no reference is cached, which avoids a scene
		// search on every call.
		if (black_bg == null) //black_bg 참조가 널인경우
			black_bg = GameObject.Find("black_bg_popup");
		setBlBg(true);
		// Resets the item-buy click state for the new popup.
		this.bItemBuyClick = false;
	}
}
