/*
 * Runs in the loading scene after a game ends or after a login or logout, then moves on to
 * LobbyScene. Start chooses a path from GAME_STATE.CURRENT_STATE. A clear or fail is reported to
 * GAME_END through resultPost. A login waits in Update for the Facebook login, then asks GAME_INFO
 * for the player's data. A logout reloads local data and leaves at once. Each request goes through
 * Unity's WWW or BestHTTP, chosen by CONST_VALUE.BEST_HTTP_HTTPS, and ends in a handler that
 * parses the reply through c_xmlLoad into GLOBAL_SM. A failed reply raises GLOBAL_SM.bRetry_net,
 * which Update consumes to resend according to GLOBAL_SM.retry_type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Ionic.Zip;
using Ionic.Zlib;
using System.IO;
using BestHTTP;
using game.define;



/// <summary>
/// Keeps only c_sync, bLogin and resultPostArgs as its own state; the flags and counters it reads
/// and writes otherwise live in the static GLOBAL_SM and GAME_STATE, which other scenes also use.
/// </summary>
public class scLoading : MonoBehaviour
{
	/// <summary>
	/// The "c_net" scene object, whose c_synchronize component queues results while offline and
	/// builds the JSON sent as decrypt_param.
	/// </summary>
	GameObject c_sync;
	/// <summary>
	/// Set once this scene has seen the Facebook login, so the GAME_INFO branch in Update runs only
	/// once; separate from GLOBAL_SM.bLogin.
	/// </summary>
	bool bLogin = false;  

	/// <summary>
	/// Form fields of the last GAME_END request sent from this scene, so a retry resends them
	/// without repeating the result side effects.
	/// </summary>
	Dictionary<string, string> resultPostArgs = null;
	
	/// <summary>
	/// Runs once when the scene loads, and only one branch applies. Fail states are matched as a
	/// range from GAME_FAIL_SCORE to GAME_FAIL_BOMB, so any code between them posts a fail. A state
	/// matching none of the four branches does nothing here, and Update then acts only on a pending
	/// retry.
	/// </summary>
	void Start(){
		
		// Must be found before resultPost runs, since resultPost reads the c_synchronize component
		// from it on the offline path and when building decrypt_param.
		this.c_sync = GameObject.Find("c_net");		
		
		c_util.N_LOG("scLoading start");

		if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_CLEAR){
			// retry_type is set before the post so that a failed reply makes Update resend the
			// same kind of result.
			GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_CLEAR;
			resultPost(0);
		}
		else if((game.define.GAME_STATE.CURRENT_STATE >= game.define.GAME_STATE.GAME_FAIL_SCORE) && (game.define.GAME_STATE.CURRENT_STATE <= game.define.GAME_STATE.GAME_FAIL_BOMB)){
			GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_FAIL;
			resultPost(1);
		}
		else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_LOGIN){
			GLOBAL_SM.bLogin = true;
			GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_LOGIN;
			// Cleared so Update sends GAME_INFO once Facebook reports the login.
			bLogin = false;
			GLOBAL_SM.blifeTimeChk = false;
			c_data.loadLifeTime();
		}
		else if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_LOGOUT){
			GLOBAL_SM.bLogin = false;
			GLOBAL_SM.blifeTimeChk = false;
			c_data.loadLocalGameData();
			c_data.loadLifeTime();
			
			// Logout needs no server call: local game data and the life timer are reloaded and the
			// lobby loads directly.
			game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_LOAD;
			StartCoroutine("StartLoad");
		}
		
	}
	 
	
	/// <summary>
	/// Polls every frame. A pending retry is handled first and returns, so the login polling below
	/// waits until a later frame. In GAME_LOGIN it waits for the Facebook login, sends GAME_INFO
	/// once, then waits for GLOBAL_SM.isParsingEnd before building myInfo and leaving for the
	/// lobby.
	/// </summary>
	void Update () {
		
		if (GLOBAL_SM.bRetry_net){
			// Cleared before resending, so one failure causes one resend; a later failure raises
			// the flag again.
			GLOBAL_SM.bRetry_net = false;
			if (GLOBAL_SM.retry_type == game.define.GAME_STATE.NETWORK_CLEAR){
				resendResultPost(0);
			}
			else if(GLOBAL_SM.retry_type == game.define.GAME_STATE.NETWORK_FAIL){
				resendResultPost(1);
			}
			else if(GLOBAL_SM.retry_type == game.define.GAME_STATE.NETWORK_LOGIN){
				// bGameInfo keeps a second GAME_INFO request from starting while one is in flight;
				// WaitForRequest clears it on an error so this branch can send again.
				if(GLOBAL_SM.bGameInfo == false){
					GLOBAL_SM.bGameInfo = true;
					
					Dictionary<string, string> post = new Dictionary<string, string>();
					post.Add("access_token", c_FaceBook.s_userAccessToken);
					post.Add("device", "android");
					post.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());	//앱버전추가
					
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS)
						StartCoroutine(POST_Http(game.define.URL.GAME_INFO, post));
					else
						POST(game.define.URL.GAME_INFO, post);
				}
				// Cleared on every login retry, whether or not a GAME_INFO request went out.
				GLOBAL_SM.blifeTimeChk = false;                 
			}
			return;
		}
		
		
        // This block only runs while the state is still GAME_LOGIN; it ends once the state is set
        // to GAME_LOAD below.
        if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_LOGIN) {

			// The Facebook check repeats each frame until it reports true; bLogin then stops it,
			// so this branch sends GAME_INFO at most once per scene, and only if bGameInfo is not
			// already set.
			if(!bLogin && c_FaceBook.checkFacebookLogin()){
				bLogin = true;
				c_util.F_LOG("success fb login");
								
				if(GLOBAL_SM.bGameInfo == false){
					GLOBAL_SM.bGameInfo = true;					
					
					Dictionary<string, string> post = new Dictionary<string, string>();
					post.Add("access_token", c_FaceBook.s_userAccessToken);
					post.Add("device", "android");
					post.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());	//앱버전추가
				   
					if(game.define.CONST_VALUE.BEST_HTTP_HTTPS)
						StartCoroutine(POST_Http(game.define.URL.GAME_INFO, post));
					else
						POST(game.define.URL.GAME_INFO, post);
				}
			}

            // isParsingEnd is used as a one-shot signal and cleared at once, so myInfo is rebuilt
            // and StartLoad started only once per signal.
            if (GLOBAL_SM.isParsingEnd)
            {
				GLOBAL_SM.isParsingEnd = false;
				GLOBAL_SM.myInfo = null;
				// The arguments are positional, so the order of the c_xmlLoad.obj keys must match
				// the constructor's parameters; the two trailing "0" values are passed as
				// literals.
				GLOBAL_SM.myInfo = new Data.Storage.GameInfo.UserInfoData(
					c_xmlLoad.obj["BONUS_TERM"],
					c_xmlLoad.obj["MAX_LEVEL"],
					c_xmlLoad.obj["coin"],
					c_xmlLoad.obj["dailyspin"],
					c_xmlLoad.obj["dailyspin_leftTime"],
					c_xmlLoad.obj["days"],
					c_xmlLoad.obj["experience"],
					c_xmlLoad.obj["fb_credit"],
					c_xmlLoad.obj["fb_fname"],
					c_xmlLoad.obj["fb_imgsrc"],
					c_xmlLoad.obj["fb_name"],
					c_xmlLoad.obj["friends_count"],
					c_xmlLoad.obj["game_level"],
					c_xmlLoad.obj["jewel"],
					c_xmlLoad.obj["level_zone"],
					c_xmlLoad.obj["life"],
					c_xmlLoad.obj["life_process_time"],
					c_xmlLoad.obj["life_reward_date"],
					c_xmlLoad.obj["max_life"],
					c_xmlLoad.obj["mid"],
					c_xmlLoad.obj["neighbor_count"],
					c_xmlLoad.obj["sound_stat"],
					c_xmlLoad.obj["star_point"],
					c_xmlLoad.obj["start_unix_time"],
					c_xmlLoad.obj["total_play"],
					c_xmlLoad.obj["total_spend"],
					c_xmlLoad.obj["uid"],
					c_xmlLoad.obj["unix_life_reward_date"],
					c_xmlLoad.obj["wdate"],
					"0","0");
						
				// GAME_LOAD is set before StartLoad so the GAME_LOGIN block does not run again
				// while the lobby is loading.
				GLOBAL_SM.bConnectInit = false;
				
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_LOAD;
				StartCoroutine("StartLoad");
			}
        }
    }
	
	/// <summary>
	/// Reports a finished game, with idx 0 for a clear and any other value for a fail. A logged-in
	/// player either has the result queued with c_synchronize when bNetConn is false, or posted to
	/// GAME_END with the game log. A guest has it recorded locally through c_data. Counters, lives
	/// and event values change here, which is why resendResultPost avoids calling this again once
	/// arguments are stored.
	/// </summary>
	void resultPost (int idx){     
		c_util.N_LOG("resultPost 0");
		// Incremented on every call, including calls made again by resendResultPost when nothing
		// was stored.
		GLOBAL_SM.bSuggestion_cnt1++;
		GLOBAL_SM.bSuggestion_cnt2++;
		if (GLOBAL_SM.bLogin) {
			// Each of the four tool slots holding item id 4 spends one friend card. With two such
			// slots and a count of 1, the first drops it to 0 and clears its slot; the second
			// drops it to -1, which is clamped back to 0, and clears that slot too.
			for (int i=0; i<4; ++i) {
				if (game.define.GAME_STATE.MAGIC_TOOL_IID[i] == 4){
					GLOBAL_SM.item_friendCard_cnt--;
					if (GLOBAL_SM.item_friendCard_cnt <= 0){ 
						GLOBAL_SM.item_friendCard_cnt = 0;
						game.define.GAME_STATE.MAGIC_TOOL_IID[i] = 0;
        			}
				}
			}

			// Offline: the result is packed as an int array in this fixed order and queued under
			// NETWORK_CLEAR for both clears and fails, with idx in the first slot telling them
			// apart.
			if (GLOBAL_SM.bNetConn == false){
				int[] value = {
					idx,
					game.define.GAME_STATE.CURRENT_SCORE,
					game.define.GAME_STATE.CURRENT_LOG_TARGET_CARD,
					game.define.GAME_STATE.CURRENT_LOG_INGAME_CARD, 
					game.define.GAME_STATE.CURRENT_LOG_CARD_DECK, 
					game.define.GAME_STATE.CURRENT_LOG_ADD_CARD,
					game.define.GAME_STATE.CURRENT_LOG_ADD_TIME,
					game.define.GAME_STATE.CURRENT_LOG_JOKER,
					game.define.GAME_STATE.CURRENT_LOG_HOLD,
					game.define.GAME_STATE.CURRENT_LOG_UNDO,
					game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM1,
					game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM2,
					game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM3,
					game.define.GAME_STATE.CURRENT_LOG_MAXCOMBO,
					game.define.GAME_STATE.CURRENT_LOG_TURNCOUNT,
					game.define.GAME_STATE.CURRENT_STATE,
        			GLOBAL_SM.select_level
				};	
				this.c_sync.GetComponent<c_synchronize>().AddSynch(game.define.GAME_STATE.NETWORK_CLEAR, value);
				// waitForseconds is started but not yielded on, so StartLoad begins in the same
				// frame.
				StartCoroutine(waitForseconds(game.define.CONST_VALUE.WAIT_TIME));
				StartCoroutine("StartLoad");
			}
			else{
				c_util.N_LOG("resultPost 1");	
				Dictionary<string, string> post = new Dictionary<string, string>();
				
				// POST_CLEAR is set for both outcomes; success or failure travels in the "result"
				// field.
				GLOBAL_SM.post_type = game.define.GAME_STATE.POST_CLEAR;
				
				post.Add("access_token", c_FaceBook.s_userAccessToken);
				post.Add("gid", GLOBAL_SM.select_level.ToString());
				post.Add("maxgid", GLOBAL_SM.max_level.ToString());	//추가
				
				
				if(GLOBAL_SM.NETWORK_KEY_OR != null){
					Dictionary<string, string> post2 = new Dictionary<string, string>();
					post2.Add("gid", GLOBAL_SM.select_level.ToString());
					post2.Add("maxgid", GLOBAL_SM.max_level.ToString());	//추가
					post2.Add("score", game.define.GAME_STATE.CURRENT_SCORE.ToString());
					post2.Add("session_key", GLOBAL_SM.session_key);
					post2.Add("targetcard", game.define.GAME_STATE.CURRENT_LOG_TARGET_CARD.ToString());
					post2.Add("ingamecard", game.define.GAME_STATE.CURRENT_LOG_INGAME_CARD.ToString());
					post2.Add("carddeck", game.define.GAME_STATE.CURRENT_LOG_CARD_DECK.ToString());
					post2.Add("addcard", game.define.GAME_STATE.CURRENT_LOG_ADD_CARD.ToString());
					post2.Add("addtime", game.define.GAME_STATE.CURRENT_LOG_ADD_TIME.ToString());
					post2.Add("joker", game.define.GAME_STATE.CURRENT_LOG_JOKER.ToString());
					post2.Add("hold", game.define.GAME_STATE.CURRENT_LOG_HOLD.ToString());
					post2.Add("undo", game.define.GAME_STATE.CURRENT_LOG_UNDO.ToString());
					post2.Add("ingameitem1", game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM1.ToString());
					post2.Add("ingameitem2", game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM2.ToString());
					post2.Add("ingameitem3", game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM3.ToString());
					post2.Add("maxcombo", game.define.GAME_STATE.CURRENT_LOG_MAXCOMBO.ToString());
					post2.Add("turncount", game.define.GAME_STATE.CURRENT_LOG_TURNCOUNT.ToString());
					post2.Add("result_reason", game.define.GAME_STATE.CURRENT_STATE.ToString());

					// The JSON carries its own result string, chosen from idx the same way as the
					// form field below.
					if(idx == 0){
						post2.Add("result", "success");
					}
					else{
						post2.Add("result", "fail");
					}

					if(GLOBAL_SM.Halloween_Event){
						if(idx != 0){
							GLOBAL_SM.Halloween_In_Count = 0;
							GLOBAL_SM.bHalloween_InGame = false;
						}

						post2.Add("halloweencard", GLOBAL_SM.Halloween_In_Count.ToString());
					}

					if(GLOBAL_SM.Thanks_Event){
						if(idx != 0){
							GLOBAL_SM.Thanks_Count = 0;
							GLOBAL_SM.bThanks_InGame = false;
						}
						
						post2.Add("event_card", GLOBAL_SM.Thanks_Count.ToString());
					}

					string jsonValue = this.c_sync.GetComponent<c_synchronize>().MakeJson(post2);					
					post.Add("decrypt_param", WWW.UnEscapeURL(jsonValue));
				}
			
				// A clear adds one life unless a one-day or infinite energy item is active; a fail
				// leaves the life count unchanged here. saveLifeTime runs on both branches and
				// again at the end of the method.
				if (idx == 0) {
					post.Add("result", "success");
					
					if (!game.define.SHOP.ONEDAY_ENERGY_ON && !game.define.SHOP.INFINITE_ENERGY_ON){
						GLOBAL_SM.lifeCnt++;
					}
					
					c_data.saveLifeTime();                    
					
				}
				else{
					if (!game.define.SHOP.ONEDAY_ENERGY_ON && !game.define.SHOP.INFINITE_ENERGY_ON) {                       
					}
					post.Add("result", "fail");
					c_data.saveLifeTime();
				}
				
				// These form fields repeat the game log sent inside decrypt_param, so the server
				// gets them whether or not a key exists.
				post.Add("score", game.define.GAME_STATE.CURRENT_SCORE.ToString());
				post.Add("session_key", GLOBAL_SM.session_key);
				post.Add("targetcard", game.define.GAME_STATE.CURRENT_LOG_TARGET_CARD.ToString());
				post.Add("ingamecard", game.define.GAME_STATE.CURRENT_LOG_INGAME_CARD.ToString());
				post.Add("carddeck", game.define.GAME_STATE.CURRENT_LOG_CARD_DECK.ToString());
				post.Add("addcard", game.define.GAME_STATE.CURRENT_LOG_ADD_CARD.ToString());
				post.Add("addtime", game.define.GAME_STATE.CURRENT_LOG_ADD_TIME.ToString());
				post.Add("joker", game.define.GAME_STATE.CURRENT_LOG_JOKER.ToString());
				post.Add("hold", game.define.GAME_STATE.CURRENT_LOG_HOLD.ToString());
				post.Add("undo", game.define.GAME_STATE.CURRENT_LOG_UNDO.ToString());
				post.Add("ingameitem1", game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM1.ToString());
				post.Add("ingameitem2", game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM2.ToString());
				post.Add("ingameitem3", game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM3.ToString());
				post.Add("maxcombo", game.define.GAME_STATE.CURRENT_LOG_MAXCOMBO.ToString());
				post.Add("turncount", game.define.GAME_STATE.CURRENT_LOG_TURNCOUNT.ToString());
				post.Add("result_reason", game.define.GAME_STATE.CURRENT_STATE.ToString());
				
				// signed_key goes out only when a key exists, together with decrypt_param above.
				if(GLOBAL_SM.NETWORK_KEY_OR != null){
					post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				}
				//Halloween event
				if(GLOBAL_SM.Halloween_Event){
					// Sent as the counter stands; it was zeroed on a fail only if the key branch
					// above ran.
					post.Add("halloweencard", GLOBAL_SM.Halloween_In_Count.ToString());	
				}
				//Thanks Event
				if(GLOBAL_SM.Thanks_Event){
					post.Add("event_card", GLOBAL_SM.Thanks_Count.ToString());
				}
				//Christmas Event
				if(GLOBAL_SM.Christmas_Event && GLOBAL_SM.bChristmas_InGame_Reward){
					// Sent only while bChristmas_InGame_Reward is true. Afterwards the reward flag
					// takes the value of bChristmas_InGame, so once a game ends without it,
					// event_clear stops being sent.
					post.Add("event_clear", GLOBAL_SM.bChristmas_InGame ? "1" : "0");
					GLOBAL_SM.bChristmas_InGame_Reward = GLOBAL_SM.bChristmas_InGame;
				}
				//Patrick Event
				if(game.define.CONST_VALUE.STPATRICK_EVENT_MODE){
					// A fail clears the card flag and count, so get_event_card is sent only for a
					// clear in which the card was gained.
					if(idx != 0){
						GLOBAL_SM.Get_Patrick_Card = false;
						GLOBAL_SM.Patrick_InGame_Card = 0;
					}
					if(GLOBAL_SM.Get_Patrick_Card){
						post.Add("get_event_card", GLOBAL_SM.Patrick_InGame_Card.ToString());
					}
				}
				//Sync Event
				if(CONST_VALUE.SYNC_EVENT_MODE && GLOBAL_SM.Sync_Event){
					// Sent as "1" or "0" from bSync_Event_Quit, and only when both the sync mode
					// and the event are on.
					post.Add("quit", GLOBAL_SM.bSync_Event_Quit ? "1" : "0");
				}
				post.Add("device", "android");
				post.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());	//앱버전추가
				
				// The same dictionary feeds either transport; both end in a startWaitForRequest
				// overload.
				if(game.define.CONST_VALUE.BEST_HTTP_HTTPS)	
					StartCoroutine(startPOST_Http(game.define.URL.GAME_END, post));
				else
	                startPOST(game.define.URL.GAME_END, post);
				
				// Stored after the request has started. The dictionary itself is kept, so a retry
				// from Update sends the same fields, including the same session_key, without
				// repeating the changes made above.
				resultPostArgs = post;
				
				if(GLOBAL_SM.LastHelpUserID != string.Empty){
					GLOBAL_SM.gameHelpFlagInit = true; // true 라면 help poup 초기화
				}
			}
		}
		else {
			// Guest path: a clear is saved through LocalGameClear with level, stars and score, and
			// adds a life under the same energy rule; a fail only saves the life timer. Both then
			// save local data and go to the lobby without any request.
			if(idx == 0){
				c_data.LocalGameClear(GLOBAL_SM.select_level, GLOBAL_SM.starCnt, game.define.GAME_STATE.CURRENT_SCORE);

				if (!game.define.SHOP.ONEDAY_ENERGY_ON && !game.define.SHOP.INFINITE_ENERGY_ON){
					GLOBAL_SM.lifeCnt++;                        
				}
			}
			else{
				if (!game.define.SHOP.ONEDAY_ENERGY_ON && !game.define.SHOP.INFINITE_ENERGY_ON) {
				}
				c_data.saveLifeTime();
			}
			c_data.saveLocalGameData();			
			
			c_util.N_LOG("resultPost 2");	
			
			StartCoroutine(waitForseconds(game.define.CONST_VALUE.WAIT_TIME));
			StartCoroutine("StartLoad");			
		}
		
		
		
		// Runs on every path, including right after an online request has only been started.
		c_data.saveLifeTime();
	}
	 	
	
	/// <summary>
	/// Sends the GAME_END form with Unity's WWW, stamps the request time, and hands the request to
	/// startWaitForRequest for parsing. The returned WWW is not used by callers in this class.
	/// </summary>
	WWW startPOST(string url, Dictionary<string, string> post){
        c_util.N_LOG("startPOST"+url);
        WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post){
		    form.AddField(post_arg.Key, post_arg.Value);
		}
					
		WWW www = new WWW(url, form);
		
		c_util.setRequestTime();
					
		StartCoroutine(startWaitForRequest(www));
		return www;
	}

	/// <summary>
	/// BestHTTP variant: after Send it checks the request state every 0.1 seconds. Once it reaches
	/// Finished or any state after it, c_util.Https_State turns it into a code, and the handler
	/// treats 0 as success.
	/// </summary>
	IEnumerator startPOST_Http(string url, Dictionary<string, string> post)
	{
		HTTPRequest webHttp = new HTTPRequest(new System.Uri(url), HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_arg in post)
		{                               
			webHttp.AddField(post_arg.Key, post_arg.Value);
		}

		webHttp.Send();

		// Relies on the order of the HTTPRequestStates values: Finished and every state after it
		// end the loop.
		while(webHttp.State < HTTPRequestStates.Finished) {
			yield return new WaitForSeconds(0.1f);
		}
		c_util.setRequestTime();

		startWaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	
	/// <summary>
	/// Handles the GAME_END reply. A body of exactly "multiple connect error" marks abuse and
	/// reports a lost connection. Otherwise getCommandXML runs first. Only when it leaves
	/// str_ca_Command null is the reply parsed for rewards, the local ranking updated and the lobby
	/// loaded. A non-null command queues POPUP_RELOAD and the scene stays. A transport error raises
	/// bRetry_net for Update.
	/// </summary>
	IEnumerator startWaitForRequest(WWW www){
		yield return www;		
		if (www.error == null)
		{
			c_util.N_LOG("start Ok!: " + www.text);			   
			if (www.text == "multiple connect error") {
				GLOBAL_SM.bAbusing = true;
				GLOBAL_SM.bConnect = false;
				GLOBAL_SM.bConnectInit = false;
				c_util.connectionLost();
			}
			else {
				//2014.01.23 야후SSO 커맨드 필터링
		       	c_xmlLoad.getCommandXML(www.text);
		       	
		       	if(GLOBAL_SM.str_ca_Command == null){
					c_xmlLoad.getSignedXML(www.text);
					
					// getClearXML's array is read by position: 0 jewels, stored through
					// EncryptedPlayerPrefs.encryptionInt; 1 reward count; 2 the star total on
					// myInfo; 3 coins. The new int[4] is replaced by the returned array.
					int[] game_clear = new int[4];
					game_clear = c_xmlLoad.getClearXML(www.text);
					
					c_xmlLoad.getHalloweenXML(www.text);
					
					c_xmlLoad.setGameInfo(www.text);
					
					c_xmlLoad.freeKeyXML(www.text);

					GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(game_clear[0]);
					GLOBAL_SM.rewardCnt = game_clear[1];
					
					
					GLOBAL_SM.myInfo.star = game_clear[2];
					GLOBAL_SM.coinCnt = game_clear[3];
				}
				
				www.Dispose();

				GLOBAL_SM.bConnect = false;            
				GLOBAL_SM.bConnectInit = false;
				
				//2014.01.23 야후SSO 커맨드 필터링
				if(GLOBAL_SM.str_ca_Command == null){
					if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_CLEAR){
						c_util.N_LOG("CLEAR");
						
						// The cached ranking for the played level sits at key select_level-1. If
						// rankInfoObj has fewer entries than select_level, the level counts as
						// having no ranking, and a table with this player alone at rank 1 is
						// created.
						if (c_xmlLoad.rankInfoObj.Count < GLOBAL_SM.select_level)	// 아직 랭킹 정보가 없는것임.
						{
							c_util.N_LOG("NO DATA");
							
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1] = new Dictionary<int, Dictionary<string, string>>();
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0] = new Dictionary<string, string>();
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0].Add("best_score", game.define.GAME_STATE.CURRENT_SCORE.ToString());
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0].Add("rank", "1");
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0].Add("uid", GLOBAL_SM.myUID);
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0].Add("star_point", GLOBAL_SM.starCnt.ToString());
						}
						else	// 랭킹 정보 있음.
						{
							c_util.N_LOG("HAVE DATA");
							bool    bFind = false;
							// Rows are keyed 0 to cnt-1; cnt is read before any row is added.
							int     cnt = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1].Count;
							
							for (int i = 0; i < cnt; i++)
							{
								// 이미 랭킹 정보가 있으면 bestScore 만 갱신.
								if (c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][i].ContainsValue(GLOBAL_SM.myUID))
								{
									// A row matches when any of its values equals myUID. Only a
									// higher score replaces best_score and star_point; a lower or
									// equal score leaves the row as it is.
									c_util.N_LOG("HAVE RANK");
									bFind = true;    
									if (int.Parse(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][i]["best_score"]) < game.define.GAME_STATE.CURRENT_SCORE)
									{
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][i]["best_score"] = game.define.GAME_STATE.CURRENT_SCORE.ToString();
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][i]["star_point"] = GLOBAL_SM.starCnt.ToString();
									}
								}
							}
							
							// With no row for this player, one is added at key cnt and its rank is
							// cnt as text; in a table of three rows the new row gets key 3 and
							// rank "3".
							if (!bFind)
							{
								c_util.N_LOG("NO RANK");
								// 랭킹 정보가 없는 경우.
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt] = new Dictionary<string, string>();
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt].Add("best_score", game.define.GAME_STATE.CURRENT_SCORE.ToString());
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt].Add("rank", cnt.ToString());
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt].Add("uid", GLOBAL_SM.myUID);
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt].Add("star_point", GLOBAL_SM.starCnt.ToString());
							}
							
							// 소팅
							string    tmp = string.Empty;
							
							// Orders rows by best_score, highest first, by comparing position j-1
							// with each later position k and swapping when the later score is
							// higher. Only best_score, star_point, rank and uid are swapped, so
							// rank values move with their rows rather than being renumbered.
							// Scores 100, 300, 200 become 300, 100, 200 after j=1 and 300, 200,
							// 100 after j=2. A best_score that is not an integer makes int.Parse
							// throw.
							for (int j = 1; j < c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1].Count; j++)
							{
								for (int k = j; k < c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1].Count; k++)
								{
									if (int.Parse(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["best_score"]) < int.Parse(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["best_score"]))
									{
										tmp = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["best_score"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["best_score"] = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["best_score"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["best_score"] = tmp;
										
										tmp = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["star_point"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["star_point"] = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["star_point"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["star_point"] = tmp;
										
										tmp = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["rank"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["rank"] = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["rank"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["rank"] = tmp;
										
										tmp = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["uid"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["uid"] = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["uid"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["uid"] = tmp;
									}
								}
							}
						}
					}
					
					// The lobby is loaded only after a reply without a command; the ranking update
					// above runs only for GAME_CLEAR.
					StartCoroutine("StartLoad");
				}
				else {
					// Instead of leaving, a reload popup is queued and the scene stays.
					GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_RELOAD);
				}
			}
		}
		else {
			// Update picks this flag up on a later frame and resends through resendResultPost.
			GLOBAL_SM.bRetry_net = true;
			GLOBAL_SM.bConnect = false;
			GLOBAL_SM.bConnectInit = false;
			//connection lost
			c_util.connectionLost();
		}
	}

	/// <summary>
	/// Matches the WWW handler but reads Response.DataAsText from BestHTTP. There is no Dispose
	/// step, and on an error code it raises bRetry_net and clears the connection flags without
	/// calling c_util.connectionLost.
	/// </summary>
	void startWaitForRequest(int _error, HTTPRequest https){
		if(_error == 0){
			c_util.N_LOG("start Ok!: " + https.Response.DataAsText);			   
			if (https.Response.DataAsText == "multiple connect error") {
				GLOBAL_SM.bAbusing = true;
				GLOBAL_SM.bConnect = false;
				GLOBAL_SM.bConnectInit = false;
				c_util.connectionLost();
			}
			else {
				//2014.01.23 야후SSO 커맨드 필터링
		       	c_xmlLoad.getCommandXML(https.Response.DataAsText);
		       	
		       	if(GLOBAL_SM.str_ca_Command == null){
					c_xmlLoad.getSignedXML(https.Response.DataAsText);
					
					int[] game_clear = new int[4];
					game_clear = c_xmlLoad.getClearXML(https.Response.DataAsText);
					
					c_xmlLoad.getHalloweenXML(https.Response.DataAsText);
					
					c_xmlLoad.setGameInfo(https.Response.DataAsText);
					
					c_xmlLoad.freeKeyXML(https.Response.DataAsText);

					GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(game_clear[0]);
					GLOBAL_SM.rewardCnt = game_clear[1];
					
					
					GLOBAL_SM.myInfo.star = game_clear[2];
					GLOBAL_SM.coinCnt = game_clear[3];
				}

				GLOBAL_SM.bConnect = false;            
				GLOBAL_SM.bConnectInit = false;
				
				//2014.01.23 야후SSO 커맨드 필터링
				if(GLOBAL_SM.str_ca_Command == null){
					if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_CLEAR){
						c_util.N_LOG("CLEAR");
						
						if (c_xmlLoad.rankInfoObj.Count < GLOBAL_SM.select_level)	// 아직 랭킹 정보가 없는것임.
						{
							c_util.N_LOG("NO DATA");
							
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1] = new Dictionary<int, Dictionary<string, string>>();
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0] = new Dictionary<string, string>();
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0].Add("best_score", game.define.GAME_STATE.CURRENT_SCORE.ToString());
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0].Add("rank", "1");
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0].Add("uid", GLOBAL_SM.myUID);
							c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][0].Add("star_point", GLOBAL_SM.starCnt.ToString());
						}
						else	// 랭킹 정보 있음.
						{
							c_util.N_LOG("HAVE DATA");
							bool    bFind = false;
							int     cnt = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1].Count;
							
							for (int i = 0; i < cnt; i++)
							{
								// 이미 랭킹 정보가 있으면 bestScore 만 갱신.
								if (c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][i].ContainsValue(GLOBAL_SM.myUID))
								{
									c_util.N_LOG("HAVE RANK");
									bFind = true;    
									if (int.Parse(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][i]["best_score"]) < game.define.GAME_STATE.CURRENT_SCORE)
									{
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][i]["best_score"] = game.define.GAME_STATE.CURRENT_SCORE.ToString();
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][i]["star_point"] = GLOBAL_SM.starCnt.ToString();
									}
								}
							}
							
							if (!bFind)
							{
								c_util.N_LOG("NO RANK");
								// 랭킹 정보가 없는 경우.
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt] = new Dictionary<string, string>();
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt].Add("best_score", game.define.GAME_STATE.CURRENT_SCORE.ToString());
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt].Add("rank", cnt.ToString());
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt].Add("uid", GLOBAL_SM.myUID);
								c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][cnt].Add("star_point", GLOBAL_SM.starCnt.ToString());
							}
							
							// 소팅
							string    tmp = string.Empty;
							
							for (int j = 1; j < c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1].Count; j++)
							{
								for (int k = j; k < c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1].Count; k++)
								{
									if (int.Parse(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["best_score"]) < int.Parse(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["best_score"]))
									{
										tmp = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["best_score"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["best_score"] = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["best_score"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["best_score"] = tmp;
										
										tmp = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["star_point"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["star_point"] = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["star_point"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["star_point"] = tmp;
										
										tmp = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["rank"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["rank"] = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["rank"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["rank"] = tmp;
										
										tmp = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["uid"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][j-1]["uid"] = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["uid"];
										c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level-1][k]["uid"] = tmp;
									}
								}
							}
						}
					}
					
					StartCoroutine("StartLoad");
				}
				else {
					GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_RELOAD);
				}
			} 
		}
		else {
			GLOBAL_SM.bRetry_net = true;
			GLOBAL_SM.bConnect = false;
			GLOBAL_SM.bConnectInit = false;
		}
	}

	/// <summary>
	/// Sends the GAME_INFO form through WWW for the login path and hands it to WaitForRequest.
	/// </summary>
	WWW POST(string url, Dictionary<string, string> post){
		c_util.N_LOG("POST 2");
        WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post)
		{                               
		    form.AddField(post_arg.Key, post_arg.Value);
		}
		
		WWW www = new WWW(url, form);
		
		c_util.setRequestTime();
		StartCoroutine(WaitForRequest(www));
		return www;
	}
	 	
	
	/// <summary>
	/// Handles GAME_INFO replies, whose body is read as gzip. The bytes are unpacked with
	/// Ionic.Zlib's GZipStream and read as UTF-8 before c_xmlLoad.loadMyInfo and getHalloweenXML
	/// parse them. On an error bGameInfo is cleared so Update can send GAME_INFO again.
	/// </summary>
	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;

		// check for errors
		if (www.error == null)
		{
            Stream mStream = new MemoryStream(www.bytes);
            mStream = new GZipStream(mStream, CompressionMode.Decompress);
            StreamReader mSreader = new StreamReader(mStream, System.Text.Encoding.UTF8);
            string ret = mSreader.ReadToEnd();
			c_util.N_LOG("WWW Ok!: " + ret);
			
			c_xmlLoad.loadMyInfo(ret);
			
			c_xmlLoad.getHalloweenXML(ret);
			
			www.Dispose();
						
			GLOBAL_SM.bConnect = false;            
			GLOBAL_SM.bConnectInit = false;
		}
		else
		{
			c_util.N_LOG("WWW Error: " + www.error);
			GLOBAL_SM.bConnect = false;            
			GLOBAL_SM.bConnectInit = false;
			GLOBAL_SM.bGameInfo = false;
			//connection lost
			c_util.connectionLost();
		}
	}

	/// <summary>
	/// BestHTTP version of POST, with the same 0.1-second polling as startPOST_Http, ending in the
	/// WaitForRequest overload that takes an error code.
	/// </summary>
	IEnumerator POST_Http(string url, Dictionary<string, string> post)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
			
		}
		HTTPRequest webHttp = new HTTPRequest(new System.Uri(url), HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_arg in post)
		{                               
			webHttp.AddField(post_arg.Key, post_arg.Value);
		}
		webHttp.Send();

		while(webHttp.State < HTTPRequestStates.Finished) {
			yield return new WaitForSeconds(0.1f);
		}
		c_util.setRequestTime();

		WaitForRequest(c_util.Https_State(webHttp), webHttp);
	}

	/// <summary>
	/// Only an error code of 0 is unpacked from Response.Data and parsed; any other value clears
	/// the connection flags and bGameInfo and reports the lost connection.
	/// </summary>
	void WaitForRequest(int _error, HTTPRequest https){
		if(_error == 0){
			Stream mStream = new MemoryStream(https.Response.Data);
			mStream = new GZipStream(mStream, CompressionMode.Decompress);
			StreamReader mSreader = new StreamReader(mStream, System.Text.Encoding.UTF8);
			string ret = mSreader.ReadToEnd();
			
			c_xmlLoad.loadMyInfo(ret);
			
			c_xmlLoad.getHalloweenXML(ret);
			
			GLOBAL_SM.bConnect = false;            
			GLOBAL_SM.bConnectInit = false;
		}
		else{
			GLOBAL_SM.bConnect = false;            
			GLOBAL_SM.bConnectInit = false;
			GLOBAL_SM.bGameInfo = false;
			//connection lost
			c_util.connectionLost();
		}
	}
	
	/// <summary>
	/// Called by Update when a retry is pending. If resultPost stored its arguments, the same
	/// GAME_END fields are sent again. If nothing is stored, resultPost runs again and repeats its
	/// counters and other changes.
	/// </summary>
	private void resendResultPost(int idx){
		if (resultPostArgs == null){
			resultPost(idx);
			return;
		}
		if(game.define.CONST_VALUE.BEST_HTTP_HTTPS)
			StartCoroutine(startPOST_Http(game.define.URL.GAME_END, resultPostArgs));
		else
			startPOST(game.define.URL.GAME_END, resultPostArgs);
	}
	
	/// <summary>
	/// Clears bRetry_net before leaving so no earlier retry is acted on, then loads LobbyScene
	/// asynchronously. It is started by name with StartCoroutine("StartLoad"), so renaming it
	/// breaks those calls.
	/// </summary>
	public IEnumerator StartLoad()
	{
		GLOBAL_SM.bRetry_net = false;
		AsyncOperation async = Application.LoadLevelAsync("LobbyScene");

		yield return async;
	}
	
	
	/// <summary>
	/// Only waits sec seconds; the caller in this class starts it without yielding on it.
	/// </summary>
	private IEnumerator waitForseconds(float sec){
		yield return new WaitForSeconds(sec);
	}
}
