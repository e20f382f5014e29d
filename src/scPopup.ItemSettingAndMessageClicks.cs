/*
 * Handles button clicks for several scPopup popups: rank life gifts, in-game item use, the
 * settings panel, the item suggestion popup, the friend and message center lists, and two event
 * popups. All handlers except the two event ones first return when a load, a scene load or a popup
 * animation is in progress. Each handler then branches on the clicked GameObject's tag. Network
 * actions build a form with the access token, an optional signed key, the device and the app
 * version, and record retry_type in GLOBAL_SM. They then post either through a coroutine or
 * through a direct call, chosen by BEST_HTTP_HTTPS. Friend actions join uids with commas for
 * c_FaceBook.appRequest, and popup changes close this popup and append the next popup id to
 * GLOBAL_SM.popupSequence.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public partial class scPopup : MonoBehaviour
{
    /// <summary>
    /// rank life choose //rankUI can send a life directly by clicking button
    /// </summary>
    /// <param name="_obj"></param>
    private void clickRankCoin2(GameObject _obj)
    {
        // Ignores the click while GLOBAL_SM reports a load, a scene load or a popup animation
        // start, or while this popup's bAni is set. Clicks during transitions therefore do
        // nothing.
        if (game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart) return;

        string tag = _obj.tag;
        // Everything after the tag's first two characters is parsed as a row index into
        // rankInfoObj. For example, a tag "xx3" gives row 3. int.Parse throws if that remainder is
        // not a number.
        int friendIdx = int.Parse(tag.ToString().Substring(2));

        c_util.L_LOG("friendIdx=" + friendIdx);
        // Searches friendsModel for the entry whose uid equals the rank row's uid for the current
        // level. select_level is 1-based, so level 1 reads rankInfoObj[0]. If no entry matches,
        // ffIdx keeps 0 and that entry's uid is used below.
        int ffIdx = 0;
        for (int j = 0; j < game.define.GLOBAL_SM.friendsModel.Length; j++)
        {
            if (c_xmlLoad.rankInfoObj[game.define.GLOBAL_SM.select_level - 1][friendIdx]["uid"].Equals(game.define.GLOBAL_SM.friendsModel[j].uid))
            {
                ffIdx = j;
                break;
            }
        }
        game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_RANKCOIN2;

        Dictionary<string,string> _query1 = new Dictionary<string, string>();
        _query1.Add("access_token", c_FaceBook.s_userAccessToken);
        // signed_key is added only when GLOBAL_SM holds one. Otherwise the form is sent without
        // it.
        if (game.define.GLOBAL_SM.NETWORK_KEY_OR != null)
        {
            _query1.Add("signed_key",game.define.GLOBAL_SM.NETWORK_KEY_OR);
        }
        _query1.Add("device","android");
        _query1.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
        _query1.Add("target_uid", game.define.GLOBAL_SM.friendsModel[ffIdx].uid);

        // Both transports get the same URL and form. The coroutine version runs through
        // StartCoroutine, while POST is called directly with false as its third argument.
        if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
        {
            StartCoroutine(POST_Http(game.define.URL.COLLECT_FRIEND_BONUS, _query1));
        }
        else
        {
            POST(game.define.URL.COLLECT_FRIEND_BONUS, _query1, false);
        }

        // Two indices are stored because they point into different lists: sendFriendIdx2 is the
        // rank row and sendFriendIdx is the friendsModel slot. sendLifeFlag3 is stored with them
        // for later code to read.
        game.define.GLOBAL_SM.sendFriendIdx2 = friendIdx;
        game.define.GLOBAL_SM.sendFriendIdx = ffIdx;
        game.define.GLOBAL_SM.sendLifeFlag3 = true;
        c_FaceBook.appRequest(game.define.GLOBAL_SM.friendsModel[ffIdx].uid, "Send life!", "Help a friend with an extra life");
    }

    /// <summary>
    /// Uses an in-game item. Logged-in players send a USE_ITEM request, and guests go straight to
    /// buyItem. Both paths use item category 4 and the item index buyitemIdx - 5.
    /// </summary>
    public void clickInGameItemBuy(CardData _carddata)
    {
        if (game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart) return;

        c_util.L_LOG(" clickInGameItemBuy " + game.define.GLOBAL_SM.buyitemIdx);

        // Game.b_ClockState is set before either path is chosen, so it is true even when the
        // player is not logged in.
        Game.b_ClockState = true;

        // The card data is kept on the popup, so it is still available after this method returns
        // and the request is under way.
        _IngameItemBuyCardData = _carddata;

        //ingame item = collect or package = use package 과같음;
        if (game.define.GLOBAL_SM.bLogin)
        {
            game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_USEITEM;

            Dictionary<string, string> _query1 = new Dictionary<string, string>();
            _query1.Add("access_token", c_FaceBook.s_userAccessToken);
            if (game.define.GLOBAL_SM.NETWORK_KEY_OR != null)
            {
                _query1.Add("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
            }
            _query1.Add("device", "android");
            _query1.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
            _query1.Add("target_id", game.define.GLOBAL_SM.buyitemIdx.ToString());

            // item_idx and item_idx2 record which item the request refers to. For example,
            // buyitemIdx 7 gives item_idx2 = 2, the same pair the guest branch passes to buyItem.
            item_idx = 4;
            item_idx2 = game.define.GLOBAL_SM.buyitemIdx - 5;

            if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
            {
                StartCoroutine(useItemPOST_Http(game.define.URL.USE_ITEM, _query1));
            }
            else
            {
                useItemPOST(game.define.URL.USE_ITEM, _query1);
            }
        }
        else
        {
            // Guest path: passes 0 for the first two arguments, with category 4 and the same
            // buyitemIdx - 5 offset as the logged-in branch.
            buyItem(0, 0, 4, game.define.GLOBAL_SM.buyitemIdx - 5);
        }
    }

    /// <summary>
    /// Applies one settings action chosen by a substring of the tag. The first matching branch
    /// wins, and c_data.saveOptionData runs after every branch, including unmatched tags and the
    /// login, logout, quit and retry paths.
    /// </summary>
    public void SettingClick(GameObject _obj)
    {
        if (game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart) return;

        c_util.L_LOG(" SettingClick " + game.define.GAME_STATE.CURRENT_STATE);

        string m_tag = _obj.tag;
        c_util.N_LOG("m_tag=" + m_tag);

        // The click sound plays before any toggle runs. Turning effects off therefore still sounds
        // this click, and turning them on does not.
        if (game.define.GLOBAL_SM.EFF_ON)
        {
            AudioController.Play(SOUND_TYPE.COMMON_EFF2);
        }

        // The "on" and "off" tag variants of each setting run identical toggle code, so either
        // button flips the current value instead of forcing it.
        if (m_tag.ToString().Contains("setting_bgon"))
        {
            if (game.define.GLOBAL_SM.BG_ON == true)
            {
                game.define.GLOBAL_SM.BG_ON = false;

                // In each two-element button array, element 0 is the one shown while the setting
                // is off and element 1 is shown while it is on.
                bgBtn[0].SetActive(true);
                bgBtn[1].SetActive(false);

                // Only the GAME_START state counts as in-game. Every other state stops or starts
                // the lobby music instead.
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START)
                {
                    AudioController.Stop(SOUND_TYPE.INGAME_BGM);
                }
                else
                {
                    AudioController.Stop(SOUND_TYPE.LOBBY_BGM);
                }
            }
            else
            {
                game.define.GLOBAL_SM.BG_ON = true;

                bgBtn[0].SetActive(false);
                bgBtn[1].SetActive(true);

                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_BGM);
                }
                else
                {
                    AudioController.Play(SOUND_TYPE.LOBBY_BGM);
                }
            }
        }
        else if (m_tag.ToString().Contains("setting_bgoff"))
        {
            if (game.define.GLOBAL_SM.BG_ON == true)
            {
                game.define.GLOBAL_SM.BG_ON = false;

                bgBtn[0].SetActive(true);
                bgBtn[1].SetActive(false);
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START)
                {
                    AudioController.Stop(SOUND_TYPE.INGAME_BGM);
                }
                else
                {
                    AudioController.Stop(SOUND_TYPE.LOBBY_BGM);
                }
            }
            else
            {
                game.define.GLOBAL_SM.BG_ON = true;

                bgBtn[0].SetActive(false);
                bgBtn[1].SetActive(true);
                if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START)
                {
                    AudioController.Play(SOUND_TYPE.INGAME_BGM);
                }
                else
                {
                    AudioController.Play(SOUND_TYPE.LOBBY_BGM);
                }
            }
        }
        else if (m_tag.ToString().Contains("setting_effon"))
        {
            if (game.define.GLOBAL_SM.EFF_ON == true)
            {
                game.define.GLOBAL_SM.EFF_ON = false;
                effBtn[0].SetActive(true);
                effBtn[1].SetActive(false);
            }
            else
            {
                game.define.GLOBAL_SM.EFF_ON = true;
                effBtn[0].SetActive(false);
                effBtn[1].SetActive(true);
            }
        }
        else if (m_tag.ToString().Contains("setting_effoff"))
        {
            if (game.define.GLOBAL_SM.EFF_ON == true)
            {
                game.define.GLOBAL_SM.EFF_ON = false;
                effBtn[0].SetActive(true);
                effBtn[1].SetActive(false);
            }
            else
            {
                game.define.GLOBAL_SM.EFF_ON = true;
                effBtn[0].SetActive(false);
                effBtn[1].SetActive(true);
            }
        }
        else if (m_tag.ToString().Contains("setting_notion"))
        {
            // Notification toggles also go to m_notificationCheck, which cancels or schedules
            // local notifications to match NOTI_ON.
            if (game.define.GLOBAL_SM.NOTI_ON == true)
            {
                game.define.GLOBAL_SM.NOTI_ON = false;
                notiBtn[0].SetActive(true);
                notiBtn[1].SetActive(false);
                //local notification;
                m_notificationCheck.CancelNoti();
            }
            else
            {
                game.define.GLOBAL_SM.NOTI_ON = true;
                notiBtn[0].SetActive(false);
                notiBtn[1].SetActive(true);
                //local notification;
                m_notificationCheck.SetNotification();
            }
        }
        else if (m_tag.ToString().Contains("setting_notioff"))
        {
            if (game.define.GLOBAL_SM.NOTI_ON == true)
            {
                game.define.GLOBAL_SM.NOTI_ON = false;
                notiBtn[0].SetActive(true);
                notiBtn[1].SetActive(false);
                //local notification;
                m_notificationCheck.CancelNoti();
            }
            else
            {
                game.define.GLOBAL_SM.NOTI_ON = true;
                notiBtn[0].SetActive(false);
                notiBtn[1].SetActive(true);
                //local notification;
                m_notificationCheck.SetNotification();
            }
        }
        else if (m_tag.ToString().Contains("setting_login"))
        {
            // Clears queued popups before closing so no queued popup reopens on top of the login
            // flow. Setting bLoadingScene makes every guarded click handler here ignore input
            // until it is cleared.
            game.define.GLOBAL_SM.popupSequence.Clear();
            this.ClosePopup();

            game.define.GLOBAL_SM.currentKeyCnt = 0;
            game.define.GLOBAL_SM.blifeTimeChk = false;
            c_FaceBook.loginToFacebook();
            game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_LOGIN;

            game.define.GLOBAL_SM.bLoadingScene = true;
            setLoading(false);
            // Loads LoadingScene additively, so the current scene stays loaded underneath it.
            Application.LoadLevelAdditive("LoadingScene");
        }
        else if (m_tag.ToString().Contains("setting_logout"))
        {
            // Logout resets more state than login: it also clears both event flags and sets
            // life_time_tick back to 1200 before calling c_FaceBook.Logout.
            game.define.GLOBAL_SM.popupSequence.Clear();
            this.ClosePopup();

            game.define.GLOBAL_SM.blifeTimeChk = false;
            game.define.GLOBAL_SM.Jewel_Event = false;
            game.define.GLOBAL_SM.Valentineday_Event = false;
            game.define.CONST_VALUE.life_time_tick = 1200;

            game.define.GLOBAL_SM.currentKeyCnt = 0;
            c_FaceBook.Logout();
            game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_LOGOUT;

            game.define.GLOBAL_SM.bLoadingScene = true;
            setLoading(false);
            Application.LoadLevelAdditive("LoadingScene");
        }
        else if (m_tag.ToString().Contains("setting_quit"))
        {
            // During a sync event with SYNC_EVENT_MODE on, the quit is marked in bSync_Event_Quit
            // before the game ends.
            if (game.define.CONST_VALUE.SYNC_EVENT_MODE && game.define.GLOBAL_SM.Sync_Event)
            {
                game.define.GLOBAL_SM.bSync_Event_Quit = true;
            }

            game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_QUIT;
            game.define.GLOBAL_SM.bLoadingScene = true;
            Game.b_retry = false;

            // The mission state is read from the mission window before Game.TestQuit, so the
            // result is stored while the game is still running.
            game.define.GLOBAL_SM.Mission_Result = Game.C_missionInfoWindow.getMissionState();

            c_util.L_LOG(" GLOBAL_SM.lifeCnt " + game.define.GLOBAL_SM.lifeCnt);
            Game.TestQuit();
        }
        else if (m_tag.ToString().Contains("setting_retry"))
        {
            if (game.define.CONST_VALUE.SYNC_EVENT_MODE && game.define.GLOBAL_SM.Sync_Event)
            {
                game.define.GLOBAL_SM.bSync_Event_Quit = true;
            }

            // Works on a copy of coinCnt and subtracts the cost of each equipped magic tool: id 1
            // costs 2000, id 2 costs 3000, id 3 costs 3500, and any other id costs nothing. For
            // example, tools 1 and 3 with 5000 coins give -500, which forces a quit, while 6000
            // coins leave 500 and the retry goes ahead.
            int my_coin = game.define.GLOBAL_SM.coinCnt;

            if (game.define.GAME_STATE.MAGIC_TOOL_IID.Length > 0)
            {
                for (int ii = 0; ii < game.define.GAME_STATE.MAGIC_TOOL_IID.Length; ii++)
                {
                    if (game.define.GAME_STATE.MAGIC_TOOL_IID[ii] > 0)
                    {
                        switch (game.define.GAME_STATE.MAGIC_TOOL_IID[ii])
                        {
                            case 1: my_coin -= 2000; break;
                            case 2: my_coin -= 3000; break;
                            case 3: my_coin -= 3500; break;
                        }
                    }
                }
            }

            // When the tools cannot be paid for, coinCnt is left unchanged, the game ends through
            // TestQuit, and Game.b_retry is not set on this path.
            if (my_coin < 0)
            { //강제퇴장 -> 원래 인게임화면에서 lobby화면으로 넘어감;
                game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_QUIT;
                game.define.GLOBAL_SM.bLoadingScene = true;

                game.define.GLOBAL_SM.Mission_Result = Game.C_missionInfoWindow.getMissionState();
                Game.TestQuit();
            }
            else
            {
                // The reduced coin count is written back only when it is not negative. The next
                // popup then depends on lives: below 1 queues the need-more-lives popup, otherwise
                // the play popup.
                game.define.GLOBAL_SM.coinCnt = my_coin;
                Game.b_retry = true;

                if (game.define.GLOBAL_SM.lifeCnt < 1)
                {
                    ClosePopup();
                    game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_NEEDMORELIVES);
                }
                else
                {
                    ClosePopup();
                    game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_PLAYPOPUP);
                }
            }
        }
        else if (m_tag.ToString().Contains("lobby_login"))
        {
            // Login from the lobby. The guest flag is cleared on scLobby only outside GAME_LOAD,
            // and unlike setting_login this branch neither closes the popup nor resets
            // currentKeyCnt.
            game.define.GLOBAL_SM.popupSequence.Clear();

            // scLobby.Instance is not touched while the state is GAME_LOAD.
            if (game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_LOAD)
            {
                scLobby.Instance.setGuest(false);
            }

            game.define.GLOBAL_SM.blifeTimeChk = false;
            c_FaceBook.loginToFacebook();
            game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_LOGIN;

            game.define.GLOBAL_SM.bLoadingScene = true;
            setLoading(false);
            SceneManager.LoadScene("LoadingScene", LoadSceneMode.Additive);
        }
        else if (m_tag.ToString().Contains("setting_fanpage"))
        {
            // Opens one of two external pages, chosen by whether the state is GAME_LOAD.
            if (game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_LOAD)
            {
                Application.OpenURL("https://support.example/hc/en-us/categories/204626307-Solitaire-in-Wonderland");
            }
            else
            {
                Application.OpenURL("https://fanpage.example/solitaireinwonderland");
            }
        }

        c_data.saveOptionData();
    }

    /// <summary>
    /// Handles the pre-game item suggestion popup. Tags here are compared with Equals, so only
    /// exact tag names match.
    /// </summary>
    public void SuggestionClick(GameObject _obj)
    {
        if (game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart) return;

        if (game.define.GLOBAL_SM.EFF_ON)
        {
            AudioController.Play(SOUND_TYPE.COMMON_EFF2);
        }

        string tag = _obj.tag;

        if (tag.ToString().Equals("suggestion_no"))
        {
            gotoGame();
        }
        else if (tag.ToString().Equals("suggestion_tryit"))
        {
            // Coin purchase: the tool id is suggestion_item_sel + 1, and the price comes from
            // minishop_price at that same index. For example, selection 0 equips tool 1 at
            // minishop_price[1]. Coins are deducted locally, with no network request.
            if (game.define.GLOBAL_SM.coinCnt >= this.minishop_price[this.suggestion_item_sel + 1])
            {
                game.define.GAME_STATE.MAGIC_TOOL_IID[0] = this.suggestion_item_sel + 1;
                game.define.GLOBAL_SM.coinCnt -= this.minishop_price[this.suggestion_item_sel + 1];

                // The lobby coin label is refreshed only outside a running game.
                if (game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START)
                {
                    scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
                }
                gotoGame();
            }
            else
            {
                ClosePopup();
                game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_NEEDMORECOINS);
            }
        }
        else if (tag.ToString().Equals("suggestion_close"))
        {
            gotoGame();
        }
        else if (tag.ToString().Equals("suggestion_goshop"))
        {
            ClosePopup();
            game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_MAGICSHOP);
        }
        else if (tag.ToString().Equals("suggestion_buy"))
        {
            // jewelCnt is kept encoded and is decoded before the comparison. The jewel store
            // arrays are indexed by suggestion_item_sel directly, without the + 1 used for coins.
            if (EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.PETESSTORE_PRICE[this.suggestion_item_sel])
            {
                // The popup is closed before either the exchange request or the local purchase
                // runs.
                ClosePopup();

                if (game.define.GLOBAL_SM.bLogin)
                {
                    Dictionary<string, string> _query1 = new Dictionary<string, string>();
                    _query1.Add("access_token", c_FaceBook.s_userAccessToken);
                    if (game.define.GLOBAL_SM.NETWORK_KEY_OR != null)
                    {
                        _query1.Add("signed_key", game.define.GLOBAL_SM.NETWORK_KEY_OR);
                    }
                    _query1.Add("device", "android");
                    _query1.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
                    _query1.Add("target_item", "item");
                    _query1.Add("target_id", game.define.SHOP.PETESSTORE_IID[this.suggestion_item_sel].ToString());

                    // item_idx 2 and the selection index identify the bought item.
                    // buyshop_target_item and buyshop_target_id repeat the form values in
                    // GLOBAL_SM together with retry_type.
                    item_idx = 2;
                    item_idx2 = this.suggestion_item_sel;

                    game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_BUYSHOP;
                    game.define.GLOBAL_SM.buyshop_target_item = "item";
                    game.define.GLOBAL_SM.buyshop_target_id = game.define.SHOP.PETESSTORE_IID[this.suggestion_item_sel].ToString();

                    if (game.define.CONST_VALUE.BEST_HTTP_HTTPS)
                    {
                        StartCoroutine(exchangePOST_Http(game.define.URL.EXCHANGE, _query1));
                    }
                    else
                    {
                        exchangePOST(game.define.URL.EXCHANGE, _query1);
                    }
                }
                else
                {
                    // Guest path: the jewel price is passed to buyItem, with category 2 and the
                    // selection index.
                    buyItem(game.define.SHOP.PETESSTORE_PRICE[this.suggestion_item_sel], 0, 2, this.suggestion_item_sel);
                }
            }
            else
            {
                ClosePopup();
                game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_NEEDMOREJEWELS);
            }
        }
    }

    /// <summary>
    /// Handles the friend help list, the rank list and the message center. Tags are matched in
    /// order; "t_" is a substring test, so it is checked after the exact "help_sendtoall" match.
    /// </summary>
    public void MessageClick(GameObject _obj)
    {
        if (game.define.GLOBAL_SM.bLoading || bAni || game.define.GLOBAL_SM.bLoadingScene || game.define.GLOBAL_SM.bPopupAniStart) return;

        if (game.define.GLOBAL_SM.EFF_ON)
        {
            AudioController.Play(SOUND_TYPE.COMMON_EFF2);
        }

        string m_tag = _obj.tag;
        c_util.L_LOG("m_tag=" + m_tag);

        if (m_tag.ToString().Equals("help_sendtoall"))
        {
            // uids starts as null, and C# string concatenation treats null as empty, so the first
            // += yields just the uid.
            string uids = null;
            bool list_check = false;

            // At most the first 48 friendsModel2 entries are considered. Firend_help_select is
            // read by the same index, so it runs parallel to friendsModel2.
            int _loop = game.define.GLOBAL_SM.friendsModel2.Length > 48 ? 48 : game.define.GLOBAL_SM.friendsModel2.Length;

            for (int i = 0; i < _loop; i++)
            {
                if (Firend_help_select[i])
                {
                    if (i == 0)
                    {
                        uids += game.define.GLOBAL_SM.friendsModel2[i].uid;
                    }
                    else
                    {
                        uids += "," + game.define.GLOBAL_SM.friendsModel2[i].uid;
                    }
                    list_check = true;
                }
            }

            // The request is sent only when at least one friend is selected, but the popup closes
            // either way.
            if (list_check == true)
            {
                c_FaceBook.appRequest(uids, "Send life!", "Help a friend with an extra life");
            }

            ClosePopup();
        }
        else if (m_tag.ToString().Contains("t_"))
        {
            // The tag suffix is a friend index, and each slot row holds three friends. The slot is
            // idx / 3 and the column is idx % 3, which picks ask_chk1, ask_chk2 or ask_chk3. For
            // example, index 7 toggles ask_chk2 in slot 2.
            int help_idx = int.Parse(m_tag.ToString().Substring(2));
            UISprite[] pChk = help_Friend_slot[help_idx / 3].GetComponentsInChildren<UISprite>();
            // listcheck becomes true only when a selection is cleared. It decides which send label
            // is shown below.
            bool listcheck = false;

            for (int i = 0; i < pChk.Length; i++)
            {
                if (pChk[i].tag == "ask_chk1")
                {
                    if (help_idx % 3 == 0)
                    {
                        if (Firend_help_select[help_idx] == true)
                        {
                            // Alpha 0 hides the check mark and alpha 1 shows it. The selection
                            // flag is flipped together with the mark.
                            pChk[i].alpha = 0.0f;
                            Firend_help_select[help_idx] = false;
                            listcheck = true;
                        }
                        else
                        {
                            pChk[i].alpha = 1.0f;
                            Firend_help_select[help_idx] = true;
                        }
                    }
                }
                else if (pChk[i].tag == "ask_chk2")
                {
                    if (help_idx % 3 == 1)
                    {
                        if (Firend_help_select[help_idx] == true)
                        {
                            pChk[i].alpha = 0.0f;
                            Firend_help_select[help_idx] = false;
                            listcheck = true;
                        }
                        else
                        {
                            pChk[i].alpha = 1.0f;
                            Firend_help_select[help_idx] = true;
                        }
                    }
                }
                else if (pChk[i].tag == "ask_chk3")
                {
                    if (help_idx % 3 == 2)
                    {
                        if (Firend_help_select[help_idx] == true)
                        {
                            pChk[i].alpha = 0.0f;
                            Firend_help_select[help_idx] = false;
                            listcheck = true;
                        }
                        else
                        {
                            pChk[i].alpha = 1.0f;
                            Firend_help_select[help_idx] = true;
                        }
                    }
                }
            }

            // After a deselection the button switches to the txt_send2 sprite with x scale 80,
            // placed at -50 * NGUI_SCALE.
            if (listcheck == true)
            {
                if (help_txt_send != null)
                {
                    help_txt_send.GetComponent<UISprite>().spriteName = "txt_send2";
                    help_txt_send.transform.localScale = new Vector3(80, help_txt_send.transform.localScale.y, help_txt_send.transform.localScale.z);
                    help_txt_send.transform.position = new Vector3(-50 * game.define.CONST_VALUE.NGUI_SCALE, help_txt_send.transform.position.y, help_txt_send.transform.position.z);
                }
            }
            else
            {
                // After a selection, the button switches to txt_sendall only when every entry of
                // Firend_help_select is true. Otherwise the label stays as it was.
                for (int h = 0; h < Firend_help_select.Count; h++)
                {
                    if (Firend_help_select[h] == false)
                    {
                        listcheck = true;
                        break;
                    }
                }

                if (!listcheck)
                {
                    if (help_txt_send != null)
                    {
                        help_txt_send.GetComponent<UISprite>().spriteName = "txt_sendall";
                        help_txt_send.transform.localScale = new Vector3(124, help_txt_send.transform.localScale.y, help_txt_send.transform.localScale.z);
                        help_txt_send.transform.position = new Vector3(-69 * game.define.CONST_VALUE.NGUI_SCALE, help_txt_send.transform.position.y, help_txt_send.transform.position.z);
                    }
                }
            }
        }
        else if (m_tag.ToString().Contains("rank_sendall"))
        {
            string uids = null;
            bool list_sendall = false;

            // Takes at most 49 of the ranked entries and skips the player's own uid and null uids.
            // Each added uid is followed by a comma.
            int _loop = game.define.GLOBAL_SM.s_numOfRankinList > 49 ? 49 : game.define.GLOBAL_SM.s_numOfRankinList;

            for (int i = 0; i < _loop; i++)
            {
                if (game.define.GLOBAL_SM.friendsModel[i].uid != game.define.GLOBAL_SM.myUID &&
                    game.define.GLOBAL_SM.friendsModel[i].uid != null)
                {
                    uids += game.define.GLOBAL_SM.friendsModel[i].uid + ",";
                    list_sendall = true;
                }
            }

            if (list_sendall == true)
            {
                c_FaceBook.appRequest(uids, "Send life!", "Help a friend with an extra life");
            }

            ClosePopup();
        }

        //event center;
        else if (m_tag.ToString().Equals("mc_send_all"))
        {
            // mc_send_all only closes the popup.
            ClosePopup();
        }
        else if (m_tag.ToString().Equals("mc_life_send"))
        {
            // Sets requestLifeFlag, sends the request to keyStrRequest, and then passes the
            // request index and count to messageCenterControll with mode 0.
            game.define.GLOBAL_SM.requestLifeFlag = true;
            c_FaceBook.appRequest(keyStrRequest, "Ask your friends for extra lives", "I need extra life in Solitaire in Wonderland.");
            messageCenterControll(0, IdxRequest, cntRequest); //fridgepack = 0, send = 1;
        }
        else if (m_tag.ToString().Equals("mc_coin_gave"))
        {
            messageCenterControll(0, IdxCoin, cntCoin); //fridgepack = 0, send = 1;
        }
        else if (m_tag.ToString().Equals("mc_life_gave"))
        {
            game.define.GLOBAL_SM.sendLifeFlag = true;
            // Accepting lives adds cntNormal to lifeCnt locally and updates the lobby display
            // before the request goes to keyStrNormal. keyStrNormal is also rewritten by the
            // ask_lives branch.
            game.define.GLOBAL_SM.lifeCnt += cntNormal;

            scLobby.Instance.setLife(game.define.GLOBAL_SM.lifeCnt);
            c_FaceBook.appRequest(keyStrNormal, "Ask your friends for extra lives", "I need extra life in Solitaire in Wonderland.");
            messageCenterControll(0, IdxNormal, cntNormal); //fridgepack = 0, send = 1;
        }
        else if (m_tag.ToString().Equals("mc_key_send"))
        {
            // Each message center branch sets its own GLOBAL_SM flag before its app request and
            // then hands its own index and count fields to messageCenterControll.
            game.define.GLOBAL_SM.sendKeyFlag = true;
            c_FaceBook.appRequest(keyStrKey, "Check key from" + game.define.GLOBAL_SM.myInfo.firstName, "Sending key to cloud away");
            messageCenterControll(0, IdxKey, cntKey_request); //fridgepack = 0, send = 1;
        }
        else if (m_tag.ToString().Equals("mc_booster"))
        {
            game.define.GLOBAL_SM.boosterFlag = true;
            c_FaceBook.appRequest(keyStrBooster, "More cards for you! Can you send back?", "Send more cards!");
            messageCenterControll(0, IdxBooster, cntBooster); //fridgepack = 0, send = 1;
        }
        else if (m_tag.ToString().Equals("mc_item_send"))
        {
            messageCenterControll(0, IdxResponse, cntResponse); //fridgepack = 0, send = 1;
        }
        else if (m_tag.ToString().Equals("mc_invite"))
        {
            game.define.GLOBAL_SM.inviteFlag = true;
            string _strB = null;
            // Invites go to the first 49 entries of inviteObj at most. mc_invite2 covers the
            // entries from index 49 onward.
            int _Loop = c_xmlLoad.inviteObj.Count;
            if (_Loop > 49) _Loop = 49;
            for (int _a = 0; _a < _Loop; _a++)
            {
                if (_a == 0)
                {
                    _strB = c_xmlLoad.inviteObj[_a]["uid"];
                }
                else
                {
                    _strB = _strB + "," + c_xmlLoad.inviteObj[_a]["uid"];
                }
            }
            c_FaceBook.appRequest(_strB, "I want you to play Solitaire in Wonderland. Click here to play now!", "Invite your friend to play Solitaire in Wonderland");
            // Invite branches pass mode 1 with a count of 1, unlike the mode-0 branches above.
            messageCenterControll(1, IdxInvite, 1); //fridgepack = 0, send = 1;
        }
        else if (m_tag.ToString().Equals("mc_invite2"))
        {
            game.define.GLOBAL_SM.inviteFlag = true;
            string _strB = null;
            // Reads cntInvite2 entries starting at index 49. For example, cntInvite2 = 3 sends to
            // entries 49, 50 and 51.
            for (int _a = 0; _a < cntInvite2; _a++)
            {
                if (_a == 0)
                {
                    _strB = c_xmlLoad.inviteObj[_a + 49]["uid"];
                }
                else
                {
                    _strB = _strB + "," + c_xmlLoad.inviteObj[_a + 49]["uid"];
                }
            }
            c_FaceBook.appRequest(_strB, "I want you to play Solitaire in Wonderland. Click here to play now!", "Invite your friend to play Solitaire in Wonderland");
            messageCenterControll(1, IdxInvite2, 1); //fridgepack = 0, send = 1;
        }
        else if (m_tag.ToString().Equals("rank_invite"))
        {
            // Without the user-friends permission, no invite is sent. The click is recorded in
            // bGamePermissionClick and a permission check is started instead.
            if (c_FaceBook.isPermissionUserFriends)
            {
                game.define.GLOBAL_SM.inviteFlag = true;
                string _strB = null;
                int _Loop = c_xmlLoad.inviteObj.Count;
                if (_Loop > 49) _Loop = 49;
                for (int _a = 0; _a < _Loop; _a++)
                {
                    if (_a == 0)
                    {
                        _strB = c_xmlLoad.inviteObj[_a]["uid"];
                    }
                    else
                    {
                        _strB = _strB + "," + c_xmlLoad.inviteObj[_a]["uid"];
                    }
                }
                c_FaceBook.appRequest(_strB, "I want you to play Solitaire in Wonderland. Click here to play now!", "Invite your friend to play Solitaire in Wonderland");
            }
            else
            {
                game.define.GLOBAL_SM.bGamePermissionClick = true;
                c_FaceBook.checkUserFriendsPermission();
            }
        }
        else if (m_tag.ToString().Equals("ask_card"))
        {
            bool list_check = false;
            // keyStrBoosterRequest is reset so it holds only this selection. It stays in the field
            // after the method returns.
            keyStrBoosterRequest = null;

            int _loop = game.define.GLOBAL_SM.friendsModel2.Length > 48 ? 48 : game.define.GLOBAL_SM.friendsModel2.Length;

            for (int i = 0; i < _loop; i++)
            {
                if (Firend_help_select[i])
                {
                    if (i == 0)
                    {
                        keyStrBoosterRequest += game.define.GLOBAL_SM.friendsModel2[i].uid;
                    }
                    else
                    {
                        keyStrBoosterRequest += "," + game.define.GLOBAL_SM.friendsModel2[i].uid;
                    }
                    list_check = true;
                }
            }

            if (list_check == true)
            {
                game.define.GLOBAL_SM.boosterRequestFlag = true;
                c_FaceBook.appRequest(keyStrBoosterRequest, "I need more cards in Solitaire.", "Ask your friends for extra cards");
            }

            ClosePopup();
        }
        else if (m_tag.ToString().Equals("ask_lives"))
        {
            bool list_check = false;
            // keyStrNormal is reset and rebuilt from the current selection, replacing whatever
            // list the message center stored there.
            keyStrNormal = null;

            int _loop = game.define.GLOBAL_SM.friendsModel2.Length > 48 ? 48 : game.define.GLOBAL_SM.friendsModel2.Length;

            for (int i = 0; i < _loop; i++)
            {
                if (Firend_help_select[i])
                {
                    if (i == 0)
                    {
                        keyStrNormal = game.define.GLOBAL_SM.friendsModel2[i].uid;
                    }
                    else
                    {
                        keyStrNormal = keyStrNormal + "," + game.define.GLOBAL_SM.friendsModel2[i].uid;
                    }

                    list_check = true;
                }
            }

            if (list_check == true)
            {
                game.define.GLOBAL_SM.sendLifeFlag = true;
                c_FaceBook.appRequest(keyStrNormal, "Ask your friends for extra lives", "Can you send me a life in Solitaire in Wonderland");
            }

            ClosePopup();
        }
    }

    #region AD EVENT

    /// <summary>
    /// Handles the mobile event popup. It has no loading guard, and its tags are tested with
    /// separate ifs; the tags are distinct, so at most one branch runs.
    /// </summary>
    public void Mobile_EventClick(GameObject _obj)
    {
        string m_tag = _obj.tag;

        if (m_tag.ToString().Equals("mobile_event_check"))
        {
            // Flips the visibility of the mobile_reward_check object. This checkbox state is read
            // when "later" is clicked.
            if (mobile_reward_check.activeSelf == true)
            {
                mobile_reward_check.SetActive(false);
            }
            else
            {
                mobile_reward_check.SetActive(true);
            }
        }

        if (m_tag.ToString().Equals("mobile_event_later"))
        {
            // With the checkbox shown, m_eventTime is set one day ahead of now; otherwise it is
            // set to now. The value is saved through c_data before the popup closes.
            if (mobile_reward_check.activeSelf == true)
            {
                game.define.GLOBAL_SM.m_eventTime = System.DateTime.Now.AddDays(1);
            }
            else
            {
                game.define.GLOBAL_SM.m_eventTime = System.DateTime.Now;
            }
            c_data.saveMobileEvent();

            ClosePopup();
        }

        // This tag toggles the same checkbox object as mobile_event_check.
        if (m_tag.ToString().Equals("mobile_reward_check"))
        {
            if (mobile_reward_check.activeSelf == true)
            {
                mobile_reward_check.SetActive(false);
            }
            else
            {
                mobile_reward_check.SetActive(true);
            }
        }

        if (m_tag.ToString().Equals("mobile_event_share"))
        {
            ClosePopup();
        }
    }

    /// <summary>
    /// Handles the Halloween event popup. It has no loading guard: one tag toggles
    /// halloween_reward_check, and the share tag only closes the popup.
    /// </summary>
    public void Halloween_EventClick(GameObject _obj)
    {
        string m_tag = _obj.tag;

        if (m_tag.ToString().Equals("halloween_reward_check"))
        {
            if (halloween_reward_check.activeSelf == true)
            {
                halloween_reward_check.SetActive(false);
            }
            else
            {
                halloween_reward_check.SetActive(true);
            }
        }

        if (m_tag.ToString().Equals("halloween_event_share"))
        {
            ClosePopup();
        }
    }

    #endregion
}
