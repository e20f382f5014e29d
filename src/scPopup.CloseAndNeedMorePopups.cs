/*
 * Closes the active popup and decides which popups come next, and also opens a set of offer,
 * result and out-of-resource popups. ClosePopup reads the closed popup's index, the game state and
 * many GLOBAL_SM flags, then appends follow-up popup ids to GLOBAL_SM.popupSequence. The order of
 * those Add calls is the order the ids sit in that list. Each Draw method returns early while
 * GLOBAL_SM.bShowpopup is set, otherwise calls CallPopup first. Only then does it look up that
 * popup's widgets by name with GameObject.Find, which only returns active objects, so the widgets
 * must exist and be active by then. State is shared only through statics on GLOBAL_SM, GAME_STATE,
 * SHOP and Game, plus the bAni and bSetCoin fields.
 */
using game.define;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using UnityEngine;

public partial class scPopup : MonoBehaviour
{
	/// <summary>
	/// Ends with popup_idx set to POPUP_NULL and the per-close flags bSetCoin and Game.b_PopupClick
	/// cleared, so every early return leaves the popup open and its state untouched.
	/// </summary>
	public void ClosePopup()
	{
		// Close requests are dropped while loading, while this popup's own animation runs (bAni,
		// set by DrawScorepassed until its first tween ends), or while a popup opening animation
		// is in progress.
		if (GLOBAL_SM.bLoading || this.bAni || GLOBAL_SM.bPopupAniStart)
		{
			return;
		}
		// Copied before anything else because all follow-up decisions below are keyed on the popup
		// being closed; the global is only reset at the very end.
		int popup_idx = GLOBAL_SM.popup_idx;
		if (GLOBAL_SM.EFF_ON)
		{
			AudioController.Play(SOUND_TYPE.COMMON_EFF4);
		}
		c_util.N_LOG("ClosePopup");
		c_util.L_LOG(string.Concat(new object[]
		{
			" GLOBAL_SM.popup_idx ",
			GLOBAL_SM.popup_idx,
			" GAME_STATE.CURRENT_STATE ",
			GAME_STATE.CURRENT_STATE
		}));
		c_util.popupCloseAniStart(this.PopupObject, true);
		if (this.bshowSiderank)
		{
			// select_level is 1-based, hence the -1. At least 5 slots are destroyed even for short
			// rank lists, e.g. a level with 3 rank entries still clears slots 0 to 4.
			int num = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1].Count;
			if (num < 5)
			{
				num = 5;
			}
			if (this.Friend_slot != null)
			{
				for (int i = 0; i < num; i++)
				{
					UnityEngine.Object.Destroy(this.Friend_slot[i]);
					this.Friend_slot[i] = null;
				}
				this.Friend_slot = null;
			}
			UnityEngine.Object.DestroyObject(this.SideRankBoard);
			this.SideRankBoard = null;
			this.bshowSiderank = false;
		}
		if (popup_idx == GAME_STATE.POPUP_CHRISTMAS_INGAME)
		{
			Game.gamestartPopup();
		}
		if (GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_LOAD)
		{
			scMainScene.Main_title.SetActive(true);
		}
		if (popup_idx == GAME_STATE.POPUP_CLEARPOPUP || popup_idx == GAME_STATE.POPUP_FAIL)
		{
			if (popup_idx == GAME_STATE.POPUP_CLEARPOPUP)
			{
				// With no treasure-box animation and no pending clear effect, the game advances
				// straight to the next level with its counter reset. Otherwise whichever animation
				// is flagged is started instead.
				if (!GLOBAL_SM.bTboxAni && !GLOBAL_SM.bClearEffInit)
				{
					GLOBAL_SM.bNextLevel = true;
					GLOBAL_SM.nNextCnt = 0;
				}
				if (GLOBAL_SM.bTboxAni)
				{
					c_util.L_LOG("bTboxAniStart");
					GLOBAL_SM.TboxAniCnt = 0;
					GLOBAL_SM.bTboxAniEnd = false;
					GLOBAL_SM.bTboxAniStart = true;
				}
				if (GLOBAL_SM.bClearEffInit)
				{
					GLOBAL_SM.bClearEffStart = true;
				}
				// Consumed here so the clear effect starts once. Because of this, the
				// bClearEffInit test at the suggestion check below is always false for a cleared
				// level and only matters after a fail.
				GLOBAL_SM.bClearEffInit = false;
			}
			// Runs whenever the counter is a multiple of 5, including 0. It queues the jewel offer
			// if any of the first six shop entries is unpurchased and no treasure-box animation or
			// clear effect is pending.
			if (GLOBAL_SM.bSuggestion_cnt2 % 5 == 0)
			{
				bool flag = false;
				for (int j = 0; j < 6; j++)
				{
					if (!SHOP.SHOP_PURCHASED[j])
					{
						flag = true;
					}
				}
				if (flag && !GLOBAL_SM.bTboxAni && !GLOBAL_SM.bClearEffInit)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_SUGGESTION02);
				}
			}
			if (popup_idx == GAME_STATE.POPUP_CLEARPOPUP && GLOBAL_SM.max_level == 6)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_TUTORIAL_HELP);
			}
			if (popup_idx == GAME_STATE.POPUP_CLEARPOPUP)
			{
				// Sets the lobby item effect after clears when max_level is 4, 13 or 24, but only
				// when not inside a running game.
				if (GLOBAL_SM.max_level == 4 || GLOBAL_SM.max_level == 13 || GLOBAL_SM.max_level == 24)
				{
					if (GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
					{
						GLOBAL_SM.bLobbyItemEff = true;
					}
				}
			}
			// The mobile event popup needs event mode on, a cleared level, a logged-out player,
			// max_level of at least 8, and neither the event nor its reward already active.
			if (CONST_VALUE.MOBIL_EVENT_MODE && popup_idx == GAME_STATE.POPUP_CLEARPOPUP && !GLOBAL_SM.bLogin && GLOBAL_SM.max_level >= 8 && !GLOBAL_SM.m_event && !GLOBAL_SM.m_event_reward)
			{
				this.DrawMobileEventpopup();
			}
		}
		else if (popup_idx == GAME_STATE.POPUP_MESSAGECENTER && GLOBAL_SM.bshowHelp)
		{
			GLOBAL_SM.bshowHelp = false;
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_HELPFRIEND);
		}
		else if (popup_idx == GAME_STATE.POPUP_HELPFRIEND)
		{
			// A zero daily timer queues the daily coin card, whose own close later queues the
			// event chain. Otherwise the event info popups are queued directly in a fixed order:
			// mobile reward, thanks, Christmas, Valentine, sync, Patrick, rating, new stage.
			if (GLOBAL_SM.nDailyTime == 0)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_COIN_CARD);
			}
			else
			{
				if (GLOBAL_SM.m_event && GLOBAL_SM.bLogin)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_MOBILE_REWARD);
				}
				if (GLOBAL_SM.Thanks_Event && GLOBAL_SM.bLogin)
				{
					// The thanks event shows its closing popup when a finish time is running and
					// some count was collected. It falls back to the info popup only while the
					// event time is still positive.
					if ((float)GLOBAL_SM.Thanks_Event_Finish_Time > 0f && GLOBAL_SM.Thanks_Total_Count > 0)
					{
						GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_THANKS_EVENTCLOSE);
					}
					else if ((float)GLOBAL_SM.Thanks_Event_Time > 0f)
					{
						GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_THANKS_INFO);
					}
				}
				if (GLOBAL_SM.Christmas_Event && GLOBAL_SM.bLogin && (float)GLOBAL_SM.Christmas_Event_Time > 0f)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CHRISTMAS_INFO);
				}
				if (GLOBAL_SM.Valentineday_Event && GLOBAL_SM.bLogin && (float)GLOBAL_SM.Valentineday_Event_Sale_Time > 0f)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_VALENTINE_INFO);
				}
				if (GLOBAL_SM.Sync_Event && GLOBAL_SM.bLogin && GLOBAL_SM.Sync_Event_Time > 0)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_SYNC_EVENT_INFO);
				}
				if (GLOBAL_SM.Patrick_Event && GLOBAL_SM.bLogin && GLOBAL_SM.Patrick_Event_Time > 0)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_PATRICK_INFO);
				}
				if (!GLOBAL_SM.bFirstRating)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RATING);
				}
				if (GLOBAL_SM.bNewStageOpen)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_NEW_STAGE_OPEN);
				}
			}
		}
		else if (popup_idx == GAME_STATE.POPUP_COIN_CARD)
		{
			// The summary card follows only when a daily bonus was actually won.
			if (GLOBAL_SM.n_Daily_Bonus_Coin > 0)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_COIN_CARD_TOTAL);
			}
			if (!GLOBAL_SM.bFirstRating)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RATING);
			}
			if (GLOBAL_SM.bNewStageOpen)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_NEW_STAGE_OPEN);
			}
		}
		else if (popup_idx == GAME_STATE.POPUP_COIN_CARD_TOTAL)
		{
			// The card is reset before queuing the same event chain used after the help-friend
			// popup.
			this.m_dailyBonusCard.resetDailyBonusCard();
			if (GLOBAL_SM.m_event && GLOBAL_SM.bLogin)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_MOBILE_REWARD);
			}
			if (GLOBAL_SM.Thanks_Event && GLOBAL_SM.bLogin)
			{
				if ((float)GLOBAL_SM.Thanks_Event_Finish_Time > 0f && GLOBAL_SM.Thanks_Total_Count > 0)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_THANKS_EVENTCLOSE);
				}
				else if ((float)GLOBAL_SM.Thanks_Event_Time > 0f)
				{
					GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_THANKS_INFO);
				}
			}
			if (GLOBAL_SM.Christmas_Event && GLOBAL_SM.bLogin && (float)GLOBAL_SM.Christmas_Event_Time > 0f)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CHRISTMAS_INFO);
			}
			if (GLOBAL_SM.Valentineday_Event && GLOBAL_SM.bLogin && (float)GLOBAL_SM.Valentineday_Event_Sale_Time > 0f)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_VALENTINE_INFO);
			}
			if (GLOBAL_SM.Sync_Event && GLOBAL_SM.bLogin && GLOBAL_SM.Sync_Event_Time > 0)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_SYNC_EVENT_INFO);
			}
			if (GLOBAL_SM.Patrick_Event && GLOBAL_SM.bLogin && GLOBAL_SM.Patrick_Event_Time > 0)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_PATRICK_INFO);
			}
			if (!GLOBAL_SM.bFirstRating)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_RATING);
			}
			if (GLOBAL_SM.bNewStageOpen)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_NEW_STAGE_OPEN);
			}
		}
		// After buying items with no cards left, the mission check is re-run and the full-screen
		// black background replaces the popup one, unless the purchase came from the in-game item
		// flow.
		if (popup_idx == GAME_STATE.POPUP_ITEMBUYPOPUP && GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_CARD_EMPTY)
		{
			if (!Game.bInGameItemBuy)
			{
				Game.s_util.CheckMissonClear();
				if (scPopup.black_bg != null)
				{
					scPopup.black_bg.SetActive(false);
				}
				Game.background_black.SetActive(true);
			}
		}
		else if (popup_idx == GAME_STATE.POPUP_JEWELSHOP && GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_CARD_EMPTY)
		{
			// Leaving the jewel shop from the no-cards state clears the in-game purchase flag and
			// re-checks the mission only when no item is in use.
			Game.bInGameItemBuy = false;
			if (!SolitaireUtil.CheckItemUseing())
			{
				Game.s_util.CheckMissonClear();
			}
		}
		else if (popup_idx == GAME_STATE.POPUP_JEWELSHOP && GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_BOMB)
		{
			// Reopens the continue prompt for a bomb fail.
			GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_FAIL_BOMB;
			Game.C_messageWindow.continueMessagePopup(true);
		}
		else if (GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_CLEAR && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_LOAD && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_QUIT && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_FAIL_CARD_EMPTY && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_FAIL_BOMB && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_FAIL_COMBO)
		{
			scLobby.Instance.setCoin(GLOBAL_SM.coinCnt);
		}
		else if (popup_idx == GAME_STATE.POPUP_NEEDMORELIVES && GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START && !this.bRestartBuyLife && GLOBAL_SM.str_ca_Command == null)
		{
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_PLAYPOPUP);
		}
		if (popup_idx == GAME_STATE.POPUP_ASK_CARD)
		{
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_PLAYPOPUP);
		}
		// Event cards and rewards shown after a clear lead back to the clear popup.
		if (popup_idx == GAME_STATE.POPUP_HALLOWEEN_PUMPKIN || popup_idx == GAME_STATE.POPUP_HALLOWEEN_REWARD || popup_idx == GAME_STATE.POPUP_THANKS_CARD || popup_idx == GAME_STATE.POPUP_PATRICK_EVENT_CARD || popup_idx == GAME_STATE.POPUP_PATRICK_EVENT_REWARD || popup_idx == GAME_STATE.POPUP_PATRICK_EVENT_SKIN || popup_idx == GAME_STATE.POPUP_COMBO_SYSTEM)
		{
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CLEARPOPUP);
		}
		if (popup_idx == GAME_STATE.POPUP_CHRISTMAS_REWARD || popup_idx == GAME_STATE.POPUP_CHRISTMAS_CARD_SKIN || popup_idx == GAME_STATE.POPUP_CHRISTMAS_JEWEL)
		{
			// The Christmas reward chain shows tree rewards first, then skin rewards, then the
			// clear popup. For example, a reward close with 1 tree and 2 skin entries queues the
			// jewel popup. Closing the jewel or skin popup always queues the clear popup.
			if (popup_idx == GAME_STATE.POPUP_CHRISTMAS_REWARD && GLOBAL_SM.Christmas_Tree_RewardPopup.Count > 0)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CHRISTMAS_JEWEL);
			}
			else if (popup_idx == GAME_STATE.POPUP_CHRISTMAS_REWARD && GLOBAL_SM.Christmas_Skin_RewardPopup.Count > 0)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CHRISTMAS_CARD_SKIN);
			}
			else
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CLEARPOPUP);
			}
		}
		if (popup_idx == GAME_STATE.POPUP_THANKS_REWARD && GLOBAL_SM.Thanks_Total_Count >= GLOBAL_SM.Thanks_N_total_Count)
		{
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_THANKS_INFO);
		}
		if (popup_idx == GAME_STATE.POPUP_SYNC_EVENT_RESULT)
		{
			if (GLOBAL_SM.bSync_Event_Fail)
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_FAIL);
			}
			else
			{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CLEARPOPUP);
			}
			// Reset after use so the next sync result starts from a success assumption.
			GLOBAL_SM.bSync_Event_Fail = false;
		}
		if (popup_idx == GAME_STATE.POPUP_TUTO_HELP)
		{
			GLOBAL_SM.bTutorial_Help = false;
		}
		// Closing the play popup outside a game without bSetCoin refunds each chosen magic tool.
		// minishop_price is indexed by tool id, e.g. slots holding ids 1 and 3 add price[1] +
		// price[3] back to coinCnt.
		if (GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START && popup_idx == GAME_STATE.POPUP_PLAYPOPUP && !this.bSetCoin)
		{
			for (int i = 0; i < 4; i++)
			{
				if (GAME_STATE.MAGIC_TOOL_IID[i] != 0)
				{
					GLOBAL_SM.coinCnt += this.minishop_price[GAME_STATE.MAGIC_TOOL_IID[i]];
				}
			}
			scLobby.Instance.setCoin(GLOBAL_SM.coinCnt);
		}
		// The tutorial help for levels 4, 13 and 24 returns to the play popup in the lobby. For
		// levels 6, 16 and 27 during a game it starts the in-game tutorial effect instead.
		if (popup_idx == GAME_STATE.POPUP_TUTORIAL_HELP && (GLOBAL_SM.max_level == 4 || GLOBAL_SM.max_level == 13 || GLOBAL_SM.max_level == 24) && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
		{
			GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_PLAYPOPUP);
		}
		else if (popup_idx == GAME_STATE.POPUP_TUTORIAL_HELP && (GLOBAL_SM.max_level == 6 || GLOBAL_SM.max_level == 16 || GLOBAL_SM.max_level == 27) && GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START)
		{
			Game.DrawIngameTutorialEffect();
		}
		if (GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START)
		{
			Game.b_ClockState = false;
		}
		this.bSetCoin = false;
		Game.b_PopupClick = false;
		GLOBAL_SM.popup_idx = GAME_STATE.POPUP_NULL;
	}
	/// <summary>
	/// Toggles the shared static black background used behind popups.
	/// </summary>
	public static void setBlBg(bool bShow)
	{
		scPopup.black_bg.SetActive(bShow);
	}
	/// <summary>
	/// The loading animation is only toggled when the flag actually changes. Hiding always clears
	/// the connection, click and clock flags, even if loading was already off.
	/// </summary>
	public void setLoading(bool bShow)
	{
		if (GLOBAL_SM.bLoading != bShow)
		{
			GLOBAL_SM.bLoading = bShow;
			this.loading_ani.SetActive(bShow);
		}
		if (!bShow)
		{
			GLOBAL_SM.bConnect = false;
			GLOBAL_SM.bConnectInit = false;
			Game.b_PopupClick = false;
			Game.b_ClockState = false;
		}
	}
	/// <summary>
	/// Skips straight to gotoGame when no item is unlocked yet or any magic tool slot is already
	/// filled. Otherwise it offers one unlocked coin item.
	/// </summary>
	public void DrawSuggestionCoin()
	{
		if (GLOBAL_SM.bShowpopup)
		{
			return;
		}
		c_util.N_LOG("DrawSuggestionCoin");
		int num = 0;
		if (GLOBAL_SM.max_level < SHOP.ITEM_UNLOCK_LEVEL[0])
		{
			this.gotoGame();
			return;
		}
		bool flag = true;
		for (int i = 0; i < 4; i++)
		{
			if (GAME_STATE.MAGIC_TOOL_IID[i] != 0)
			{
				flag = false;
			}
		}
		if (!flag)
		{
			this.gotoGame();
			return;
		}
		// num becomes the highest of indices 0 to 2 whose unlock level is reached, stopping at the
		// first locked one. For example, a max_level that meets ITEM_UNLOCK_LEVEL[0] and [1] but
		// not [2] gives 1.
		for (int j = 0; j < 3; j++)
		{
			if (GLOBAL_SM.max_level < SHOP.ITEM_UNLOCK_LEVEL[j])
			{
				break;
			}
			num = j;
		}
		if (num != 0)
		{
			num = c_util.getRandomInt(0, num);
		}
		this.suggestion_item_sel = num;
		this.CallPopup(GAME_STATE.POPUP_SUGGESTION01, "01_suggestion01");
		// The minishop tables are read at num + 1, the same indexing that ClosePopup uses when
		// refunding by tool id.
		GameObject.Find("suggestion_title").GetComponent<UISprite>().spriteName = this.minishop_text[num + 1];
		GameObject.Find("suggestion_subtitle").GetComponent<UILabel>().text = this.minishop_explanation[num + 1];
		GameObject.Find("suggestion_price").GetComponent<UILabel>().text = this.minishop_price[num + 1].ToString();
		GameObject.Find("suggestion_icon").GetComponent<UISprite>().spriteName = this.minishop_name[num + 1];
		for (int k = 0; k < 4; k++)
		{
			GameObject.Find("extracard1_bg" + (k + 1)).GetComponent<UISprite>().spriteName = this.minishop_bg[num + 1];
		}
	}
	/// <summary>
	/// Offers one unpurchased jewel-shop entry. Entry 2 counts as available only while the life
	/// upgrade is unbought and no energy pass is active.
	/// </summary>
	public void DrawSuggestionJewel()
	{
		c_util.L_LOG("DrawSuggestionJewel");
		if (GLOBAL_SM.bShowpopup)
		{
			return;
		}
		bool flag = false;
		for (int i = 0; i < 6; i++)
		{
			if (!SHOP.SHOP_PURCHASED[i] && i != 2)
			{
				flag = true;
			}
			if (i == 2 && !SHOP.SHOP_PURCHASED[SHOP.LIFEUP] && !SHOP.ONEDAY_ENERGY_ON && !SHOP.MORE_ENERGY_ON && !SHOP.INFINITE_ENERGY_ON)
			{
				flag = true;
			}
		}
		int num;
		// Draws random indices until one is unpurchased. The availability flag is computed before
		// this pick and does not constrain it.
		for (num = c_util.getRandomInt(0, 5); SHOP.SHOP_PURCHASED[num]; num = c_util.getRandomInt(0, 5))
		{
		}
		// Landing on entry 2 cancels the offer for this call regardless of the flag.
		if (num == 2)
		{
			flag = false;
		}
		if (!flag)
		{
			return;
		}
		this.CallPopup(GAME_STATE.POPUP_SUGGESTION02, "02_suggestion02");
		this.suggestion_item_sel = num;
		GameObject.Find("sg2_icon").GetComponent<UISprite>().spriteName = this.shop_icon[num];
		GameObject.Find("sg2_label_add5extra").GetComponent<UILabel>().text = this.shop_explanation[num];
		GameObject.Find("sg2_txt_name").GetComponent<UISprite>().spriteName = this.shop_name[num];
		GameObject.Find("sg2_txt_subtitle").GetComponent<UISprite>().spriteName = this.shop_subtitle[num];
		GameObject.Find("sg2_label_price").GetComponent<UILabel>().text = this.shop_price[num].ToString();
		for (int j = 0; j < 4; j++)
		{
			GameObject.Find("extracard2_bg" + (j + 1)).GetComponent<UISprite>().spriteName = this.shop_bg[num];
		}
		// Name and subtitle sprites use per-entry x and y scales from the size tables, with z kept
		// at 1.
		GameObject.Find("sg2_txt_name").transform.localScale = new Vector3(this.shop_name_size[num].x, this.shop_name_size[num].y, 1f);
		GameObject.Find("sg2_txt_subtitle").transform.localScale = new Vector3(this.shop_subtitle_size[num].x, this.shop_subtitle_size[num].y, 1f);
	}
	public void DrawCongratulation()
	{
		c_util.N_LOG("DrawCongratulation");
		if (GLOBAL_SM.bShowpopup)
		{
			return;
		}
		// Hides the item widget and keeps only the login button row or the two-button row,
		// depending on login state.
		this.CallPopup(GAME_STATE.POPUP_CONGRATULATION, "03_congratulation");
		GameObject.Find("con_get_item").SetActive(false);
		if (GLOBAL_SM.bLogin)
		{
			GameObject.Find("cong_btn_login").SetActive(false);
		}
		else
		{
			GameObject.Find("cong_btn_two").SetActive(false);
		}
	}
	public void DrawScorepassed()
	{
		c_util.N_LOG("DrawScorepassed");
		if (GLOBAL_SM.bShowpopup)
		{
			return;
		}
		// Requires login because it shows ranked friend data.
		if (!GLOBAL_SM.bLogin)
		{
			return;
		}
		this.CallPopup(GAME_STATE.POPUP_SCOREPASSED, "04_scorepassed");
		// Blocks ClosePopup until passAniMe runs at the end of the first tween, after its 0.75 s
		// delay plus 1.2 s.
		this.bAni = true;
		GameObject gameObject = GameObject.Find("pass_me");
		GameObject gameObject2 = GameObject.Find("pass_friend");
		GameObject.Find("pass_me_name").GetComponent<UILabel>().text = GLOBAL_SM.myInfo.firstName;
		GameObject.Find("pass_me_rank").GetComponent<UILabel>().text = GLOBAL_SM.passFriendIdx.ToString();
		base.StartCoroutine(c_util.drawUserPicture(gameObject.GetComponentInChildren<UITexture>().material, GLOBAL_SM.myInfo.portraitImageURL, 0));
		// The passed friend's uid comes from the level's rank list at passFriendIdx. It is then
		// matched against the first s_numOfRankinList entries of friendsModel, and with no match
		// the name and picture URL stay empty.
		string text = c_xmlLoad.rankInfoObj[GLOBAL_SM.select_level - 1][GLOBAL_SM.passFriendIdx]["uid"];
		string purl = string.Empty;
		string text2 = string.Empty;
		for (int i = 0; i < GLOBAL_SM.s_numOfRankinList; i++)
		{
			if (text.Equals(GLOBAL_SM.friendsModel[i].uid))
			{
				purl = GLOBAL_SM.friendsModel[i].portraitImageURL;
				text2 = GLOBAL_SM.friendsModel[i].firstName;
				break;
			}
		}
		base.StartCoroutine(c_util.drawUserPicture(gameObject2.GetComponentInChildren<UITexture>().material, purl, 0));
		GameObject.Find("pass_friend_name").GetComponent<UILabel>().text = text2;
		// The player's label shows passFriendIdx and the friend's shows passFriendIdx + 1, as the
		// tweens swap their places.
		GameObject.Find("pass_friend_rank").GetComponent<UILabel>().text = (GLOBAL_SM.passFriendIdx + 1).ToString();
		GameObject.Find("label_youpassed").GetComponent<UILabel>().text = "You passed " + text2 + "'s score";
		// Moves are relative offsets scaled by NGUI_SCALE. The friend's tween also turns 720
		// degrees, two full spins, and starts 0.38 s after the player's.
		HOTween.To(gameObject.transform, 1.2f, new TweenParms().Delay(0.75f).Prop("position", new Vector3(243f * CONST_VALUE.NGUI_SCALE, 61f * CONST_VALUE.NGUI_SCALE, 0f), true).Ease(EaseType.EaseInBack).OnComplete(new TweenDelegate.TweenCallbackWParms(this.passAniMe), gameObject));
		HOTween.To(gameObject2.transform, 1.2f, new TweenParms().Delay(1.13f).Prop("position", new Vector3(-228f * CONST_VALUE.NGUI_SCALE, -81f * CONST_VALUE.NGUI_SCALE, 0f), true).Ease(EaseType.EaseInOutQuart).Prop("rotation", new Vector3(0f, 0f, 720f), true));
	}
	public void passAniMe(TweenEvent data)
	{
		this.bAni = false;
	}
	public void passAniFriend(TweenEvent data)
	{
	}
	public void DrawKeyreceved()
	{
		c_util.N_LOG("DrawKeyreceved");
		if (GLOBAL_SM.bShowpopup)
		{
			return;
		}
		// Hides the key button for logged-out players.
		this.CallPopup(GAME_STATE.POPUP_KEYRECELVED, "05_keyrecelved");
		if (!GLOBAL_SM.bLogin)
		{
			GameObject.Find("btn_keyreceived").SetActive(false);
		}
	}
	public void DrawNeedMoreCoinspopup()
	{
		c_util.N_LOG("DrawNeedMoreCoinspopup");
		if (GLOBAL_SM.bShowpopup)
		{
			return;
		}
		// Shares its layout with the out-of-lives popup and hides the heart part. shopType records
		// which store the follow-up buttons should open.
		this.CallPopup(GAME_STATE.POPUP_NEEDMORECOINS, "06_youareoutof");
		GameObject.Find("more_heart").SetActive(false);
		GLOBAL_SM.shopType = GAME_STATE.SHOP_COIN;
	}
	public void DrawNeedMoreJewelpopup()
	{
		c_util.N_LOG("DrawNeedMoreGemspopup");
		if (GLOBAL_SM.bShowpopup)
		{
			return;
		}
		// Uses its own layout and routes the follow-up to the jewel store.
		this.CallPopup(GAME_STATE.POPUP_NEEDMOREJEWELS, "06_youareoutof2");
		GLOBAL_SM.shopType = GAME_STATE.SHOP_JEWEL;
	}
	public void DrawNeedMoreLivespopup()
	{
		c_util.N_LOG("DrawNeedMoreLivespopup");
		if (GLOBAL_SM.bShowpopup)
		{
			return;
		}
		// Hides the coin part of the shared layout.
		this.CallPopup(GAME_STATE.POPUP_NEEDMORELIVES, "06_youareoutof");
		GameObject.Find("more_coin").SetActive(false);
		GLOBAL_SM.shopType = GAME_STATE.SHOP_LIFE;
		if (CONST_VALUE.LIFE_STORE_UPDATE)
		{
			// With the life store update enabled, the price label is taken from entry 6 of the
			// updated life store prices.
			GameObject.Find("label_price_outoflife").GetComponent<UILabel>().text = SHOP.LIFESTORE_UPDATE_PRICE[6].ToString();
		}
		// Only one login-related button stays visible, depending on whether the player is logged
		// in.
		if (GLOBAL_SM.bLogin)
		{
			GameObject.Find("btn_login").SetActive(false);
		}
		else
		{
			GameObject.Find("blue_btn_login").SetActive(false);
		}
	}
}
