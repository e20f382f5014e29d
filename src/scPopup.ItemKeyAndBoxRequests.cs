/*
 * Sends the game's form POSTs to the server and applies each reply to shared game state and the
 * UI. The requests cover the first connection, currency exchange, coin collection, in-game item
 * use, item purchase, the free key and opening the thanks box. Most request kinds come as a pair:
 * a WWW sender that starts a waiting coroutine, and a BestHTTP coroutine that polls until the
 * request finishes and then calls a same-named handler overload that takes an error code. Handlers
 * share the static game.define.GLOBAL_SM state, especially str_ca_Command: when it is non-null
 * after parsing, POPUP_RELOAD is usually queued instead of normal processing. setLoading(true) at
 * send is generally paired with setLoading(false) in the handler.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using BestHTTP;

public partial class scPopup : MonoBehaviour
{
	#region 접속 오류 연결

	// 최초접속 완료 > 게임데이터를 가져온다
	void startWaitForRequest(int _error, BestHTTP.HTTPRequest https)
	{
		// Handles the reply to the first connection; an _error of 0 means the transport succeeded
		// and the body can be read.
		if (_error == 0)
		{
			c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
			// 중복접속..
			if (https.Response.DataAsText == "multiple connect error")
			{
				// An exact "multiple connect error" body marks the session as abusing and drops
				// the connection without parsing any XML.
				game.define.GLOBAL_SM.bAbusing = true;
				game.define.GLOBAL_SM.bConnect = false;
				game.define.GLOBAL_SM.bConnectInit = false;
				c_util.connectionLost();
			}else
			{
				// getCommandXML fills GLOBAL_SM.str_ca_Command, and the null checks below rely on
				// that. Null means the server sent no command.
				c_xmlLoad.getCommandXML(https.Response.DataAsText);
				if (game.define.GLOBAL_SM.str_ca_Command == null)
				{
					// The session key and abuse flag are read only when no command came back.
					// Otherwise the session is treated as abusing on the next line.
					game.define.GLOBAL_SM.session_key =  c_xmlLoad.getStartXML(https.Response.DataAsText);
					// false 정상 / true 어뷰징
					game.define.GLOBAL_SM.bAbusing =  c_xmlLoad.getGameStartXML(https.Response.DataAsText);
				}else
				{
					game.define.GLOBAL_SM.bAbusing = true;
				}
				// Both connect flags are cleared on every parsed reply so that another start
				// request can be issued.
				game.define.GLOBAL_SM.bConnect = false;	
				game.define.GLOBAL_SM.bConnectInit = false;
				
				// 리드 게임
				if (!game.define.GLOBAL_SM.bAbusing){
					// Starts StartLoad by its string name, so renaming or changing the signature
					// of StartLoad breaks this call without any compile error.
					StartCoroutine("StartLoad");			
				}else
				{
					if (game.define.GLOBAL_SM.str_ca_Command != null)
					{
						// When abuse comes from a server command, the player gets the reload
						// popup. When it comes from the start XML alone, the connection is
						// dropped.
						game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);
					}else{
						c_util.connectionLost();
					}
					
				}
			}
		}else{
			// A transport failure also clears bShowpopup before connectionLost, which unlike the
			// success paths resets popup display.
			game.define.GLOBAL_SM.bConnect = false;	
			game.define.GLOBAL_SM.bConnectInit = false;
			game.define.GLOBAL_SM.bShowpopup = false;
			c_util.connectionLost();	
		}
		// Runs on every branch, so the loading indicator set by the sender always closes here.
		setLoading(false);
	}
	
	public IEnumerator StartLoad()
	{
		
		// Waits one second before loading "GameScene2" asynchronously, then yields on the
		// AsyncOperation until the scene load completes.
		yield return new WaitForSeconds(1.0f);
		AsyncOperation async = Application.LoadLevelAsync("GameScene2");
		yield return async;
		
	}
	
	// 재화 교환 WWW
	WWW exchangePOST(string url, Dictionary<string, string> post)
	{
		// Builds a WWW form POST from each key/value pair, stamps the request time, and starts
		// exchangeWaitForRequest. The WWW is returned so the caller can hold it, but the coroutine
		// does the disposal.
		setLoading(true);
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW www = new WWW(url, form);
		
		// The request time is stamped here at send time. The BestHTTP use-item and buy-item
		// variants stamp it only after the response arrives.
		c_util.setRequestTime();
		StartCoroutine(exchangeWaitForRequest(www));
		return www;
	}
	
	IEnumerator exchangePOST_Http(string url, Dictionary<string, string> post)
	{
		setLoading(true);
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach(KeyValuePair<string, string> post_arg in post)
		{
		      webHttp.AddField(post_arg.Key, post_arg.Value);
		}
		webHttp.Send();
		// Polls every 0.1 seconds. The loop stops at Finished or at any state ordered after it, so
		// failed or aborted requests also leave the loop and reach the handler.
		while ((BestHTTP.HTTPRequestStates) webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}

		// c_util.Https_State turns the finished request into an int, and the handler treats 0 as
		// success and any other value as a connection failure.
		exchangeWaitForRequest(c_util.Https_State(webHttp) , webHttp);
	}

	IEnumerator exchangeWaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{	
			c_util.L_LOG("exchange Ok!: " + www.text);
			
			c_xmlLoad.getCommandXML(www.text);
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				c_xmlLoad.getSignedXML(www.text);
				
				int[] exchangeGet = new int[3];
				// The array allocated on the previous line is replaced by the parser's result.
				// Index 0 is gems, 1 is coins and 2 is life, and life is only logged here.
				exchangeGet = c_xmlLoad.getExchangeXML(www.text);
				c_util.L_LOG("xml gem:"+exchangeGet[0]+" / coin:"+exchangeGet[1]+" / life:"+exchangeGet[2]);
			
				// Gems are kept encrypted through EncryptedPlayerPrefs, and they must be decoded
				// with decodingInt wherever they are shown. Coins are stored as a plain int.
				game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(exchangeGet[0]);
				game.define.GLOBAL_SM.coinCnt = exchangeGet[1];
			
				setLoading(false);
				// 구매 Idx 가 있으면 아이템 구입 WWW 실행
				buyItem(0,0,item_idx,item_idx2);
				
				// Outside active play (not GAME_START and not GAME_FAIL_CARD_EMPTY), only the
				// lobby header is refreshed. During play, the in-game item counts are re-read from
				// the same reply.
				if (game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START
					&& game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY)
				{
					// ingame 이 아닐때 꼭대기에 있는 코인 젬수 갱신
					scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
					scLobby.Instance.setLife(game.define.GLOBAL_SM.lifeCnt);
					scLobby.Instance.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
				}else{
					// bRestartBuyLife acts as a one-shot switch: when set, the in-game item
					// refresh is skipped once and the flag is cleared, so the next exchange
					// refreshes normally.
					if (!bRestartBuyLife)
					{
						int[] inGame_item = new int[3];
						inGame_item = c_xmlLoad.getInGameItemXML(www.text);
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = inGame_item[0]; 
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = inGame_item[1];
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = inGame_item[2];
						Game.topJewelSetting();							
						Game.InGameItemCountSetting();													
					}else{
						bRestartBuyLife = false;
					}
				}
			}else{
				// When a server command is present, the popup is closed and the pending popup
				// queue is emptied before the reload popup is queued further down.
				setLoading(false);
				ClosePopup();
				game.define.GLOBAL_SM.popupSequence.Clear();
			}

			www.Dispose();
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				c_util.L_LOG(" GAME_STATE.CURRENT_STATE "+ game.define.GAME_STATE.CURRENT_STATE
				             + " GLOBAL_SM.bLoading " + game.define.GLOBAL_SM.bLoading);
				// In play, the exchange popup closes. In the card-empty fail state, the continue
				// message popup is also re-shown with false.
				if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START)
				{
					ClosePopup();
				}else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY)
				{
					ClosePopup();
					Game.C_messageWindow.continueMessagePopup(false);
				}				
			}else{
				// Clearing before adding leaves POPUP_RELOAD as the only queued popup. For
				// example, a queue holding two lobby popups ends up with just the reload entry.
				game.define.GLOBAL_SM.popupSequence.Clear();
				game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);				
			}			
		}else{	
			setLoading(false);
			c_util.connectionLost();
			c_util.N_LOG("WWW Error: " + www.error);
		}
	}
	
	/// <summary>
	/// The BestHTTP twin of the WWW handler above, with the same steps except that nothing is
	/// disposed and the transport error is not logged.
	/// </summary>
	void exchangeWaitForRequest(int _error , BestHTTP.HTTPRequest https)
	{
		if (_error == 0)
		{	
			c_util.N_LOG("exchange Ok!: " + https.Response.DataAsText);
			
			c_xmlLoad.getCommandXML(https.Response.DataAsText);
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				c_xmlLoad.getSignedXML(https.Response.DataAsText);
				
				int[] exchangeGet = new int[3];
				exchangeGet = c_xmlLoad.getExchangeXML(https.Response.DataAsText);
				c_util.L_LOG("xml gem:"+exchangeGet[0]+" / coin:"+exchangeGet[1]+" / life:"+exchangeGet[2]);
			
				game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(exchangeGet[0]);
				game.define.GLOBAL_SM.coinCnt = exchangeGet[1];
			
				setLoading(false);
				// 구매 Idx 가 있으면 아이템 구입 WWW 실행
				buyItem(0,0,item_idx,item_idx2);
				
				if (game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START
					&& game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY)
				{
					// ingame 이 아닐때 꼭대기에 있는 코인 젬수 갱신
					scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
					scLobby.Instance.setLife(game.define.GLOBAL_SM.lifeCnt);
					scLobby.Instance.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
				}else{
					if (!bRestartBuyLife)
					{
						int[] inGame_item = new int[3];
						inGame_item = c_xmlLoad.getInGameItemXML(https.Response.DataAsText);
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = inGame_item[0]; 
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = inGame_item[1];
						game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = inGame_item[2];
						Game.topJewelSetting();							
						Game.InGameItemCountSetting();													
					}else{
						bRestartBuyLife = false;
					}
				}
			}else{
				setLoading(false);
				ClosePopup();
				game.define.GLOBAL_SM.popupSequence.Clear();
			}
			
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				c_util.L_LOG(" GAME_STATE.CURRENT_STATE "+ game.define.GAME_STATE.CURRENT_STATE
				             + " GLOBAL_SM.bLoading " + game.define.GLOBAL_SM.bLoading);
				if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START)
				{
					ClosePopup();
				}else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY)
				{
					ClosePopup();
					Game.C_messageWindow.continueMessagePopup(false);
				}				
			}else{
				game.define.GLOBAL_SM.popupSequence.Clear();
				game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);				
			}			
		}else{	
			setLoading(false);
			c_util.connectionLost();
		}
	}
	
	

	// 기본
	WWW POST(string url, Dictionary<string, string> post,bool isZip)
	{
		// A generic form POST whose reply goes to WaitForRequest, which adds collected coins.
		setLoading(true);
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW www = new WWW(url, form);
		
		StartCoroutine(WaitForRequest(www));
		return www;
	}
	
	IEnumerator POST_Http(string url, Dictionary<string, string> post)
	{
		setLoading(true);
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach(KeyValuePair<string, string> post_arg in post)
		{
		      webHttp.AddField(post_arg.Key, post_arg.Value);
		}
		webHttp.Send();
		while ((BestHTTP.HTTPRequestStates) webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		WaitForRequest(c_util.Https_State(webHttp) , webHttp);
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{	
			// Adds the parsed collected amount to the running coin count instead of replacing it.
			// For example, 100 coins plus a reply worth 20 gives 120, which is then shown in the
			// lobby.
			game.define.GLOBAL_SM.coinCnt = game.define.GLOBAL_SM.coinCnt + c_xmlLoad.getCollectCoin2(www.text);
			scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
			c_util.N_LOG("WWW Ok!: " + www.text);
			www.Dispose();
		}else{	
			c_util.connectionLost();
			c_util.N_LOG("WWW Error: " + www.error);
		}
		setLoading(false);
	}	
	
	/// <summary>
	/// The BestHTTP variant adds collected coins the same way, and any nonzero error code goes to
	/// connectionLost.
	/// </summary>
	void WaitForRequest(int _error , BestHTTP.HTTPRequest https)
	{
		if (_error == 0)
		{	
			game.define.GLOBAL_SM.coinCnt = game.define.GLOBAL_SM.coinCnt + c_xmlLoad.getCollectCoin2(https.Response.DataAsText);
			scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
		}else{	
			c_util.connectionLost();
		}
		setLoading(false);
	}
	#endregion
		
	#region 냥서점(인게임) - 아이템 구매 및 사용	
	
	// 기본 WWW
	WWW useItemPOST(string url, Dictionary<string, string> post)
	{
		// Sends an in-game item use request. Its handler updates item counts, plays the item
		// effect and resumes play.
		setLoading(true);
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW www = new WWW(url, form);
		
		c_util.setRequestTime();
		StartCoroutine(useItemWaitForRequest(www));
		return www;
	}
	
	IEnumerator useItemPOST_Http(string url, Dictionary<string, string> post)
	{
		setLoading(true);
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach(KeyValuePair<string, string> post_arg in post)
		{
		      webHttp.AddField(post_arg.Key, post_arg.Value);
		}
		webHttp.Send();
		while ((BestHTTP.HTTPRequestStates) webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// Stamped after the response has finished, unlike the WWW sender, which stamps before the
		// request goes out.
		c_util.setRequestTime();
		useItemWaitForRequest(c_util.Https_State(webHttp) , webHttp);
	}

	IEnumerator useItemWaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{	
			c_util.L_LOG("useItem Ok!: " + www.text);
			
			c_xmlLoad.getCommandXML(www.text);
			// Normal processing, including hiding the loading indicator, happens only when the
			// server sent no command.
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				c_xmlLoad.getSignedXML(www.text);
				
				int[] inGame_item = new int[3];
				inGame_item = c_xmlLoad.getInGameItemXML(www.text);
				game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = inGame_item[0]; 
				game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = inGame_item[1];
				game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = inGame_item[2];
				//inGame_item.buyitemIdx 0 해머 1 완드 2 자석
				if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[0])
				{
					// GLOBAL_SM.buyitemIdx is compared with INGAME_ITEM_IID entries 0, 1 and 2 to
					// choose the hammer, number-change or magnet effect. Any other value plays no
					// effect.
					Game.C_itemUseEffect.play(ItemSlotWindow.HAMMER_ITEM_ID,_IngameItemBuyCardData);
				}else if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[1])
				{
					Game.C_itemUseEffect.play(ItemSlotWindow.NUMBERCHANGE_ITEM_ID,_IngameItemBuyCardData);
				}else if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[2])
				{
					Game.C_itemUseEffect.play(ItemSlotWindow.MAGNET_ITEM_ID,_IngameItemBuyCardData);
				}
				// Using an item from any of the three fail states resumes play by setting the
				// state back to GAME_START and clearing the continue window's b_buyitem flag.
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY 
					|| game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB
					|| game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_COMBO)
				{
					game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
					if(Game.C_messageWindow.C_messageContinue.b_buyitem)
					{
						Game.C_messageWindow.C_messageContinue.b_buyitem = false;
					}
				}
				
				// Clears the slide-popup, dim-background and popup-click flags, refreshes the gem
				// and item displays, and resets card highlighting so input is possible again.
				Game.b_SlidePopup = false;
				Game.background_black.SetActive(false);
				Game.topJewelSetting();							
				Game.InGameItemCountSetting();	
				
				SolitaireUtil.CardActivationEfffect();
				SolitaireUtil.removeHighlight();
				SolitaireUtil.highlightCardCheck(false);
				
				Game.b_PopupClick = false;
				
				setLoading(false);
			}
			
			www.Dispose();
			
			// With a server command pending, only the reload popup is queued, and the item state
			// above is left untouched.
			if (game.define.GLOBAL_SM.str_ca_Command != null)
			{
				game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);				
			}
		}else{	
			setLoading(false);
			game.define.GLOBAL_SM.bShowpopup = false;
			c_util.connectionLost();
			c_util.N_LOG("WWW Error: " + www.error);
		}
	}
	
	/// <summary>
	/// The BestHTTP twin of useItemWaitForRequest(WWW), identical except that nothing is disposed
	/// and errors are not logged.
	/// </summary>
	void useItemWaitForRequest(int _error , BestHTTP.HTTPRequest https)
	{
		if (_error == 0)
		{	
			c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
			
			c_xmlLoad.getCommandXML(https.Response.DataAsText);
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				c_xmlLoad.getSignedXML(https.Response.DataAsText);
				
				int[] inGame_item = new int[3];
				inGame_item = c_xmlLoad.getInGameItemXML(https.Response.DataAsText);
				game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] = inGame_item[0]; 
				game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] = inGame_item[1];
				game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] = inGame_item[2];
				//inGame_item.buyitemIdx 0 해머 1 완드 2 자석
				if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[0])
				{
					Game.C_itemUseEffect.play(ItemSlotWindow.HAMMER_ITEM_ID,_IngameItemBuyCardData);
				}else if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[1])
				{
					Game.C_itemUseEffect.play(ItemSlotWindow.NUMBERCHANGE_ITEM_ID,_IngameItemBuyCardData);
				}else if (game.define.GLOBAL_SM.buyitemIdx == game.define.SHOP.INGAME_ITEM_IID[2])
				{
					Game.C_itemUseEffect.play(ItemSlotWindow.MAGNET_ITEM_ID,_IngameItemBuyCardData);
				}
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY 
					|| game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB
					|| game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_COMBO)
				{
					game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
					if(Game.C_messageWindow.C_messageContinue.b_buyitem)
					{
						Game.C_messageWindow.C_messageContinue.b_buyitem = false;
					}
				}
				
				Game.b_SlidePopup = false;
				Game.background_black.SetActive(false);
				Game.topJewelSetting();							
				Game.InGameItemCountSetting();	
				
				SolitaireUtil.CardActivationEfffect();
				SolitaireUtil.removeHighlight();
				SolitaireUtil.highlightCardCheck(false);
				
				Game.b_PopupClick = false;
				
				setLoading(false);
			}
			
			if (game.define.GLOBAL_SM.str_ca_Command != null)
			{
				game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);				
			}
		}else{	
			setLoading(false);
			game.define.GLOBAL_SM.bShowpopup = false;
			c_util.connectionLost();
		}
	}
	
	#endregion
		

	
	#region 아이템 구매

	// 기본 WWW
	WWW useBuyItemPOST(string url, Dictionary<string, string> post)
	{
		// Sends a purchase request whose reply updates currencies and returns the game from a fail
		// state to play.
		setLoading(true);
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW www = new WWW(url, form);
		
		c_util.setRequestTime();
		StartCoroutine(useBuyItemWaitForRequest(www));
		return www;
	}
	
	IEnumerator useBuyItemPOST_Http(string url, Dictionary<string, string> post)
	{
		setLoading(true);
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach(KeyValuePair<string, string> post_arg in post)
		{
		      webHttp.AddField(post_arg.Key, post_arg.Value);
		}
		webHttp.Send();
		while ((BestHTTP.HTTPRequestStates) webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		c_util.setRequestTime();
		useBuyItemWaitForRequest(c_util.Https_State(webHttp), webHttp);
	}

	IEnumerator useBuyItemWaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{	
			c_util.L_LOG("useBuyItem Ok!: " + www.text);
			
			c_xmlLoad.getCommandXML(www.text);
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				c_xmlLoad.getSignedXML(www.text);
				
				int[] exchangeGet = new int[3];
				exchangeGet = c_xmlLoad.getExchangeXML(www.text);
				// Gems are re-encrypted before being stored, and coins are overwritten with the
				// server's value, not adjusted locally.
				game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(exchangeGet[0]);
				game.define.GLOBAL_SM.coinCnt = exchangeGet[1];
				
				//구입요청 2번 해서 체크
				buyItem(0,0,item_idx,item_idx2);
				Game.topJewelSetting();
				
				c_util.L_LOG(" GAME_STATE.CURRENT_STATE "+ game.define.GAME_STATE.CURRENT_STATE
				             +" Game.b_ConnectpoupState " + Game.b_ConnectpoupState);
			}
			
			www.Dispose();
			
			// Without a command, the state always ends at GAME_START with the game unpaused. Which
			// continue-window action runs first depends on the fail state and on
			// b_ConnectpoupState being false.
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				//광고의 경우 리워드 메세지후 게임 플레이 하게 해준다
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY 
					&& !Game.b_ConnectpoupState)
				{
					// Card-empty failure closes the continue popup before resuming.
					Game.C_messageWindow.C_messageContinue.closePopup();
					game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
					Game.background_black.SetActive(false);
					Game.b_GameStop = false;
					Game.b_ConnectpoupState = false;//close 이면 아무 동작 안하도록
					
				}else if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB && !Game.b_ConnectpoupState)
				{
					// Bomb failure calls onTryBomb on the continue window before resuming.
					Game.C_messageWindow.C_messageContinue.onTryBomb();
					game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
					Game.background_black.SetActive(false);
					Game.b_GameStop = false;
					Game.b_ConnectpoupState = false;//close 이면 아무 동작 안하도록
				}else{
					// Every other state resumes directly. b_ConnectpoupState is reset in all three
					// branches.
					game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
					Game.background_black.SetActive(false);
					Game.b_GameStop = false;
					Game.b_ConnectpoupState = false;//close 이면 아무 동작 안하도록
				}
				
				setLoading(false);
			}else{
				// A server command still triggers the continue-window action and forces
				// GAME_START, but it queues the reload popup instead of unpausing.
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY 
					&& !Game.b_ConnectpoupState)
				{
					Game.C_messageWindow.C_messageContinue.closePopup();
					
				}else if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB && !Game.b_ConnectpoupState)
				{
					Game.C_messageWindow.C_messageContinue.onTryBomb();
					
				}
				
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
				game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);				
			}			
		}else{	
			setLoading(false);
			
			// On failure, if the continue popup was marked open, it is closed and
			// b_ConnectpoupState is set. That makes the fail-state branches above skip their popup
			// action on a later successful reply.
			if(Game.b_CpoupState)
			{
				Game.C_messageWindow.C_messageContinue.closePopup();
				Game.b_CpoupState = false;//error 일때는 처음으로 가도록
				
				Game.b_ConnectpoupState = true;
			}
			game.define.GLOBAL_SM.bShowpopup = false;
			c_util.connectionLost();
			c_util.N_LOG("WWW Error: " + www.error);
		}
	}
	
	/// <summary>
	/// The BestHTTP twin of useBuyItemWaitForRequest(WWW), with the same branching and no disposal
	/// or error logging.
	/// </summary>
	void useBuyItemWaitForRequest(int _error , BestHTTP.HTTPRequest https)
	{
		if (_error == 0)
		{	
			c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
			
			c_xmlLoad.getCommandXML(https.Response.DataAsText);
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				c_xmlLoad.getSignedXML(https.Response.DataAsText);
				
				int[] exchangeGet = new int[3];
				exchangeGet = c_xmlLoad.getExchangeXML(https.Response.DataAsText);
				game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(exchangeGet[0]);
				game.define.GLOBAL_SM.coinCnt = exchangeGet[1];
				
				//구입요청 2번 해서 체크
				buyItem(0,0,item_idx,item_idx2);
				Game.topJewelSetting();
				
				c_util.L_LOG(" GAME_STATE.CURRENT_STATE "+ game.define.GAME_STATE.CURRENT_STATE
				             +" Game.b_ConnectpoupState " + Game.b_ConnectpoupState);
			}
			
			if (game.define.GLOBAL_SM.str_ca_Command == null)
			{
				//광고의 경우 리워드 메세지후 게임 플레이 하게 해준다
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY 
					&& !Game.b_ConnectpoupState)
				{
					Game.C_messageWindow.C_messageContinue.closePopup();
					game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
					Game.background_black.SetActive(false);
					Game.b_GameStop = false;
					Game.b_ConnectpoupState = false;//close 이면 아무 동작 안하도록
					
				}else if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB && !Game.b_ConnectpoupState)
				{
					Game.C_messageWindow.C_messageContinue.onTryBomb();
					game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
					Game.background_black.SetActive(false);
					Game.b_GameStop = false;
					Game.b_ConnectpoupState = false;//close 이면 아무 동작 안하도록
				}else{
					 game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
					Game.background_black.SetActive(false);
					Game.b_GameStop = false;
					Game.b_ConnectpoupState = false;//close 이면 아무 동작 안하도록	
				}
			
				setLoading(false);
			}else{
				if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY 
					&& !Game.b_ConnectpoupState)
				{
					Game.C_messageWindow.C_messageContinue.closePopup();
				}else if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB && !Game.b_ConnectpoupState)
				{
					Game.C_messageWindow.C_messageContinue.onTryBomb();
				}
				
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
				game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_RELOAD);				
			}			
		}else{	
			setLoading(false);
			
			if(Game.b_CpoupState)
			{
				Game.C_messageWindow.C_messageContinue.closePopup();
				Game.b_CpoupState = false;//error 일때는 처음으로 가도록
				
				Game.b_ConnectpoupState = true;
			}
			game.define.GLOBAL_SM.bShowpopup = false;			
			c_util.connectionLost();
		}
	}
#endregion

	#region 무료키
	// 기본
	WWW FreeKeyPOST(string url, Dictionary<string, string> post)
	{
		// Requests the free key. If the reply grants it, the next stage unlock is drawn.
		setLoading(true);
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(url, form);
		StartCoroutine(FreeKeyWaitForRequest(www));
		return www;
	}
	
	/// <summary>
	/// Polls the request the same way as the other senders, then passes the result to the free-key
	/// handler.
	/// </summary>
	IEnumerator FreeKeyPOST_Http(string url, Dictionary<string, string> post)
	{
		Debug.Log(" VersionCheckPOST_Http ");
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach(KeyValuePair<string, string> post_arg in post)
		{
		      webHttp.AddField(post_arg.Key, post_arg.Value);
		}
		webHttp.Send();
		while ((BestHTTP.HTTPRequestStates) webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		FreeKeyWaitForRequest(c_util.Https_State(webHttp) , webHttp);
	}	

	IEnumerator FreeKeyWaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{	
			c_util.L_LOG("WWW Ok!: " + www.text);
			// bfreekeyPost holds the parse result. On a transport error it is left as it was, so
			// the check below sees its earlier value.
			bfreekeyPost = c_xmlLoad.freeKeyXML(www.text);
			www.Dispose();
			game.define.GLOBAL_SM.bConnectInit = false;
		}else{	
			c_util.connectionLost();
			c_util.L_LOG("WWW Error: " + www.error);
		}
		setLoading(false);
		
		// The flag is cleared before DrawUnlocknextstage, so each grant triggers the unlock once.
		if (bfreekeyPost)
		{			
			bfreekeyPost = false;
			DrawUnlocknextstage();					
		}						
	}
	
	/// <summary>
	/// The BestHTTP twin of the free-key handler, with the same flag handling and no disposal.
	/// </summary>
	void FreeKeyWaitForRequest(int _error , BestHTTP.HTTPRequest https)
	{
		if (_error == 0)
		{	
			c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
			bfreekeyPost = c_xmlLoad.freeKeyXML(https.Response.DataAsText);
			game.define.GLOBAL_SM.bConnectInit = false;
		}else{	
			c_util.connectionLost();
		}
		setLoading(false);
		
		if (bfreekeyPost)
		{			
			bfreekeyPost = false;
			DrawUnlocknextstage();					
		}						
	}
	#endregion


	#region 땡큐박스 오픈	

	// 기본
	WWW ThanksBoxOpenPOST(string url, Dictionary<string, string> post)
	{
		// Sends the request to open the thanks box. The reply refreshes the lobby counters and
		// shows a reward popup or an info popup.
		setLoading(true);
		WWWForm form = new WWWForm();
		foreach(KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
		WWW www = new WWW(url, form);
		StartCoroutine(ThanksBoxOpenWaitForRequest(www));
		return www;
	}
	
	IEnumerator ThanksBoxOpenPOST_Http(string url, Dictionary<string, string> post)
	{
		setLoading(true);
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach(KeyValuePair<string, string> post_arg in post)
		{
		      webHttp.AddField(post_arg.Key, post_arg.Value);
		}
		webHttp.Send();
		while ((BestHTTP.HTTPRequestStates) webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		ThanksBoxOpenWaitForRequest(c_util.Https_State(webHttp) , webHttp);
	}
	
	/// <summary>
	/// Handles the WWW reply to the thanks-box request; the BestHTTP sender hands its result to the
	/// ThanksBoxOpenWaitForRequest overload that takes an error code.
	/// </summary>
	IEnumerator ThanksBoxOpenWaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{	
			c_util.N_LOG("WWW Ok!: " + www.text);
			// getThanksXML is the only parse here, and the lobby refreshes below read GLOBAL_SM
			// coin, jewel and Thanks_State right after it.
			c_xmlLoad.getThanksXML(www.text);
			
			scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
			scLobby.Instance.setJewel(game.define.GLOBAL_SM.jewelCnt);
			
			// A Thanks_State of 1 shows the reward popup and any other value shows the info popup.
			// bThanks_Reward is cleared in both cases.
			if (game.define.GLOBAL_SM.Thanks_State == 1)
			{
				//보상지급 팝업
				DrawThanksRewardpopup();	
				game.define.GLOBAL_SM.bThanks_Reward = false;
			}else{			
				//나머지 상태 팝업(대기 상태 / 보상 받지 않은 상태 / 지급 완료)
				DrawThanksInfopopup();
				game.define.GLOBAL_SM.bThanks_Reward = false;
			}
			// The thanks count and display are redrawn after either popup, and before the WWW is
			// disposed.
			scLobby.Instance.setThanksCnt();
			scLobby.Instance.DrawThanksArr();
			www.Dispose();
		}else{	
			c_util.connectionLost();
			c_util.N_LOG("WWW Error: " + www.error);
		}
		setLoading(false);
	}
	
	#endregion
}
