/*
 * Handles popup button clicks for opening a locked level area, choosing pre-game tools, and
 * starting a level, and sends the matching server requests. UnlockClick branches on the clicked
 * object's tag. Opening posts to OPEN_GATE, or grants coins when offline. Asking sends a friend
 * request. Buying spends jewels on missing keys. LevelClick turns a "level_item" tag into a tool
 * index for BuyMagicToolItem, which tracks chosen tools in GAME_STATE.MAGIC_TOOL_IID and a running
 * balance in tempCoinCnt. gotoGame checks lives, may queue a suggestion popup, then loads the
 * loading scene and starts the level locally, through a queued sync, or after a GAME_START reply.
 * Each request has a WWW path and a BestHTTP path chosen by CONST_VALUE.BEST_HTTP_HTTPS, and both
 * end in a handler that parses the XML reply, queues a reload popup or reports a lost connection.
 */
using game.define;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class scPopup : MonoBehaviour
{
	/// <summary>
	/// Acts on one of three exact tags; any other tag only plays the click sound.
	/// </summary>
	public void UnlockClick(GameObject _obj)
	{
		// Clicks are dropped while a load, a scene load or a popup animation runs, so a second tap
		// during one cannot send a second request.
		if (GLOBAL_SM.bLoading || this.bAni || GLOBAL_SM.bLoadingScene || GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		if (GLOBAL_SM.EFF_ON)
		{
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}
		string a = _obj.tag;
		if (a.ToString().Equals("unlock_open"))
		{
			this.ClosePopup();
			// Locked areas come every ten levels; the one opened is the player's newest, as the
			// tid and bGateOpened below: max_level 10 to 19 all share index 0.
			c_xmlLoad.tBoxObj[(int)GLOBAL_SM.max_level / 10 - 1]["opened"] = "true";
			// Set on both the online and offline paths, before any reply arrives.
			GLOBAL_SM.bunlockStage = true;
			if (GLOBAL_SM.bLogin)
			{
				// GLOBAL_SM.retry_type holds the kind of request now in flight; the buy branch and
				// gotoGame overwrite it with their own kinds.
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_TBOX2;
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				dictionary.Add("access_token", c_FaceBook.s_userAccessToken);
				// signed_key is added only once a network key is held; every other field is always
				// sent.
				if (GLOBAL_SM.NETWORK_KEY_OR != null)
				{
					dictionary.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				}
				dictionary.Add("device", "android");
				dictionary.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
				// Example: max_level 25 sends tid "2", the same area whose index 1 is marked
				// opened above.
				dictionary.Add("tid", (((int)GLOBAL_SM.max_level / 10)).ToString());
				if (CONST_VALUE.BEST_HTTP_HTTPS)
				{
					base.StartCoroutine(this.tBoxPOST_Http(URL.OPEN_GATE, dictionary));
				}
				else
				{
					this.tBoxPOST(URL.OPEN_GATE, dictionary);
				}
				// The gate is marked open as soon as the request starts, not when the reply comes
				// back; a failed reply does not undo it here.
				GLOBAL_SM.bGateOpened[(int)GLOBAL_SM.max_level / 10 - 1] = true;
			}
			else
			{
				GLOBAL_SM.bGateOpened[(int)GLOBAL_SM.max_level / 10 - 1] = true;
				// Only the offline path grants the 1000 coins and saves local data; the online
				// path adds no coins here.
				GLOBAL_SM.coinCnt += 1000;
				c_data.saveLocalGameData();
			}
		}
		else if (a.ToString().Equals("unlock_ask"))
		{
			if (c_FaceBook.isPermissionUserFriends)
			{
				GLOBAL_SM.requestKeyFlag = true;
				string to = null;
				// Friend uids are joined by commas, at most 49 of them. Three friends give
				// "a,b,c". With no friends, to stays null.
				int num = GLOBAL_SM.friendsModel2.Length;
				if (num > 49)
				{
					num = 49;
				}
				for (int i = 0; i < num; i++)
				{
					if (i == 0)
					{
						to = GLOBAL_SM.friendsModel2[i].uid;
					}
					else
					{
						to = to + "," + GLOBAL_SM.friendsModel2[i].uid;
					}
				}
				c_FaceBook.appRequest(to, "Ask your friends for key", "Please send me keys to help me clear the cloud");
				this.ClosePopup();
			}
			else
			{
				// Without the friends permission, no request is sent; a permission check starts
				// instead.
				GLOBAL_SM.bGamePermissionClick = true;
				c_FaceBook.checkUserFriendsPermission();
			}
		}
		else if (a.ToString().Equals("unlock_buy"))
		{
			if (GLOBAL_SM.bLogin)
			{
				// One jewel is needed per missing key out of three. With currentKeyCnt 1, the
				// player needs at least 2 jewels. jewelCnt is stored encoded, so it is decoded
				// before the comparison.
				if (EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt) >= 3 - GLOBAL_SM.currentKeyCnt)
				{
					Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
					dictionary2.Add("access_token", c_FaceBook.s_userAccessToken);
					if (GLOBAL_SM.NETWORK_KEY_OR != null)
					{
						dictionary2.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
					}
					dictionary2.Add("device", "android");
					dictionary2.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
					dictionary2.Add("target_item", "boxkey");
					dictionary2.Add("target_id", (((int)GLOBAL_SM.max_level / 10)).ToString());
					dictionary2.Add("target_count", (3 - GLOBAL_SM.currentKeyCnt).ToString());
					// These are the same item indices that the offline buyItem call below passes
					// as its third and fourth arguments.
					this.item_idx = 3;
					this.item_idx2 = 0;
					GLOBAL_SM.retry_type = GAME_STATE.NETWORK_BUYSHOP;
					// The buyshop_* globals mirror the target_item, target_id and target_count
					// fields of this request.
					GLOBAL_SM.buyshop_target_item = "boxkey";
					GLOBAL_SM.buyshop_target_id = (((int)GLOBAL_SM.max_level / 10)).ToString();
					GLOBAL_SM.buyshop_target_count = 3 - GLOBAL_SM.currentKeyCnt;
					this.ClosePopup();
					if (CONST_VALUE.BEST_HTTP_HTTPS)
					{
						base.StartCoroutine(this.exchangePOST_Http(URL.EXCHANGE, dictionary2));
					}
					else
					{
						this.exchangePOST(URL.EXCHANGE, dictionary2);
					}
				}
				else
				{
					this.ClosePopup();
					// The jewel shortfall queues the need-more-jewels popup instead of sending a
					// request.
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_NEEDMOREJEWELS);
				}
			}
			else if (EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt) >= 3 - GLOBAL_SM.currentKeyCnt)
			{
				this.buyItem(3 - GLOBAL_SM.currentKeyCnt, 0, 3, 0);
				c_data.saveLocalGameData();
			}
			else
			{
				this.ClosePopup();
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_NEEDMOREJEWELS);
			}
			// Runs after every unlock_buy outcome, the offline purchase included.
			this.ClosePopup();
		}
	}

	/// <summary>
	/// Turns a tag such as "level_item2" into tool index 2. Substring(10) skips the ten characters
	/// of "level_item". A tool can be toggled only once max_level reaches its
	/// SHOP.ITEM_UNLOCK_LEVEL entry.
	/// </summary>
	public void LevelClick(GameObject _obj)
	{
		if (GLOBAL_SM.bLoading || this.bAni || GLOBAL_SM.bLoadingScene || GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		if (GLOBAL_SM.EFF_ON)
		{
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		}
		string a = _obj.tag;
		if (a.ToString().Contains("level_item"))
		{
			int num = int.Parse(a.ToString().Substring(10));
			c_util.L_LOG("tempIdx=" + num);
			if (GLOBAL_SM.max_level >= SHOP.ITEM_UNLOCK_LEVEL[num])
			{
				this.BuyMagicToolItem(num);
			}
		}
	}

	/// <summary>
	/// Toggles tool idx (0 to 3). MAGIC_TOOL_IID has four slots; a chosen tool is stored in one of
	/// them as idx + 1, and 0 marks an empty slot. Coins are tracked in tempCoinCnt, not in
	/// coinCnt, while tools are chosen.
	/// </summary>
	private void BuyMagicToolItem(int idx)
	{
		if (GLOBAL_SM.bLoading || GLOBAL_SM.bLoadingScene || this.bItemBuyClick || GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		bool flag = false;
		int num = 0;
		int num2 = 4;
		c_util.N_LOG("GLOBAL_SM.coinCnt=" + GLOBAL_SM.coinCnt + "   idx = " + idx);
		// First pass: if the tool is already in a slot, it is deselected. Its price is refunded,
		// its marks are hidden, the slot is cleared, and the method returns.
		for (int i = 0; i < num2; i++)
		{
			if (GAME_STATE.MAGIC_TOOL_IID[i] == idx + 1)
			{
				// minishop_price is indexed by tool id (idx + 1), not by idx.
				this.tempCoinCnt += this.minishop_price[idx + 1];
				if (GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
				{
					scLobby.Instance.setCoin(this.tempCoinCnt);
				}
				this.item_black[idx].SetActive(false);
				this.item_icon_check[idx].SetActive(false);
				GAME_STATE.MAGIC_TOOL_IID[i] = 0;
				if (idx == 3)
				{
					GameObject.Find("friendcard_num").GetComponent<UILabel>().text = GLOBAL_SM.item_friendCard_cnt.ToString();
				}
				return;
			}
		}
		// The coin check applies to all four tools, the friend card included. On a shortfall, the
		// balance is reset to the real coinCnt and all four slots are cleared. The popup queue is
		// replaced so that need-more-coins shows first and the play popup comes next.
		// bItemBuyClick then blocks this method through the guard above.
		if (this.tempCoinCnt < this.minishop_price[idx + 1])
		{
			this.bItemBuyClick = true;
			this.ClosePopup();
			this.tempCoinCnt = GLOBAL_SM.coinCnt;
			if (GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
			{
				scLobby.Instance.setCoin((int)GLOBAL_SM.coinCnt);
			}
			for (int j = 0; j < num2; j++)
			{
				GAME_STATE.MAGIC_TOOL_IID[j] = 0;
			}
			GLOBAL_SM.popupSequence.Clear();
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_NEEDMORECOINS);
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_PLAYPOPUP);
			return;
		}
		else if (this.tempCoinCnt >= this.minishop_price[idx + 1] && idx < 3)
		{
			flag = true;
			num = idx + 1;
			for (int k = 0; k < num2; k++)
			{
				if (GAME_STATE.MAGIC_TOOL_IID[k] == 0)
				{
					GAME_STATE.MAGIC_TOOL_IID[k] = num;
					this.tempCoinCnt -= this.minishop_price[num];
					// The lobby coin label is updated only outside a running game.
					if (GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
					{
						scLobby.Instance.setCoin(this.tempCoinCnt);
					}
					this.item_black[num - 1].SetActive(true);
					this.item_icon_check[num - 1].SetActive(true);
					break;
				}
			}
		}
		// The friend card uses stored cards, not coins. With at least one card it takes the first
		// empty slot as id 4. With no cards, the popup closes and either a permission check starts
		// or the ask-cards list is built.
		if (idx == 3)
		{
			if (GLOBAL_SM.item_friendCard_cnt > 0)
			{
				for (int l = 0; l < num2; l++)
				{
					if (GAME_STATE.MAGIC_TOOL_IID[l] == 0)
					{
						GAME_STATE.MAGIC_TOOL_IID[l] = 4;
						this.item_black[3].SetActive(true);
						this.item_icon_check[3].SetActive(true);
						break;
					}
				}
				GameObject.Find("friendcard_num").GetComponent<UILabel>().text = GLOBAL_SM.item_friendCard_cnt.ToString();
			}
			else
			{
				this.ClosePopup();
				if (!c_FaceBook.isPermissionUserFriends)
				{
					GLOBAL_SM.bGamePermissionClick = true;
					c_FaceBook.checkUserFriendsPermission();
				}
				else
				{
					this.CallPopup(GAME_STATE.POPUP_ASK_CARD, "22_askcards");
					// The previous row list is dropped before a fresh list of rows is built.
					if (this.help_Friend_slot != null)
					{
						this.help_Friend_slot.Clear();
						this.help_Friend_slot = null;
					}
					this.help_Friend_slot = new List<GameObject>();
					this.Firend_help_select = new List<bool>();
					GameObject gameObject = GameObject.Find("CardGrid");
					// Lists s_numOfRankinList minus one friends, capped at 48, which is 16 rows of
					// three.
					int count = GLOBAL_SM.s_numOfRankinList - 1;
					if (count > 48)
					{
						count = 48;
					}
					for (int m = 0; m < count; m++)
					{
						// A new user_cell row is made for every third friend, and m / 3 is its row
						// index. Its three slot sprites are retagged "t_m", "t_m+1" and "t_m+2".
						// Friend 5 is therefore "t_5" in row 1.
						if (m % 3 == 0)
						{
							this.help_Friend_slot.Add((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/ngui/user_cell", typeof(GameObject)), c_util.getNGUIposition2(0f, 0f, -60f), Quaternion.identity));
							this.help_Friend_slot[m / 3].transform.parent = gameObject.transform;
							this.help_Friend_slot[m / 3].transform.localScale = new Vector3(1f, 1f, 1f);
							UISprite[] componentsInChildren = this.help_Friend_slot[m / 3].GetComponentsInChildren<UISprite>();
							for (int n = 0; n < componentsInChildren.Length; n++)
							{
								if (componentsInChildren[n].tag == "ask_slot1" || componentsInChildren[n].tag == "help_box1")
								{
									componentsInChildren[n].tag = "t_" + m.ToString();
								}
								else if (componentsInChildren[n].tag == "ask_slot2" || componentsInChildren[n].tag == "help_box2")
								{
									componentsInChildren[n].tag = "t_" + (m + 1).ToString();
								}
								else if (componentsInChildren[n].tag == "ask_slot3" || componentsInChildren[n].tag == "help_box3")
								{
									componentsInChildren[n].tag = "t_" + (m + 2).ToString();
								}
							}
							UIButtonMessage[] componentsInChildren2 = this.help_Friend_slot[m / 3].GetComponentsInChildren<UIButtonMessage>();
							for (int num3 = 0; num3 < componentsInChildren2.Length; num3++)
							{
								// Each button in the row sends its message to the object named
								// "Popup".
								componentsInChildren2[num3].target = GameObject.Find("Popup");
							}
						}
						// Every listed friend starts out selected.
						this.Firend_help_select.Add(true);
						// Only the label for column m % 3 gets friend m's first name, cut to nine
						// characters.
						UILabel[] componentsInChildren3 = this.help_Friend_slot[m / 3].GetComponentsInChildren<UILabel>();
						for (int num4 = 0; num4 < componentsInChildren3.Length; num4++)
						{
							if (componentsInChildren3[num4].tag == "ask_name1")
							{
								if (m % 3 == 0)
								{
									if (GLOBAL_SM.friendsModel2[m].firstName.Length > 9)
									{
										componentsInChildren3[num4].text = GLOBAL_SM.friendsModel2[m].firstName.Substring(0, 9);
									}
									else
									{
										componentsInChildren3[num4].text = GLOBAL_SM.friendsModel2[m].firstName;
									}
								}
							}
							else if (componentsInChildren3[num4].tag == "ask_name2")
							{
								if (m % 3 == 1)
								{
									if (GLOBAL_SM.friendsModel2[m].firstName.Length > 9)
									{
										componentsInChildren3[num4].text = GLOBAL_SM.friendsModel2[m].firstName.Substring(0, 9);
									}
									else
									{
										componentsInChildren3[num4].text = GLOBAL_SM.friendsModel2[m].firstName;
									}
								}
							}
							else if (componentsInChildren3[num4].tag == "ask_name3" && m % 3 == 2)
							{
								if (GLOBAL_SM.friendsModel2[m].firstName.Length > 9)
								{
									componentsInChildren3[num4].text = GLOBAL_SM.friendsModel2[m].firstName.Substring(0, 9);
								}
								else
								{
									componentsInChildren3[num4].text = GLOBAL_SM.friendsModel2[m].firstName;
								}
							}
						}
					}
					gameObject.GetComponent<UIGrid>().repositionNow = true;
					// The last row is only partly filled. Example: count 7 puts one friend in row
					// 2, tagged t_6. The t_7 and t_8 sprites and the second and third name labels
					// are hidden, and their buttons lose their target. When count is a multiple of
					// three, nothing is hidden.
					if (count % 3 == 1)
					{
						UILabel[] componentsInChildren3 = this.help_Friend_slot[(count - 1) / 3].GetComponentsInChildren<UILabel>();
						for (int num5 = 0; num5 < componentsInChildren3.Length; num5++)
						{
							if (componentsInChildren3[num5].tag == "ask_name2")
							{
								componentsInChildren3[num5].alpha = 0f;
							}
							else if (componentsInChildren3[num5].tag == "ask_name3")
							{
								componentsInChildren3[num5].alpha = 0f;
							}
						}
						UISprite[] componentsInChildren4 = this.help_Friend_slot[(count - 1) / 3].GetComponentsInChildren<UISprite>();
						for (int num6 = 0; num6 < componentsInChildren4.Length; num6++)
						{
							if (componentsInChildren4[num6].tag == "ask_slot2" || componentsInChildren4[num6].tag == "ask_chk2" || componentsInChildren4[num6].tag == "ask_slot3" || componentsInChildren4[num6].tag == "ask_chk3" || componentsInChildren4[num6].tag == "help_box2" || componentsInChildren4[num6].tag == "help_box3")
							{
								componentsInChildren4[num6].alpha = 0f;
							}
							else if (componentsInChildren4[num6].tag.ToString().Contains("t_") && int.Parse(componentsInChildren4[num6].tag.ToString().Substring(2)) % 3 != 0)
							{
								componentsInChildren4[num6].alpha = 0f;
							}
						}
						UIButtonMessage[] componentsInChildren5 = this.help_Friend_slot[(count - 1) / 3].GetComponentsInChildren<UIButtonMessage>();
						for (int num7 = 0; num7 < componentsInChildren5.Length; num7++)
						{
							if (componentsInChildren5[num7].tag.ToString().Contains("t_") && int.Parse(componentsInChildren5[num7].tag.ToString().Substring(2)) % 3 != 0)
							{
								componentsInChildren5[num7].target = null;
							}
						}
					}
					else if (count % 3 == 2)
					{
						UILabel[] componentsInChildren6 = this.help_Friend_slot[(count - 1) / 3].GetComponentsInChildren<UILabel>();
						for (int num8 = 0; num8 < componentsInChildren6.Length; num8++)
						{
							if (componentsInChildren6[num8].tag == "ask_name3")
							{
								componentsInChildren6[num8].alpha = 0f;
							}
						}
						UISprite[] componentsInChildren7 = this.help_Friend_slot[(count - 1) / 3].GetComponentsInChildren<UISprite>();
						for (int num9 = 0; num9 < componentsInChildren7.Length; num9++)
						{
							if (componentsInChildren7[num9].tag == "ask_slot3" || componentsInChildren7[num9].tag == "ask_chk3" || componentsInChildren7[num9].tag == "help_box3")
							{
								componentsInChildren7[num9].alpha = 0f;
							}
							else if (componentsInChildren7[num9].tag.ToString().Contains("t_") && int.Parse(componentsInChildren7[num9].tag.ToString().Substring(2)) % 3 == 2)
							{
								componentsInChildren7[num9].alpha = 0f;
							}
						}
						UIButtonMessage[] componentsInChildren8 = this.help_Friend_slot[(count - 1) / 3].GetComponentsInChildren<UIButtonMessage>();
						for (int num10 = 0; num10 < componentsInChildren8.Length; num10++)
						{
							if (componentsInChildren8[num10].tag.ToString().Contains("t_") && int.Parse(componentsInChildren8[num10].tag.ToString().Substring(2)) % 3 == 2)
							{
								componentsInChildren8[num10].target = null;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// idx is a slot index, not a tool index. The price of the tool id in that slot is refunded, so
	/// an empty slot refunds minishop_price[0].
	/// </summary>
	private void RemoveMagicToolItem(int idx)
	{
		this.tempCoinCnt += this.minishop_price[GAME_STATE.MAGIC_TOOL_IID[idx]];
		GAME_STATE.MAGIC_TOOL_IID[idx] = 0;
	}

	public void gotoGame()
	{
		if (GLOBAL_SM.bLoading || this.bAni || GLOBAL_SM.bLoadingScene || GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		bool flag = false;
		this.bSetCoin = true;
		// With no lives and no energy pass active, the need-more-lives popup is queued, followed
		// by the play popup, and the level does not start.
		if (GLOBAL_SM.lifeCnt < 1 && !SHOP.ONEDAY_ENERGY_ON && !SHOP.INFINITE_ENERGY_ON)
		{
			this.bSetCoin = false;
			GLOBAL_SM.popupSequence.Clear();
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_NEEDMORELIVES);
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_PLAYPOPUP);
			flag = true;
		}
		if (!flag)
		{
			this.bBuyItem = true;
			// Slot i is tested against the unlock level of tool i. bBuyItem stays true only when
			// no unlocked position among the first three is empty.
			for (int i = 0; i < 3; i++)
			{
				if (GLOBAL_SM.max_level >= SHOP.ITEM_UNLOCK_LEVEL[i] && GAME_STATE.MAGIC_TOOL_IID[i] == 0)
				{
					this.bBuyItem = false;
				}
			}
			// The suggestion popup shows when bSuggestion_cnt1 + 1 is a multiple of three (counter
			// values 2, 5, 8 and so on). It shows only once per popup instance and never during a
			// running game.
			if ((GLOBAL_SM.bSuggestion_cnt1 + 1) % 3 == 0 && !this.bshowSuggestion && !this.bBuyItem && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
			{
				flag = true;
				this.bshowSuggestion = true;
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_SUGGESTION01);
			}
		}
		// The popup closes on every path. When flag is set, the queued popups take over and the
		// level is not started.
		this.ClosePopup();
		if (flag)
		{
			return;
		}
		if (GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START)
		{
			// When called from inside a running game, Game.TestQuit runs before the new level
			// loads.
			Game.TestQuit();
		}
		this.bSetCoin = true;
		GLOBAL_SM.bLoadingScene = true;
		this.setLoading(false);
		// LoadingScene is loaded on top of the current scene rather than replacing it.
		Application.LoadLevelAdditive("LoadingScene");
		c_data.gameStartLife();
		this.m_notificationCheck.SetNotification();
		if (GLOBAL_SM.bLogin)
		{
			// Logged in but offline: the start is queued as a NETWORK_START sync of five ints, the
			// four slot ids and then select_level, and the level loads at once.
			if (!GLOBAL_SM.bNetConn)
			{
				int[] array = new int[5];
				for (int j = 0; j < 4; j++)
				{
					array[j] = GAME_STATE.MAGIC_TOOL_IID[j];
				}
				array[4] = GLOBAL_SM.select_level;
				this.c_sync.GetComponent<c_synchronize>().AddSynch(GAME_STATE.NETWORK_START, array);
				base.StartCoroutine(this.waitForseconds(CONST_VALUE.WAIT_TIME));
				GLOBAL_SM.post_type = GAME_STATE.POST_START;
				base.StartCoroutine("StartLoad");
			}
			else
			{
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_START;
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				// With a network key, the same ball and gid fields are also sent as JSON under
				// decrypt_param, in addition to the plain form fields.
				if (GLOBAL_SM.NETWORK_KEY_OR != null)
				{
					Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
					dictionary2.Add("special_ball_1", GAME_STATE.MAGIC_TOOL_IID[0].ToString());
					dictionary2.Add("special_ball_2", GAME_STATE.MAGIC_TOOL_IID[1].ToString());
					dictionary2.Add("special_ball_3", GAME_STATE.MAGIC_TOOL_IID[2].ToString());
					dictionary2.Add("special_ball_4", GAME_STATE.MAGIC_TOOL_IID[3].ToString());
					dictionary2.Add("gid", GLOBAL_SM.select_level.ToString());
					string text = this.c_sync.GetComponent<c_synchronize>().MakeJson(dictionary2);
					dictionary.Add("decrypt_param", WWW.UnEscapeURL(text));
				}
				dictionary.Add("access_token", c_FaceBook.s_userAccessToken);
				dictionary.Add("special_ball_1", GAME_STATE.MAGIC_TOOL_IID[0].ToString());
				dictionary.Add("special_ball_2", GAME_STATE.MAGIC_TOOL_IID[1].ToString());
				dictionary.Add("special_ball_3", GAME_STATE.MAGIC_TOOL_IID[2].ToString());
				dictionary.Add("special_ball_4", GAME_STATE.MAGIC_TOOL_IID[3].ToString());
				dictionary.Add("gid", GLOBAL_SM.select_level.ToString());
				if (GLOBAL_SM.NETWORK_KEY_OR != null)
				{
					dictionary.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				}
				dictionary.Add("device", "android");
				dictionary.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
				if (CONST_VALUE.BEST_HTTP_HTTPS)
				{
					// On this path, StartLoad begins only from the reply handler, after a
					// successful start reply.
					base.StartCoroutine(this.startPOST_Http(URL.GAME_START, dictionary));
				}
				else
				{
					this.startPOST(URL.GAME_START, dictionary);
				}
			}
		}
		else
		{
			// Not logged in: the level loads locally without any request.
			base.StartCoroutine(this.waitForseconds(CONST_VALUE.WAIT_TIME));
			GLOBAL_SM.post_type = GAME_STATE.POST_START;
			base.StartCoroutine("StartLoad");
		}
		// Life time is saved on every path that reaches the level start.
		c_data.saveLifeTime();
	}

	private IEnumerator waitForseconds(float sec)
	{
		yield return new WaitForSeconds(sec);
		yield break;
	}

	/// <summary>
	/// The loading indicator stays on until tBoxWaitForRequest handles the reply. The request time
	/// is stamped when the request is sent.
	/// </summary>
	private WWW tBoxPOST(string url, Dictionary<string, string> post)
	{
		c_util.L_LOG("unlock gate 2");
		this.setLoading(true);
		WWWForm wWWForm = new WWWForm();
		foreach (KeyValuePair<string, string> current in post)
		{
			wWWForm.AddField(current.Key, current.Value);
		}
		WWW wWW = new WWW(url, wWWForm);
		c_util.setRequestTime();
		base.StartCoroutine(this.tBoxWaitForRequest(wWW));
		return wWW;
	}

	/// <summary>
	/// Polls every 0.1 seconds until the request reaches Finished or a later state.
	/// c_util.Https_State then turns the request into an error code, which the handler treats as
	/// success when it is 0. On this path the request time is stamped after the reply.
	/// </summary>
	private IEnumerator tBoxPOST_Http(string url, Dictionary<string, string> post)
	{
		this.setLoading(true);
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest(new Uri(url), BestHTTP.HTTPMethods.Post);
		foreach (KeyValuePair<string, string> pair in post)
		{
			webHttp.AddField(pair.Key, pair.Value);
		}
		webHttp.Send();
		while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		c_util.setRequestTime();
		this.tBoxWaitForRequest(c_util.Https_State(webHttp), webHttp);
		yield break;
	}

	/// <summary>
	/// getCommandXML runs first. Only when it leaves str_ca_Command null are the signed key and the
	/// gate reply read and the loading indicator cleared. A true result from openGateXML is treated
	/// as abuse and drops the connection. A returned command queues the reload popup instead.
	/// </summary>
	private IEnumerator tBoxWaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			c_util.L_LOG("unlock gate 3");
			c_xmlLoad.getCommandXML(www.text);
			if (GLOBAL_SM.str_ca_Command == null)
			{
				c_xmlLoad.getSignedXML(www.text);
				this.setLoading(false);
				if (c_xmlLoad.openGateXML(www.text))
				{
					GLOBAL_SM.bAbusing = true;
					GLOBAL_SM.bConnect = false;
					GLOBAL_SM.bConnectInit = false;
					c_util.connectionLost();
				}
			}
			www.Dispose();
			if (GLOBAL_SM.str_ca_Command != null)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RELOAD);
			}
		}
		else
		{
			c_util.L_LOG("unlock gate 4" + www.error);
			this.setLoading(false);
			GLOBAL_SM.bConnect = false;
			GLOBAL_SM.bConnectInit = false;
			c_util.connectionLost();
		}
		yield break;
	}

	/// <summary>
	/// Same handling as the WWW version, fed from the BestHTTP response text.
	/// </summary>
	private void tBoxWaitForRequest(int _error, BestHTTP.HTTPRequest https)
	{
		if (_error == 0)
		{
			c_util.L_LOG("unlock gate 3");
			c_xmlLoad.getCommandXML(https.Response.DataAsText);
			if (GLOBAL_SM.str_ca_Command == null)
			{
				c_xmlLoad.getSignedXML(https.Response.DataAsText);
				this.setLoading(false);
				if (c_xmlLoad.openGateXML(https.Response.DataAsText))
				{
					GLOBAL_SM.bAbusing = true;
					GLOBAL_SM.bConnect = false;
					GLOBAL_SM.bConnectInit = false;
					c_util.connectionLost();
				}
			}
			if (GLOBAL_SM.str_ca_Command != null)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RELOAD);
			}
		}
		else
		{
			this.setLoading(false);
			GLOBAL_SM.bConnect = false;
			GLOBAL_SM.bConnectInit = false;
			c_util.connectionLost();
		}
	}

	/// <summary>
	/// Works the same way as tBoxPOST, but the reply goes to startWaitForRequest.
	/// </summary>
	private WWW startPOST(string url, Dictionary<string, string> post)
	{
		this.setLoading(true);
		WWWForm wWWForm = new WWWForm();
		foreach (KeyValuePair<string, string> current in post)
		{
			wWWForm.AddField(current.Key, current.Value);
		}
		WWW wWW = new WWW(url, wWWForm);
		c_util.setRequestTime();
		base.StartCoroutine(this.startWaitForRequest(wWW));
		return wWW;
	}

	private IEnumerator startPOST_Http(string url, Dictionary<string, string> post)
	{
		this.setLoading(true);
		// Only the URL and the field keys are logged, never the values.
		UnityEngine.Debug.Log("url = " + url);
		BestHTTP.HTTPRequest webHttp = new BestHTTP.HTTPRequest(new Uri(url), BestHTTP.HTTPMethods.Post);
		foreach (KeyValuePair<string, string> pair in post)
		{
			UnityEngine.Debug.Log("post_arg.Key = " + pair.Key);
			webHttp.AddField(pair.Key, pair.Value);
		}
		webHttp.Send();
		while (webHttp.State < BestHTTP.HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		// Unlike the gate request, this path does not stamp the request time.
		this.startWaitForRequest(c_util.Https_State(webHttp), webHttp);
		yield break;
	}

	/// <summary>
	/// With a network key, the body is raw UTF-8 JSON from MakeJson; without one, it is a form.
	/// Either way the reply goes to WaitForRequest.
	/// </summary>
	private WWW startPOST2(string url, Dictionary<string, string> post)
	{
		c_util.S_LOG("startPOST2");
		if (GLOBAL_SM.NETWORK_KEY_OR != null)
		{
			string s = this.c_sync.GetComponent<c_synchronize>().MakeJson(post);
			WWW wWW = new WWW(url, Encoding.UTF8.GetBytes(s));
			base.StartCoroutine(this.WaitForRequest(wWW));
			return wWW;
		}
		WWWForm wWWForm = new WWWForm();
		foreach (KeyValuePair<string, string> current in post)
		{
			wWWForm.AddField(current.Key, current.Value);
		}
		WWW wWW2 = new WWW(url, wWWForm);
		base.StartCoroutine(this.WaitForRequest(wWW2));
		return wWW2;
	}

	/// <summary>
	/// The exact reply "multiple connect error" counts as abuse. Otherwise, a returned command also
	/// counts as abuse and queues the reload popup. With no command, session_key and bAbusing come
	/// from the start XML. StartLoad begins only when bAbusing ends false.
	/// </summary>
	private IEnumerator startWaitForRequest(WWW www)
	{
		yield return www;
		if (www.error == null)
		{
			c_util.N_LOG("start Ok!: " + www.text);
			if (www.text == "multiple connect error")
			{
				GLOBAL_SM.bAbusing = true;
				GLOBAL_SM.bConnect = false;
				GLOBAL_SM.bConnectInit = false;
				c_util.connectionLost();
			}
			else
			{
				c_xmlLoad.getCommandXML(www.text);
				if (GLOBAL_SM.str_ca_Command == null)
				{
					GLOBAL_SM.session_key = c_xmlLoad.getStartXML(www.text);
					GLOBAL_SM.bAbusing = c_xmlLoad.getGameStartXML(www.text);
				}
				else
				{
					GLOBAL_SM.bAbusing = true;
				}
				www.Dispose();
				GLOBAL_SM.bConnect = false;
				GLOBAL_SM.bConnectInit = false;
				if (!GLOBAL_SM.bAbusing)
				{
					base.StartCoroutine("StartLoad");
				}
				else if (GLOBAL_SM.str_ca_Command != null)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RELOAD);
				}
				else
				{
					c_util.connectionLost();
				}
			}
		}
		else
		{
			GLOBAL_SM.bConnect = false;
			GLOBAL_SM.bConnectInit = false;
			// A transport error also clears bShowpopup before the lost-connection handling.
			GLOBAL_SM.bShowpopup = false;
			c_util.connectionLost();
		}
		// The loading indicator is cleared on every outcome.
		this.setLoading(false);
		yield break;
	}
}
