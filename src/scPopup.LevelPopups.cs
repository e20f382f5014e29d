/*
 * Builds the level popups: the pre-level play popup, the clear and fail result popups, the
 * new-item-unlocked popup, and a ranking board that slides in beside the first three. Each Draw
 * method returns early while GLOBAL_SM.bShowpopup is set. Otherwise it opens a prefab through
 * CallPopup, finds its children by name with GameObject.Find, and fills them from the shared
 * GLOBAL_SM and GAME_STATE values and the per-level tables in c_xmlLoad. The play, clear and fail
 * popups call DrawSideRankBoard, which builds one cell per row and fills each through
 * setFriendSlot. The play and fail popups reset GLOBAL_SM.preRanking, and the clear popup compares
 * it with curRanking to set passFriendIdx.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Ionic.Zip;
using JsonFx.Json;
using SmoothMoves;

using game.define;

public partial class scPopup : MonoBehaviour {
	
	/// <summary>
	/// Guests get no board. Level tables are zero-based, so rows are read at select_level - 1. At
	/// least five cells are always built: real rank rows come first, and padding rows fill up to
	/// five.
	/// </summary>
	public void DrawSideRankBoard()
	{
		if(!game.define.GLOBAL_SM.bLogin)
			return;

		// Clearing the field first makes the null test below always pass, so every call loads a
		// fresh board prefab.
		SideRankBoard = null;
		if(SideRankBoard == null)
		{
			SideRankBoard = c_util.LoadPopupPrefab2("Popup", "Popup/ngui/00_left_board", "Popup");
		}
		SideRankBoard.SetActive(true);

		c_util.L_LOG("CONST_VALUE.FIX_X="+CONST_VALUE.FIX_X);
		c_util.L_LOG("CONST_VALUE.SCALE_X="+CONST_VALUE.SCALE_X);

		// The true argument makes the move relative: the board shifts by 1440 * NGUI_SCALE on x, a
		// little faster than the popup animation, easing with EaseInBack.
		HOTween.To( SideRankBoard.transform, game.define.CONST_VALUE.popupAniTime-0.05f, new TweenParms()
		           .Prop ("position", new Vector3(1440*CONST_VALUE.NGUI_SCALE, 0, 0), true)
		           .Ease (EaseType.EaseInBack) );

		// The flag is set before the rank data check, so the board counts as shown even when the
		// level has no ranking entries and stays empty.
		bshowSiderank = true;

		if(!c_xmlLoad.rankInfoObj.ContainsKey(GLOBAL_SM.select_level - 1))
			return;
	
		int slotLen = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1].Count;
		int dummyLen = 0;
		bool bmeOn = false;


		c_util.N_LOG("slotLen="+slotLen);

		bool bfriendsendstate = true;
		int beforeIdx = 0;
		int dummyIdx = 0;

		// Pads to five rows. Example: 2 ranked entries give dummyLen 3 and slotLen 5, so indices 0
		// and 1 use real data and 2 to 4 are padding.
		if(slotLen < 5)
		{
			dummyLen = 5 - slotLen;
			slotLen = 5;
		}
		

		Friend_slot = new GameObject[slotLen];


		// Play and fail mark preRanking as 99 (not ranked) before the loop may overwrite it with
		// the player's index. Clear resets curRanking to 0. The clear pass compares the two.
		if(GLOBAL_SM.popup_idx == GAME_STATE.POPUP_PLAYPOPUP || GLOBAL_SM.popup_idx == GAME_STATE.POPUP_FAIL)
		{
			GLOBAL_SM.preRanking = 99;
		}
		else if(GLOBAL_SM.popup_idx == GAME_STATE.POPUP_CLEARPOPUP)
		{
			GLOBAL_SM.curRanking = 0;
		}

		for(int i=0; i<slotLen;i++)
		{
			Friend_slot[i] = c_util.LoadScrollPopupPrefab("siderankgrid", "Prefabs/Lobby/ngui/siderank_cell", "Popup");
			Friend_slot[i].transform.localPosition = new Vector3(0, 0, 0);

			bfriendsendstate = true;

			// Padding rows. The last slot (i == 4) shows the player with score "0" when no real
			// row was the player's. Every other padding row takes the next dummy name and image in
			// order.
			if(dummyLen != 0 && i >= 5 - dummyLen)
			{
				if(i == 4 && !bmeOn)
				{
					setFriendSlot(Friend_slot[i], GLOBAL_SM.myName, "0", i, true , false, GLOBAL_SM.myImg, false);
				}
				else
				{
					// Dummy scores fall by 100 from the last real score, or from 3000 when
					// beforeIdx is still 0. Example: last real score 1500 gives 1400 and 1300.
					// With no real rows the dummies score 3000, 2900 and so on. A real score of 0
					// also restarts at 3000.
					if(beforeIdx == 0)
					{
						beforeIdx = 3100;
					}

					beforeIdx -= 100;

					setFriendSlot(Friend_slot[i], game.define.CONST_VALUE.dummyFriendsName[dummyIdx], beforeIdx.ToString(), i, false, false, game.define.CONST_VALUE.dummyFriendsImg[dummyIdx], true);
					dummyIdx ++;
				}
			}
			else
			{
				bool bme = false;


				string idxT = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["uid"];
				
				c_util.N_LOG("idxT 1="+idxT);

				c_util.N_LOG("c_xmlLoad.rankInfoObj["+(GLOBAL_SM.select_level - 1)+"]["+i+"][best_score]="+c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["best_score"]);

				int idxF = 0;
				
				// Finds the entry's friend index to read its heart-send flag. A uid not found in
				// friendsModel leaves idxF at 0, so friend 0's flag is used.
				for(int k=0; k<GLOBAL_SM.friendsModel.Length; k++)
				{
					if(idxT.Equals(GLOBAL_SM.friendsModel[k].uid))
					{
						idxF= k;
						break;
					}
				}
				
				
				bfriendsendstate = true;

				bfriendsendstate = GLOBAL_SM.bfriendsSend[idxF];


				// bmeOn keeps the padding branch from adding a second row for the player.
				if(idxT == GLOBAL_SM.myUID)
				{
					bme = true;
					bmeOn = true;
				}


				// Only the first s_numOfRankinList friends are scanned. A real entry whose uid
				// matches none of them leaves its cell with the prefab's default content.
				for(int k=0; k<GLOBAL_SM.s_numOfRankinList; k++)
				{
					if(idxT.Equals(GLOBAL_SM.friendsModel[k].uid))
					{
						
						if(GLOBAL_SM.popup_idx == GAME_STATE.POPUP_PLAYPOPUP || GLOBAL_SM.popup_idx == GAME_STATE.POPUP_FAIL)
						{
							if(idxT == GLOBAL_SM.myUID)
							{
								GLOBAL_SM.preRanking = i;
							}
						}
						else if(GLOBAL_SM.popup_idx == GAME_STATE.POPUP_CLEARPOPUP)
						{
							if(idxT == GLOBAL_SM.myUID)
							{
								GLOBAL_SM.curRanking = i;

								// On clear, passFriendIdx is set to the new index plus one when
								// the player moved up or preRanking was 0. Example: preRanking 3
								// and curRanking 1 give passFriendIdx 2. A first-time ranking also
								// qualifies, because preRanking is 99 then.
								if(GLOBAL_SM.preRanking > GLOBAL_SM.curRanking || GLOBAL_SM.preRanking == 0)
								{
									GLOBAL_SM.passFriendIdx = i+1;
								}

							}
						}

						// Keeps the last real score as the base for the dummy scores that follow.
						// int.Parse throws on non-numeric text.
						beforeIdx = int.Parse(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["best_score"]);
						setFriendSlot(Friend_slot[i], GLOBAL_SM.friendsModel[k].firstName, c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["best_score"], i , bme , bfriendsendstate, GLOBAL_SM.friendsModel[k].portraitImageURL, false);
					}
				}
			}
			
		}

		if(slotLen != 0)
		{	
			// Setting repositionNow makes the NGUI grid lay out the newly added cells.
			GameObject.Find("siderankgrid").GetComponent<UIGrid>().repositionNow = true;
		}

	}
	
	/// <summary>
	/// Fills one cell. The player's row writes the "2" labels and blanks the plain ones, and other
	/// rows do the reverse. Names are cut to six characters. rank is zero-based: the top three get
	/// medals and no number. The heart is hidden and made unclickable for dummies and when sending
	/// is not allowed.
	/// </summary>
	void setFriendSlot(GameObject go, string firstName, string bestScore, int rank , bool bMe, bool bBtnshow, string portraitImageURL, bool bDummy)
	{
		UILabel[] labels = go.GetComponentsInChildren<UILabel>();
		for(int i=0;i<labels.Length;i++)
		{
			if(labels[i].tag == "rank_name_txt")
			{
				if(!bMe)
				{
					if(firstName.Length > 6)
					{
						firstName = firstName.Substring(0, 6);
					}
					labels[i].text = firstName;
				}
				else
				{
					labels[i].text = string.Empty;
				}
				
			}
			else if(labels[i].tag == "rank_point_txt")
			{
				if(!bMe)
				{
					labels[i].text = bestScore;
				}
				else
				{
					labels[i].text = string.Empty;
				}
			}
			else if(labels[i].tag == "rank_name_txt2")
			{
				if(bMe)
				{
					if(firstName.Length > 6)
					{
						firstName = firstName.Substring(0, 6);
					}
					labels[i].text = firstName;
				}
				else
				{
					labels[i].text = string.Empty;
				}
				
			}
			else if(labels[i].tag == "rank_point_txt2")
			{
				if(bMe)
				{
					labels[i].text = bestScore;
				}
				else
				{
					labels[i].text = string.Empty;
				}
			}
			else if(labels[i].tag == "ranking_label")
			{
				
				// Ranks 0 to 2 show a medal instead, so only rank 3 and up get a number. Rank 3
				// displays "4".
				if(rank > 2)
				{
					labels[i].text = (rank+1).ToString();
				}
				else
				{
					labels[i].text = string.Empty;
				}
			}
		}

		UIButton[] buttons = go.GetComponentsInChildren<UIButton>();
		for(int i=0;i<buttons.Length;i++)
		{
			if(buttons[i].tag == "rank_heart_img")
			{
				// Disabling the button, its collider (below) and its sprites' alpha together makes
				// the heart both invisible and unclickable.
				if(!bBtnshow || bDummy)
				{
					buttons[i].enabled = false;
					
					
					UISprite[] buttonsprites = buttons[i].GetComponentsInChildren<UISprite>();
					for(int j=0;j<buttonsprites.Length;j++)
					{
						buttonsprites[j].alpha = 0;
					}
				}
			}
		}

		BoxCollider[] collider = go.GetComponentsInChildren<BoxCollider>();
		for(int i=0;i<collider.Length;i++)
		{
			if(collider[i].tag == "rank_heart_img")
			{
				if(!bBtnshow || bDummy)
				{
					collider[i].enabled = false;
				}
			}
		}
		
		UISprite[] sprites = go.GetComponentsInChildren<UISprite>();
		for(int i=0;i<sprites.Length;i++)
		{
			if(sprites[i].tag == "rank_medal")
			{
				if(rank == 0)
				{
					sprites[i].spriteName = "clip_rankingboard_medal_1st";
				}
				else if(rank == 1)
				{
					sprites[i].spriteName = "clip_rankingboard_medal_2nd";
				}
				else if(rank == 2)
				{
					sprites[i].spriteName = "clip_rankingboard_medal_3rd";
				}
				else
				{
					sprites[i].alpha = 0;
				}
			}
			else if(sprites[i].tag == "rank_heart_img")
			{
				// The heart is renamed per rank so GameObject.Find can reach this cell's heart by
				// name. It is then deactivated for dummies, the player, or friends who can't be
				// sent to.
				sprites[i].tag = "t_"+rank;
				sprites[i].name = "siderankheaart"+rank;
				if(!bBtnshow || bDummy || bMe)
				{
					sprites[i].alpha = 0;
					GameObject.Find("siderankheaart"+rank).SetActive(false);
				}
			}
			else if(sprites[i].tag == "rank_check_img")
			{
				sprites[i].name = "siderankcheck"+rank;
				// The check shows only for real friends other than the player whose heart is not
				// offered, so the check and the heart never show together.
				if(bBtnshow || bMe || bDummy)
				{
					sprites[i].alpha = 0;
				}
			}
			else if(sprites[i].tag == "rank_medal_bg")
			{
				// The medal background is hidden for the top three rows.
				if(rank < 3)
				{
					sprites[i].alpha = 0;
				}
			}
			
		}

		// Real portraits are downloaded by a coroutine into the cell texture's material. Dummy
		// portraits load a Material from Resources at the given path.
		if(!bDummy)
		{
			StartCoroutine(c_util.drawUserPicture(go.GetComponentInChildren<UITexture>().material, portraitImageURL, 0));
		}
		else
		{
			go.GetComponentInChildren<UITexture>().material = Resources.Load(portraitImageURL) as Material;
		}
	}


	/// <summary>
	/// Shows the pre-level popup. On the first play of level 4, 13 or 24 it may instead queue the
	/// tutorial help popup and return. The next call then shows the popup with a highlight on that
	/// level's item. It fills the title, stars, mission goals and item slots, and rechecks
	/// preselected tools against coins.
	/// </summary>
	public void DrawPlaypopup()
	{
		c_util.N_LOG("DrawPlaypopup");

		if(GLOBAL_SM.bShowpopup)
			return;

	
		// The diversion needs all of these: max level 4, 13 or 24, that level's tutorial not yet
		// shown, and the player choosing that level. Setting blobbytuto skips this block on the
		// next call and turns on the highlight at the end.
		if(!blobbytuto)
		{
			if(game.define.GLOBAL_SM.max_level == 4 || game.define.GLOBAL_SM.max_level == 13 || game.define.GLOBAL_SM.max_level == 24)
			{
				if(!game.define.GLOBAL_SM.bShow_Tutorial[game.define.GLOBAL_SM.max_level])
				{
					if(game.define.GLOBAL_SM.select_level == game.define.GLOBAL_SM.max_level)
					{
						GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_TUTORIAL_HELP);
						
						if(GLOBAL_SM.bLogin)
						{
							string str = null;
							int idx = 0;
							if(GLOBAL_SM.max_level == 4)
							{
								idx = SHOP.COINSTORE_IID[0];
							}
							else if(GLOBAL_SM.max_level == 13)
							{
								idx = SHOP.COINSTORE_IID[1];
							}
							else if(GLOBAL_SM.max_level == 24)
							{
								idx = SHOP.COINSTORE_IID[2];
							}
							
							str = c_xmlLoad.itemInfoObj[idx-1]["item_name"];
							
						}
						
						GLOBAL_SM.bCoinCardClick = true;
						
						blobbytuto = true;
						
					
						return;
						
					}
				}
			}
		}


		CallPopup(GAME_STATE.POPUP_PLAYPOPUP, "Playpopup");

		c_util.N_LOG("2 GLOBAL_SM.select_level="+GLOBAL_SM.select_level);

		GameObject.Find("txt_title2").GetComponent<UILabel>().text = "Level "+ GLOBAL_SM.select_level;

		// The guest banner is hidden when logged in, or during a game.
		if(GLOBAL_SM.bLogin || GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START)
		{
			GameObject.Find("guestMode").SetActive(false);
		}

		GameObject[] star = new GameObject[3];

		for(int i=0;i<3;i++)
		{
			star[i] = GameObject.Find("star_0"+(i+1));
		}

		if(GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
		{
			DrawSideRankBoard();
		}


		// Logged-in stars come from the player's row in the server ranking. Any failure is
		// swallowed, which leaves the prefab's default stars.
		if(GLOBAL_SM.bLogin)
		{
			try
			{
				for(int i=0; i<c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1].Count;i++)
				{
					if(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["uid"].Equals(GLOBAL_SM.myUID))
					{
						c_util.N_LOG("star ["+(GLOBAL_SM.select_level - 1)+"] ["+i+"] [star_point]="+c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["star_point"]);
						if(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["star_point"].Equals("1"))
						{
							star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
							star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
							star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
						}
						else if(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["star_point"].Equals("2"))
						{
							star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
							star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
							star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
						}
						else if(c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][i]["star_point"].Equals("3"))
						{
							star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
							star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
							star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
						}
					}
				}

			}
			catch
			{
				
			}

		}
		else
		{
			// Guests read stars from the local save. Values other than 1 to 3 leave the sprites
			// unchanged.
			if(GLOBAL_SM.localGameInfo.ContainsKey(GLOBAL_SM.select_level - 1))
			{
				switch(GLOBAL_SM.localGameInfo[GLOBAL_SM.select_level - 1]["star"])
				{
				case 1:
					star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
					star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
					star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
					break;
				case 2:
					star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
					star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
					star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
					break;
				case 3:
					star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
					star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
					star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
					break;
				}
			}
		}

		int missionCard = int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level - 1]["mission_card_count"]);
		int missionCombo = int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level - 1]["mission_combo"]);
		
		// Counts below 10 are zero-padded: 7 gives "X 07" and 12 gives "X 12".
		if(missionCard > 9)
		{
			GameObject.Find("mission_label0").GetComponent<UILabel>().text = "X "+missionCard;
		}
		else
		{
			GameObject.Find("mission_label0").GetComponent<UILabel>().text = "X 0"+missionCard;
		}
		
		if(missionCard == 1)
		{
			GameObject.Find("mission_txt0").GetComponent<UILabel>().text = "Get "+missionCard+" Target Card";
		}
		else
		{
			GameObject.Find("mission_txt0").GetComponent<UILabel>().text = "Get "+missionCard+" Target Cards";
		}
		
		// A combo goal of 0 means the level has none, so that row is hidden.
		if(missionCombo == 0)
		{
			GameObject.Find("condition_02").SetActive(false);
		}
		else
		{
			if(missionCombo > 9)
			{
				GameObject.Find("mission_label1").GetComponent<UILabel>().text = "X "+missionCombo;
			}
			else
			{
				GameObject.Find("mission_label1").GetComponent<UILabel>().text = "X 0"+missionCombo;
			}
			GameObject.Find("mission_txt1").GetComponent<UILabel>().text = "Get "+missionCombo+" Cards In 1 Streak";
		}
		

		// Drops references from a previous popup before looking them up again. Slots 0 to 2 are
		// buyable items with buy and lock buttons. Slot 3 has neither.
		if(item_black != null)
		{
			for(int i=0;i<4;i++)
			{
				item_black[i] = null;
				item_icon_check[i] = null;
				item_icon_lock[i] = null;

				if(i != 3)
				{
					item_btn_buy[i] = null;
					item_icon_check[i] = null;
				}
			}

			item_black = null;
			item_icon_check = null;
			item_icon_lock = null;
			
			item_btn_buy = null;
			item_btn_lock = null;
		}
	
		
		item_black = new GameObject[4];
		item_icon_check = new GameObject[4];
		item_icon_lock = new GameObject[4];


		item_btn_buy = new GameObject[3];
		item_btn_lock = new GameObject[3];
		
		for(int i=0;i<4;i++)
		{
			item_black[i] = GameObject.Find("item_black"+i);
			item_icon_check[i] = GameObject.Find("item_icon_check"+i);
			item_icon_lock[i] = GameObject.Find("item_icon_lock"+i);

			if(i != 3)
			{
				item_btn_buy[i] = GameObject.Find("btn_buy"+i);
				item_btn_lock[i] = GameObject.Find("btn_lock"+i);
			}

			
			// Check marks start hidden. The loop below turns them on for tools that stay selected.
			item_icon_check[i].SetActive(false);
		}
		
	 	// tempCoinCnt is the balance after deducting selected tools. It is only displayed;
	 	// GLOBAL_SM.coinCnt is not changed here.
	 	tempCoinCnt = GLOBAL_SM.coinCnt;
		
		
		// Item i unlocks once max_level reaches SHOP.ITEM_UNLOCK_LEVEL[i]. An unlocked item shows
		// its buy button. A locked item keeps its overlay, lock icon and lock button. Slot 3 is
		// always unlocked.
		for(int i=0;i<3;i++)
		{
			if(GLOBAL_SM.max_level >= SHOP.ITEM_UNLOCK_LEVEL[i])
			{
				item_black[i].SetActive(false);
				item_icon_lock[i].SetActive(false);
				item_btn_lock[i].SetActive(false);
			}
			else
			{
				item_btn_buy[i].SetActive(false);
			}
		}

		item_black[3].SetActive(false);
		item_icon_lock[3].SetActive(false);
		
		// Rechecks the selected tools (1-based ids, 0 = empty). Id 4 needs a friend card in stock.
		// The others need strictly more coins than the price. Example: 500 coins and price 500
		// deselects. A tool that fails is cleared in MAGIC_TOOL_IID itself.
		for(int i=0;i<4;i++)
		{
			if(GAME_STATE.MAGIC_TOOL_IID[i]  != 0)
			{
				
				if(GAME_STATE.MAGIC_TOOL_IID[i]  == 4)
				{
					if(GLOBAL_SM.item_friendCard_cnt <= 0)
					{
						GAME_STATE.MAGIC_TOOL_IID[i] = 0;
					}
					else
					{
						item_black[GAME_STATE.MAGIC_TOOL_IID[i]  - 1].SetActive(true);
						item_icon_check[GAME_STATE.MAGIC_TOOL_IID[i]  - 1].SetActive(true);
					}
				}
				else
				{
					if(tempCoinCnt > minishop_price[GAME_STATE.MAGIC_TOOL_IID[i]])
					{
						tempCoinCnt -= minishop_price[GAME_STATE.MAGIC_TOOL_IID[i]];
						item_black[GAME_STATE.MAGIC_TOOL_IID[i]  - 1].SetActive(true);
						item_icon_check[GAME_STATE.MAGIC_TOOL_IID[i]  - 1].SetActive(true);
					}
					else
					{
						GAME_STATE.MAGIC_TOOL_IID[i] = 0;
					}
				}
			}
			
		}

		// The lobby coin display is updated only outside a game.
		if(GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
		{
			scLobby.Instance.setCoin(tempCoinCnt);
		}


		// Guests lose the undo item and its counter, and the other three items shift right by 50
		// to close the gap.
		if(!GLOBAL_SM.bLogin)
		{

			GameObject.Find("item_undo").SetActive(false);
			GameObject.Find("count").SetActive(false);

			GameObject.Find("item_extracard").transform.localPosition = new Vector3(GameObject.Find("item_extracard").transform.localPosition.x+50, 0, 0);
			GameObject.Find("item_jokercard").transform.localPosition = new Vector3(GameObject.Find("item_jokercard").transform.localPosition.x+50, 0, 0);
			GameObject.Find("item_multiplier").transform.localPosition = new Vector3(GameObject.Find("item_multiplier").transform.localPosition.x+50, 0, 0);

		}
		else
		{
			
			GameObject.Find("friendcard_num").GetComponent<UILabel>().text = GLOBAL_SM.item_friendCard_cnt.ToString();
		}

		lobbytutoPointerArrow = GameObject.Find("tuto_arrow");
		lobbytutoPointerArrow.SetActive(false);
		
		// Second pass after the tutorial diversion. It replaces any old highlight, attaches a new
		// one to the item for the level (4 extra card, 13 joker, 24 multiplier), and bobs the
		// pointer arrow.
		if(GLOBAL_SM.select_level == GLOBAL_SM.max_level && blobbytuto)
		{
			if(GLOBAL_SM.max_level == 4 || GLOBAL_SM.max_level == 13 || GLOBAL_SM.max_level == 24)
			{
				if(lobbytutoAniPrefab != null)
				{
					Object.DestroyObject(_lobbytutoAni);
					c_util.RemoveSprite(lobbytutoAniPrefab);
				}
				
				if (lobbytutoAniPrefab == null)
				{	
					lobbytutoAniPrefab = c_util.LoadSmoothMoves("e_tutorial_highlight");
					lobbytutoAniPrefab.layer = 8;
					
					if(GLOBAL_SM.max_level == 4)
					{
						lobbytutoAniPrefab.transform.parent = GameObject.Find("item_extracard").transform;
					}
					else if(GLOBAL_SM.max_level == 13)
					{
						lobbytutoAniPrefab.transform.parent = GameObject.Find("item_jokercard").transform;
					}
					else if(GLOBAL_SM.max_level == 24)
					{
						lobbytutoAniPrefab.transform.parent = GameObject.Find("item_multiplier").transform;
					}
					lobbytutoAniPrefab.transform.localPosition = new Vector3(-52, -112, -6);
					lobbytutoAniPrefab.transform.localScale = new Vector3(0.8f,0.8f,1);
					
					_lobbytutoAni = lobbytutoAniPrefab.GetComponent<SmoothMoves.BoneAnimation>();
					_lobbytutoAni.CrossFade("tuto_highlight");
				}
				
				if(lobbytutoPointerArrow != null && lobbytutoAniPrefab != null)
				{
					lobbytutoPointerArrow.SetActive(true);
					lobbytutoPointerArrow.transform.parent = lobbytutoAniPrefab.transform.parent;
					lobbytutoPointerArrow.transform.localPosition = new Vector3(-50, -40, 0);
					lobbytutoPointerArrow.name = " lobbytutoPointerArrow ";
					
					// Loops(-1) repeats forever. Each leg moves the arrow 20 units in
					// Game.moveSpeed seconds.
					Sequence my10Sequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
					my10Sequence.Append( HOTween.To(lobbytutoPointerArrow.transform, Game.moveSpeed,
					                                new TweenParms().Prop("localPosition", new Vector3(-50, -20, 0))));
					my10Sequence.Append( HOTween.To(lobbytutoPointerArrow.transform, Game.moveSpeed, 
					                                new TweenParms().Prop("localPosition", new Vector3(-50, -40, 0))));
					my10Sequence.Play();
				}
			}
		}

		// Cleared so the highlight appears only once per diversion.
		blobbytuto = false;
	}

	/// <summary>
	/// Shows the result for a cleared level in the Playpopup2 prefab with its failed section
	/// hidden. It reads starCnt, CURRENT_SCORE and rewardCnt from the finished round. It then
	/// switches to the lobby state, queues the new-item popup when flagged, and records a success
	/// for the rating check.
	/// </summary>
	public void DrawClearpopup()
	{
		if(GLOBAL_SM.bShowpopup)
			return;

		CallPopup(GAME_STATE.POPUP_CLEARPOPUP, "Playpopup2");

		GameObject.Find("PopupPlay2_txt_title").GetComponent<UILabel>().text = "Level "+ GLOBAL_SM.select_level.ToString();

		GameObject.Find("03_failed").SetActive(false);


		GameObject[] star = new GameObject[3];

		for(int i=0;i<3;i++)
		{
			star[i] = GameObject.Find("star_"+(i+1));
		}

		// The board pass here sets curRanking and passFriendIdx against the preRanking from the
		// play popup.
		DrawSideRankBoard();

		// Logged-in players lose the guest banner and login button. Guests lose the continue
		// button.
		if(GLOBAL_SM.bLogin)
		{
			GameObject.Find("guestMode").SetActive(false);
			GameObject.Find("btn_login1").SetActive(false);
		}
		else
		{
			GameObject.Find("btn_continue1").SetActive(false);
		}

		if(GLOBAL_SM.EFF_ON)
		{
			AudioController.Play(SOUND_TYPE.LOBBY_EFF9);
		}

		c_util.L_LOG("GLOBAL_SM.starCnt="+GLOBAL_SM.starCnt);
		if(GLOBAL_SM.starCnt == 1)
		{
			star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
			star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
			star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
		}
		else if(GLOBAL_SM.starCnt == 2)
		{
			star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
			star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
			star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_0";
		}
		else if(GLOBAL_SM.starCnt == 3)
		{
			star[0].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
			star[1].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
			star[2].GetComponent<UISprite>().spriteName = "clip_popup_star_1";
		}

		GameObject.Find("txt_score").GetComponent<UILabel>().text = c_util.c_tostring(GAME_STATE.CURRENT_SCORE);

		GameObject.Find("txt_coinnum").GetComponent<UILabel>().text = game.define.GLOBAL_SM.rewardCnt.ToString();

		GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_LOBBY;

		// The flag is consumed once. The unlock popup is queued in popupSequence to follow this
		// one.
		if(GLOBAL_SM.bNewitemShow)
		{
			GLOBAL_SM.bNewitemShow = false;

			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_NEWITEMUNLOCKED);
		}

		if(m_RatingCheck == null) m_RatingCheck = new RatingCheck();
		m_RatingCheck.setRatingCheck(GLOBAL_SM.select_level, true);

	}
	
	/// <summary>
	/// Shows the failure result in Playpopup2 with its reward section hidden. The reason text
	/// depends on CURRENT_STATE, so the failure state must still be set on entry. It is switched to
	/// lobby at the end. Mission_Result index 2 marks the card goal and index 1 the combo goal.
	/// </summary>
	public void DrawFailpopup()
	{
		c_util.N_LOG("DrawFailpopup");

		if(GLOBAL_SM.bShowpopup)
			return;

		CallPopup(GAME_STATE.POPUP_FAIL, "Playpopup2");
		
		GameObject.Find("PopupPlay2_txt_title").GetComponent<UILabel>().text = "Level "+game.define.GLOBAL_SM.select_level;

		GameObject.Find("02_reward").SetActive(false);

		DrawSideRankBoard();

		if(GLOBAL_SM.bLogin)
		{
			GameObject.Find("guestMode").SetActive(false);
		}
		
		// A state not listed here keeps the prefab's text. GAME_FAIL_BOMB shows the quit message
		// too.
		if(GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_QUIT)
		{
			GameObject.Find("txt_youquitthegame").GetComponent<UILabel>().text = "You quit the game.";
		}
		else if(GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_SCORE)
		{
			GameObject.Find("txt_youquitthegame").GetComponent<UILabel>().text = "Your score was too low.";
		}
		else if(GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_COMBO)
		{
			GameObject.Find("txt_youquitthegame").GetComponent<UILabel>().text = "You did not get enough combos.";
		}
		else if(GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_CARD_EMPTY)
		{
			GameObject.Find("txt_youquitthegame").GetComponent<UILabel>().text = "You ran out of cards.";
		}
		else if(GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_BOMB)
		{
			GameObject.Find("txt_youquitthegame").GetComponent<UILabel>().text = "You quit the  game.";
		}

		int missionCard = int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level - 1]["mission_card_count"]);
		int missionCombo = int.Parse(c_xmlLoad.gameInfoObj[GLOBAL_SM.select_level - 1]["mission_combo"]);
		
		GameObject.Find("mission_label00").GetComponent<UILabel>().text = (missionCard > 9 ? "X " : "X 0")+missionCard;
		GameObject.Find("mission_txt00").GetComponent<UILabel>().text = "Get "+missionCard+" Target Cards";

		if(GLOBAL_SM.Mission_Result[2])
		{
			GameObject.Find("icon_check1").GetComponent<UISprite>().spriteName = "icon_check";
		}
		
		if(missionCombo == 0)
		{
			GameObject.Find("condition_2").SetActive(false);
		}
		else
		{
			
			GameObject.Find("mission_label01").GetComponent<UILabel>().text = (missionCombo > 9 ? "X " : "X 0")+missionCombo;
			GameObject.Find("mission_txt01").GetComponent<UILabel>().text = "Get "+missionCombo+" Cards In 1 Streak";

			if(GLOBAL_SM.Mission_Result[1])
			{
				GameObject.Find("icon_check2").GetComponent<UISprite>().spriteName = "icon_check";
			}
		}

		
		GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_LOBBY;


		if(m_RatingCheck == null) m_RatingCheck = new RatingCheck();
		m_RatingCheck.setRatingCheck(GLOBAL_SM.select_level, false);

	}
	
	
	/// <summary>
	/// Shows the item that unlocks exactly at max_level. The minishop tables are indexed by 1-based
	/// item id, hence i+1. When no unlock level matches, the prefab's defaults stay.
	/// </summary>
	public void DrawNewItemUnlockedpopup()
	{
		c_util.N_LOG("DrawNewItemUnlockedpopup");

		if(GLOBAL_SM.bShowpopup)
			return;

		CallPopup(GAME_STATE.POPUP_NEWITEMUNLOCKED, "03_congratulation");
		
		
		GameObject.Find("con_character").SetActive(false);
		
		for(int i=0;i<3;i++)
		{
			if(GLOBAL_SM.max_level == SHOP.ITEM_UNLOCK_LEVEL[i])
			{
				GameObject.Find("newitem_img").GetComponent<UISprite>().spriteName = minishop_name[i+1];
				GameObject.Find("txt_extracard").GetComponent<UISprite>().spriteName = minishop_text[i+1];
				
				GameObject.Find("label_add5extra").GetComponent<UILabel>().text = minishop_explanation[i+1];
				
				break;

			}
		}

		
		// Logged-in players get the two-button row. Guests get the login button instead.
		if(GLOBAL_SM.bLogin)
		{
			GameObject.Find("cong_btn_login").SetActive(false);
		}
		else
		{
			GameObject.Find("cong_btn_two").SetActive(false);
		}
		
	}
}
