/*
 * Builds and fills the shop, help, tutorial, item-buy and settings popups. Each Draw method (all
 * but DrawTutorialHelpHighlight, and DrawTutorialHelp on its highlight path) returns at once while
 * GLOBAL_SM.bShowpopup is set. Otherwise it calls CallPopup with a GAME_STATE popup id and a popup
 * name, then looks up the popup's objects by name or path with GameObject.Find and sets labels,
 * sprites and visibility from SHOP, GLOBAL_SM and Game flags. The tutorial pages, arrows and page
 * label are kept in shared fields. DrawTutorialHelp, DrawTutorialHelpHighlight and DrawIngameHelp
 * fill those fields, and TutorialHelpClick moves between the pages, so a Draw method must run
 * before the clicks. GameObject.Find only returns active objects, so every lookup here happens
 * before the code hides that object.
 */
#region

using System;
using game.define;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

public partial class scPopup : MonoBehaviour
{
    /// <summary>
    /// Shows the magic shop. It binds six buy buttons, items and pictures by 1-based names and
    /// writes each slot's price. For each item already owned, it hides the buy button and swaps the
    /// picture to its selected sprite. Items 2 to 5 are then hidden, so only the first two stay on
    /// screen.
    /// </summary>
    public void
    DrawMagicShoppopup    ()
    {
        c_util.N_LOG ("DrawMagicShoppopup");
        // Returns while another popup is shown, so this one does not open over it.
        if (GLOBAL_SM.bShowpopup)
        {
           
            return;
        }
        CallPopup (GAME_STATE.POPUP_MAGICSHOP, "13_magicshop");
        magicshopPage = 0; // 스크롤 초기화

        // 구매버튼 바인딩
        magic_buy_btn = null;
        magic_item = null;
        magic_item_pic = null;
        // The arrays are made anew on each draw, so they never hold references from an earlier
        // copy of the popup.
        magic_buy_btn = new GameObject[6];
        magic_item = new GameObject[6];
        magic_item_pic = new GameObject[6];
	    for (int i = 0; i < 6; i++)
	    {
		    // Names are 1-based: i = 0 looks up "btn_buy_1". All six buttons must exist, because
		    // GameObject.Find returns null for a missing name and the label lookup below would
		    // then throw a NullReferenceException.
		    magic_buy_btn [i] = GameObject.Find ("btn_buy_" + (i + 1));
		    magic_item [i] = GameObject.Find ("magic_item_" + (i + 1));
            magic_item_pic[i] = GameObject.Find("magic_item_pic_" + (i + 1));
            // Slot i shows PETESSTORE_PRICE[i], so the price table and the button order must stay
            // in step.
            magic_buy_btn[i].GetComponentInChildren<UILabel>().text = SHOP.PETESSTORE_PRICE[i].ToString();
	    }

		#region 구매한 버튼 비활성화

	    // Each owned flag maps to a fixed slot: HOLD_PLUS is 0, HIGHLIGHT 1, LIFEUP 2, COINUP 3,
	    // FLIP 4 and SCOREUP 5.
	    if (SHOP.SHOP_PURCHASED [SHOP.HOLD_PLUS] == true)
	    {
		    magic_buy_btn [0].SetActive (false);
            magic_item_pic[0].GetComponent<UISprite>().spriteName = "bg_magicshop_holdplus_Sel";
        }
	    if (SHOP.SHOP_PURCHASED [SHOP.HIGHLIGHT] == true)
	    {
		    magic_buy_btn [1].SetActive (false);
            magic_item_pic[1].GetComponent<UISprite>().spriteName = "bg_magicshop_hightlight_sel";
        }
	    // Slot 2 counts as owned when any of the three energy flags is on, not only when LIFEUP
	    // was bought.
	    if (SHOP.MORE_ENERGY_ON || SHOP.ONEDAY_ENERGY_ON || SHOP.INFINITE_ENERGY_ON || SHOP.SHOP_PURCHASED [SHOP.LIFEUP] == true)
	    {
            // MORE_ENERGY_ON is also written into SHOP_PURCHASED[LIFEUP], so code that reads only
            // the purchased flag sees the item as owned.
            if (SHOP.MORE_ENERGY_ON == true)
            {
                SHOP.SHOP_PURCHASED[SHOP.LIFEUP] = true;
            }
		    magic_buy_btn [2].SetActive (false);
            magic_item_pic[2].GetComponent<UISprite>().spriteName = "bg_magicshop_lifeup_Sel";
        }
	    if (SHOP.SHOP_PURCHASED [SHOP.COINUP] == true)
	    {
		    magic_buy_btn [3].SetActive (false);
            magic_item_pic[3].GetComponent<UISprite>().spriteName = "bg_magicshop_coinup_sel";
        }
	    if (SHOP.SHOP_PURCHASED [SHOP.FLIP] == true)
	    {
		    magic_buy_btn [4].SetActive (false);
            magic_item_pic[4].GetComponent<UISprite>().spriteName = "bg_magicshop_flip_sel";
        }
	    if (SHOP.SHOP_PURCHASED [SHOP.SCOREUP] == true)
	    {
		    magic_buy_btn [5].SetActive (false);
            magic_item_pic[5].GetComponent<UISprite>().spriteName = "bg_magicshop_scoreup_sel";
        }
		#endregion

		// This runs after the owned-state pass, so slots 2 to 5 are hidden whatever their purchase
		// state.
		for (int i = 3; i < 6; i++)
		{
			magic_item [i].SetActive (false);
		}
        magic_item[2].SetActive(false);
       
    }
    
    /// <summary>
    /// Shows the heart shop in one of two layouts, chosen by CONST_VALUE.LIFE_STORE_UPDATE. The
    /// update layout has three buttons, and the other layout has six buttons that are hidden by the
    /// energy flags and the life count. Both layouts end by choosing between the login button and
    /// the ask button.
    /// </summary>
    public void
    DrawLifeStorepopup    ()
    {
        c_util.N_LOG ("DrawLifeStorepopup");
        if (GLOBAL_SM.bShowpopup)
        {
           
            return;
        }
        if (CONST_VALUE.LIFE_STORE_UPDATE)
        {
            // With infinite energy on, the update layout is not opened at all, and the login/ask
            // toggle at the end is skipped too.
            if(SHOP.INFINITE_ENERGY_ON)
            return;
            
            CallPopup(GAME_STATE.POPUP_HEARTSHOP, "14_heartshop 2");
            life_buy_btn = null;
            life_buy_btn = new GameObject[3];

            for (int i = 0; i < 3; i++)
            {
                // This yields "Price_btn01" to "Price_btn03". The "0" is fixed in the string, so
                // it only works for single-digit button numbers.
                life_buy_btn[i] = GameObject.Find("Price_btn0" + (i + 1));
            }

            for (int i = 0; i < 3; i++)
            {
                // The price index is offset by 6: button 1 shows LIFESTORE_UPDATE_PRICE[6] and
                // button 3 shows [8].
                GameObject.Find("Price_btn0" + (i + 1) + "/label_price").GetComponent<UILabel>().text = SHOP.LIFESTORE_UPDATE_PRICE[i + 6].ToString();

            }

        }
        else
        {
            CallPopup(GAME_STATE.POPUP_HEARTSHOP, "14_heartshop");

            // 바인딩
            life_buy_btn = null;
            life_buy_btn = new GameObject[6];

            for (int i = 0; i < 6; i++)
            {
                life_buy_btn[i] = GameObject.Find("Price_btn0" + (i + 1));
            }
            for (int i = 0; i < 6; i++)
            {
                // Price labels are named 0-based ("label_price_heart0" to "label_price_heart5"),
                // while the buttons are 1-based.
                GameObject.Find("label_price_heart" + i).GetComponent<UILabel>().text = SHOP.LIFESTORE_PRICE[i].ToString();

            }
            // Infinite energy hides all six buttons. One-day energy hides indexes 0 to 4 and
            // leaves index 5. Otherwise the slot and life-count rules below apply.
            if (SHOP.INFINITE_ENERGY_ON)
            {
                for (int i = 0; i < 6; i++)
                {
                    life_buy_btn[i].SetActive(false);

                }
            }
            else if (SHOP.ONEDAY_ENERGY_ON)
            {
                for (int i = 0; i < 5; i++)
                {
                    life_buy_btn[i].SetActive(false);

                }
            }
            else
            {
                // Slot 3 is hidden when MORE_ENERGY_ON is set or LIFEUP was bought, matching the
                // magic shop's energy check.
                if (SHOP.MORE_ENERGY_ON || SHOP.SHOP_PURCHASED[SHOP.LIFEUP])
                {
                    life_buy_btn[3].SetActive(false);
                }


                // The life count hides the first slots from the top down. At 99 or more, slots 0,
                // 1 and 2 are hidden. At 97 or 98, slots 1 and 2 are hidden: for example, 97 fails
                // ">= 99", passes "> 96", and the loop hides i + 1 = 1 and 2. At 95 or 96, only
                // slot 2 is hidden, and at 94 or below none are.
                if (GLOBAL_SM.lifeCnt >= 99)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        life_buy_btn[i].SetActive(false);

                    }
                }
                else if (GLOBAL_SM.lifeCnt > 96)
                {
                    for (int i = 0; i < 2; i++)
                    {
                        life_buy_btn[i + 1].SetActive(false);

                    }

                }
                else if (GLOBAL_SM.lifeCnt > 94)
                {
                    life_buy_btn[2].SetActive(false);
                }
            }

            // Exactly one of the two login-styled objects stays visible. A logged-in player loses
            // "btn_login", and a player who is not logged in loses "blue_btn_login".
            if (GLOBAL_SM.bLogin)
            {
                GameObject.Find("btn_login").SetActive(false);
            }
            else
            {
                GameObject.Find("blue_btn_login").SetActive(false);
            }
        }


        // Both buttons are set explicitly in each branch, so the result does not depend on how the
        // popup was saved.
        if (GLOBAL_SM.bLogin)
        {
            GameObject.Find("login_btn").SetActive(false);
            GameObject.Find("ask_btn").SetActive(true);
        }
        else
        {
            GameObject.Find("login_btn").SetActive(true);
            GameObject.Find("ask_btn").SetActive(false);
        }
    }

    /// <summary>
    /// Opens the connection-lost popup. It picks the "2" variant while GLOBAL_SM.bAbusing is set,
    /// then clears the flag so the next call uses the plain variant. If a popup is already shown,
    /// it returns first and the flag stays set for a later call.
    /// </summary>
    public void
    DrawConnectionlostpopup ()
    {
        c_util.N_LOG ("DrawConnectionlostpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        } 
        if (!GLOBAL_SM.bAbusing)
        {
            CallPopup(GAME_STATE.POPUP_CONNECTIONLOST, "15_connectionlost");
        }
        else
        {
            CallPopup(GAME_STATE.POPUP_CONNECTIONLOST, "15_connectionlost2");
        }
        GLOBAL_SM.bAbusing = false;
    }

    /// <summary>
    /// Opens the reload popup and sets its message from GLOBAL_SM.str_ca_Command. The loading state
    /// is turned off first, and bAbusing is cleared. "reload_0", "reload_5" and "reload_6" share
    /// one text, and any other value leaves the label as the popup has it. The command is set to
    /// null afterwards so the same message is not reused. If a popup is already shown, nothing is
    /// cleared.
    /// </summary>
    public void
        DrawReloadpopup()
    {
        c_util.N_LOG("DrawReloadpopup");
        if (GLOBAL_SM.bShowpopup)
        {
            
            return;
        }
        setLoading(false);
        CallPopup(GAME_STATE.POPUP_RELOAD, "ReloadPopup");
        GLOBAL_SM.bAbusing = false;
        switch (GLOBAL_SM.str_ca_Command)
        {
            case "reload_0":
            case "reload_5":
            case "reload_6":
                // The label is reached by path ("reload_txt/label_ex_0") and then via
                // GetComponentInChildren, which also accepts a UILabel placed on the object
                // itself.
                GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text
            = "The app will restart due to" + System.Environment.NewLine + "an error that has occured while" + System.Environment.NewLine + "connecting to the servers.";
                break;
            case "reload_1":
                GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text
             = "You are currently logged in" + System.Environment.NewLine + "on another computer." + System.Environment.NewLine + "This page will be refreshed.";

                break;
            case "reload_2":
                GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text
            = "You are currently logged in both the web and" + System.Environment.NewLine + "mobile versions of Solitaire in Wonderland." + System.Environment.NewLine
             + "The app will restart.";
                break;
            case "reload_3":
                GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text
             = "You are currently logged in both the web and" + System.Environment.NewLine + "mobile versions of Solitaire in Wonderland." + System.Environment.NewLine
              + "This page will be refreshed.";
                break;
            case "reload_4":
                GameObject.Find("reload_txt/label_ex_0").GetComponentInChildren<UILabel>().text
             = "You are currently logged in" + System.Environment.NewLine + "on another mobile device. " + System.Environment.NewLine + "The app will restart.";
                
                break;
        }

        GLOBAL_SM.str_ca_Command = null;
    }

    /// <summary>
    /// Opens the game-update popup unless another popup is shown.
    /// </summary>
    public void
    DrawGameupdate ()
    {
        c_util.N_LOG ("DrawGameupdate");
        if (GLOBAL_SM.bShowpopup)
        {
           
            return;
        }
        CallPopup (GAME_STATE.POPUP_GAMEUPDATE, "16_gameupdate");
    }
    

    /// <summary>
    /// Opens the magic shop tutorial popup unless another popup is shown.
    /// </summary>
    public void
    DrawTutorialMagicshop ()
    {
        c_util.N_LOG ("DrawTutorialMagicshop");
      
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }
        CallPopup (GAME_STATE.POPUP_TUTORIAL_MAGICSHOP, "17_tutorial_magicshop");
    } 

    /// <summary>
    /// Shows the level tutorial, starting at the page stored for the selected level. It rebinds
    /// every page and the arrow bar each time, so references from an earlier popup are not reused.
    /// </summary>
    public void 
    DrawTutorialHelp ()
    {
        c_util.N_LOG ("DrawTutorialHelp");

        // This branch comes before the bShowpopup check. At max_level 6 outside GAME_START, the
        // highlight page opens even while another popup is shown.
        if (GLOBAL_SM.max_level == 6 && GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
        {
            DrawTutorialHelpHighlight ();
            return;
        }

        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }

        // Only levels with an entry in tuto_level get a tutorial. The entry's value is the index
        // of the first page to show.
        if (GLOBAL_SM.tuto_level.ContainsKey (GLOBAL_SM.select_level) == false)
        {
            return;
        }


        CallPopup (GAME_STATE.POPUP_TUTORIAL_HELP, "18_tutorial_help");
        // While b_PopupClick is set, the "tuto_help" case in TutorialHelpClick ignores clicks.
        Game.b_PopupClick = true;

        // 초기화
        if (Tutorial_help != null)
        {
            // Clearing the references does not destroy the objects. It only drops the old bindings
            // before the fresh lookup below.
            for (int i = 0; i < GLOBAL_SM.nTutorial_Total_Count; i++)
            {
                Tutorial_help [i] = null;
            }
            Tutorial_help = null;
        }

        if( Tutorial_Arrow != null)
        {
            Tutorial_Arrow = null;
        }

        if (Tutorial_Arrow_L != null)
        {
            Tutorial_Arrow_L = null;
        }

        if (Tutorial_Arrow_R != null)
        {
            Tutorial_Arrow_R = null;
        }


        if (Tutorial_Count != null)
        {
            Tutorial_Count = null;
        }

        // Find

        Tutorial_help = new GameObject[GLOBAL_SM.nTutorial_Total_Count];
        // Index i maps to a 1-based, two-digit name: i = 8 gives "help_09" and i = 9 gives
        // "help_10". Every page must exist and be active when it is found, and each is hidden
        // right after it is bound.
        for (int i = 0; i < GLOBAL_SM.nTutorial_Total_Count; i++)
        {
            if (i < 9)
            {
                Tutorial_help[i] = GameObject.Find("help_0" + (i + 1).ToString());
            }
            else
            {
                Tutorial_help[i] = GameObject.Find("help_" + (i + 1).ToString());
            }
            Tutorial_help[i].SetActive(false);
        }

        Tutorial_Arrow = GameObject.Find("help_arrow");
        Tutorial_Arrow_L = GameObject.Find("help_arrow/arrow_l");
        Tutorial_Arrow_R = GameObject.Find("help_arrow/arrow_r");
        Tutorial_Count = GameObject.Find("help_arrow/label_page");

        // The arrow bar is hidden unless the stored step is 0. That step is the five-page
        // walkthrough, so nTutorial_TotalCount becomes 5.
        Tutorial_Arrow.SetActive(false);
        int currenttutostep = GLOBAL_SM.tuto_level[GLOBAL_SM.select_level];
        if (currenttutostep == 0)
        {
            Tutorial_Arrow.SetActive(true);
            Tutorial_Arrow_L.SetActive(false); // 1페이지는 좌측으로 가질 못함
            nTutorial_TotalCount = 5;
            Tutorial_Count.SetActive(true);
        }
        // The stored step picks the visible page: step 0 shows "help_01".
        Tutorial_help[currenttutostep].SetActive(true);

        // Records that this level's tutorial has been shown.
        GLOBAL_SM.bShow_Tutorial[GLOBAL_SM.select_level] = true;

        if (GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START)
        {
          
        }
        else
        {
            // Outside GAME_START, this binds the "able" object, sets bShow_tutoable and resets
            // tuto_cnt to 0.
            lobby_tutoable = null;
            lobby_tutoable = GameObject.Find("able");
            bShow_tutoable = true;
            tuto_cnt = 0;

        }

    }

    /// <summary>
    /// Shows only the highlight page, Tutorial_help[28] ("help_29"), with the arrow bar hidden.
    /// There is no bShowpopup check, and nTutorial_Total_Count must be at least 29.
    /// Tutorial_Arrow_L, Tutorial_Arrow_R and Tutorial_Count are not looked up here, so they keep
    /// whatever they held before.
    /// </summary>
    public void
        DrawTutorialHelpHighlight()
    {
        c_util.N_LOG("DrawTutorialHelpHighlight");
        // 초기화
        CallPopup(GAME_STATE.POPUP_TUTORIAL_HELP, "18_tutorial_help");

        if (Tutorial_help != null)
        {
            for (int i = 0; i < GLOBAL_SM.nTutorial_Total_Count; i++)
            {
                Tutorial_help[i] = null;
            }
            Tutorial_help = null;
        }

        if (Tutorial_Arrow != null)
        {
            Tutorial_Arrow = null;
        }

        // Find
        Tutorial_help = new GameObject[GLOBAL_SM.nTutorial_Total_Count];
        for (int i = 0; i < GLOBAL_SM.nTutorial_Total_Count; i++)
        {
            if (i < 9)
            {
                Tutorial_help[i] = GameObject.Find("help_0" + (i + 1).ToString());
            }
            else
            {
                Tutorial_help[i] = GameObject.Find("help_" + (i + 1).ToString());
            }
            Tutorial_help[i].SetActive(false);
        }

        Tutorial_Arrow = GameObject.Find("help_arrow");
        Tutorial_Arrow.SetActive(false);


        Tutorial_help[28].SetActive(true);
       

    }

    /// <summary>
    /// Handles clicks on the tutorial arrows and the help button, dispatching on the clicked
    /// object's tag rather than its name. Pages 0 to 4 are stepped one at a time by if-chains,
    /// where the first active page in the chain wins. Pages past those are reached only in help
    /// mode (GLOBAL_SM.bTutorial_Help), by jumping two pages at a time. Tags not listed here do
    /// nothing.
    /// </summary>
    public void 
    TutorialHelpClick (GameObject _obj)
    {
        string goName = _obj.tag;

        switch (goName.ToString())
        {
           
            case "tuto_arrow_l":
                // This checks indexes 4 down to 1 and moves the first active page back by one. The
                // counter is set to the new page's 1-based number: going back from index 4 to 3
                // sets it to 4, and the label reads "04/05" when the total is 5.
                if (Tutorial_help[4].activeSelf)
                {
                    Tutorial_help[4].SetActive(false);
                    Tutorial_help[3].SetActive(true);
                    Tutorial_Arrow_R.SetActive(true);

                    Tutorial_Count.SetActive(true);
                    nTutorial_Count = 4;
                    // The label adds a literal "0" before both numbers, so single digits show as
                    // two: count 4 of 5 gives "04/05".
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();

                    if(ingame_tutoable5 != null)
                    {
                        ingame_tutoable5 = null;
                    }
                    if (ingame_tutoable5 == null)
                    {
                        // The sub-steps of page help_04 are found again each time it is entered,
                        // under the page (a sub-step hidden before is not found by name); only the
                        // first sub-step starts visible and the step counters restart at 0.
                        ingame_tutoable5 = new GameObject[3];
                        ingame_tutoable5[0] = Tutorial_help[3].transform.Find("01").gameObject;
                        ingame_tutoable5[1] = Tutorial_help[3].transform.Find("02").gameObject;
                        ingame_tutoable5[2] = Tutorial_help[3].transform.Find("03").gameObject;
                        ingame_tutoable5[1].SetActive(false);
                        ingame_tutoable5[2].SetActive(false);
                    }
                    tuto_cnt = 0;
                    tuto_idx = 0;

                }
                else if (Tutorial_help[3].activeSelf)
                {
                    Tutorial_help[3].SetActive(false);
                    Tutorial_help[2].SetActive(true);

                    Tutorial_Count.SetActive(true);
                    nTutorial_Count = 3;
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();

                    // Page index 2 has two sub-steps, rebound and reset the same way as index 3's
                    // three, with only the first one visible.
                    if (ingame_tutoable4 != null)
                    {
                        ingame_tutoable4 = null;
                    }
                    if (ingame_tutoable4 == null)
                    {
                        ingame_tutoable4 = new GameObject[2];
                        ingame_tutoable4[0] = Tutorial_help[2].transform.Find("01").gameObject;
                        ingame_tutoable4[1] = Tutorial_help[2].transform.Find("02").gameObject;
                        ingame_tutoable4[1].SetActive(false);
                    }
                    tuto_idx = 0;
                    tuto_cnt = 0;
                }
                else if (Tutorial_help[2].activeSelf)
                {
                    Tutorial_help[2].SetActive(false);
                    Tutorial_help[1].SetActive(true);

                    Tutorial_Count.SetActive(true);
                    nTutorial_Count = 2;
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();
                }
                else if (Tutorial_help[1].activeSelf)
                {
                    Tutorial_help[1].SetActive(false);
                    Tutorial_help[0].SetActive(true);

                    Tutorial_Count.SetActive(true);
                    nTutorial_Count = 1;
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();

                    // The first page has no earlier page, so its left arrow is hidden.
                    Tutorial_Arrow_L.SetActive(false);
                }
                else if (GLOBAL_SM.bTutorial_Help)
                {
                    // Help-mode fallback for pages outside indexes 0 to 4. The scan keeps the last
                    // active index, so the highest active page wins, and if none is active it
                    // falls back to 0. Going back from 8 shows 6, and from 6 shows 4. Any other
                    // index is only hidden. The counter drops by one and is clamped at 0.
                    int i = 0;
                    for (int j = 0; j < game.define.GLOBAL_SM.nTutorial_Total_Count; j++)
                    {
                        if (Tutorial_help[j].activeSelf)
                        {
                            i = j;
                        }
                    }

                    Tutorial_help[i].SetActive(false);
                    
                    if (i == 8 || i == 6)
                    {
                        Tutorial_help[i - 2].SetActive(true);
                    }
                    Tutorial_Arrow_R.SetActive(true);

                    Tutorial_Count.SetActive(true);
                    nTutorial_Count--;
                    if(nTutorial_Count < 0)
                    {
                        nTutorial_Count = 0;
                    }
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();
                    
                }
                break;
            case "tuto_arrow_r":
                // This checks indexes 0 to 3 and moves the first active page forward by one.
                // Leaving page 0 turns the left arrow back on.
                if (Tutorial_help[0].activeSelf)
                {
                    Tutorial_help[0].SetActive(false);
                    Tutorial_help[1].SetActive(true);

                    Tutorial_Arrow_L.SetActive(true);
                    Tutorial_Count.SetActive(true);
                    nTutorial_Count = 2;
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();
                }
                else if (Tutorial_help[1].activeSelf)
                {
                    Tutorial_help[1].SetActive(false);
                    Tutorial_help[2].SetActive(true);

                    Tutorial_Count.SetActive(true);
                    nTutorial_Count = 3;
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();

                    if (ingame_tutoable4 != null)
                    {
                        ingame_tutoable4 = null;
                    }
                    if (ingame_tutoable4 == null)
                    {
                        ingame_tutoable4 = new GameObject[2];
                        ingame_tutoable4[0] = Tutorial_help[2].transform.Find("01").gameObject;
                        ingame_tutoable4[1] = Tutorial_help[2].transform.Find("02").gameObject;
                        ingame_tutoable4[1].SetActive(false);
                    }
                    tuto_idx = 0;
                    tuto_cnt = 0;
                }
                else if (Tutorial_help[2].activeSelf)
                {
                    Tutorial_help[2].SetActive(false);
                    Tutorial_help[3].SetActive(true);

                    Tutorial_Count.SetActive(true);
                    nTutorial_Count = 4;
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();

                    if (ingame_tutoable5 != null)
                    {
                        ingame_tutoable5 = null;
                    }
                    if (ingame_tutoable5 == null)
                    {
                        ingame_tutoable5 = new GameObject[3];
                        ingame_tutoable5[0] = Tutorial_help[3].transform.Find("01").gameObject;
                        ingame_tutoable5[1] = Tutorial_help[3].transform.Find("02").gameObject;
                        ingame_tutoable5[2] = Tutorial_help[3].transform.Find("03").gameObject;
                        ingame_tutoable5[1].SetActive(false);
                        ingame_tutoable5[2].SetActive(false);
                    }
                    tuto_cnt = 0;
                    tuto_idx = 0;
                }
                else if (Tutorial_help[3].activeSelf)
                {
                    Tutorial_help[3].SetActive(false);
                    Tutorial_help[4].SetActive(true);
                    
                    Tutorial_Count.SetActive(true);
                    nTutorial_Count = 5;
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();

                    // Index 4 is the last page of the five-page walkthrough, so its right arrow
                    // stays visible only in help mode.
                    if (GLOBAL_SM.bTutorial_Help == false)
                    {
                        Tutorial_Arrow_R.SetActive(false);
                    }
                    else
                    {
                        Tutorial_Arrow_R.SetActive(true);
                    }
                }
                else if (GLOBAL_SM.bTutorial_Help)
                {
                    // Help-mode forward fallback: index 4 shows 6, and 6 shows 8 and hides the
                    // right arrow. With DrawIngameHelp's total of 7, the path 0, 1, 2, 3, 4, 6, 8
                    // gives counts 1 to 7, and the clamp keeps the count from going past the
                    // total.
                    int i = 0;
                    for (int j = 0; j < game.define.GLOBAL_SM.nTutorial_Total_Count; j++)
                    {
                        if (Tutorial_help[j].activeSelf)
                        {
                            i = j;
                        }
                    }

                    Tutorial_help[i].SetActive(false);
                    if (i == 4 || i == 6)
                    {
                        Tutorial_help[i + 2].SetActive(true);
                    }
                    if (i == 6)
                    {
                        Tutorial_Arrow_R.SetActive(false);
                    }
                    else
                    {
                        Tutorial_Arrow_R.SetActive(true);
                    }

                    Tutorial_Count.SetActive(true);
                    nTutorial_Count++;
                    if (nTutorial_Count > nTutorial_TotalCount)
                    {
                        nTutorial_Count = nTutorial_TotalCount;
                    }
                    Tutorial_Count.GetComponentInChildren<UILabel>().text = "0" + nTutorial_Count.ToString() + "/0" + nTutorial_TotalCount.ToString();

                }



                break;

            // The help button does not open a popup directly. It adds POPUP_TUTO_HELP to
            // GLOBAL_SM.popupSequence, but only when none of the blocking flags below is set;
            // otherwise the click is dropped.
            case "tuto_help":
                if (game.define.GLOBAL_SM.bShowpopup == true)
                {
                    return;
                }
                if (Game.b_finish)
                {
                    return;
                }

                if (Game.b_itemPlay)
                {
                    return;
                }

                if (Game.b_GameStop)
                {
                    return;
                }

                if (Game.b_PopupClick)
                {
                    return;
                }
                if (Game.b_ItemPlaying == true)
                {
                    return;
                }

                if (Game.b_SlidePopup == true)
                {
                    return;
                }

                if (Game.b_ClearDelayTime == true)
                {
                    return;
                }

                game.define.GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_TUTO_HELP);

                
                break; // tuto_help
        }
    }

    /// <summary>
    /// Opens the item-buy popup and sets Game.b_ClockState. After a failed purchase, it hides
    /// black_bg (when bound) and clears b_FailBuyItem. It then shows the picture and price for the
    /// item whose id is in buyitemIdx.
    /// </summary>
    public void 
        DrawItembuy ()
    {
        
        c_util.N_LOG ("DrawItembuy");
        
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }

        CallPopup (GAME_STATE.POPUP_ITEMBUYPOPUP, "Itembuypopup");
        Game.b_ClockState = true;
      
        if (Game.b_FailBuyItem)
        {
            // 다크닝 처리
            if(black_bg != null)
            { 
                black_bg.SetActive(false);
            }
            Game.b_FailBuyItem = false;
        }

        // The ids map in reverse order of the object names: INGAME_ITEM_IID[0] shows
        // "03_hammer_1", [1] shows "02_magicwand" and [2] shows "01_magnet". Each uses the price
        // at the same index. An id matching none of the three leaves the pictures and price as the
        // popup has them.
        if (GLOBAL_SM.buyitemIdx == SHOP.INGAME_ITEM_IID[0])
        {
            GameObject.Find ("01_magnet").SetActive (false);
            GameObject.Find ("02_magicwand").SetActive (false);
            GameObject.Find ("03_hammer_1").SetActive (true);
            GameObject.Find ("btn_buy/txt_price").GetComponentInChildren<UILabel> ().text = SHOP.INGAME_ITEM_PRICE [0].ToString ();
        }
        else if (GLOBAL_SM.buyitemIdx == SHOP.INGAME_ITEM_IID[1])
        {
            GameObject.Find ("01_magnet").SetActive (false);
            GameObject.Find ("02_magicwand").SetActive (true);
            GameObject.Find ("03_hammer_1").SetActive (false);
            GameObject.Find ("btn_buy/txt_price").GetComponentInChildren<UILabel> ().text = SHOP.INGAME_ITEM_PRICE [1].ToString ();
        }
        else if (GLOBAL_SM.buyitemIdx == SHOP.INGAME_ITEM_IID[2])
        {
            GameObject.Find ("01_magnet").SetActive (true);
            GameObject.Find ("02_magicwand").SetActive (false);
            GameObject.Find ("03_hammer_1").SetActive (false);
            GameObject.Find ("btn_buy/txt_price").GetComponentInChildren<UILabel> ().text = SHOP.INGAME_ITEM_PRICE [2].ToString ();
        }
     

        
 

    }

    /// <summary>
    /// Opens the seven-page in-game help. Setting bTutorial_Help turns on the help-mode branches in
    /// TutorialHelpClick. nTutorial_Count is not reset here, because the first right-arrow click
    /// sets it to 2 directly.
    /// </summary>
    public void 
        DrawIngameHelp ()
    {
        c_util.N_LOG ("DrawIngameHelp");
        
        if (GLOBAL_SM.bShowpopup)
        {
            return;
        }

        CallPopup (GAME_STATE.POPUP_TUTO_HELP, "18_tutorial_help");
        Game.b_PopupClick = true;
        GLOBAL_SM.bTutorial_Help = true;

        // 초기화
        if (Tutorial_help != null)
        {
            for (int i = 0; i < GLOBAL_SM.nTutorial_Total_Count; i++)
            {
                Tutorial_help[i] = null;
            }
            Tutorial_help = null;
        }

        if (Tutorial_Arrow != null)
        {
            Tutorial_Arrow = null;
        }
        if (Tutorial_Arrow_L != null)
        {
            Tutorial_Arrow_L = null;
        }
        if (Tutorial_Arrow_R != null)
        {
            Tutorial_Arrow_R = null;
        }

        // The arrow objects are bound before the pages are looked up and hidden, while they can
        // still be found by path.
        Tutorial_Arrow = GameObject.Find("help_arrow");
        Tutorial_Arrow_L = GameObject.Find("help_arrow/arrow_l");
        Tutorial_Arrow_R = GameObject.Find("help_arrow/arrow_r");
        Tutorial_Count = GameObject.Find("help_arrow/label_page");

        Tutorial_Arrow_L.SetActive(false);


        Tutorial_help = new GameObject[GLOBAL_SM.nTutorial_Total_Count];
        for (int i = 0; i < GLOBAL_SM.nTutorial_Total_Count; i++)
        {
            if (i < 9)
            {
                Tutorial_help[i] = GameObject.Find("help_0" + (i + 1).ToString());
            }
            else
            {
                Tutorial_help[i] = GameObject.Find("help_" + (i + 1).ToString());
            }
            Tutorial_help[i].SetActive(false);
        }

        Tutorial_help[0].SetActive(true);
        Tutorial_Arrow.SetActive(true);
        Tutorial_Arrow_L.SetActive(false);
        nTutorial_TotalCount = 7;
        // The page label is written directly as "01/07" for the first page.
        Tutorial_Count.GetComponentInChildren<UILabel>().text = "01" + "/0" + nTutorial_TotalCount.ToString();
        Tutorial_Count.SetActive(true);

    }

    /// <summary>
    /// Opens the settings popup and keeps only the in-game or the out-of-game section, based on
    /// CURRENT_STATE. Each on/off pair is bound with the off button at index 0 and the on button at
    /// index 1, and the one not matching the current setting is hidden.
    /// </summary>
    public void 
    DrawOptionpopup ()
    {
        c_util.N_LOG ("DrawOptionpopup" + GLOBAL_SM.bShowpopup);

        if ( GLOBAL_SM.bShowpopup)
        {
            return;
        }

        CallPopup (GAME_STATE.POPUP_SETTINGPOPUP, "Settingpopup");

        // GAME_START, GAME_FAIL_BOMB and GAME_FAIL_CARD_EMPTY count as in-game, and
        // "setting_outgame" is hidden for them.
        if (GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START || GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_BOMB || GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_CARD_EMPTY)
        {
            GameObject.Find ("setting_outgame").SetActive (false);
        }
        else
        {
            GameObject.Find ("setting_ingame").SetActive (false);

            if (GLOBAL_SM.bLogin == false)
            {
                GameObject.Find ("logoutBtn").SetActive (false);
            }
            else
            {
                GameObject.Find ("loginBtn").SetActive (false);
            }

            GameObject fan = GameObject.Find("btn_fanpage/txt_fanpage");
            // In GAME_LOAD the fan page button shows the "txt_faq" sprite at scale 86×43. In other
            // states it shows "txt_fanpage" at 183×48.
            if (GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_LOAD)
            {
                fan.GetComponent<UISprite>().spriteName = "txt_faq";
                fan.transform.localScale = new Vector3(86, 43, 1);
            }
            else
            {
                fan.GetComponent<UISprite>().spriteName = "txt_fanpage";
                fan.transform.localScale = new Vector3(183, 48, 1);
            }
        }
        bgBtn = new GameObject[2];
        bgBtn [0] = GameObject.Find ("music_off");
        bgBtn [1] = GameObject.Find ("music_on");

        effBtn = new GameObject[2];
        effBtn [0] = GameObject.Find ("sound_off");
        effBtn [1] = GameObject.Find ("sound_on");

        notiBtn = new GameObject[2];
        notiBtn[0] = GameObject.Find("notification_off");
        notiBtn[1] = GameObject.Find("notification_on");

        // A music setting that is off hides "music_on", and one that is on hides "music_off", so
        // exactly one button of the pair stays visible.
        if (GLOBAL_SM.BG_ON == false)
        {
            bgBtn [1].SetActive (false);
        }
        else
        {
            bgBtn [0].SetActive (false);
        }

        if (GLOBAL_SM.EFF_ON == false)
        {
            effBtn [1].SetActive (false);
        }
        else
        {
            effBtn [0].SetActive (false);
        }

        // The notification pair is only set outside the three in-game states.
        if (GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START || GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_BOMB || GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_CARD_EMPTY)
        {
         
        }
        else
        {
            if (GLOBAL_SM.NOTI_ON == false)
            {
                notiBtn[1].SetActive(false);
            }
            else
            {
                notiBtn[0].SetActive(false);
            }
        }


    }

}
