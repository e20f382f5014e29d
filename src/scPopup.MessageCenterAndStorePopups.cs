/*
 * Builds the unlock-next-stage key popup, a coming-soon popup, the message center list, the
 * help-friends grid and the coin and jewel store popups for scPopup. Each of the six Draw methods
 * returns at once while GLOBAL_SM.bShowpopup is set, then calls CallPopup with a state and prefab
 * name. After that it finds the new widgets by name through GameObject.Find, so CallPopup has to
 * run before those lookups. Data comes from GLOBAL_SM, c_xmlLoad and instance fields that
 * DrawMessageCenter resets and refills on each call. AddMcItem is the helper that turns one
 * message category into one mc_cell row.
 */
using UnityEngine;
using System.Collections.Generic;
using game.define;

public partial class scPopup : MonoBehaviour {

	/// <summary>
	/// Chooses the popup variant from the key count and UPDATE_MODE, then paints one lock slot per
	/// key already held. In update mode with the free-key timer run out, it opens no popup: it
	/// posts a free-key check and returns.
	/// </summary>
	public void DrawUnlocknextstage()
	{
		c_util.N_LOG("DrawUnlocknextstage" + GLOBAL_SM.bShowpopup);

		if (GLOBAL_SM.bShowpopup)
			return;

		//freestage적용
		if (GLOBAL_SM.s_level <= CONST_VALUE.FreeStageUnlock)
			GLOBAL_SM.currentKeyCnt = 3;
		

		// Levels at or below FreeStageUnlock have their key count forced to 3 just above, so they
		// always take the fully unlocked branch.
		if (GLOBAL_SM.currentKeyCnt != 3)
		{
			if (CONST_VALUE.UPDATE_MODE) //freetime.
			{
				// The remaining time is truncated to whole seconds, so a value under one second
				// counts as expired and goes to the network check.
				if ((int)GLOBAL_SM.free_key_remaintime.TotalSeconds > 0)
				{
					CallPopup(GAME_STATE.POPUP_UNLOCKNEXTSTAGE, "07_Unlocknextstage_1");
		
					// Shows how many keys are still missing; for example, with currentKeyCnt 1 the
					// label reads "2".
					GameObject.Find("unlock_label_price").GetComponent<UILabel>().text = (3 - GLOBAL_SM.currentKeyCnt).ToString();
                    GLOBAL_SM.bFreeKey = true;

					free_key_time_text = GameObject.Find("free_key_time");
					free_key_time_text.GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.free_key_remaintime.TotalSeconds);
				}
				else
				{
                    // Timer expired: no popup is opened here. The access token, plus signed_key
                    // only when NETWORK_KEY_OR is non-null, is posted to CHECK_FREE_KEY as a
                    // coroutine or as a direct call, depending on BEST_HTTP_HTTPS.
                    GLOBAL_SM.bFreeKey = false;

					Dictionary<string, string> param1 = new Dictionary<string, string>();
					param1.Add("access_token", c_FaceBook.s_userAccessToken);
					if(GLOBAL_SM.NETWORK_KEY_OR != null)
						param1.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);

					if (CONST_VALUE.BEST_HTTP_HTTPS )
					{
						StartCoroutine(FreeKeyPOST_Http(URL.CHECK_FREE_KEY, param1));
					}
					else
					{
						FreeKeyPOST(URL.CHECK_FREE_KEY, param1);
					}
					// Returning here matters because the slot drawing below looks up lock_0N
					// objects that only exist once a popup has been created.
					return;
				}
			}
			else
			{
				CallPopup(GAME_STATE.POPUP_UNLOCKNEXTSTAGE, "07_Unlocknextstage");
				
				GameObject.Find("unlock_label_price").GetComponent<UILabel>().text = (3 - GLOBAL_SM.currentKeyCnt).ToString();
			}
		}
		else
		{
				// All three keys are held, so the "2" variant is shown; in update mode both
				// free-key flags are cleared, since no free key is needed.
				CallPopup(GAME_STATE.POPUP_UNLOCKNEXTSTAGE, "07_Unlocknextstage2");

            if (CONST_VALUE.UPDATE_MODE)
            {
                GLOBAL_SM.bFreeKey = false;
                GLOBAL_SM.bNetFreeKey = false;
               
            }
		}
		
		
		// Only the locked variant hides a button: logout_blue when logged in, login_blue when
		// logged out.
		if (GLOBAL_SM.bLogin) //로그인 할때
		{
			if (GLOBAL_SM.currentKeyCnt != 3)
				GameObject.Find("logout_blue").SetActive(false);
			
		}
		else //로그아웃할때
		{
			if (GLOBAL_SM.currentKeyCnt != 3)
				GameObject.Find("login_blue").SetActive(false);
			
		}
		
		// Slot i+1 shows key i: lock_01 to lock_03 in the locked variant and Olock_01 to Olock_03
		// in the unlocked one. Key senders are read from keySenderObj for the current
		// max_levelzone.
		if (GLOBAL_SM.currentKeyCnt != 3)
		{
			for (int i = 0; i < GLOBAL_SM.currentKeyCnt; i ++)
			{
				if (GLOBAL_SM.bLogin) //로그인 할때
				{
					try{

						// A uid of "-1" or "-2", or an empty fb_imgsrc, means no profile picture
						// is loaded. "-1" uses the numbered unlock_key_friend0N material, and
						// every other case uses the generic unlock_key material.
						if(c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["uid"].Equals("-1") ||
						   c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["uid"].Equals("-2") ||
						   c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["fb_imgsrc"].Length == 0)
						{//동영상조회, or 스테이지클리어로 받은 final key 

							if(c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["uid"].Equals("-1"))
							{
								GameObject.Find ("lock_0"+(i+1)).GetComponentInChildren<UITexture>().material = Resources.Load ("Prefabs/Popup/material/unlock_key_friend0"+(i+1)) as Material;
							}
							else
							{
								GameObject.Find ("lock_0"+(i+1)).GetComponentInChildren<UITexture>().material = Resources.Load ("Prefabs/Popup/material/unlock_key") as Material;
							}

						}
						else 
						{

							//정상적인 keySender
							StartCoroutine(c_util.drawUserPicture (GameObject.Find ("lock_0"+(i+1)).GetComponentInChildren<UITexture>().material,c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["fb_imgsrc"],0));//Xml 러낭싱이 완전히 이루어지지 않으면. 뜨지 않낟. 
						}

					}catch (System.Exception e)
					{
						// Any exception raised while reading the sender data or starting the
						// picture load falls back to the generic unlock_key material for that
						// slot.
						GameObject.Find ("lock_0"+(i+1)).GetComponentInChildren<UITexture>().material = Resources.Load ("Prefabs/Popup/material/unlock_key") as Material;
					}
					
				}
				else //로그아웃 할때, keystring이 널일때
				{
					
					GameObject.Find ("lock_0"+(i+1)).GetComponentInChildren<UITexture>().material = Resources.Load ("Prefabs/Popup/material/unlock_key") as Material;
					
				}
				
			} 
		}
		else //free stage를 수령했을떄
		{
			// Same slot painting as above, but against the Olock_0N objects of the
			// "07_Unlocknextstage2" variant.
			for (int i = 0; i < GLOBAL_SM.currentKeyCnt; i ++)
			{
				if (GLOBAL_SM.bLogin) //로그인 할때
				{
					try{

						if(c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["uid"].Equals("-1") ||
						   c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["uid"].Equals("-2") ||
						   c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["fb_imgsrc"].Length == 0)
						{//동영상조회, or 스테이지클리어로 받은 final key 
							if(c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["uid"].Equals("-1"))
							{
								GameObject.Find ("Olock_0"+(i+1)).GetComponentInChildren<UITexture>().material = Resources.Load ("Prefabs/Popup/material/unlock_key_friend0"+(i+1)) as Material;
							}
							else
							{
								GameObject.Find ("Olock_0"+(i+1)).GetComponentInChildren<UITexture>().material = Resources.Load ("Prefabs/Popup/material/unlock_key") as Material;
							}
							
						}
						else 
						{
							
							//정상적인 keySender
							StartCoroutine(c_util.drawUserPicture (GameObject.Find ("Olock_0"+(i+1)).GetComponentInChildren<UITexture>().material,c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone][i]["fb_imgsrc"],0));//Xml 러낭싱이 완전히 이루어지지 않으면. 뜨지 않낟. 
						}
						
					}catch (System.Exception e)
					{
						GameObject.Find ("Olock_0"+(i+1)).GetComponentInChildren<UITexture>().material = Resources.Load ("Prefabs/Popup/material/unlock_key") as Material;
					}
					
				}
				else //로그아웃 할때, keystring이 널일때
				{
					GameObject.Find ("Olock_0"+(i+1)).GetComponentInChildren<UITexture>().material = Resources.Load ("Prefabs/Popup/material/unlock_key") as Material;
					
				}
				
			} 
		}
	}
	
	public void DrawToBeContinuedpopup()
	{//to be continued popup
		c_util.N_LOG("POPUP_COMMINGSOON");
		if (GLOBAL_SM.bShowpopup)
			return ;

		CallPopup(GAME_STATE.POPUP_COMMINGSOON, "08_comingsoon");
	}

	/// <summary>
	/// Rebuilds the message center: it calls setMc_item, opens the popup and resets every counter,
	/// UID string and picture/UID list. It then sorts the mail into categories and adds one row per
	/// non-empty category, followed by the invite rows.
	/// </summary>
	public void DrawMessageCenter()
	{//message center popup
		c_util.N_LOG("DrawMessageCenter");
		
		if (GLOBAL_SM.bShowpopup)
			return ;

		setMc_item();
		
		CallPopup(GAME_STATE.POPUP_MESSAGECENTER, "09_messagecenter");
		mc_item = null;
		mc_item = new List<GameObject> ();
		int idx = 0;
		int cnt=0;

		//카운트변수 초기화
		cntNormal = 0;
		cntKey_request = 0;
		cntResponse = 0;
		cntCoin =0 ;
		cntRequest =0 ;
		cntBooster = 0;
		cntInvite2 = 0;
		//sendString초기화
		keyStrNormal = null;
		keyStrKey = null;
		keyStrResponse = null;
		keyStrCoin = null;
		keyStrRequest = null;
		keyStrBooster = null;
		keyStrInvite = null;
		keyStrInvite2 = null;

		normalPictureList = null;
		key_requestPictureList = null;
		responsePictureList = null;
		coinPictureList = null;
		requestPictureList = null;
		boosterPictureList = null;
		invitePictureList = null;
		invitePictureList2 = null;

		normalUidList = null;
		key_requestUidList = null;
		responseUidList = null;
		coinUidList = null;
		requestUidList = null;
		boosterUidList = null;
		inviteUidList = null;
		inviteUidList2 = null;

		normalPictureList =  new List<string>();
		key_requestPictureList = new List<string>();
		responsePictureList = new List<string>();
		coinPictureList = new List<string>();
		requestPictureList = new List<string>();
		boosterPictureList = new List<string>();
		invitePictureList =  new List<string>();
		invitePictureList2 = new List<string>();

		normalUidList = new List<string>();
		key_requestUidList = new List<string>();
		responseUidList = new List<string>();
		coinUidList = new List<string>();
		requestUidList = new List<string>();
		boosterUidList = new List<string>();
		inviteUidList = new List<string>(); 
		inviteUidList2 = new List<string>();
		
		// Walks the first s_numOfMail entries of mcModel. Each mail lands in at most one category:
		// "normal" and "response" both count as normal, and "total_booster" fills the response
		// category.
		GLOBAL_SM.bmcSeq = false;
		for (int i = 0;i < GLOBAL_SM.s_numOfMail ;i++)
		{
			c_util.L_LOG("mcModel[i].type=" + mcModel[i].type);


			if (mcModel[i].type.Equals("normal") || mcModel[i].type.Equals("response"))
			{
				//initialise cntNormal = 0;
				cntNormal++;

				normalList.Add(mcModel[i].senderFirstName);
				normalPictureList.Add(mcModel[i].senderProfileImage);
				normalUidList.Add(mcModel[i].senderUID );
				// The index test uses the mail position i rather than the position within the
				// category, so only a mail at index 0 starts its string without a separator.
				if (i == 0)
					keyStrNormal = mcModel[i].senderUID ;
				else
					keyStrNormal = keyStrNormal + ","+ mcModel[i].senderUID ;
				cnt ++;
			}

			if (mcModel[i].type.Equals("key_request"))
			{
				//initialise cntKey_request = 0;

				cntKey_request ++;

				key_requestList.Add(mcModel[i].senderFirstName);
				key_requestPictureList.Add(mcModel[i].senderProfileImage);
				key_requestUidList.Add(mcModel[i].senderUID );
				if (i == 0){
					keyStrKey = mcModel[i].senderUID ;
					// Appends senderUID=parameter pairs to sendKeySerialString with "&" before
					// each pair except a mail at index 0. The string is not cleared in this
					// method, so it keeps growing across calls.
					game.define.GLOBAL_SM.sendKeySerialString += mcModel[i].senderUID + "=" + mcModel[i].parameter;
				}
				else{
					keyStrKey = keyStrKey + ","+ mcModel[i].senderUID ;
					game.define.GLOBAL_SM.sendKeySerialString += "&" + mcModel[i].senderUID + "=" + mcModel[i].parameter;
				}

				cnt ++;
			}

			if (mcModel[i].type.Equals("total_booster"))
			{
				//initialise cntResponse = 0;

				cntResponse ++;

				responseList.Add(mcModel[i].senderFirstName);
				responsePictureList.Add(mcModel[i].senderProfileImage);
				responseUidList.Add(mcModel[i].senderUID );
				if (i == 0)
					keyStrResponse =  keyStrResponse + mcModel[i].senderUID ;
				else
					keyStrResponse = keyStrResponse + ","+ mcModel[i].senderUID ;
				cnt ++;
			}

			if (mcModel[i].type.Equals("coin"))
			{
				//initialise cntCoin = 0;
				
				cntCoin ++;

				coinList.Add(mcModel[i].senderFirstName);
				coinPictureList.Add(mcModel[i].senderProfileImage);
				coinUidList.Add(mcModel[i].senderUID );
				if (i == 0)
					keyStrCoin =  keyStrCoin  + mcModel[i].senderUID ;
				else
					keyStrCoin = keyStrCoin + ","+ mcModel[i].senderUID ;
				cnt ++;
			}

			if (mcModel[i].type.Equals("request"))
			{
				//initialise cntRequest = 0;

				cntRequest ++;

				requestList.Add(mcModel[i].senderFirstName);
				requestPictureList.Add(mcModel[i].senderProfileImage);
				requestUidList.Add(mcModel[i].senderUID );
				if (i == 0)
					keyStrRequest =  keyStrRequest  + mcModel[i].senderUID ;
				else
					keyStrRequest = keyStrRequest + ","+ mcModel[i].senderUID ;
				cnt ++;
			}

			if (mcModel[i].type.Equals("booster_request"))
			{
				//initialise cntBooster = 0;
				
				cntBooster ++;
				
				boosterList.Add(mcModel[i].senderFirstName);
				boosterPictureList.Add(mcModel[i].senderProfileImage);
				boosterUidList.Add(mcModel[i].senderUID );
				if (i == 0)
					keyStrBooster =  keyStrBooster  + mcModel[i].senderUID ;
				else
					keyStrBooster = keyStrBooster + ","+ mcModel[i].senderUID ;
				cnt ++;
			}
		}
			
		// Invites are split into two rows of at most 49 each. For example, 60 invites give 49 and
		// 11, and 120 give 49 and 49, so entries past index 97 are not listed.
		cntInvite = c_xmlLoad.inviteObj.Count;
		if (cntInvite > 49)
		{
			cntInvite2 = cntInvite - 49;
			cntInvite = 49;
			if (cntInvite2 > 49)
				cntInvite2 = 49;
		}
			
		// Here i counts within the invite list, so keyStrInvite is a plain comma-joined list of
		// uids.
		for (int i =0; i < cntInvite;i ++) //재설치된유저.는 로그인 X.
		{
			if (i == 0)
				keyStrInvite = c_xmlLoad.inviteObj[i]["uid"];
			else
				keyStrInvite = keyStrInvite + ","+ c_xmlLoad.inviteObj[i]["uid"];

			inviteList.Add(c_xmlLoad.inviteObj[i]["first_name"]);
			invitePictureList.Add(c_xmlLoad.inviteObj[i]["picture"]);
			inviteUidList.Add(c_xmlLoad.inviteObj[i]["uid"]);
		}
		
		cnt ++;

		//invite2
		if (cntInvite2 != 0)
		{
			
			// The second invite row reads from index 49 onward, matching the split above.
			for (int i =0; i < cntInvite2;i ++) //재설치된유저.는 로그인 X.
			{
				if (i == 0)
					keyStrInvite2 = c_xmlLoad.inviteObj[49 + i]["uid"];
				else
					keyStrInvite2 = keyStrInvite2 + ","+ c_xmlLoad.inviteObj[49 + i]["uid"];
				
				
				inviteList2.Add(c_xmlLoad.inviteObj[49 + i]["first_name"]);
				invitePictureList2.Add(c_xmlLoad.inviteObj[49 + i]["picture"]);
				inviteUidList2.Add(c_xmlLoad.inviteObj[49 + i]["uid"]);
			}

			cnt ++;
		}

		// Rows are added in a fixed order: normal, key request, response, coin, request, booster,
		// then invites. Each Idx field stores its row's position in mc_item; for example, with
		// only coin and request mail, IdxCoin is 0, IdxRequest 1 and IdxInvite 2. An Idx field
		// whose category is empty keeps its earlier value.
		if (cntNormal != 0)
		{
			if (cntNormal == 1)
				AddMcItem("icon_mc_01",cntNormal + " friend gave you lives", "Accept and return the favor!", "txt_acceptsend", "mc_life_gave",normalPictureList,normalUidList);
			else
				AddMcItem("icon_mc_01", cntNormal + " friends gave you lives", "Accept and return the favor!", "txt_acceptsend", "mc_life_gave",normalPictureList,normalUidList);
			
			
			IdxNormal = mc_item.Count - 1;
			
		}

		if (cntKey_request != 0)
		{
			if (cntKey_request == 1)
				AddMcItem("icon_mc_04",cntKey_request + " friend have requested a key", "Help your friend", "txt_help", "mc_key_send",key_requestPictureList,key_requestUidList);
			else
				AddMcItem("icon_mc_04", cntKey_request + " friends have requested a key", "Help your friends", "txt_help", "mc_key_send",key_requestPictureList,key_requestUidList);
		

			IdxKey = mc_item.Count - 1;
			
		}
		
		if (cntResponse != 0)
		{
			if (cntResponse == 1)
				AddMcItem("icon_mc_03",cntResponse + " friend have requested a extra card", "Help your friends", "txt_help", "mc_item_send",responsePictureList,responseUidList);
			else
				AddMcItem("icon_mc_03", cntResponse + " friends have requested a extra card", "Help your friends", "txt_help", "mc_item_send",responsePictureList,responseUidList);
		
			IdxResponse = mc_item.Count - 1;
			
		}

		if (cntCoin != 0)
		{
			if (cntCoin == 1)
				AddMcItem("icon_mc_05", cntCoin + " friend gave you coins", "Accept and return the favor!", "txt_acceptsend", "mc_coin_gave",coinPictureList,coinUidList);
			else
				AddMcItem("icon_mc_05", cntCoin + " friends gave you coins", "Accept and return the favor!", "txt_acceptsend", "mc_coin_gave",coinPictureList,coinUidList);
			
			
			IdxCoin = mc_item.Count - 1;
			
		}

		if (cntRequest != 0)
		{
			if (cntRequest == 1)
				AddMcItem("icon_mc_01",cntRequest + " friend have requested a life", "Help your friends", "txt_givelives", "mc_life_send",requestPictureList,requestUidList);
			else
				AddMcItem("icon_mc_01", cntRequest + " friends have requested a life", "Help your friends", "txt_givelives", "mc_life_send",requestPictureList,requestUidList);

			IdxRequest = mc_item.Count - 1;
			
		}

		if (cntBooster != 0)
		{
			// A booster entry is added whenever a booster request exists, and IdxBooster
			// points at it.
			if (cntBooster >= 1)
				AddMcItem("icon_mc_03","More cards for you!", "Send more cards!", "txt_acceptsend", "mc_booster",boosterPictureList,boosterUidList);

			
			IdxBooster = mc_item.Count - 1;
			
		}


		// The first invite row is added even when inviteObj is empty.
		AddMcItem("icon_mc_02","Send them some extra lives.", "Your friends may need your help!!", "txt_givelives", "mc_invite",invitePictureList,inviteUidList);
		IdxInvite = mc_item.Count - 1;

		if (cntInvite2 != 0)
		{
			AddMcItem("icon_mc_02","Send them some extra lives.", "Your friends may need your help!!", "txt_givelives", "mc_invite2",invitePictureList2,inviteUidList2);
			IdxInvite2 = mc_item.Count - 1;
		}
		
		
		// maxPerLine is set to the row count, so the grid lays every row out along a single line.
		maxPerLine = mc_item.Count;
		GameObject.Find ("Msg_Grid").GetComponent<UIGrid>().maxPerLine = maxPerLine;
	}

	/// <summary>
	/// Instantiates one mc_cell under Msg_Grid and configures its children by tag: icon, button
	/// art, "see more" marker, picture frames, both text labels, button targets and profile
	/// pictures. fd_img's length decides how many frames and pictures are shown.
	/// </summary>
	private void AddMcItem(string iconName, string text1, string text2, string btnName, string tagName, List<string> fd_img, List<string> fb_uid)
	{
		int idx = 0;
		mc_item.Add((GameObject)Instantiate(Resources.Load("Prefabs/Popup/ngui/mc_cell",typeof(GameObject)), new Vector3(0,0,-50.0f * CONST_VALUE.NGUI_SCALE), Quaternion.identity));
		idx = mc_item.Count - 1;
		
		
		
		mc_item[idx].transform.parent = GameObject.Find ("Msg_Grid").transform;
		// Resets the local scale to 1 after reparenting so the cell keeps the grid's scale.
		mc_item[idx].transform.localScale = new Vector3(1,1,1);
		
		UISprite[] sprites = mc_item[idx].GetComponentsInChildren<UISprite>();
		for (int i = 0; i < sprites.Length; i ++)
		{
			if (sprites[i].tag == "target_img")
			{
				sprites[i].spriteName = iconName;
			}
			else if (sprites[i].tag == "add_img")
			{
				sprites[i].spriteName = btnName;
				
				// Each button art gets its own size and a world position scaled by NGUI_SCALE; any
				// other btnName keeps the prefab's transform.
				if (btnName.Equals("txt_acceptsend"))
				{
					
					sprites[i].transform.localScale = new Vector3(150,35,1);
					sprites[i].transform.position = new Vector3(140 * CONST_VALUE.NGUI_SCALE ,134 * CONST_VALUE.NGUI_SCALE,-50.0f * CONST_VALUE.NGUI_SCALE);
					
				}else if (btnName.Equals("txt_help"))
				{
					
					sprites[i].transform.localScale = new Vector3(65,37,1);
					sprites[i].transform.position = new Vector3(183 * CONST_VALUE.NGUI_SCALE ,134 * CONST_VALUE.NGUI_SCALE,-50.0f * CONST_VALUE.NGUI_SCALE);
				}	
				else if (btnName.Equals("txt_givelives"))
				{
					sprites[i].transform.localScale = new Vector3(150,37,1);
					sprites[i].transform.position = new Vector3(140 * CONST_VALUE.NGUI_SCALE ,134 * CONST_VALUE.NGUI_SCALE,-50.0f * CONST_VALUE.NGUI_SCALE);
				}	
			}
			else if (sprites[i].tag == "see_more")
			{
				
				// The "see more" sprite stays visible only when there are 11 or more pictures.
				if (fd_img.Count < 11)
					sprites[i].alpha = 0.0f;
				
			}
			else if (sprites[i].name.Contains("frame_") )
			{
				// Frames are numbered from 1 after the six-character "frame_" prefix. With 2
				// pictures, frame_1 and frame_2 are shown and higher frames are hidden.
				int idx2 = int.Parse(sprites[i].name.ToString().Substring(6));
				
				if (idx2 <= fd_img.Count)
					sprites[i].alpha = 1.0f;
				else
					sprites[i].alpha = 0.0f;
				
			}
		}
		
		UILabel[] labels = mc_item[idx].GetComponentsInChildren<UILabel>();
		for (int i = 0; i < labels.Length; i ++)
		{
			if (labels[i].tag == "tmc_txt1")
          		labels[i].text = text1;
			else if (labels[i].tag == "tmc_txt2")
				labels[i].text = text2;
			
		}
		
		
		UIButtonMessage[] bmes = mc_item[idx].GetComponentsInChildren<UIButtonMessage>();
		for (int i = 0; i < bmes.Length; i ++)
		{
			bmes[i].target = GameObject.Find ("Popup");
			// Replacing the placeholder tag with tagName is how a click is tied to its category;
			// every button sends to the "Popup" object.
			if (bmes[i].tag == "mc_btn_temp")
				bmes[i].tag = tagName; 
		}
		
		UITexture[] textures = mc_item[idx].GetComponentsInChildren<UITexture>();
		for (int i = 0; i < textures.Length; i ++)
		{
			if (textures[i].tag.ToString().Contains("f_img") )
			{
				// Picture slots are numbered from 0 after the "f_img" prefix. With 2 pictures,
				// f_img0 and f_img1 load images and the rest are made transparent.
				int idx2 = int.Parse(textures[i].tag.ToString().Substring(5));
				if (idx2 < fd_img.Count)
				{
					StartCoroutine(c_util.drawUserPicture (textures[i].material,fd_img[idx2],0)); 
				}
				else
				{
					textures[i].alpha = 0.0f;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Lays out friends three to a user_cell row under HelpGrid. Friend i goes to cell i/3, column
	/// i%3, and every friend starts out selected in Firend_help_select.
	/// </summary>
	public void DrawHelpFriends()
	{
		c_util.N_LOG("DrawHelpFriends");
		
		if (GLOBAL_SM.bShowpopup)
			return ;

		CallPopup(GAME_STATE.POPUP_HELPFRIEND, "10_helpfriend");
		
			if (help_Friend_slot != null)
			{
				help_Friend_slot.Clear();
				help_Friend_slot = null;
			}
			
			help_Friend_slot = new List<GameObject>();
			Firend_help_select  = new List<bool>();
			
			
			GameObject holderObj = GameObject.Find("HelpGrid");
			help_txt_send = GameObject.Find("help_txt_sendall"); 
			
			// Uses one fewer than s_numOfRankinList, capped at 48, so there are at most 16 cells.
			// A count of 0 or less creates no cells, and neither trailing branch runs.
			int max_size = GLOBAL_SM.s_numOfRankinList - 1; //fb uid가 있는 친구 수 
			
			
			
			if (max_size > 48) 
				max_size = 48; //최대 동화상 보낼 수 있는 숫자 48 
			
			for (int i = 0 ; i < max_size;i ++)
			{
				// A new cell is created for every third friend. Its three slot and box sprites are
				// retagged "t_<friend index>" so clicks can be mapped back to a friend; for
				// example, the cell for i=3 gets t_3, t_4 and t_5.
				if (i %3 == 0)
				{
					help_Friend_slot.Add((GameObject)Instantiate (Resources.Load("Prefabs/Popup/ngui/user_cell",typeof(GameObject))
					                                              , c_util.getNGUIposition2(0.0f,0.0f,-60.0f),Quaternion.identity));
					
					
					help_Friend_slot[i/3].transform.parent = holderObj.transform;
					help_Friend_slot[i/3].transform.localScale = new Vector3(1f,1f,1f);
					
					
					UISprite[] sprites = help_Friend_slot[i/3].GetComponentsInChildren<UISprite>();
					for (int k = 0; k < sprites.Length ; k ++)
					{
						if (sprites[k].tag == "ask_slot1" || sprites[k].tag == "help_box1")
						{
							sprites[k].tag = "t_" + i.ToString();
						}
						else if (sprites[k].tag == "ask_slot2" || sprites[k].tag == "help_box2")
						{
							sprites[k].tag = "t_" + (i + 1).ToString();
						}	
						else if (sprites[k].tag == "ask_slot3" || sprites[k].tag == "help_box3")
						{
							sprites[k].tag = "t_" + (i + 2).ToString();
						}	
					}
					
					UIButtonMessage[] bmes = help_Friend_slot[i/3].GetComponentsInChildren<UIButtonMessage>();
					for (int k = 0; k < bmes.Length ; k ++)
					{
						bmes[k].target = GameObject.Find("Popup");
					}
					
				}
				
				Firend_help_select.Add(true); //리스트에서 i는 3칸 단위로 움직임 
				UILabel[] labels = help_Friend_slot[i/3].GetComponentsInChildren<UILabel>();
				for (int j = 0; j < labels.Length ; j ++)
				{
					
					if (labels[j].tag == "ask_name1")	
					{
						if (i % 3 == 0)
						{
							// Names longer than 9 characters are cut to their first 9.
							if ( GLOBAL_SM.friendsModel2[i].firstName.Length > 9)
								labels[j].text = GLOBAL_SM.friendsModel2[i].firstName.Substring(0,9);
							else
								labels[j].text = GLOBAL_SM.friendsModel2[i].firstName;
						}
					}
					else if (labels[j].tag == "ask_name2")	
					{	
						if (i % 3 == 1)
						{
							if ( GLOBAL_SM.friendsModel2[i].firstName.Length > 9)
								labels[j].text = GLOBAL_SM.friendsModel2[i].firstName.Substring(0,9);
							else
								labels[j].text = GLOBAL_SM.friendsModel2[i].firstName;						
						}
					}
					else if (labels[j].tag == "ask_name3")	
					{	
						if (i % 3 == 2)
						{
							if ( GLOBAL_SM.friendsModel2[i].firstName.Length > 9)
								labels[j].text = GLOBAL_SM.friendsModel2[i].firstName.Substring(0,9);
							else
								labels[j].text = GLOBAL_SM.friendsModel2[i].firstName;
						}
					}
					
				}
			}
			
			// Asks UIGrid to lay out the new cells again.
			holderObj.GetComponent<UIGrid>().repositionNow = true;
			
			
			// When the friend count is not a multiple of 3, the empty columns of the last cell are
			// hidden and their buttons are detached. For example, with 7 friends, cell (7-1)/3 = 2
			// holds only friend 6, so columns 2 and 3 and the tags t_7 and t_8 are hidden.
			if (max_size % 3 == 1)
			{
				UILabel[] labels = help_Friend_slot[(max_size-1) /3].GetComponentsInChildren<UILabel>();
				for (int m = 0; m < labels.Length ; m ++)
				{
					if (labels[m].tag == "ask_name2")	
					{
						
						labels[m].alpha = 0.0f;
					}
					else if (labels[m].tag == "ask_name3")	
					{	
						
						labels[m].alpha = 0.0f;
					}
					
					
				}
				
				UISprite[] sprites = help_Friend_slot[(max_size-1)/3].GetComponentsInChildren<UISprite>();
				for (int k = 0; k < sprites.Length ; k ++)
				{
					if (sprites[k].tag == "ask_slot2" || sprites[k].tag == "ask_chk2" ||  sprites[k].tag == "ask_slot3" || sprites[k].tag == "ask_chk3" || sprites[k].tag == "help_box2" || sprites[k].tag == "help_box3")
					{
						sprites[k].alpha = 0.0f;
					}	
					else if (sprites[k].tag.ToString().Contains("t_") && int.Parse(sprites[k].tag.ToString().Substring(2)) % 3 != 0)
					{
						sprites[k].alpha = 0.0f;
					}
					
				}
				
				UIButtonMessage[] bmes = help_Friend_slot[(max_size-1)/3].GetComponentsInChildren<UIButtonMessage>();
				for (int k = 0; k < bmes.Length ; k ++)
				{
					if (bmes[k].tag.ToString().Contains("t_") && int.Parse(bmes[k].tag.ToString().Substring(2)) % 3 != 0)
                	{
						// A null target means clicks on the empty columns send no message.
						bmes[k].target = null;
					}
				}
				
			}
			else if (max_size % 3 == 2)
			{
				UILabel[] labels = help_Friend_slot[(max_size-1)/3].GetComponentsInChildren<UILabel>();
				for (int m = 0; m < labels.Length ; m ++)
				{
					if (labels[m].tag == "ask_name3")	
					{
						labels[m].alpha = 0.0f;
					}
					
				}
				
				UISprite[] sprites = help_Friend_slot[(max_size-1)/3].GetComponentsInChildren<UISprite>();
				for (int k = 0; k < sprites.Length ; k ++)
				{
					if (sprites[k].tag == "ask_slot3" || sprites[k].tag == "ask_chk3" || sprites[k].tag == "help_box3")
					{
						sprites[k].alpha = 0.0f;
					}	
					else if (sprites[k].tag.ToString().Contains("t_") && int.Parse(sprites[k].tag.ToString().Substring(2)) % 3 == 2)
					{
						sprites[k].alpha = 0.0f;
					}
					
				}
				
				
				UIButtonMessage[] bmes = help_Friend_slot[(max_size-1)/3].GetComponentsInChildren<UIButtonMessage>();
				for (int k = 0; k < bmes.Length ; k ++)
				{
					if (bmes[k].tag.ToString().Contains("t_") && int.Parse(bmes[k].tag.ToString().Substring(2)) % 3 == 2)
					{
						bmes[k].target = null;
					}
				}
			}
	}
	
	public void DrawCoinStorepopup()
	{
		c_util.N_LOG("DrawCoinStorepopup");
		
		if (GLOBAL_SM.bShowpopup)
			return ;

		CallPopup(GAME_STATE.POPUP_COINSHOP, "11_coinshop");
	}
		
	public void DrawJewelStorepopup()
	{
		c_util.N_LOG("DrawJewelStorepopup");
		
		if (GLOBAL_SM.bShowpopup)
			return ;

		// The event version of the jewel shop is used only when Jewel_Event is on and the player
		// is logged in.
		if (GLOBAL_SM.Jewel_Event && GLOBAL_SM.bLogin) //로그인 돼있으면 일단 보여준다. 
		{
			CallPopup(GAME_STATE.POPUP_JEWELSHOP, "12_jewelshop_event");
		}
		else 
		{
			CallPopup(GAME_STATE.POPUP_JEWELSHOP, "12_jewelshop");
		}
	}

}
