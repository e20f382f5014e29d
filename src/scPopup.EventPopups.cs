/*
 * Builds the contents of the game's event popups (exit, mobile event, Halloween, Thanksgiving and
 * Christmas) on this partial MonoBehaviour. Each Draw...popup method first calls CallPopup with a
 * GAME_STATE value and a popup name, then finds the popup's child objects by name with
 * GameObject.Find and fills labels, swaps sprites or deactivates the reward variants that do not
 * apply. Since GameObject.Find returns only active objects and its result is used without a null
 * check, every named child must exist and be active when these methods run, or the chained call
 * throws. Reward popups also apply the reward to static state shared through GLOBAL_SM and SHOP,
 * and set or clear event flags. DrawHalloweenItem and DrawThanksItem are the helpers that pick
 * which reward icon stays visible from type, index and amount strings.
 */
using System;
using UnityEngine;
using jsonFx = JsonFx.Json;
using game;
using game.define;

public partial class scPopup : MonoBehaviour
{
	/// <summary>
	/// Opens the exit popup; unlike the event popups it finds no children and changes no state.
	/// </summary>
	public void DrawExitpopup()
	{
		c_util.N_LOG ("DrawExitpopup");
		
		CallPopup (GAME_STATE.POPUP_EXIT, "21_exit");
	}
	
	//mobile/////////////////////////////////////////////////////////////////////////////////////////////
	public void DrawMobileEventpopup()
	{
		c_util.N_LOG ("DrawMobileEventpopup");
		
		// Three guards run before anything is drawn: no popup while bLogin is set, none once the
		// reward has been claimed (DrawMobileRewardpopup sets m_event_reward), and none while
		// m_eventTime is still in the future, so the popup appears only at or after that time.
		if (GLOBAL_SM.bLogin)
			return;
		if (GLOBAL_SM.m_event_reward)
			return;
		if (GLOBAL_SM.m_eventTime > DateTime.Now)
			return;
		
		CallPopup (GAME_STATE.POPUP_MOBILE_EVENT, "24_freejewel");
		
		c_data.loadMobileEvent ();
		
		if (mobile_reward_check != null) {
			mobile_reward_check = null;
		}
		// The found checkbox is kept in mobile_reward_check, a field shared with
		// DrawMobileRewardpopup, which overwrites it with its own checkbox object.
		mobile_reward_check = GameObject.Find ("m_event_check");
		
		// Set only after all three guards have passed, so it records that the event popup was
		// actually shown.
		GLOBAL_SM.m_event = true;
	}
	
	public void DrawMobileRewardpopup()
	{
		c_util.N_LOG ("DrawMobileRewardpopup");
		
		CallPopup (GAME_STATE.POPUP_MOBILE_REWARD, "25_Congratulations");
		
		if (mobile_reward_check != null) {
			mobile_reward_check = null;
		}
		mobile_reward_check = GameObject.Find ("m_reward_check");
		
		// Once this is set, later calls to DrawMobileEventpopup stop at their second guard.
		GLOBAL_SM.m_event_reward = true;
		GLOBAL_SM.m_event_check = mobile_reward_check.activeSelf;
		c_data.saveMobileEvent ();
	}
	//////////////////////////////////////////////////////////////////////////////////////////////////////
	
	//Halloween/////////////////////////////////////////////////////////////////////////////////////////////
	public void DrawHalloweenInfopopup()
	{
		c_util.N_LOG ("DrawHalloweenInfopopup");
		
		// Halloween_Reward holds three stage entries, read as previous (0), current (1) and next
		// (2), each keyed by reward_type, reward_index, reward_amount and need_ticket.
		CallPopup (GAME_STATE.POPUP_HALLOWEEN_INFO, "halloween_popup_02");
		
		// An empty previous entry means there is no earlier stage, so the whole "before" slot, its
		// background and its check mark are hidden instead of drawn. Entries 1 and 2 are read
		// without a check and must be filled.
		if (GLOBAL_SM.Halloween_Reward [0].Count != 0) {
			DrawHalloweenItem ("halloween_item_before/", GLOBAL_SM.Halloween_Reward [0] ["reward_type"], GLOBAL_SM.Halloween_Reward [0] ["reward_index"], GLOBAL_SM.Halloween_Reward [0] ["reward_amount"]);
		} else {
			GameObject.Find ("box/halloween_bg3").SetActive (false);
			GameObject.Find ("item_before_check").SetActive (false);
			GameObject.Find ("halloween_item_before").SetActive (false);
		}
		DrawHalloweenItem ("halloween_item_now/", GLOBAL_SM.Halloween_Reward [1] ["reward_type"], GLOBAL_SM.Halloween_Reward [1] ["reward_index"], GLOBAL_SM.Halloween_Reward [1] ["reward_amount"]);
		DrawHalloweenItem ("halloween_item_next/", GLOBAL_SM.Halloween_Reward [2] ["reward_type"], GLOBAL_SM.Halloween_Reward [2] ["reward_index"], GLOBAL_SM.Halloween_Reward [2] ["reward_amount"]);
		
		// Current stage shows tickets held against tickets needed; the next stage always starts at
		// 0.
		GameObject.Find ("halloween_txt_now").GetComponent<UILabel>().text = GLOBAL_SM.Halloween_Count.ToString() + " / " + GLOBAL_SM.Halloween_Reward [1] ["need_ticket"];
		GameObject.Find ("halloween_txt_next").GetComponent<UILabel>().text = "0" + " / " + GLOBAL_SM.Halloween_Reward [2] ["need_ticket"];
		GameObject.Find ("halloween_txt_have").GetComponent<UILabel>().text = GLOBAL_SM.Halloween_Count.ToString();
		// Tickets still needed = need_ticket of the current stage minus Halloween_Count, e.g. need
		// "10" with 7 held shows "3". The result goes negative once the count passes the need, and
		// int.Parse throws if need_ticket is not an integer.
		GameObject.Find ("halloween_txt_need").GetComponent<UILabel>().text = (int.Parse (GLOBAL_SM.Halloween_Reward [1] ["need_ticket"]) - (GLOBAL_SM.Halloween_Count)).ToString();
	}
	/// <summary>
	/// strname is the path prefix of one reward slot ("halloween_item_before/", "..._now/",
	/// "..._next/" or "HR_" for the reward popup); the slot has coin, heart, item and magicshop
	/// children, plus question outside "HR_". Each case hides the children of the other types so
	/// only the one for _type stays visible. An unknown _type hides nothing.
	/// </summary>
	public void DrawHalloweenItem(string strname, string _type, string _index, string _amount)
	{
		switch (_type) {
		case "coin":	
			GameObject.Find (strname + "heart").SetActive (false);
			GameObject.Find (strname + "item").SetActive (false);
			GameObject.Find (strname + "magicshop").SetActive (false);
			// The "HR_" slot has no question child, so finding it there would return null; the
			// same guard recurs in the other cases.
			if(strname != "HR_")
				GameObject.Find (strname + "question").SetActive (false);
			// Amounts are compared as strings, so only exactly "2000", "3000" or "4000" narrow the
			// coin icons; any other amount leaves all three visible.
			switch (_amount) {
			case "2000":
				GameObject.Find (strname + "coin/3000").SetActive (false);
				GameObject.Find (strname + "coin/4000").SetActive (false);
				break;
			case "3000":
				GameObject.Find (strname + "coin/2000").SetActive (false);
				GameObject.Find (strname + "coin/4000").SetActive (false);
				break;
			case "4000":
				GameObject.Find (strname + "coin/2000").SetActive (false);
				GameObject.Find (strname + "coin/3000").SetActive (false);
				break;
			}
			break;
		case "life":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "item").SetActive (false);
			GameObject.Find (strname + "magicshop").SetActive (false);
			if(strname != "HR_")
				GameObject.Find (strname + "question").SetActive (false);
			// Heart counts 3, 4 and 5 keep x3, x4 or x5; other amounts leave all three visible,
			// and a non-numeric amount makes int.Parse throw.
			switch (int.Parse (_amount)) {
			case 3:
				GameObject.Find (strname + "heart/x4").SetActive (false);
				GameObject.Find (strname + "heart/x5").SetActive (false);
				break;
			case 4:
				GameObject.Find (strname + "heart/x3").SetActive (false);
				GameObject.Find (strname + "heart/x5").SetActive (false);
				break;
			case 5:
				GameObject.Find (strname + "heart/x3").SetActive (false);
				GameObject.Find (strname + "heart/x4").SetActive (false);
				break;
			}
			break;
		case "item":
			GameObject.Find (strname + "coin").SetActive(false);
			GameObject.Find (strname + "heart").SetActive(false);
			// In the info slots both magicshop and question are hidden up front; in "HR_"
			// magicshop is hidden per index below, because indices 8 to 13 need it visible.
			if (strname != "HR_") {
				GameObject.Find (strname + "magicshop").SetActive (false);
				GameObject.Find (strname + "question").SetActive (false);
			}
			// Indices 5 to 7 are tools: in "HR_" the other two tool children and magicshop are
			// hidden, so 5 keeps 03_hammer, 6 keeps 02_magicwand and 7 keeps 01_magnet, matching
			// the hammer, wand and magnet counts granted in DrawHalloweenRewardpopup. In info
			// slots the item sprite is swapped instead.
			switch (int.Parse (_index)) {
			case 5:
				if(strname == "HR_")
				{
					GameObject.Find (strname + "magicshop").SetActive (false);
					GameObject.Find (strname + "item/02_magicwand").SetActive (false);
					GameObject.Find (strname + "item/01_magnet").SetActive (false);
				}
				else
					GameObject.Find (strname + "item").GetComponent<UISprite> ().spriteName = "halloween_15";
				break;
			case 6:
				if(strname == "HR_")
				{
					GameObject.Find (strname + "magicshop").SetActive (false);
					GameObject.Find (strname + "item/03_hammer").SetActive (false);
					GameObject.Find (strname + "item/01_magnet").SetActive (false);
				}
				else
					GameObject.Find (strname + "item").GetComponent<UISprite> ().spriteName = "halloween_16";
				break;
			case 7:
				if(strname == "HR_")
				{
					GameObject.Find (strname + "magicshop").SetActive (false);
					GameObject.Find (strname + "item/02_magicwand").SetActive (false);
					GameObject.Find (strname + "item/03_hammer").SetActive (false);
				}
				else
					GameObject.Find (strname + "item").GetComponent<UISprite> ().spriteName = "halloween_17";
				break;
			// Indices 8 to 13 are shop upgrades: in "HR_" the item child is hidden and magicshop
			// shows the upgrade's sprite. In info slots these indices change nothing further, so
			// the item child keeps its existing sprite.
			case 8:
				if(strname == "HR_")
				{
					GameObject.Find (strname + "item").SetActive (false);
					GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_hightlight_sel";
				}
				break;
			case 9:
				if(strname == "HR_")
				{
					GameObject.Find (strname + "item").SetActive (false);
					GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_lifeup_Sel";
				}
				break;
			case 10:
				if(strname == "HR_")
				{
					GameObject.Find (strname + "item").SetActive (false);
					GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_coinup_sel";
				}
				break;
			case 11:
				if(strname == "HR_")
				{
					GameObject.Find (strname + "item").SetActive (false);
					GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_flip_sel";
				}
				break;
			case 12:
				if(strname == "HR_")
				{
					GameObject.Find (strname + "item").SetActive (false);
					GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_scoreup_sel";
				}
				break;
			case 13:
				if(strname == "HR_") 
				{
					GameObject.Find (strname + "item").SetActive (false);
					GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_holdplus_Sel";
				}
				break;
			}
			break;
		// Hides coin, heart, item and magicshop, so in the info slots only the question child
		// remains visible.
		case "magic":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "heart").SetActive (false);
			GameObject.Find (strname + "item").SetActive (false);
			GameObject.Find (strname + "magicshop").SetActive (false);
			break;
		// Keeps the item child and sets it to "halloween_17", the same sprite used for item index
		// 7.
		case "jewel":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "heart").SetActive (false);
			if(strname != "HR_")
				GameObject.Find (strname + "question").SetActive (false);
			GameObject.Find (strname + "magicshop").SetActive (false);
			GameObject.Find (strname + "item").GetComponent<UISprite> ().spriteName = "halloween_17";
			break;
		}
	}
	
	public void DrawHalloweenRewardpopup()
	{
		c_util.N_LOG ("DrawHalloweenRewardpopup");
		
		CallPopup (GAME_STATE.POPUP_HALLOWEEN_REWARD, "halloween_popup_01");
		
		// Clears the pending Halloween reward flag as soon as the popup opens, before the reward
		// is drawn and granted.
		GLOBAL_SM.bHalloween_Reward = false;
		
		if (halloween_reward_check != null) {
			halloween_reward_check = null;
		}
		halloween_reward_check = GameObject.Find ("m_halloween_check");
		
		// Draws into the reward popup's "HR_" children, then grants the same reward; coin, magic
		// and jewel types are drawn but change no counter here.
		DrawHalloweenItem ("HR_", GLOBAL_SM.Halloween_RewardPopup ["reward_type"], GLOBAL_SM.Halloween_RewardPopup ["reward_index"], GLOBAL_SM.Halloween_RewardPopup ["reward_amount"]);
		
		if (GLOBAL_SM.Halloween_RewardPopup["reward_type"] == "life")
		{
			// Life rewards only add to lifeCnt here, e.g. reward_amount "3" raises 5 lives to 8.
			GLOBAL_SM.lifeCnt += 
				int.Parse (GLOBAL_SM.Halloween_RewardPopup ["reward_amount"]);
		}
		else if (GLOBAL_SM.Halloween_RewardPopup["reward_type"] == "item")
		{
			// Same index mapping as the "HR_" icons: 5 to 7 add one hammer, wand or magnet, and 8
			// to 13 mark a shop upgrade as purchased. Marking an upgrade already owned leaves it
			// true.
			switch (int.Parse (GLOBAL_SM.Halloween_RewardPopup ["reward_index"]))
			{
			case 5:
				SHOP.INGAME_ITEM_COUNT [SHOP.HAMMER] ++;
				break;
			case 6:
				SHOP.INGAME_ITEM_COUNT [SHOP.WAND] ++;
				break;
			case 7:
				SHOP.INGAME_ITEM_COUNT [SHOP.MAGNET] ++;
				break;
			case 8:
				SHOP.SHOP_PURCHASED[game.define.SHOP.HIGHLIGHT] = true;
				break;
			case 9:
				SHOP.SHOP_PURCHASED[game.define.SHOP.LIFEUP] = true;
				break;
			case 10:
				SHOP.SHOP_PURCHASED[game.define.SHOP.COINUP] = true;
				break;
			case 11:
				SHOP.SHOP_PURCHASED[game.define.SHOP.FLIP] = true;
				break;
			case 12:
				SHOP.SHOP_PURCHASED[game.define.SHOP.SCOREUP] = true;
				break;
			case 13:
				SHOP.SHOP_PURCHASED[game.define.SHOP.HOLD_PLUS] = true;
				break;
			}
		}
	}
	
	public void DrawHalloweenPumpkinpopup()
	{
		c_util.N_LOG ("DrawHalloweenPumpkinpopup");
		
		CallPopup (GAME_STATE.POPUP_HALLOWEEN_PUMPKIN, "halloween_popup_04");
		
		// Clears the in-game Halloween flag once this popup has been opened.
		GLOBAL_SM.bHalloween_InGame = false;
	}
	//////////////////////////////////////////////////////////////////////////////////////////////////////
	
	//Thanks ////////////////////////////////////////////////////////////////////////////////////////////
	public void DrawThanksInfopopup()
	{
		c_util.N_LOG ("DrawThanksInfopopup");
		
		CallPopup (GAME_STATE.POPUP_THANKS_INFO, "thanksgiving_popup_01");
		
		// The labels, buttons and tips are cached in fields so DrawThanksTip can toggle the tips
		// later. Both progress labels count Thanks_Total_Count against different thresholds:
		// normal (Thanks_N_total_Count) and special (Thanks_S_total_Count).
		thanks_normal_txt = GameObject.Find ("thanks_txt_normal");
		thanks_normal_txt.GetComponent<UILabel>().text = GLOBAL_SM.Thanks_Total_Count.ToString() + " / " + GLOBAL_SM.Thanks_N_total_Count.ToString();
		thanks_normal_btn = GameObject.Find ("btn_open_normal");
		// Open buttons and tips start hidden; the threshold checks below turn buttons back on.
		thanks_normal_btn.SetActive(false);
		thanks_normal_tip = GameObject.Find ("normal/box_tip_normal");
		thanks_normal_tip.SetActive (false);
		thanks_special_txt = GameObject.Find ("thanks_txt_special");
		thanks_special_txt.GetComponent<UILabel>().text = GLOBAL_SM.Thanks_Total_Count.ToString() + " / " + GLOBAL_SM.Thanks_S_total_Count.ToString();
		thanks_special_btn = GameObject.Find ("btn_open_special");
		thanks_special_btn.SetActive(false);
		thanks_special_tip = GameObject.Find ("special/box_tip_special");
		thanks_special_tip.SetActive (false);
		GameObject.Find ("thanks_txt_have").GetComponent<UILabel>().text = GLOBAL_SM.Thanks_Total_Count.ToString();
		
		// Below the normal threshold, the bottom hint text and its sprite are hidden.
		if(GLOBAL_SM.Thanks_Total_Count < GLOBAL_SM.Thanks_N_total_Count) {
			GameObject.Find("bottom txt/txt_2").SetActive(false);
			GameObject.Find("bottom txt/normalNspecial").SetActive(false);
		} 
		// The checks are separate ifs, not else-ifs, so when both thresholds are reached the
		// special one runs last and its sprite wins. Example: normal 10, special 20, total 15
		// shows the normal open button, the special counter and "thxgiving_03"; total 25 shows
		// both buttons and "thxgiving_04".
		if(GLOBAL_SM.Thanks_Total_Count >= GLOBAL_SM.Thanks_N_total_Count) {
			GameObject.Find("bottom txt/normalNspecial").GetComponent<UISprite>().spriteName = "thxgiving_03";
			thanks_normal_txt.SetActive(false);
			thanks_normal_btn.SetActive(true);
		}
		if(GLOBAL_SM.Thanks_Total_Count >= GLOBAL_SM.Thanks_S_total_Count) {
			GameObject.Find("bottom txt/normalNspecial").GetComponent<UISprite>().spriteName = "thxgiving_04";
			thanks_special_txt.SetActive(false);
			thanks_special_btn.SetActive(true);
		}
		
		// Resets both tip timers in scLobby so DrawThanksTip keeps the tips hidden until a timer
		// is set positive again.
		scLobby.m_thanks_Ntip = 0.0f;
		scLobby.m_thanks_Stip = 0.0f;
	}
	
	/// <summary>
	/// Shows each tip while its scLobby timer is above zero and hides it otherwise. A tip field
	/// that is still null, such as before DrawThanksInfopopup has run, is left alone.
	/// </summary>
	public void DrawThanksTip()
	{
		if(scLobby.m_thanks_Ntip > 0) {
			if(thanks_normal_tip != null) {
				thanks_normal_tip.SetActive(true);
			}
		}
		else if(scLobby.m_thanks_Ntip <= 0) {
			if(thanks_normal_tip != null) {
				thanks_normal_tip.SetActive(false);
			}
		}
		
		if(scLobby.m_thanks_Stip > 0) {
			if(thanks_special_tip != null) {
				thanks_special_tip.SetActive(true);
			}
		}
		else if(scLobby.m_thanks_Stip <= 0) {
			if(thanks_special_tip != null) {
				thanks_special_tip.SetActive(false);
			}
		}
	}
	
	public void DrawThanksCardpopup()
	{
		c_util.N_LOG ("DrawThanksCardpopup");
		
		CallPopup (GAME_STATE.POPUP_THANKS_CARD, "thanksgiving_popup_04");
		
		// Clears the in-game Thanksgiving flag when the card popup opens.
		GLOBAL_SM.bThanks_InGame = false;
		
		// Shows Thanks_Count, not the Thanks_Total_Count used by the other Thanksgiving popups.
		GameObject.Find ("num_got maple").GetComponent<UILabel> ().text = GLOBAL_SM.Thanks_Count.ToString ();
	}
	
	public void DrawThanksRewardpopup()
	{
		c_util.N_LOG ("DrawThanksRewardpopup");
		
		CallPopup (GAME_STATE.POPUP_THANKS_REWARD, "thanksgiving_popup_03");
		
		if (thanks_reward_check != null) {
			thanks_reward_check = null;
		}
		thanks_reward_check = GameObject.Find ("m_thanks_check");
		
		// Draws the reward into the "TH_" children, then grants it; coin, magic and jewel types
		// change no counter here.
		DrawThanksItem ("TH_", GLOBAL_SM.Thanks_RewardPopup ["reward_type"], GLOBAL_SM.Thanks_RewardPopup ["reward_index"], GLOBAL_SM.Thanks_RewardPopup ["reward_amount"]);
		
		if (GLOBAL_SM.Thanks_RewardPopup["reward_type"] == "life")
		{
			// Life is granted only while neither the one-day nor the infinite energy option is on.
			// When granted, the new total is pushed to the lobby display and the life time is
			// saved.
			if(!SHOP.ONEDAY_ENERGY_ON && !SHOP.INFINITE_ENERGY_ON)
			{
				GLOBAL_SM.lifeCnt += int.Parse (GLOBAL_SM.Thanks_RewardPopup ["reward_amount"]);
				scLobby.Instance.setLife(GLOBAL_SM.lifeCnt);
				c_data.saveLifeTime();
			}
		}
		else if (GLOBAL_SM.Thanks_RewardPopup["reward_type"] == "item")
		{
			// Same mapping as the Halloween reward: 5 to 7 add one hammer, wand or magnet, and 8
			// to 13 set a shop upgrade as purchased.
			switch (int.Parse (GLOBAL_SM.Thanks_RewardPopup ["reward_index"]))
			{
			case 5:
				SHOP.INGAME_ITEM_COUNT [SHOP.HAMMER] ++;
				break;
			case 6:
				SHOP.INGAME_ITEM_COUNT [SHOP.WAND] ++;
				break;
			case 7:
				SHOP.INGAME_ITEM_COUNT [SHOP.MAGNET] ++;
				break;
			case 8:
				SHOP.SHOP_PURCHASED[game.define.SHOP.HIGHLIGHT] = true;
				break;
			case 9:
				SHOP.SHOP_PURCHASED[game.define.SHOP.LIFEUP] = true;
				break;
			case 10:
				SHOP.SHOP_PURCHASED[game.define.SHOP.COINUP] = true;
				break;
			case 11:
				SHOP.SHOP_PURCHASED[game.define.SHOP.FLIP] = true;
				break;
			case 12:
				SHOP.SHOP_PURCHASED[game.define.SHOP.SCOREUP] = true;
				break;
			case 13:
				SHOP.SHOP_PURCHASED[game.define.SHOP.HOLD_PLUS] = true;
				break;
			}
		}
	}
	
	public void DrawThanksClosepopup()
	{
		c_util.N_LOG ("DrawThanksClosepopup");
		
		CallPopup (GAME_STATE.POPUP_THANKS_EVENTCLOSE, "thanksgiving_popup_02");
		
		GameObject.Find ("txt_thanks_card_amount").GetComponent<UILabel> ().text = GLOBAL_SM.Thanks_Total_Count.ToString ();
		// Each remaining card is priced at a fixed 100 coins, so the coin label is
		// Thanks_Total_Count times 100, e.g. 7 cards show "700".
		GameObject.Find ("txt_thanks_card_price").GetComponent<UILabel> ().text = "100";
		GameObject.Find ("txt_thanks_num_coin").GetComponent<UILabel> ().text = (GLOBAL_SM.Thanks_Total_Count * 100).ToString ();
	}
		
	/// <summary>
	/// Works like DrawHalloweenItem on a slot with coin, heart, item, magicshop and jewel children
	/// and no question child, and hides the jewel child in every non-jewel case.
	/// </summary>
	public void DrawThanksItem(string strname, string _type, string _index, string _amount)
	{
		switch (_type) {
		case "coin":	
			GameObject.Find (strname + "heart").SetActive (false);
			GameObject.Find (strname + "item").SetActive (false);
			GameObject.Find (strname + "magicshop").SetActive (false);
			GameObject.Find (strname + "jewel").SetActive (false);
			// The coin amount is parsed and written into the label through c_util.c_tostring
			// rather than picked from preset icons.
			GameObject.Find (strname + "coin/txt_num_coin").GetComponent<UILabel>().text = c_util.c_tostring(int.Parse(_amount));
			break;
		case "life":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "item").SetActive (false);
			GameObject.Find (strname + "magicshop").SetActive (false);
			GameObject.Find (strname + "jewel").SetActive (false);
			// Heart counts 1, 3, 4 and 5 each keep one of x1, x3, x4 or x5; any other amount
			// leaves all four visible.
			switch (int.Parse (_amount)) {
			case 1:
				GameObject.Find (strname + "heart/x3").SetActive (false);
				GameObject.Find (strname + "heart/x4").SetActive (false);
				GameObject.Find (strname + "heart/x5").SetActive (false);
				break;
			case 3:
				GameObject.Find (strname + "heart/x1").SetActive (false);
				GameObject.Find (strname + "heart/x4").SetActive (false);
				GameObject.Find (strname + "heart/x5").SetActive (false);
				break;
			case 4:
				GameObject.Find (strname + "heart/x1").SetActive (false);
				GameObject.Find (strname + "heart/x3").SetActive (false);
				GameObject.Find (strname + "heart/x5").SetActive (false);
				break;
			case 5:
				GameObject.Find (strname + "heart/x1").SetActive (false);
				GameObject.Find (strname + "heart/x3").SetActive (false);
				GameObject.Find (strname + "heart/x4").SetActive (false);
				break;
			}
			break;
		case "item":
			GameObject.Find (strname + "coin").SetActive(false);
			GameObject.Find (strname + "heart").SetActive(false);
			GameObject.Find (strname + "jewel").SetActive(false);
			// Unlike the Halloween helper there is no prefix check: indices 5 to 7 always hide
			// magicshop and keep one tool, and 8 to 13 always hide item and set the magicshop
			// sprite.
			switch (int.Parse (_index)) {
			case 5:
				GameObject.Find (strname + "magicshop").SetActive (false);
				GameObject.Find (strname + "item/02_magicwand").SetActive (false);
				GameObject.Find (strname + "item/01_magnet").SetActive (false);
				break;
			case 6:
				GameObject.Find (strname + "magicshop").SetActive (false);
				GameObject.Find (strname + "item/03_hammer").SetActive (false);
				GameObject.Find (strname + "item/01_magnet").SetActive (false);
				break;
			case 7:
				GameObject.Find (strname + "magicshop").SetActive (false);
				GameObject.Find (strname + "item/02_magicwand").SetActive (false);
				GameObject.Find (strname + "item/03_hammer").SetActive (false);
				break;
			case 8:
				GameObject.Find (strname + "item").SetActive (false);
				GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_hightlight_sel";
				break;
			case 9:
				GameObject.Find (strname + "item").SetActive (false);
				GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_lifeup_Sel";
				break;
			case 10:
				GameObject.Find (strname + "item").SetActive (false);
				GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_coinup_sel";
				break;
			case 11:
				GameObject.Find (strname + "item").SetActive (false);
				GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_flip_sel";
				break;
			case 12:
				GameObject.Find (strname + "item").SetActive (false);
				GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_scoreup_sel";
				break;
			case 13:
				GameObject.Find (strname + "item").SetActive (false);
				GameObject.Find (strname + "magicshop/GameObject/item").GetComponent<UISprite>().spriteName = "bg_magicshop_holdplus_Sel";
				break;
			}
			break;
		case "magic":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "heart").SetActive (false);
			GameObject.Find (strname + "item").SetActive (false);
			GameObject.Find (strname + "jewel").SetActive (false);
			GameObject.Find (strname + "magicshop").SetActive (false);
			break;
		case "jewel":
			GameObject.Find (strname + "coin").SetActive (false);
			GameObject.Find (strname + "heart").SetActive (false);
			GameObject.Find (strname + "item").SetActive (false);
			GameObject.Find (strname + "magicshop").SetActive (false);
			// Jewel amounts 2, 3, 4 and 100 each keep one of x2, x3, x4 or 100; other amounts
			// leave all four visible.
			switch (int.Parse (_amount)) {
			case 2:
				GameObject.Find (strname + "jewel/x3").SetActive (false);
				GameObject.Find (strname + "jewel/x4").SetActive (false);
				GameObject.Find (strname + "jewel/100").SetActive (false);
				break;
			case 3:
				GameObject.Find (strname + "jewel/x2").SetActive (false);
				GameObject.Find (strname + "jewel/x4").SetActive (false);
				GameObject.Find (strname + "jewel/100").SetActive (false);
				break;
			case 4:
				GameObject.Find (strname + "jewel/x2").SetActive (false);
				GameObject.Find (strname + "jewel/x3").SetActive (false);
				GameObject.Find (strname + "jewel/100").SetActive (false);
				break;
			case 100:
				GameObject.Find (strname + "jewel/x2").SetActive (false);
				GameObject.Find (strname + "jewel/x3").SetActive (false);
				GameObject.Find (strname + "jewel/x4").SetActive (false);
				break;
			}
			break;
		}
	}
	//////////////////////////////////////////////////////////////////////////////////////////////////////
	
	//Christmas///////////////////////////////////////////////////////////////////////////////////////////
	public void DrawChristmasInfopopup()
	{
		c_util.N_LOG ("DrawChristmasInfopopup");
		
		CallPopup (GAME_STATE.POPUP_CHRISTMAS_INFO, "christmas_popup_01");
		
		// With the card skin owned, the gift box layout is shown and the card layout hidden;
		// otherwise the reverse. Both count toward a fixed goal of 3.
		if (GLOBAL_SM.Christmas_Card_Skin) {
			GameObject.Find ("01_card").SetActive (false);
			GameObject.Find ("02_gift_box/CM_Bcollect_count").GetComponent<UILabel> ().text = GLOBAL_SM.Christmas_Total_Count.ToString ();
			GameObject.Find ("02_gift_box/CM_BTcollect_count").GetComponent<UILabel> ().text = "3";
			// Dividing by 3.0f keeps the fill fractional, e.g. 2 collected gives about 0.667;
			// integer division would give 0.
			GameObject.Find ("02_gift_box/christmas_05").GetComponentInChildren<UISprite>().fillAmount = (GLOBAL_SM.Christmas_Total_Count) / 3.0f;
		} else {
			GameObject.Find ("02_gift_box").SetActive(false);
			GameObject.Find ("01_card/CM_Ccollect_count").GetComponent<UILabel> ().text = GLOBAL_SM.Christmas_Total_Count.ToString ();
			GameObject.Find ("01_card/CM_CTcollect_count").GetComponent<UILabel> ().text = "3";
			GameObject.Find ("01_card/christmas_05").GetComponentInChildren<UISprite>().fillAmount = (GLOBAL_SM.Christmas_Total_Count) / 3.0f;
		}
	}
	
	public void DrawChristmasCardSkinpopup()
	{
		c_util.N_LOG ("DrawChristmasCardSkinpopup");
		
		CallPopup (GAME_STATE.POPUP_CHRISTMAS_CARD_SKIN, "christmas_popup_02");

		if (christmas_Skin_reward_check != null) {
			christmas_Skin_reward_check = null;
		}
		christmas_Skin_reward_check = GameObject.Find ("m_christmas_skin_check");
		
		// Only the card skin reward flag stays set; the jewel and in-game reward flags are
		// cleared.
		GLOBAL_SM.bChristmas_Jewel_Reward = false;
		GLOBAL_SM.bChristmas_Card_Skin_Reward = true;
		GLOBAL_SM.bChristmas_InGame_Reward = false;
		
		GLOBAL_SM.Christmas_Card_Skin = true;
		// skin_expire_time is read as a number of seconds, and the expiry moment is now plus those
		// seconds, e.g. "86400" gives this time tomorrow.
		GLOBAL_SM.Christmas_Event_Card_Skin_Time = float.Parse (GLOBAL_SM.Christmas_Skin_RewardPopup ["skin_expire_time"]);
		GLOBAL_SM.christmas_skin_curtime = System.DateTime.Now.AddSeconds (GLOBAL_SM.Christmas_Event_Card_Skin_Time);
		
		// sk_id must parse as an integer, or int.Parse throws after the skin flags above have
		// already been changed.
		GLOBAL_SM.n_Christmas_Card_idx = int.Parse (GLOBAL_SM.Christmas_Skin_RewardPopup ["sk_id"]);
		if(GLOBAL_SM.n_Christmas_Card_idx == 1)
			GLOBAL_SM.Christmas_Card_Skin = true;
	}
	///////////////////////////////////////////////////////////////////////////////////////////////////////
}
