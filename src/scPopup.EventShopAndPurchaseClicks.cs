/*
 * Handles popup button clicks for the seasonal events, the mail list, the coin, life, magic and
 * jewel shops, the daily coin card, rating, and in-app purchase completion. Most click handlers
 * branch on the clicked object's tag, and a numeric tag suffix picks an index into a price or item
 * table. Server requests share one payload shape: access token, an optional signed key, device and
 * app version. BEST_HTTP_HTTPS picks either a coroutine sender or a direct sender for them. A
 * jewel purchase runs in two steps: ShopClick stores iap_item and starts the store purchase, then
 * the store callback sends the receipt with iap_item as "lid". Flags in game.define.GLOBAL_SM
 * block repeated clicks and keep the data needed to retry a purchase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Ionic.Zlib;
using System.Linq;
using JsonFx.Json;
using System.Security.Cryptography;

public partial class scPopup : MonoBehaviour {

	/// <summary>
	/// Each tag test below is a separate if, not an else-if, but a tag can equal only one of the
	/// strings, so at most one branch runs per click.
	/// </summary>
	public void Thanks_EventClick(GameObject _obj) {
		string m_tag = _obj.tag;
		
		// bThanks_Reward is set as soon as either box is opened, so later box clicks are ignored
		// and only one box request goes out.
		if( game.define.GLOBAL_SM.bThanks_Reward == false )
		{
			if( m_tag.ToString().Equals("thanks_normalbox_open") )
			{
				// The normal/special flags are set before the request is sent, so the response
				// handler can tell which box was opened.
				game.define.GLOBAL_SM.bThanks_S_Reward = false;
				game.define.GLOBAL_SM.bThanks_N_Reward = true;
				game.define.GLOBAL_SM.bThanks_Reward = true;
				
				Dictionary<string, string> dataDic = new Dictionary<string, string>();
				dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
				if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
					dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
		    	dataDic.Add("device", "android");
				dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				// The "type" field is the only difference between this payload and the special-box
				// payload below.
				dataDic.Add("type", "normal");

                if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                    StartCoroutine(ThanksBoxOpenPOST_Http(game.define.URL.THANKSGIVING_BOX, dataDic));
                else
                    ThanksBoxOpenPOST(game.define.URL.THANKSGIVING_BOX, dataDic);
			}
			
			if( m_tag.ToString().Equals("thanks_specialbox_open") )
			{	
				game.define.GLOBAL_SM.bThanks_N_Reward = false;
				game.define.GLOBAL_SM.bThanks_S_Reward = true;
				game.define.GLOBAL_SM.bThanks_Reward = true;
				
				Dictionary<string, string> dataDic = new Dictionary<string, string>();
				dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
				if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
					dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
		    	dataDic.Add("device", "android");
				dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				dataDic.Add("type", "special");

                if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                    StartCoroutine(ThanksBoxOpenPOST_Http(game.define.URL.THANKSGIVING_BOX, dataDic));
                else
                    ThanksBoxOpenPOST(game.define.URL.THANKSGIVING_BOX, dataDic);
			}
		}
		
		// Toggles the reward checkbox; its state is read nowhere in this method.
		if( m_tag.ToString().Equals ("thanks_reward_check") )
		{	
			if( thanks_reward_check.activeSelf )
			{
				thanks_reward_check.SetActive (false);
			}
			else
			{
				thanks_reward_check.SetActive (true);
			}
		}
		
		if( m_tag.ToString ().Equals ("thanks_event_share") )
		{
			ClosePopup ();
		}
		
		// This request sends no card index, only the shared identity fields.
		if( m_tag.ToString().Equals("thanks_finish_card") )
        {
            Dictionary<string, string> dataDic = new Dictionary<string, string>();
            dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
            if (game.define.GLOBAL_SM.NETWORK_KEY_OR != null)
                dataDic.Add("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
            dataDic.Add("device", "android");
            dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());

            if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                StartCoroutine(ThanksFinishCardPOST_Http(game.define.URL.THANKSGIVING_COIN_CARD, dataDic));
            else
                ThanksFinishCardPOST(game.define.URL.THANKSGIVING_COIN_CARD, dataDic);
        }

        // The tip value works as a toggle: any value of 0 or below becomes 5, and any positive
        // value becomes 0. For example, 0 becomes 5, and a second click turns it back to 0.
        // DrawThanksTip then redraws the tip from the new value.
        if (m_tag.ToString().Equals("thanks_normalbox_tip"))
        {
            if (scLobby.m_thanks_Ntip <= 0)
                scLobby.m_thanks_Ntip = 5;
            else
                scLobby.m_thanks_Ntip = 0;

            DrawThanksTip();
        }

        // Same toggle as the normal-box tip, applied to the special-box counter.
        if (m_tag.ToString().Equals("thanks_specialbox_tip"))
        {
            if (scLobby.m_thanks_Stip <= 0)
                scLobby.m_thanks_Stip = 5;
            else
                scLobby.m_thanks_Stip = 0;
            
            DrawThanksTip();
        }
	}
	
	/// <summary>
	/// Handles the Christmas popup: claiming the finished card, the reward checkbox, and the share
	/// button that resolves whichever reward is pending.
	/// </summary>
	public void Christmas_EventClick(GameObject _obj) {
		string m_tag = _obj.tag;
		
		if( m_tag.ToString().Equals("christmas_finish_card") )
		{
			// Builds the same payload as the Thanksgiving finish-card request and posts it to the
			// same URL through the same sender.
			Dictionary<string, string> dataDic = new Dictionary<string, string>();
			dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
			if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
				dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
	    	dataDic.Add("device", "android");
			dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );

            if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                StartCoroutine(ThanksFinishCardPOST_Http(game.define.URL.THANKSGIVING_COIN_CARD, dataDic));
            else
                ThanksFinishCardPOST(game.define.URL.THANKSGIVING_COIN_CARD, dataDic);
		}
		
		// Only one checkbox is toggled per click. The first set reward flag wins, in the order
		// jewel, card skin, in-game.
		if( m_tag.ToString().Equals("christmas_reward_check") )
		{	
			if( game.define.GLOBAL_SM.bChristmas_Jewel_Reward )
			{
				if( christmas_Jewel_reward_check.activeSelf )
				{
					christmas_Jewel_reward_check.SetActive (false);
				}
				else
				{
					christmas_Jewel_reward_check.SetActive (true);
				}
			}
			else if( game.define.GLOBAL_SM.bChristmas_Card_Skin_Reward )
			{
				if( christmas_Skin_reward_check.activeSelf )
				{
					christmas_Skin_reward_check.SetActive (false);
				}
				else
				{
					christmas_Skin_reward_check.SetActive (true);
				}
			}
			else if( game.define.GLOBAL_SM.bChristmas_InGame_Reward )
			{
				if( christmas_reward_check.activeSelf )
				{
					christmas_reward_check.SetActive (false);
				}
				else
				{
					christmas_reward_check.SetActive (true);
				}
			}
		}
		
		if( m_tag.ToString ().Equals ("christmas_event_share") )
		{
			// The share step uses the same jewel, skin, in-game priority as the checkbox. A
			// pending flag is cleared only when its checkbox is ticked, so an unticked reward
			// stays pending after the popup closes.
			if( game.define.GLOBAL_SM.bChristmas_Jewel_Reward )
			{
				if( christmas_Jewel_reward_check.activeSelf )
				{
					if( game.define.GLOBAL_SM.Christmas_Tree_RewardPopup["reward_type"] == "jewel"
						&& int.Parse(game.define.GLOBAL_SM.Christmas_Tree_RewardPopup["reward_amount"]) == 100 )
					{
					}
					
					game.define.GLOBAL_SM.bChristmas_Jewel_Reward = false;
				}
			}
			else if( game.define.GLOBAL_SM.bChristmas_Card_Skin_Reward )
			{
			    if( christmas_Skin_reward_check.activeSelf )
				{
					game.define.GLOBAL_SM.bChristmas_Card_Skin_Reward = false;
				}
			}
			else if( game.define.GLOBAL_SM.bChristmas_InGame_Reward )
			{
			    // The Count check keeps the key lookups below from running on an empty reward
			    // dictionary.
			    if( christmas_reward_check.activeSelf
					&& game.define.GLOBAL_SM.Christmas_Play_RewardPopup.Count > 0 )
				{
					// Copies the in-game reward out of the popup data. An "item" reward keeps its
					// parsed reward_index; any other type stores index 0.
					game.define.GLOBAL_SM.Christmas_Ingame_Type = game.define.GLOBAL_SM.Christmas_Play_RewardPopup["reward_type"];
					if( game.define.GLOBAL_SM.Christmas_Play_RewardPopup["reward_type"] == "item" )
					{
						game.define.GLOBAL_SM.Christmas_Ingame_Idx = int.Parse(game.define.GLOBAL_SM.Christmas_Play_RewardPopup["reward_index"]);
					}
                    else
                {
                    game.define.GLOBAL_SM.Christmas_Ingame_Idx = 0;
                }
				}
			}
			
			// The popup closes after share whatever the checkbox state or reward flags are.
			ClosePopup ();
		}
	}
	
	public void ValentineDay_EventClick(GameObject _obj) {
		string m_tag = _obj.tag;
		
		// Toggles the Valentine checkbox; its state decides the stored time when share is pressed.
		if( m_tag.ToString().Equals("valentine_reward_check") )
		{	
			if( valentine_reward_check.activeSelf )
			{
				valentine_reward_check.SetActive (false);
			}
			else
			{
				valentine_reward_check.SetActive (true);
			}
		}
		
		if( m_tag.ToString ().Equals ("valentine_event_share") )
		{
			if( valentine_reward_check.activeSelf )
			{
				// If checked, the Valentine popup is deferred by seven days from now. Otherwise
				// its time is set to now, so it may show again. Either way the state is saved
				// before closing.
				game.define.GLOBAL_SM.m_valentineTime = System.DateTime.Now.AddDays(7);
			}
			else
			{
				game.define.GLOBAL_SM.m_valentineTime = System.DateTime.Now;
			}
			
			c_data.saveValentineEvent();
			
			ClosePopup ();
		}
	}
	
	/// <summary>
	/// The checkbox only toggles here. Share closes the popup whatever its state, and no other
	/// state changes.
	/// </summary>
	public void Sync_EventClick(GameObject _obj) {
		string m_tag = _obj.tag;
		
		if( m_tag.ToString().Equals("sync_reward_check") )
		{	
			if( sync_reward_check.activeSelf )
			{
				sync_reward_check.SetActive (false);
			}
			else
			{
				sync_reward_check.SetActive (true);
			}
		}
		
		if( m_tag.ToString ().Equals ("sync_event_share") )
		{
			if( sync_reward_check.activeSelf )
			{
			}
			
			ClosePopup ();
		}
	}
	
	/// <summary>
	/// One checkbox is shared by the three share buttons. Each share button closes the popup, and
	/// no other state changes.
	/// </summary>
	public void PatrickDay_EventClick(GameObject _obj) {
		string m_tag = _obj.tag;
		
		if( m_tag.ToString().Equals("patrick_event_check") )
		{	
			if( patrick_check.activeSelf )
			{
				patrick_check.SetActive (false);
			}
			else
			{
				patrick_check.SetActive (true);
			}
		}
		
		if( m_tag.ToString ().Equals ("patrick_card_share") )
		{
			if( patrick_check.activeSelf )
			{
			}
			
			ClosePopup ();
		}
		
		if( m_tag.ToString ().Equals ("patrick_reward_share") )
		{
			if( patrick_check.activeSelf )
			{
			}
			
			ClosePopup ();
		}
		
		if( m_tag.ToString ().Equals ("patrick_skin_share") )
		{
			if( patrick_check.activeSelf )
			{
			}
			
			ClosePopup ();
		}
	}
	
	public void ComboSystem_Click(GameObject _obj) {
		ClosePopup ();
	}
	
	/// <summary>
	/// Removes a mail row with an animation. When type is 0, the mail counter drops by idx2 first,
	/// so setMail shows the new count. The row idx then slides over 0.3 seconds by a relative x
	/// offset of 960 times the screen scale factors. When the slide ends, removeMsg is called with
	/// idx.
	/// </summary>
	private void messageCenterControll(int type, int idx, int idx2) {
		
		if (type == 0) {
			game.define.GLOBAL_SM.s_numOfMail -= idx2;
		}
		
		scLobby.Instance.setMail();
		
		HOTween.To(mc_item[idx].transform, 0.3f, new TweenParms().Prop("position", new Vector3(960f * game.define.CONST_VALUE.SCALE_X * game.define.CONST_VALUE.NGUI_SCALE, 0, 0), true).OnComplete(removeMsg, idx));

	}

	public void removeMsg(TweenEvent data) {
		// HOTween hands over the OnComplete arguments as an object array. The first element is
		// turned into a string and parsed back to the row index.
		int idx = int.Parse(((object[])data.parms)[0]+"");
		
        // Moves the row back to a fixed scaled position before hiding it, so a later reuse does
        // not start from the off-screen spot the tween left it at.
        mc_item[idx].transform.position = new Vector3(-480f * game.define.CONST_VALUE.NGUI_SCALE, 320f * game.define.CONST_VALUE.NGUI_SCALE, -197f * game.define.CONST_VALUE.NGUI_SCALE);

		mc_item[idx].SetActive(false);

		// Removing the last row closes the popup. Any other row shrinks the grid's maxPerLine by
		// one, and Reposition closes the gap. For example, with 5 rows, removing row 2 sets
		// maxPerLine from 5 to 4.
		if(idx == mc_item.Count - 1) {
			ClosePopup();
		} else {
			maxPerLine--;
			GameObject.Find("Msg_Grid").GetComponent<UIGrid>().maxPerLine = maxPerLine;
			GameObject.Find("Msg_Grid").GetComponent<UIGrid>().Reposition();
		}
	}
	
	/// <summary>
	/// Shop button dispatcher. Clicks are ignored while loading, animating or changing scene. The
	/// tag prefix picks the shop, and the rest of the tag is parsed as the slot index.
	/// </summary>
	public void ShopClick(GameObject _obj) {
		
		c_util.N_LOG("ShopClick");
		
		if( game.define.GLOBAL_SM.bLoading )
			return;
		
        if (bAni  || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart)
        {
            return;
        }
		
		if (game.define.GLOBAL_SM.EFF_ON)
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		
		string m_tag = _obj.tag;
		int tempIdx = 0;
		
		c_util.N_LOG("m_tag="+m_tag);
		
		// The prefix "coinstore_" is 10 characters long, so Substring(10) keeps only the number:
		// "coinstore_3" gives index 3. The tag must start with the prefix and end in digits, or
		// int.Parse throws.
		if (m_tag.ToString().Contains("coinstore_")) {
			
			tempIdx = int.Parse(m_tag.ToString().Substring(10));
			
			// The jewel balance is kept encoded and is decoded only for this comparison. The check
			// runs before any request or local purchase.
			if( EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.COINSTORE_PRICE[tempIdx] )
			{
                if( game.define.GLOBAL_SM.bLogin )
                {
                    Dictionary<string, string> dataDic = new Dictionary<string, string>();
                    dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
                    if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
                        dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
                    dataDic.Add("device", "android");
                    dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
                    dataDic.Add("target_item", "coin" );
                    dataDic.Add("target_id", game.define.SHOP.COINSTORE_IID[tempIdx].ToString() );
                    
                    // The item_idx codes are 0 for coin, 1 for life and 2 for magic item. Along
                    // with retry_type and the buyshop target fields, they hold the purchase so
                    // that a failed exchange can be retried or handled.
                    item_idx = 0;
                    item_idx2 = 0;
                    game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
                    game.define.GLOBAL_SM.buyshop_target_item = "coin";
                    game.define.GLOBAL_SM.buyshop_target_id = game.define.SHOP.COINSTORE_IID[tempIdx].ToString();

                    if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                        StartCoroutine(exchangePOST_Http(game.define.URL.EXCHANGE, dataDic));
                    else
                        exchangePOST(game.define.URL.EXCHANGE, dataDic);
                }
                else
                {
                    // Without a login, the purchase is done locally with price, coin amount,
                    // category 0 and slot 0.
                    buyItem( game.define.SHOP.COINSTORE_PRICE[tempIdx], game.define.SHOP.COINSTORE_VALUE[tempIdx], 0, 0 );
                }
			}
			else
			{
				// When jewels run short, two popups are saved in order, the coin shop and then the
				// need-more-jewels popup, and the current popup closes.
				PopupSequenceSave( game.define.GAME_STATE.POPUP_COINSHOP );
				
				PopupSequenceSave( game.define.GAME_STATE.POPUP_NEEDMOREJEWELS );
				
				ClosePopup();
			}
		}
		else if (m_tag.ToString().Contains("jewelstore_")) {
			
			// "jewelstore_" is 11 characters long, so "jewelstore_0" gives slot 0. iap_item
			// becomes 1 for that slot, because the server expects a 1-based value, which is sent
			// later as "lid".
			tempIdx = int.Parse(m_tag.ToString().Substring(11));
			
			// The loading flag is raised before the store purchase starts, and the other shop
			// clicks return early while it is set.
			this.setLoading(true);
			
			iap_item = tempIdx + 1;
			
			if( Application.platform == RuntimePlatform.Android )
			{
				if( game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Google )
				{
					// On Android, the Google and Amazon branches make the same call, and both pass
					// PurchasedComplete_Android as the result callback.
					mInAppManager.Purchase_Product(productIdentifiers_ios[tempIdx], PurchasedComplete_Android);
				}
				else if( game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Amazon )
				{
					mInAppManager.Purchase_Product(productIdentifiers_ios[tempIdx], PurchasedComplete_Android);
				}
			}
		}
		else if (m_tag.ToString().Contains("lifestore_")) {
			
			tempIdx = int.Parse(m_tag.ToString().Substring(10));
			
            // Slot 9 is a restart-and-buy shortcut. It closes the popup, sets bRestartBuyLife, and
            // is then treated as a normal slot: 6 with the updated life store, or 2 with the old
            // one.
            if (tempIdx == 9)
            {
                bRestartBuyLife = true;
                ClosePopup();

                if (game.define.CONST_VALUE.LIFE_STORE_UPDATE)
                    tempIdx = 6;
                else
                    tempIdx = 2;
            }

			int tmp_Price = 0;
			int tmp_IID = 0;

			// The life price and item-id tables are chosen by LIFE_STORE_UPDATE, and tempIdx
			// indexes whichever table is active.
			if (game.define.CONST_VALUE.LIFE_STORE_UPDATE) {
				tmp_Price = game.define.SHOP.LIFESTORE_UPDATE_PRICE[tempIdx];
				tmp_IID = game.define.SHOP.LIFESTORE_UPDATE_IID[tempIdx];
			} else {
				tmp_Price = game.define.SHOP.LIFESTORE_PRICE[tempIdx];
				tmp_IID = game.define.SHOP.LIFESTORE_IID[tempIdx];
			}
			
			if( EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= tmp_Price )
			{
                if( game.define.GLOBAL_SM.bLogin )
                {
                    Dictionary<string, string> dataDic = new Dictionary<string, string>();
                    dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
                    if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
                        dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
                    dataDic.Add("device", "android");
                    dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
                    dataDic.Add("target_item", "life" );
                    dataDic.Add("target_id", tmp_IID.ToString() );

                    item_idx = 1;
                    item_idx2 = tempIdx;

                    game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
                    game.define.GLOBAL_SM.buyshop_target_item = "life";
                    game.define.GLOBAL_SM.buyshop_target_id = tmp_IID.ToString();

                    if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                        StartCoroutine(exchangePOST_Http(game.define.URL.EXCHANGE, dataDic));
                    else
                        exchangePOST(game.define.URL.EXCHANGE, dataDic);
                }
                else
                {
                    // The local life purchase passes amount 0, category 1 and the slot, so buyItem
                    // takes the quantity from the slot and not from a value argument.
                    buyItem( tmp_Price, 0, 1, tempIdx );
                }
			}
			else
			{
				PopupSequenceSave( game.define.GAME_STATE.POPUP_HEARTSHOP );
				
				PopupSequenceSave( game.define.GAME_STATE.POPUP_NEEDMOREJEWELS );
				
				ClosePopup();
			}
		}
		else if (m_tag.ToString().Contains("magicshop_")) {
			
			// Magic shop slots use the PETESSTORE tables for both the price check and the item id
			// sent to the server.
			tempIdx = int.Parse(m_tag.ToString().Substring(10));
			
			if( EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.PETESSTORE_PRICE[tempIdx] )
			{
                if( game.define.GLOBAL_SM.bLogin )
                {
                    Dictionary<string, string> dataDic = new Dictionary<string, string>();
                    dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
                    if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
                        dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
                    dataDic.Add("device", "android");
                    dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
                    dataDic.Add("target_item", "item" );
                    dataDic.Add("target_id", game.define.SHOP.PETESSTORE_IID[tempIdx].ToString() );

                    item_idx = 2;
                    item_idx2 = tempIdx;

                    c_util.L_LOG("SHOP.PETESSTORE_IID="+game.define.SHOP.PETESSTORE_IID[tempIdx]);
                    c_util.L_LOG("tempIdx="+tempIdx);

                    game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
                    game.define.GLOBAL_SM.buyshop_target_item = "item";
                    game.define.GLOBAL_SM.buyshop_target_id = game.define.SHOP.PETESSTORE_IID[tempIdx].ToString();

                    if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                        StartCoroutine(exchangePOST_Http(game.define.URL.EXCHANGE, dataDic));
                    else
                        exchangePOST(game.define.URL.EXCHANGE, dataDic);
                }
                else
                {
                    buyItem( game.define.SHOP.PETESSTORE_PRICE[tempIdx], 0, 2, tempIdx );
                }
			}
			else
			{
				PopupSequenceSave( game.define.GAME_STATE.POPUP_MAGICSHOP );
				
				PopupSequenceSave( game.define.GAME_STATE.POPUP_NEEDMOREJEWELS );
				
				ClosePopup();
			}
		}
		else if (m_tag.ToString().Contains("itemshop_")) {

            tempIdx = int.Parse(m_tag.ToString().Substring(9));
		}

		else if (m_tag == "magic_arrow") {
			// Flips between two pages: (0+1)%2 = 1 and (1+1)%2 = 0. Items 0 to 2 show on page 0
			// and items 3 to 5 on page 1. After the loop, item 2 is hidden on every page.
			magicshopPage = (magicshopPage + 1) % 2;
			c_util.L_LOG("magicshopPage="+magicshopPage);
			
			for (int i = 0; i < 6; i++) {
				if( i < 3)
				{
					if(magicshopPage == 0)
					{
						magic_item[i].SetActive(true);
					}
					else
					{
						magic_item[i].SetActive(false);
					}
				}
				else
				{
					if(magicshopPage == 1)
					{
						magic_item[i].SetActive(true);
					}
					else
					{
						magic_item[i].SetActive(false);
					}
				}
			}
			magic_item[2].SetActive(false);
		}
	}
	
	/// <summary>
	/// Daily coin card picker. It uses the same loading, animation and scene guards as ShopClick,
	/// plus bCoinCardClick, which blocks a second pick while a spin request is pending.
	/// </summary>
	public void CoinCardClick(GameObject _obj) {
		if( game.define.GLOBAL_SM.bLoading )
			return;
		
        if (bAni || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart)
        {
            return;
        }
		
		if (game.define.GLOBAL_SM.bCoinCardClick )
		{
			return;
		}
		
		if (game.define.GLOBAL_SM.EFF_ON)
			AudioController.Play(SOUND_TYPE.COMMON_EFF2);
		
		string m_tag = _obj.tag;
		int tempIdx = 0;
		
		c_util.N_LOG("m_tag="+m_tag);
		
		if (m_tag.ToString().Contains("coincard_free_")) {
			// "coincard_free_" is 14 characters long. The parsed index is stored as
			// nDailyTargetCard and sent 1-based as card_idx: "coincard_free_2" gives
			// nDailyTargetCard 2 and card_idx 3.
			tempIdx = int.Parse(m_tag.ToString().Substring(14));
			
			game.define.GLOBAL_SM.nDailyTargetCard = tempIdx;
			
			if( game.define.GLOBAL_SM.bLogin )
			{
				// The click lock is set only when a request is actually sent, so a click without a
				// login can be tried again.
				game.define.GLOBAL_SM.bCoinCardClick = true;
				
				Dictionary<string, string> dataDic = new Dictionary<string, string>();
				dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
				if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
					dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);

				dataDic.Add("device", "android");
				dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				// spin_type is 1 when the free coin card flag is set and 0 otherwise. The
				// free-card tag branch and the jewel-card tag branch both send this flag.
				dataDic.Add("spin_type", (game.define.GLOBAL_SM.bFreeCoinCard ? 1 : 0).ToString());
				dataDic.Add("card_idx", (tempIdx + 1).ToString() );
				
				if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
					StartCoroutine(dailySpinPOST_Http(game.define.URL.DAILY_SPIN, dataDic));
				else
					dailySpinPOST(game.define.URL.DAILY_SPIN, dataDic);
			}
		}
		else if (m_tag.ToString().Contains("coincard_jewel_")) {
			// "coincard_jewel_" is 15 characters long. Unlike the free branch, this path checks
			// the jewel balance against the daily card price first.
			tempIdx = int.Parse(m_tag.ToString().Substring(15));
			
			if( EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.DAILY_COIN_CARD_PRICE )
			{
				if( game.define.GLOBAL_SM.bLogin )
				{
					game.define.GLOBAL_SM.bCoinCardClick = true;

					Dictionary<string, string> dataDic = new Dictionary<string, string>();
					dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
					if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
						dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
					dataDic.Add("device", "android");
					dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
					dataDic.Add("spin_type", (game.define.GLOBAL_SM.bFreeCoinCard ? 1 : 0).ToString());
					dataDic.Add("card_idx", (tempIdx + 1).ToString() );
					
					if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
						StartCoroutine(dailySpinPOST_Http(game.define.URL.DAILY_SPIN, dataDic));
					else
						dailySpinPOST(game.define.URL.DAILY_SPIN, dataDic);
				}
			}
			else
			{
				// When jewels run short, the coin card popup and then the need-more-jewels popup
				// are saved, and the current popup closes, matching the shop flow.
				PopupSequenceSave( game.define.GAME_STATE.POPUP_COIN_CARD );
				
				PopupSequenceSave( game.define.GAME_STATE.POPUP_NEEDMOREJEWELS );
				
				ClosePopup();
			}
		}
		else if (m_tag.ToString().Contains("coincard_share")) {
			ClosePopup ();
			
			// A signed-in player's share is posted as an Open Graph story (OPENGRANPH).
			if( game.define.GLOBAL_SM.bLogin )
			{
				Dictionary<string, string> dataDic = new Dictionary<string, string>();
				dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
				if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
					dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
				dataDic.Add("device", "android");
				dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				OpenGraphObj(dataDic);
			}
		}
	}
	
	/// <summary>
	/// Marks rating as done and saves it before opening the store page. Once bSetRating is saved,
	/// DrawRating does not show the prompt again.
	/// </summary>
	public void RatingClick(GameObject _obj) {

		ClosePopup ();
		
		game.define.GLOBAL_SM.bSetRating = true;
		
		c_data.saveRating();

		if( game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Google )
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.solitaire");
		}
		else if( game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Amazon )
		{
			Application.OpenURL( "amzn://apps/android?p=com.dorteria.solitaire" );
		}
	}
	
	/// <summary>
	/// Shows the rating prompt unless another popup is up or the player has already rated. Rating
	/// state is loaded first so the checks use saved values, and bFirstRating is saved after the
	/// prompt is shown.
	/// </summary>
	public void DrawRating() {
        c_data.loadRating();
        c_util.N_LOG("DrawRating");
		
		if( game.define.GLOBAL_SM.bShowpopup )
			return;
		
		if( game.define.GLOBAL_SM.bSetRating )
			return;
				
		CallPopup( game.define.GAME_STATE.POPUP_RATING, "Rating_popup" );
		
		game.define.GLOBAL_SM.bFirstRating = true;
		
		c_data.saveRating();
		
	}
	
	/// <summary>
	/// iOS store callback. The receipt and product id are kept in fields and sent with the iap_item
	/// saved by ShopClick as "lid". A logged-in player's request goes to BUY_HONEY with the access
	/// token, and any other player's goes to BUY_HONEY_NF without it. Unlike the Android path, both
	/// choices run as coroutines.
	/// </summary>
	public void PurchasedComplete_iOS(string Receipt, string id) {
		this.setLoading(true);
		c_util.N_LOG("Sucessful Purchase PurchasedComplete_iOS");
		c_util.N_LOG("GLOBAL_SM.bLogin="+game.define.GLOBAL_SM.bLogin);
		
        ios_purchaseData1 = Receipt;
        ios_purchaseData2 = id;

        Dictionary<string, string> dataDic = new Dictionary<string, string>();
        if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
            dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
        dataDic.Add("device", "ios");
		dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_IOS.ToString() );
		dataDic.Add("receipt", ios_purchaseData1);
		dataDic.Add("iap_item", ios_purchaseData2);
		dataDic.Add("lid", iap_item.ToString());
		
		if( game.define.GLOBAL_SM.bLogin )
			dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
        
		if( game.define.GLOBAL_SM.bLogin ) {
            if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                StartCoroutine(IAPresultPOST_Http(game.define.URL.BUY_HONEY, dataDic));
            else
                StartCoroutine(IAPresultPOST(game.define.URL.BUY_HONEY, dataDic));
        } else {
            if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                StartCoroutine(IAPresultPOST_Http(game.define.URL.BUY_HONEY_NF, dataDic));
            else
                StartCoroutine(IAPresultPOST(game.define.URL.BUY_HONEY_NF, dataDic));
        }
	}
	
	
	/// <summary>
	/// Android store callback. The purchase JSON and signature are kept in fields. The payload then
	/// depends on the store: the Google branch sends signed_data plus signature with device
	/// "android", and the Amazon branch sends the JSON as "receipt" with device "aws" and no
	/// signature.
	/// </summary>
	public void PurchasedComplete_Android(string json, string signature){
		
        c_util.N_LOG("Sucessful Purchase PurchasedComplete_Android");
        c_util.N_LOG("GLOBAL_SM.bLogin="+game.define.GLOBAL_SM.bLogin);

        and_purchaseData1 = json;
        and_purchaseData2 = signature;
		
		this.setLoading(true);
		
		Dictionary<string, string> dataDic = new Dictionary<string, string>();
        if( game.define.GLOBAL_SM.bLogin )
            dataDic.Add("access_token", c_FaceBook.s_userAccessToken);
        if( game.define.GLOBAL_SM.NETWORK_KEY_OR != null )
            dataDic.Add ("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
		
		// Device, version and lid are added only inside these branches, so on any other runtime or
		// platform type the request carries just the token and key fields.
		if( Application.platform == RuntimePlatform.Android )
		{
			if( game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Google )
			{
				dataDic.Add("device", "android");
				dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				dataDic.Add("signed_data", and_purchaseData1);
				dataDic.Add("signature", and_purchaseData2);
				dataDic.Add("lid", iap_item.ToString());
			}
			else if( game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Amazon )
			{
				dataDic.Add("device", "aws");
				dataDic.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString() );
				dataDic.Add("receipt", and_purchaseData1);
				dataDic.Add("lid", iap_item.ToString());
			}
		}
				
		// The endpoint follows the login state, as in the iOS callback: BUY_HONEY with the token
		// and BUY_HONEY_NF without it.
		if( game.define.GLOBAL_SM.bLogin ) {
            if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                StartCoroutine(IAPresultPOST_Http(game.define.URL.BUY_HONEY, dataDic));
            else
                StartCoroutine(IAPresultPOST(game.define.URL.BUY_HONEY, dataDic));
        } else {
            if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                StartCoroutine(IAPresultPOST_Http(game.define.URL.BUY_HONEY_NF, dataDic));
            else
                StartCoroutine(IAPresultPOST(game.define.URL.BUY_HONEY_NF, dataDic));
        }

	}
}
