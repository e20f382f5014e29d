/*
 * Runs server round trips for popup features on scPopup: the thanks box, the thanks finish card,
 * the daily spin and open-graph posts. Most requests have two paths: a WWW method that starts a
 * coroutine waiting on the WWW, and a BestHTTP coroutine that polls the request and then calls a
 * synchronous handler with the int from c_util.Https_State. The two handlers of a feature apply
 * the same result, parsing the reply with c_xmlLoad, updating totals on GLOBAL_SM and refreshing
 * scLobby.Instance labels. The thanks and daily-spin handlers send failures to
 * c_util.connectionLost, and the loading indicator is raised before a send and lowered by the
 * handler.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;

public partial class scPopup : MonoBehaviour {

    public static GameObject black_bg = null;

    /// <summary>
    /// On success the XML is parsed first, then the lobby coin and jewel labels are refreshed from
    /// GLOBAL_SM.
    /// </summary>
    private void ThanksBoxOpenWaitForRequest(int _error, HTTPRequest https){
        if(_error == 0) {
            c_xmlLoad.getThanksXML(https.Response.DataAsText);
            scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
            scLobby.Instance.setJewel(game.define.GLOBAL_SM.jewelCnt);

            // Thanks_State 1 shows the reward popup and any other value the info popup; both
            // branches clear bThanks_Reward.
            if(game.define.GLOBAL_SM.Thanks_State == 1) {
                DrawThanksRewardpopup();
                game.define.GLOBAL_SM.bThanks_Reward = false;
            } else {
                DrawThanksInfopopup();
                game.define.GLOBAL_SM.bThanks_Reward = false;
            }
            scLobby.Instance.setThanksCnt();
            scLobby.Instance.DrawThanksArr();

        } else {
            c_util.connectionLost();
        }

        // Loading is hidden after both success and failure.
        setLoading(false);
    }


    /// <summary>
    /// Shows the loading indicator before sending; ThanksFinishCardWaitForRequest hides it and
    /// closes the popup when the reply arrives.
    /// </summary>
    private WWW ThanksFinishCardPOST(string url , Dictionary<string, string> post) {
        setLoading(true);
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post) {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        
        WWW www = new WWW(url, form);
        StartCoroutine(ThanksFinishCardWaitForRequest(www));
        return www;
    }


    /// <summary>
    /// Polls every 0.1 seconds until the request reaches Finished or a later state, then hands the
    /// Https_State result to the synchronous handler.
    /// </summary>
    private IEnumerator ThanksFinishCardPOST_Http(string url , Dictionary<string, string> post) {
        setLoading(true);
        
        HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post) {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        
        while (webHttp.State < HTTPRequestStates.Finished) {
            yield return new WaitForSeconds(0.1f);
        }
        
        ThanksFinishCardWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }


    private IEnumerator ThanksFinishCardWaitForRequest(WWW www) {
        yield return www;
        // check for errors
        if (www.error == null) {
            // The card amount is added to the running coin total, not assigned to it.
            game.define.GLOBAL_SM.coinCnt += c_xmlLoad.getThanksCoinCard(www.text);
            scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
            
            c_util.N_LOG("WWW Ok!: " + www.text);
            www.Dispose();
        }else {
            c_util.connectionLost();
            c_util.N_LOG("WWW Error: "+ www.error);
        }
        // Runs on both outcomes, so the popup closes even after a connection error.
        setLoading(false);
        ClosePopup();
    }

    private void ThanksFinishCardWaitForRequest(int _error, HTTPRequest https){

        if(_error == 0) {
            c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
            
            game.define.GLOBAL_SM.coinCnt += c_xmlLoad.getThanksCoinCard(https.Response.DataAsText);
            scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
            
        } else {
            c_util.connectionLost();
        }
        setLoading(false);
        ClosePopup();
    }




    /// <summary>
    /// Raises GLOBAL_SM.bLoading along with the loading indicator; the reply handler lowers the
    /// indicator on the normal and error paths.
    /// </summary>
    private WWW dailySpinPOST(string url , Dictionary<string, string> post) {
        game.define.GLOBAL_SM.bLoading = true;
        setLoading(true);
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post) {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        
        WWW www = new WWW(url, form);
        c_util.setRequestTime();
        StartCoroutine(dailySpinWaitForRequest(www));
        return www;
    }


    private IEnumerator dailySpinPOST_Http(string url , Dictionary<string, string> post) {
        game.define.GLOBAL_SM.bLoading = true;
        setLoading(true);
        
        HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post) {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        
        while (webHttp.State < HTTPRequestStates.Finished) {
            yield return new WaitForSeconds(0.1f);
        }
        
        c_util.setRequestTime();
        dailySpinWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }


    /// <summary>
    /// Checks str_ca_Command twice: the first check applies totals or closes the popup, the second
    /// plays the card effect or queues a reload.
    /// </summary>
    private IEnumerator dailySpinWaitForRequest(WWW www) {
        yield return www;
        // check for errors
        if (www.error == null) {
            c_util.L_LOG("dailySpin Ok!: " + www.text);
            
            // getCommandXML runs first; when str_ca_Command is non-null afterwards, the totals are
            // left untouched and the popup is closed.
            c_xmlLoad.getCommandXML(www.text);
            if(game.define.GLOBAL_SM.str_ca_Command == null) {
                c_xmlLoad.getSignedXML(www.text);
                // getDailySpinXML gives two values, index 0 used as jewels and index 1 as coins;
                // e.g. {5, 200} stores the encrypted form of 5 in jewelCnt and 200 in coinCnt.
                int[] myInfo = new int[2];
                myInfo = c_xmlLoad.getDailySpinXML(www.text);
                c_util.L_LOG("xml gem:" + myInfo[0] + " / coin:" + myInfo[1]);
                // jewelCnt is held in encrypted form and passes through decodingInt before
                // display, as below; coinCnt is stored as the plain number.
                game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(myInfo[0]);
                game.define.GLOBAL_SM.coinCnt = myInfo[1];
                // Lobby labels are not touched while the state is GAME_START or
                // GAME_FAIL_CARD_EMPTY.
                if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY) {
                    scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
                    scLobby.Instance.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
                }
            } else {
                setLoading(false);
                ClosePopup();
                game.define.GLOBAL_SM.popupSequence.Clear();
            }
            www.Dispose();
            
            if(game.define.GLOBAL_SM.str_ca_Command == null) {
                
                // A pending free coin card is turned into bBuyCoinCard before the card effect
                // plays.
                if(game.define.GLOBAL_SM.bFreeCoinCard) {
                    game.define.GLOBAL_SM.bFreeCoinCard = false;
                    game.define.GLOBAL_SM.bBuyCoinCard = true;
                }
                
                m_dailyBonusCard.DailyCardEffect( );
                setLoading(false);
            } else {
                // After a command reply the popup queue holds only POPUP_RELOAD.
                game.define.GLOBAL_SM.bCoinCardClick = false;
                game.define.GLOBAL_SM.popupSequence.Clear();
                game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_RELOAD);
            }
        }else {
            // bCoinCardClick is cleared on failure just as on a command reply.
            game.define.GLOBAL_SM.bCoinCardClick = false;
            setLoading(false);
            c_util.connectionLost();
            c_util.N_LOG("WWW Error: "+ www.error);
        }
    }

    /// <summary>
    /// BestHTTP handler with the same steps as the WWW version, reading https.Response.DataAsText.
    /// </summary>
    private void dailySpinWaitForRequest(int _error, HTTPRequest https){

        if(_error == 0) {
            c_util.N_LOG("dailySpin Ok!: " + https.Response.DataAsText);
            
            c_xmlLoad.getCommandXML(https.Response.DataAsText);
            if(game.define.GLOBAL_SM.str_ca_Command == null) {
                
                c_xmlLoad.getSignedXML(https.Response.DataAsText);
                int[] myInfo = new int[2];
                myInfo = c_xmlLoad.getDailySpinXML(https.Response.DataAsText);
                c_util.L_LOG("xml gem:" + myInfo[0] + " / coin:" + myInfo[1]);
                game.define.GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(myInfo[0]);
                game.define.GLOBAL_SM.coinCnt = myInfo[1];

                if(game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_START && game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY) {
                    scLobby.Instance.setCoin(game.define.GLOBAL_SM.coinCnt);
                    scLobby.Instance.setJewel(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
                }

            } else {
                setLoading(false);
                ClosePopup();
                game.define.GLOBAL_SM.popupSequence.Clear();
            }
            
            
            if(game.define.GLOBAL_SM.str_ca_Command == null) {
                
                if(game.define.GLOBAL_SM.bFreeCoinCard) {
                    game.define.GLOBAL_SM.bFreeCoinCard = false;
                    game.define.GLOBAL_SM.bBuyCoinCard = true;
                }
                
                m_dailyBonusCard.DailyCardEffect( );
                
                setLoading(false);
            } else {
                game.define.GLOBAL_SM.bCoinCardClick = false;
                game.define.GLOBAL_SM.popupSequence.Clear();
                game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_RELOAD);
            }
        }else {
            game.define.GLOBAL_SM.bCoinCardClick = false;
            setLoading(false);
            c_util.connectionLost();
        }
    }

    /// <summary>
    /// The card's coroutine is hosted by this popup, so it stops if this object is disabled or
    /// destroyed.
    /// </summary>
    public void WaitDailyCoinEffect(float _sec) 
    {   
        StartCoroutine( m_dailyBonusCard.WaitDailyCoinEffect(_sec) );
    }

    public void OpenGraphObj(Dictionary<string, string> obj) {
        game.define.GLOBAL_SM.bConnectInit = true;
        
        // Whichever path runs, its handler only hides the loading indicator and does not read the
        // reply.
        if(game.define.CONST_VALUE.BEST_HTTP_HTTPS) {
            StartCoroutine(OpenGraphPOST_Http(game.define.URL.OPENGRANPH, obj)); 
        } else {
            OpenGraphPOST(game.define.URL.OPENGRANPH, obj);
        }
    }

    private WWW OpenGraphPOST(string url, Dictionary<string, string> post)
    {
        WWWForm form = new WWWForm();

        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        
        WWW www = new WWW(url, form);
        c_util.setRequestTime();
        
        StartCoroutine(OpenGraphWaitForRequest(www));
        return www;
    }
    
    private IEnumerator OpenGraphWaitForRequest(WWW www)
    {

        yield return www;
        // Loading is hidden before the error check, so it is lowered whether or not the request
        // failed; the WWW is disposed only on success.
        setLoading(false);

        // check for errors
        if (www.error == null)
        {
            www.Dispose();
        }
    }


    private IEnumerator OpenGraphPOST_Http(string url, Dictionary<string, string> post) {
        
        HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post) {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        
        while (webHttp.State < HTTPRequestStates.Finished) {
            yield return new WaitForSeconds(0.1f);
        }
        
        c_util.setRequestTime();
        
        OpenGraphWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }


    /// <summary>
    /// Ignores the error code and response and only lowers the loading indicator.
    /// </summary>
    private void OpenGraphWaitForRequest(int _error, HTTPRequest https){
        setLoading(false);
    }


    /// <summary>
    /// Forces a win: adds 12345 points through C_gameData, copies the score into CURRENT_SCORE,
    /// sets the star point to 3 and shows the success message.
    /// </summary>
    public void TouchCheat() {
        Debug.Log("TouchCheat");

        Game.C_gameData.addScore(12345, false);
        game.define.GAME_STATE.CURRENT_SCORE = Game.C_gameData.getscore();
        
        Game.C_scoreGaugeWindow.m_currStarPoint = 3;
        Game.C_messageWindow.gamesuccessMessagePopup();
    }
}
