/*
 * Opens and fills the seasonal event popups (Christmas, Valentine, daily coin card, sync, Patrick,
 * combo, new stage, version check) and handles the clicks for connection errors, in-game item
 * buying and use, and friend bonus collection. Most Draw methods call CallPopup with a game state
 * and prefab name, then use GameObject.Find by path to hide the variants that don't apply and to
 * fill labels and sprites. State is shared through game.define.GLOBAL_SM flags and reward
 * dictionaries, plus the cached "check" fields on this class. The click handlers share the same
 * busy-flag guards; when logged in they send a request to the exchange URL, and otherwise they
 * call buyItem.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System;

public partial class scPopup:MonoBehaviour
{
	/// <summary>
	/// Shows the Christmas tree reward. It reads reward_type and reward_amount from
	/// Christmas_Tree_RewardPopup. For "coin" it hides the jewel group and prints the amount. For
	/// "jewel" it hides the coin group and keeps only the x-variant that matches the amount; for
	/// example, an amount of 3 hides x2, x4 and x100 and leaves x3 visible.
	/// </summary>
	public void DrawChristmasJewelpopup ()
	{
		c_util.N_LOG ("DrawChristmasJewelpopup");
		
		// GameObject.Find only returns active objects that are already in the scene, so every
		// lookup below runs after CallPopup.
		CallPopup (game.define.GAME_STATE.POPUP_CHRISTMAS_JEWEL, "christmas_popup_03");
		if (christmas_Jewel_reward_check != null) {
			christmas_Jewel_reward_check = null;
		}
		christmas_Jewel_reward_check = GameObject.Find ("m_christmas_jewel_check");
		
		// Only one of the three Christmas reward flags is left true. DrawChristmasRewardpopup sets
		// the same three flags with the InGame one true instead.
		game.define.GLOBAL_SM.bChristmas_Card_Skin_Reward = false;
		game.define.GLOBAL_SM.bChristmas_Jewel_Reward = true;
		game.define.GLOBAL_SM.bChristmas_InGame_Reward = false;
		
		if (game.define.GLOBAL_SM.Christmas_Tree_RewardPopup ["reward_type"] == "coin") {
			GameObject.Find ("CM_jewel").SetActive (false);
			// int.Parse throws if reward_amount is not a whole number.
			GameObject.Find ("CM_coin/txt_num_coin").GetComponent<UILabel> ().text = c_util.c_tostring (int.Parse (game.define.GLOBAL_SM.Christmas_Tree_RewardPopup ["reward_amount"]));
		} else if (game.define.GLOBAL_SM.Christmas_Tree_RewardPopup ["reward_type"] == "jewel") {
			GameObject.Find ("CM_coin").SetActive (false);
			// Any amount other than 2, 3, 4 or 100 hides nothing, so all four jewel variants stay
			// visible.
			switch (int.Parse (game.define.GLOBAL_SM.Christmas_Tree_RewardPopup ["reward_amount"])) {
			case 2:
				GameObject.Find ("CM_jewel/x3").SetActive (false);
				GameObject.Find ("CM_jewel/x4").SetActive (false);
				GameObject.Find ("CM_jewel/x100").SetActive (false);
				break;
			case 3:
				GameObject.Find ("CM_jewel/x2").SetActive (false);
				GameObject.Find ("CM_jewel/x4").SetActive (false);
				GameObject.Find ("CM_jewel/x100").SetActive (false);
				break;
			case 4:
				GameObject.Find ("CM_jewel/x2").SetActive (false);
				GameObject.Find ("CM_jewel/x3").SetActive (false);
				GameObject.Find ("CM_jewel/x100").SetActive (false);
				break;
			case 100:
				GameObject.Find ("CM_jewel/x2").SetActive (false);
				GameObject.Find ("CM_jewel/x3").SetActive (false);
				GameObject.Find ("CM_jewel/x4").SetActive (false);
				break;
			}
		}
	}

	/// <summary>
	/// Shows the in-game Christmas mission popup and clears bChristmas_InGame. The popup has two
	/// mission slots. When the star mission (ChristmasSubMission[0]) is active it takes slot 01,
	/// and the combo mission (index 1) goes to slot 02 or slot 02 is hidden. When only combo is
	/// active it moves up into slot 01. For example, with [0]=0 and [1]=3, slot 01 shows the combo
	/// goal and slot 02 is hidden. With neither active, both slots are hidden.
	/// </summary>
	public void DrawChristmasIngame ()
	{
		c_util.N_LOG ("DrawChristmasIngame");
		
		CallPopup (game.define.GAME_STATE.POPUP_CHRISTMAS_INGAME, "christmas_popup_05");
		if (game.define.GLOBAL_SM.EFF_ON) {
			AudioController.Play (SOUND_TYPE.XMAS_EVENT_BALL);	
		}
		game.define.GLOBAL_SM.bChristmas_InGame = false;
		
		if (game.define.GLOBAL_SM.ChristmasSubMission [0] > 0) {//star 
			// Each slot holds both a card icon and a star icon; the one that doesn't match the
			// mission is hidden.
			GameObject.Find ("Santa_mission/Santa_mission_01/Santa_icon_cards").SetActive (false);
			GameObject.Find ("Santa_mission/Santa_mission_01/Santa_label_count").GetComponentInChildren<UILabel> ().text = "X " + c_util.makeTwoDigit (game.define.GLOBAL_SM.n_Christmas_Sub_Star);
			GameObject.Find ("Santa_mission/Santa_mission_01/Santa_label_ex").GetComponentInChildren<UILabel> ().text = "Get " + game.define.GLOBAL_SM.n_Christmas_Sub_Star + " Stars";
			if (game.define.GLOBAL_SM.ChristmasSubMission [1] > 0) {//combo
				GameObject.Find ("Santa_mission/Santa_mission_02/Santa_icon_star").SetActive (false);
				GameObject.Find ("Santa_mission/Santa_mission_02/Santa_label_count").GetComponentInChildren<UILabel> ().text = "X " + c_util.makeTwoDigit (game.define.GLOBAL_SM.n_Christmas_Sub_Combo);
				GameObject.Find ("Santa_mission/Santa_mission_02/Santa_label_ex").GetComponentInChildren<UILabel> ().text = "Get " + game.define.GLOBAL_SM.n_Christmas_Sub_Combo + " Cards In 1 Streak";
			} else {
				GameObject.Find ("Santa_mission/Santa_mission_02").SetActive (false);
			}
		} else if (game.define.GLOBAL_SM.ChristmasSubMission [1] > 0) {//combo
			GameObject.Find ("Santa_mission/Santa_mission_01/Santa_icon_star").SetActive (false);
			GameObject.Find ("Santa_mission/Santa_mission_01/Santa_label_count").GetComponentInChildren<UILabel> ().text = "X " + c_util.makeTwoDigit (game.define.GLOBAL_SM.n_Christmas_Sub_Combo);
			GameObject.Find ("Santa_mission/Santa_mission_01/Santa_label_ex").GetComponentInChildren<UILabel> ().text = "Get " + game.define.GLOBAL_SM.n_Christmas_Sub_Combo + "Cards In 1 Streak";
			GameObject.Find ("Santa_mission/Santa_mission_02").SetActive (false);
		}
		
		else {
			GameObject.Find ("Santa_mission/Santa_mission_01").SetActive (false);
			GameObject.Find ("Santa_mission/Santa_mission_02").SetActive (false);
		}
		
		// The reward preview is drawn only when a reward type has been stored. The index and
		// amount are turned into strings because DrawChristmasItem takes strings.
		if (game.define.GLOBAL_SM.str_Christmas_Reward_type != null) {
			DrawChristmasItem ("CM_", game.define.GLOBAL_SM.str_Christmas_Reward_type, game.define.GLOBAL_SM.n_Christmas_Reward_index.ToString (), game.define.GLOBAL_SM.n_Christmas_Reward_amount.ToString ());
		}
	}

	/// <summary>
	/// Shows the Christmas play reward, draws it from Christmas_Play_RewardPopup, and then grants
	/// it in the same call. Life and item rewards change game state here. Coin and tree rewards are
	/// only drawn by this method.
	/// </summary>
	public void DrawChristmasRewardpopup ()
	{
		c_util.N_LOG ("DrawChristmasRewardpopup");
		
		CallPopup (game.define.GAME_STATE.POPUP_CHRISTMAS_REWARD, "christmas_popup_06");
		
		// These flags mark the in-game reward as the current one and clear the pending in-game
		// popup, so it is not shown again.
		game.define.GLOBAL_SM.bChristmas_Jewel_Reward = false;
		game.define.GLOBAL_SM.bChristmas_Card_Skin_Reward = false;
		game.define.GLOBAL_SM.bChristmas_InGame_Reward = true;
		game.define.GLOBAL_SM.bChristmas_InGame = false;
		string _type = null;
		string _idx = null;
		string _amount = null;
		
		if (christmas_reward_check != null) {
			christmas_reward_check = null;
		}
		christmas_reward_check = GameObject.Find ("m_christmas_check");
		
		_type = game.define.GLOBAL_SM.Christmas_Play_RewardPopup ["reward_type"];
		_amount = game.define.GLOBAL_SM.Christmas_Play_RewardPopup ["reward_amount"];
		_idx = game.define.GLOBAL_SM.Christmas_Play_RewardPopup ["reward_index"];
		
		DrawChristmasItem ("CM_", _type, _idx, _amount);

		// Life is added only when neither one-day nor infinite energy is active. For example,
		// lifeCnt 2 with amount "3" becomes 5, which is pushed to the lobby display and saved.
		if (_type == "life") {
			if (!game.define.SHOP.ONEDAY_ENERGY_ON) {
				if (!game.define.SHOP.INFINITE_ENERGY_ON) {
					game.define.GLOBAL_SM.lifeCnt += int.Parse (_amount);
					scLobby.Instance.setLife (game.define.GLOBAL_SM.lifeCnt);
					c_data.saveLifeTime ();
				}
			}
		} else if (_type == "item") {
			// Index 5 grants a hammer, 6 a wand and 7 a magnet; any other index grants nothing.
			// This matches DrawChristmasItem, where index 5 keeps the hammer icon and 6 keeps the
			// wand.
			switch (int.Parse(_idx)) {
			case 5:
				game.define.SHOP.INGAME_ITEM_COUNT [game.define.SHOP.HAMMER]++;
				break;
			case 6:
				game.define.SHOP.INGAME_ITEM_COUNT [game.define.SHOP.WAND]++;
				break;
			case 7:
				game.define.SHOP.INGAME_ITEM_COUNT [game.define.SHOP.MAGNET]++;
				break;
			}
		}
	}

	/// <summary>
	/// Hides every reward icon except the one for _type. The strname prefix is joined to each child
	/// path (for example "CM_" + "coin"), so the same routine can serve any object group named that
	/// way. An unknown _type hides nothing.
	/// </summary>
	public void DrawChristmasItem (string strname, string _type, string _index, string _amount)
	{
		switch (_type) {
		case "coin":
			GameObject.Find (strname + "heart").SetActive (false);
			GameObject.Find (strname + "hammer").SetActive (false);
			GameObject.Find (strname + "tree").SetActive (false);
			GameObject.Find (strname + "wand").SetActive (false);
			GameObject.Find (strname + "coin/txt_num_coin").GetComponent<UILabel> ().text = c_util.c_tostring (int.Parse (_amount));
			break;
		case "life":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "hammer").SetActive (false);
			GameObject.Find (strname + "tree").SetActive (false);
			GameObject.Find (strname + "wand").SetActive (false);
			// The life count picks a sprite by name; for example, amount "3" selects "multi_3".
			GameObject.Find (strname + "heart/xnumber").GetComponent<UISprite> ().spriteName = "multi_" + _amount;
			break;
		case "item":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "heart").SetActive (false);
			GameObject.Find (strname + "tree").SetActive (false);
			// Index 5 hides the wand so the hammer shows, and 6 hides the hammer so the wand
			// shows. Any other index leaves both icons visible.
			switch (int.Parse(_index)) {
			case 5:
				GameObject.Find (strname + "wand").SetActive (false);
				break;
			case 6:
				GameObject.Find (strname + "hammer").SetActive (false);
				break;
			}
			break;
		case "tree":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "heart").SetActive (false);
			GameObject.Find (strname + "hammer").SetActive (false);
			GameObject.Find (strname + "wand").SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Loads the Valentine event data first, so the time and flag checked next are current. It
	/// returns without a popup when m_valentineTime is still in the future and no info view was
	/// requested. In info mode it hides the continue button and share text. Otherwise it hides the
	/// close button and caches the share check object. Clearing ValentineDay_Info at the end makes
	/// the next call take the non-info path.
	/// </summary>
	public void DrawValentineDayInfo ()
	{
		c_util.N_LOG ("DrawValentineDayInfo");
		c_data.loadValentineEvent ();
		// The comparison uses local device time (DateTime.Now).
		if (game.define.GLOBAL_SM.m_valentineTime > System.DateTime.Now && !game.define.GLOBAL_SM.ValentineDay_Info) {
			return;
		}
		CallPopup (game.define.GAME_STATE.POPUP_VALENTINE_INFO, "valentine_popup_01");
		if (valentine_reward_check != null) {
			valentine_reward_check = null;
		}
		if (game.define.GLOBAL_SM.ValentineDay_Info) {
			GameObject.Find ("valentine_btn_continue").SetActive (false);
			GameObject.Find ("share_txt").SetActive (false);
		} else {
			GameObject.Find ("valentine_box/btn_close").SetActive (false);
			valentine_reward_check = GameObject.Find ("share_txt/m_valentine_check");
		}
		game.define.GLOBAL_SM.ValentineDay_Info = false;
	}

	/// <summary>
	/// Does nothing while another popup is showing or before the daily card data has loaded. The
	/// bonus is reset before it is drawn, so the draw starts from fresh state.
	/// </summary>
	public void DrawDailyCoinCardInfo ()
	{
		c_util.N_LOG ("DrawDailyCoinCardInfo");
		
		if (game.define.GLOBAL_SM.bShowpopup) {
			return;
		}
		
		if (c_xmlLoad.DailyCardnInfoObj == null) {
			return;
		}
		
		CallPopup (game.define.GAME_STATE.POPUP_COIN_CARD, "20_dailycoin");
		m_dailyBonusCard.ReSetDailyBonus ();
		m_dailyBonusCard.DrawDailyBonusCardInfo ();
	}

	/// <summary>
	/// Clears bCoinCardClick before the result popup opens. It is skipped, like the info popup,
	/// while bShowpopup is set.
	/// </summary>
	public void DrawDailyCoinCardTotal ()
	{
		c_util.N_LOG ("DrawDailyCoinCardTotal");
		
		if (game.define.GLOBAL_SM.bShowpopup) {
			return;
		}
		game.define.GLOBAL_SM.bCoinCardClick = false;
		CallPopup (game.define.GAME_STATE.POPUP_COIN_CARD_TOTAL, "20_dailycoinTotal");
		m_dailyBonusCard.DrawDailyBonusCardResult ();
	}

	public void DrawSyncEventInfo ()
	{
		c_util.N_LOG ("DrawSyncEventInfo");
		
		CallPopup (game.define.GAME_STATE.POPUP_SYNC_EVENT_INFO, "sync_popup_01");
		
		// The remaining play count is written as a plain integer.
		GameObject.Find ("sync_box/count_sync").GetComponentInChildren<UILabel> ().text = game.define.GLOBAL_SM.Sync_Event_Play_Remain_Count.ToString ();
	}

	/// <summary>
	/// Caches the sync check object, then clears both the result flag and the event flag, so the
	/// result popup is raised only once.
	/// </summary>
	public void DrawSyncEventResult ()
	{
		c_util.N_LOG ("DrawSyncEventResult");
		CallPopup (game.define.GAME_STATE.POPUP_SYNC_EVENT_RESULT, "sync_popup_02");

		if (sync_reward_check != null) {
			sync_reward_check = null;
		}
		sync_reward_check = GameObject.Find ("m_sync_check");
	
		game.define.GLOBAL_SM.bSync_Event_Result = false;
		game.define.GLOBAL_SM.Sync_Event = false;
	}

	/// <summary>
	/// Builds the version popup by hand instead of through CallPopup. It marks a popup as shown,
	/// sets popup_idx, swaps the current PopupObject for the AlarmPopup prefab with scVersionCheck,
	/// starts its animation and shows the dark background.
	/// </summary>
	public void DrawVersionCheck ()
	{
		c_util.N_LOG ("DrawSyncEventResult");

		game.define.GLOBAL_SM.bShowpopup = true;
		if (game.define.GLOBAL_SM.EFF_ON) {
			AudioController.Play (SOUND_TYPE.COMMON_EFF3);	
		}
		game.define.GLOBAL_SM.popup_idx = game.define.GAME_STATE.POPUP_VERSION_CHECK;
		// The previous popup is destroyed before the new one is loaded, so PopupObject refers to
		// only one popup at a time.
		GameObject.DestroyObject (PopupObject);
		PopupObject = null;
		PopupObject = c_util.LoadPopupPrefab ("Popup", "Popup/ngui/AlarmPopup", "scVersionCheck");
		c_util.popupAniStart (PopupObject, true);

		// black_bg is looked up once and then reused on later calls.
		if (black_bg == null) {
			black_bg = GameObject.Find ("black_bg_popup");
		}
		setBlBg (true);
		bItemBuyClick = false;

		// When Version_Force_Update_Check is 1, the close button is hidden so the popup cannot be
		// dismissed.
		if (game.define.GLOBAL_SM.Version_Force_Update_Check == 1) {
			GameObject.Find ("box/btn_version_check_close").SetActive (false);
		}

		// Each "&&" in the update text becomes a line break; for example, "A&&B" shows as two
		// lines. If the lookup or the replace throws, the exception is caught and the label keeps
		// its prefab text.
		string _set = "&&";
		try {
			GameObject.Find ("alarm_txt/label_ex").GetComponentInChildren<UILabel> ().text 
                = game.define.GLOBAL_SM.Version_Update_txt.Replace (_set, System.Environment.NewLine);
		} catch(System.Exception e) {}
	}

	/// <summary>
	/// Shows Patrick event progress as a "count / total" label plus a gauge fill. For example, 3 of
	/// 12 gives "3 / 12" and fillAmount 0.25. The float casts are needed because integer division
	/// would give 0. When the skin card is already owned, only the "after" view stays; otherwise
	/// the 4-leaf progress is filled the same way.
	/// </summary>
	public void DrawPatrickEventInfo ()
    {
		c_util.N_LOG ("DrawPatrickEventInfo");

		CallPopup (game.define.GAME_STATE.POPUP_PATRICK_INFO, "patrick_popup_01");

		GameObject.Find ("giftbox_content/3leaves_collect_num").GetComponentInChildren<UILabel> ().text = 
            game.define.GLOBAL_SM.Patrick_Card_Count_3 + " / " + game.define.GLOBAL_SM.Patrick_Card_Total_3;
		GameObject.Find ("giftbox_content/clip_clovergauge").GetComponentInChildren<UISprite> ().fillAmount = 
            (float)game.define.GLOBAL_SM.Patrick_Card_Count_3 / (float)game.define.GLOBAL_SM.Patrick_Card_Total_3;

		if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			GameObject.Find ("specialskin_content/before").SetActive (false);
		} else {
			GameObject.Find ("specialskin_content/after").SetActive (false);
			GameObject.Find ("specialskin_content/before/4leaves_collect_num").GetComponentInChildren<UILabel> ().text = 
                game.define.GLOBAL_SM.Patrick_Card_Count_4 + " / " + game.define.GLOBAL_SM.Patrick_Card_Total_4;
			GameObject.Find ("specialskin_content/before/clip_clovergauge").GetComponentInChildren<UISprite> ().fillAmount = 
                (float)game.define.GLOBAL_SM.Patrick_Card_Count_4 / (float)game.define.GLOBAL_SM.Patrick_Card_Total_4;
		}
	}

	public void DrawPatrickEventCard ()
    {
		c_util.N_LOG ("DrawPatrickEventCard");

		CallPopup (game.define.GAME_STATE.POPUP_PATRICK_EVENT_CARD, "patrick_popup_02");

		if (patrick_check != null) {
			patrick_check = null;
		}
		patrick_check = GameObject.Find ("patrick_check");
		// An in-game card value of 4 switches the icon to the 4-clover back sprite and sets its
		// scale to 98 by 148.
		if (game.define.GLOBAL_SM.Patrick_InGame_Card == 4) {
			GameObject _iconObj = GameObject.Find ("icon_patrick_card");
			_iconObj.GetComponent<UISprite> ().spriteName = "4clover_back";
			_iconObj.transform.localScale = new Vector3 (98f, 148f, 1f);
		}
	}

	/// <summary>
	/// Caches the check object, then draws the reward stored in Patrick_Reward_Popup.
	/// </summary>
	public void DrawPatrickEventReward ()
    {
		c_util.N_LOG ("DrawPatrickEventReward");

		CallPopup (game.define.GAME_STATE.POPUP_PATRICK_EVENT_REWARD, "patrick_popup_03");

		if (patrick_check != null) {
			patrick_check = null;
		}
		patrick_check = GameObject.Find ("patrick_check");

		DrawPatrickItem (game.define.GLOBAL_SM.Patrick_Reward_Popup ["reward_type"], 
            game.define.GLOBAL_SM.Patrick_Reward_Popup ["reward_amount"]);
	}

	/// <summary>
	/// Keeps only the coin, heart or jewel reward group, then grants life rewards. Coin amounts are
	/// formatted through c_util.c_tostring, and life shows as "x" plus the amount, for example
	/// "x2". The life grant follows the same energy rule as the Christmas reward, so each call to
	/// this method adds the life again.
	/// </summary>
	public void DrawPatrickItem (string _type, string _amount)
    {
		switch (_type) {
		case "coin":
			GameObject.Find ("patrick_reward_heart").SetActive (false);
			GameObject.Find ("patrick_reward_jewel").SetActive (false);
			GameObject.Find ("patrick_reward_coin/coin_num_reward").GetComponentInChildren<UILabel> ().text 
                = c_util.c_tostring (int.Parse (_amount));
			break;
		case "life":
			GameObject.Find ("patrick_reward_coin").SetActive (false);
			GameObject.Find ("patrick_reward_jewel").SetActive (false);
			GameObject.Find ("patrick_reward_heart/heart_num_reward").GetComponentInChildren<UILabel> ().text 
                = "x"+_amount;
			break;
		case "jewel":
			GameObject.Find ("patrick_reward_coin").SetActive (false);
			GameObject.Find ("patrick_reward_heart").SetActive (false);
			break;
		}

		if (_type == "life") {
			if (!game.define.SHOP.ONEDAY_ENERGY_ON) {
				if (!game.define.SHOP.INFINITE_ENERGY_ON) {
					game.define.GLOBAL_SM.lifeCnt += int.Parse (_amount);
					scLobby.Instance.setLife (game.define.GLOBAL_SM.lifeCnt);
					c_data.saveLifeTime ();
				}
			}
		}
	}

	/// <summary>
	/// Only caches the check object after opening the skin popup.
	/// </summary>
	public void DrawPatrickEventSkin ()
    {
		c_util.N_LOG ("DrawPatrickEventSkin");

		CallPopup (game.define.GAME_STATE.POPUP_PATRICK_EVENT_SKIN, "patrick_popup_04");
        
		if (patrick_check != null) {
			patrick_check = null;
		}
		patrick_check = GameObject.Find ("patrick_check");
	}

	public void DrawComboSystemPopup ()
    {
		CallPopup (game.define.GAME_STATE.POPUP_COMBO_SYSTEM, "combo_popup");
		DrawComboImg ();
	}

	/// <summary>
	/// Keeps one of four combo images by TextComboMaxCount: 25 or more keeps combo_4, 20–24
	/// combo_3, 15–19 combo_2 and 10–14 combo_1. Below 10 nothing is hidden. The checks run from
	/// highest to lowest, so 22 matches "&gt;= 20" first and keeps combo_3.
	/// </summary>
	public void DrawComboImg ()
    {
		if (game.define.GLOBAL_SM.TextComboMaxCount >= 25) {
			GameObject.Find ("combo_1").SetActive (false);
			GameObject.Find ("combo_2").SetActive (false);
			GameObject.Find ("combo_3").SetActive (false);
		} else if (game.define.GLOBAL_SM.TextComboMaxCount >= 20) {
			GameObject.Find ("combo_1").SetActive (false);
			GameObject.Find ("combo_2").SetActive (false);
			GameObject.Find ("combo_4").SetActive (false);
		} else if (game.define.GLOBAL_SM.TextComboMaxCount >= 15) {
			GameObject.Find ("combo_1").SetActive (false);
			GameObject.Find ("combo_3").SetActive (false);
			GameObject.Find ("combo_4").SetActive (false);
		} else if (game.define.GLOBAL_SM.TextComboMaxCount >= 10) {
			GameObject.Find ("combo_2").SetActive (false);
			GameObject.Find ("combo_3").SetActive (false);
			GameObject.Find ("combo_4").SetActive (false);
		}
	}

	/// <summary>
	/// Clears bNewStageOpen first, so the popup is not raised again even when max_level is 1 and it
	/// returns early.
	/// </summary>
	public void DrawNewStageOpen ()
    {
		c_util.N_LOG ("DrawNewStageOpen");

		game.define.GLOBAL_SM.bNewStageOpen = false;
		if (game.define.GLOBAL_SM.max_level == 1)
			return ;

		CallPopup (game.define.GAME_STATE.POPUP_NEW_STAGE_OPEN, "NewStage_Popup");
        // The background number moves up every 10 levels and wraps after 34. For example,
        // max_level 11 gives 10/10=1, then 1+1=2, so "ingame_bg_02". max_level 341 gives 34%34=0,
        // then 1, so it wraps to "ingame_bg_01". D2 pads the number to two digits.
        int _new_stage = (game.define.GLOBAL_SM.max_level - 1) / 10 % 34;
        _new_stage = _new_stage + 1;
        string materialPath = "Prefabs/InGame/material/ingame_bg_" + string.Format("{0:D2}", _new_stage);
        GameObject stageBg = GameObject.Find("StageBg");
        stageBg.GetComponent<MeshRenderer>().material = Resources.Load (materialPath) as Material;
		
		try {
			// The label shows MAX_LEVEL_ZONE + 1. If the lookup throws, the exception is caught
			// and the label is left as it is.
			GameObject.Find ("NewStage_txt/txt_stage").GetComponentInChildren<UILabel> ().text = (game.define.CONST_VALUE.MAX_LEVEL_ZONE + 1).ToString();
		} catch(System.Exception e) {}
	}
			
	public void clickEnd ()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Handles the connection-error buttons by tag. The mobile and Valentine events are saved
	/// before the animation guard, so they are saved even when the click is ignored.
	/// </summary>
	public void clickConn (GameObject _obj)
	{
		string _btnName = _obj.tag;
		
		c_data.saveMobileEvent();
		c_data.saveValentineEvent();
		
		if (game.define.GLOBAL_SM.bPopupAniStart)
			return ;
		
		// Retry closes the popup, resets the request time and sets bRetry_net.
		if (_btnName.ToString ().Equals ("conn_retry")) {
			ClosePopup ();
			c_util.setRequestTime ();
			game.define.GLOBAL_SM.bRetry_net = true;
		} else if (_btnName.ToString ().Equals ("conn_close")) {
			ClosePopup ();
			// Close ends any running or failed game before logging out and reloading MainScene.
			if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_BOMB || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY || game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_FAIL_COMBO) {
				Game.b_retry = true;
				Game.TestQuit ();
			}
			
			game.define.GLOBAL_SM.blifeTimeChk = false;
			c_FaceBook.Logout ();
			SceneManager.LoadScene ("MainScene");
		}
	}

	/// <summary>
	/// Buys an in-game item with jewels. All four busy flags must be clear, and b_PopupItemBuy
	/// prevents a second purchase from starting while one is in progress.
	/// </summary>
	public void clickInGameItem ()
	{
		if (game.define.GLOBAL_SM.bLoading) {
			return;
		}
		if (bAni) {
			return;	
		}
		if (game.define.GLOBAL_SM.bLoadingScene)  {
			return;
		}
		if (game.define.GLOBAL_SM.bPopupAniStart)  {
			return;
		}
		
		c_util.L_LOG (" clickInGameItem  Game.b_PopupItemBuy  "+Game.b_PopupItemBuy);
		
		if (Game.b_PopupItemBuy == false) {
			Game.b_ClockState = true;
			Game.b_PopupItemBuy = true;
			
			// Finds the price slot by scanning INGAME_ITEM_IID for buyitemIdx. If it appears more
			// than once the last match wins, and if it isn't found the slot stays 0.
			int _ItemIdx = 0;
			for(int i = 0; i < game.define.SHOP.INGAME_ITEM_IID.Length; ++i) {
				if(game.define.SHOP.INGAME_ITEM_IID[i] == game.define.GLOBAL_SM.buyitemIdx){
					_ItemIdx = i;
				}
			}
			
			// item_idx2 is buyitemIdx minus 5; for example, buyitemIdx 7 gives 2.
			item_idx2 = game.define.GLOBAL_SM.buyitemIdx - 5;
			// jewelCnt is held encoded and is decoded before the comparison.
			if (EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.INGAME_ITEM_PRICE [_ItemIdx]) {
				if (game.define.GLOBAL_SM.bLogin) {
					Dictionary<string, string> _sendData = new Dictionary<string, string> ();
					_sendData.Add ("access_token", c_FaceBook.s_userAccessToken);
					if (game.define.GLOBAL_SM.NETWORK_KEY_OR != null)
						_sendData.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
					_sendData.Add ("device", "android");
					_sendData.Add ("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());
					_sendData.Add ("target_item", "item");
					_sendData.Add ("target_id", game.define.GLOBAL_SM.buyitemIdx.ToString ());					
					item_idx = 4;
					// retry_type and the target item and id are stored in GLOBAL_SM so the
					// purchase can be sent again if the network fails.
					game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
					game.define.GLOBAL_SM.buyshop_target_item = "item";
					game.define.GLOBAL_SM.buyshop_target_id = game.define.GLOBAL_SM.buyitemIdx.ToString ();
					// BEST_HTTP_HTTPS selects the coroutine request; otherwise the plain
					// exchangePOST call is used.
					if (game.define.CONST_VALUE.BEST_HTTP_HTTPS) {
						StartCoroutine (exchangePOST_Http (game.define.URL.EXCHANGE, _sendData));
					} else {
						exchangePOST (game.define.URL.EXCHANGE, _sendData);
					}
				} else {
					buyItem (game.define.SHOP.INGAME_ITEM_PRICE [item_idx2], 0, 4, item_idx2);
				}
			} else {
				// When the player can't afford the item, the flag is set, this popup is closed and
				// bShowpopup is cleared before the jewel store opens. Other Draw methods in this
				// file check bShowpopup before opening.
				Game.bInGameItemBuy = true;
				
				ClosePopup ();
				Game.b_ClockState = true;
				game.define.GLOBAL_SM.bShowpopup = false;
				DrawJewelStorepopup ();
			}
		}
	}

	/// <summary>
	/// Recovers from a bomb for a fixed threshold of 4 jewels. Online it sends "bomb_recover" with
	/// target id 0; offline it charges INGAME_ITEM_PRICE[3] through buyItem. When jewels run short
	/// it closes the continue message window and opens the store.
	/// </summary>
	public void clickInGameItemBomb ()
	{
		if (game.define.GLOBAL_SM.bLoading) {
			return;
		}
		if (bAni) {
			return;	
		}
		if (game.define.GLOBAL_SM.bLoadingScene) {
			return;	
		}
		if (game.define.GLOBAL_SM.bPopupAniStart) {
			return;
		}
		
		if (EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt) >= 4) {
			if (game.define.GLOBAL_SM.bLogin) {
				game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_USEBUYITEM;
				Dictionary<string, string> _sendData = new Dictionary<string, string> ();
				_sendData.Add ("access_token", c_FaceBook.s_userAccessToken);
				if (game.define.GLOBAL_SM.NETWORK_KEY_OR != null)
					_sendData.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
				_sendData.Add ("device", "android");
				_sendData.Add ("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());
				_sendData.Add ("target_item", "bomb_recover");
				_sendData.Add ("target_id", "0");
				item_idx = 4;
				item_idx2 = 5;
				if (game.define.CONST_VALUE.BEST_HTTP_HTTPS) {
					StartCoroutine (useBuyItemPOST_Http (game.define.URL.EXCHANGE, _sendData));
				} else {
					useBuyItemPOST (game.define.URL.EXCHANGE, _sendData);
				}
			} else {
				buyItem (game.define.SHOP.INGAME_ITEM_PRICE [3], 0, 4, 5);
			}
		} else {
			Game.C_messageWindow.C_messageContinue.closePopup ();
			DrawJewelStorepopup ();	
		}
	}

	/// <summary>
	/// Uses an item by the same price-slot scan as clickInGameItem. Online it sends "useitem";
	/// offline it calls buyItem at that slot's price. When jewels run short it closes the popup and
	/// opens the store.
	/// </summary>
	public void clickInGameItemUse ()
	{
		if (game.define.GLOBAL_SM.bLoading) {
			return;
		}
		if (bAni) {
			return;	
		}
		if (game.define.GLOBAL_SM.bLoadingScene) {
			return;	
		}
		if (game.define.GLOBAL_SM.bPopupAniStart) {
			return;
		}
		

		int _ItemIdx = 0;
		for(int i = 0; i < game.define.SHOP.INGAME_ITEM_IID.Length; ++i) {
			if(game.define.SHOP.INGAME_ITEM_IID[i] == game.define.GLOBAL_SM.buyitemIdx){
				_ItemIdx = i;
			}
		}

		c_util.L_LOG (" SHOP.INGAME_ITEM_PRICE [item_idx2]  " + game.define.SHOP.INGAME_ITEM_PRICE [_ItemIdx] + " item_idx2  " + item_idx2);
		
		item_idx2 = game.define.GLOBAL_SM.buyitemIdx - 5;
		if (EncryptedPlayerPrefs.decodingInt (game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.INGAME_ITEM_PRICE [_ItemIdx]) {
			// For buyitemIdx 15 (item_idx2 10), b_CpoupState is set only when the state isn't
			// GAME_START and the game isn't stopped.
			if (item_idx2 == 10 && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START && !Game.b_GameStop) { 
				Game.b_CpoupState = true;
			}
			if (game.define.GLOBAL_SM.bLogin) {
				game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_USEITEM_ID;
				Dictionary<string, string> _sendData = new Dictionary<string, string> ();
				_sendData.Add ("access_token", c_FaceBook.s_userAccessToken);
				if (game.define.GLOBAL_SM.NETWORK_KEY_OR != null)
					_sendData.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
				_sendData.Add ("device", "android");
				_sendData.Add ("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());
				_sendData.Add ("target_item", "useitem");
				_sendData.Add ("target_id", game.define.GLOBAL_SM.buyitemIdx.ToString ());
				item_idx = 4;
				if (game.define.CONST_VALUE.BEST_HTTP_HTTPS) {
					StartCoroutine (useBuyItemPOST_Http (game.define.URL.EXCHANGE, _sendData));
				} else {
					useBuyItemPOST (game.define.URL.EXCHANGE, _sendData);
				}
			} else {
				buyItem (game.define.SHOP.INGAME_ITEM_PRICE [_ItemIdx], 0, 4, item_idx2);
			}
		} else {
			ClosePopup ();
			DrawJewelStorepopup ();
		}
	}


	/// <summary>
	/// Collects a friend's bonus. The friend index comes from the button tag after its first two
	/// characters; for example, a tag of "ab12" gives 12. int.Parse throws if that part is not a
	/// number.
	/// </summary>
	void clickRankCoin (GameObject _obj)
	{
		if (game.define.GLOBAL_SM.bLoading) {
			return;
		}
		if (bAni) {
			return;	
		}
		
		if (game.define.GLOBAL_SM.bLoadingScene)  {
			return;	
		}
		if (game.define.GLOBAL_SM.bPopupAniStart)  {
			return;	
		}

		string _tagTxt = _obj.tag;
		int _friendIdx = int.Parse (_tagTxt.ToString ().Substring (2));

		c_util.L_LOG ("friendIdx=" + _friendIdx);
		
		Dictionary<string, string> _sendData = new Dictionary<string, string> ();
		_sendData.Add ("access_token", c_FaceBook.s_userAccessToken);
		if (game.define.GLOBAL_SM.NETWORK_KEY_OR != null)
			_sendData.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
		_sendData.Add ("device", "android");
		_sendData.Add ("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());
		_sendData.Add ("target_uid", game.define.GLOBAL_SM.friendsModel [_friendIdx].uid);
		
		if (game.define.CONST_VALUE.BEST_HTTP_HTTPS) {
			StartCoroutine (POST_Http (game.define.URL.COLLECT_FRIEND_BONUS, _sendData));
		} else {
			POST (game.define.URL.COLLECT_FRIEND_BONUS, _sendData, false);
		}

		// The timer and local UI are updated in this same call, right after the request is
		// started, without waiting for any result. The coin icon becomes a heart-plus "send"
		// button, and sending is turned off for that friend.
		game.define.GLOBAL_SM.friendsTime [_friendIdx] = 14400f;
		
		GameObject.Find ("frd_icon_coin" + _friendIdx).GetComponent<UISprite> ().spriteName = "clip_heartplus";
		GameObject.Find ("frd_txt_collect" + _friendIdx).GetComponent<UISprite> ().spriteName = "txt_send";
		
		game.define.GLOBAL_SM.friendsModel [_friendIdx].waiting = 14400;
		game.define.GLOBAL_SM.bfriendsSend [_friendIdx] = false;
		
		// The friend index and sendLifeFlag2 are stored before the app request is raised to that
		// friend.
		game.define.GLOBAL_SM.sendFriendIdx = _friendIdx;
		game.define.GLOBAL_SM.sendLifeFlag2 = true;
		c_FaceBook.appRequest (game.define.GLOBAL_SM.friendsModel [_friendIdx].uid, "Send life!", "Help a friend with an extra life");
	}
}
