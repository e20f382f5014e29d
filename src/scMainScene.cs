/*
 * Drives the title screen: it restores saved login and option data, lets the player log in through
 * c_FaceBook or continue as a guest, requests the user's game info from the server and then moves
 * on to LobbyScene. Start resets the per-scene flags and finds the buttons; Update is a per-frame
 * state machine, gated on GLOBAL_SM.bVersionCheck, that handles network retries, a delayed
 * auto-login, the frame a login succeeds and the frame parsed data is ready. The request goes out
 * through BestHTTP (POST_Http) or Unity's WWW (POST), chosen by CONST_VALUE.BEST_HTTP_HTTPS, and
 * both paths gunzip the body and pass it to c_xmlLoad. Flags on the static GLOBAL_SM are the state
 * this code shares with other scripts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ionic.Zlib;
using System.Text;
using BestHTTP;

public class scMainScene : MonoBehaviour {
    private string resultData;

    /// <summary>
    /// Static, so it outlives this instance; reassigned by Find on every Start and hidden when the
    /// settings popup opens.
    /// </summary>
    public static GameObject Main_title = null;

    private GameObject btn_facebooklogin;
    private GameObject btn_play;

    /// <summary>
    /// Set once the logged-in state has been handled, so the login branch in Update runs one time
    /// per scene.
    /// </summary>
    private bool blogin;
    /// <summary>
    /// Copy of GLOBAL_SM.bLogin taken in Start; true makes Update attempt login without a click.
    /// </summary>
    private bool autoLogin;
    /// <summary>
    /// True once the game-info request has been sent, which ends the auto-login countdown.
    /// </summary>
    private bool autoLoginInit;
    /// <summary>
    /// Keeps the delayed auto-login call to loginToFacebook to a single call from Update.
    /// </summary>
    private bool autoLoginInit2;
    /// <summary>
    /// Counts Update frames before auto-login; it stops at 100, so the login call comes on the
    /// 101st frame at the earliest, and later if c_FaceBook is not yet initialised.
    /// </summary>
    private int autologin_cnt;
    
    private bool isConnectedToInternet;


    #region For N GUI
    [SerializeField] private tk2dCamera _mainCam = null;
    [SerializeField] private UITexture _mainBg = null;
    /// <summary>
    /// Source size of the background, passed to ViewScaler.GetCalBgScale to work out its scale for
    /// the current screen.
    /// </summary>
    [SerializeField] private Vector2 BgSize;

    #endregion

    private GameObject c_pop;
    /// <summary>
    /// Stops this object's coroutines, including any request polling loop or scene load still
    /// waiting.
    /// </summary>
    private void OnApplicationQuit() {
        StopAllCoroutines();
    }

    void Start () {
        
        c_pop = GameObject.Find("Popup");
        // Loaded before GLOBAL_SM.bLogin is read below.
        c_data.loadbLogin();
        c_data.loadOptionData();
        
        autoLogin = game.define.GLOBAL_SM.bLogin;
        // Cleared on entry so Update may send a game-info request again after returning to this
        // scene; bGameInfo false is what permits the send.
        game.define.GLOBAL_SM.bNoLoading = false;
        game.define.GLOBAL_SM.bGameInfo = false;
        btn_facebooklogin    = null;
        btn_play    = null;
        blogin      = false;
        autoLoginInit   = false;
        autoLoginInit2  = false;
        autologin_cnt = 0;

        ViewScaler.SetMainCam(_mainCam);

        // scaling
        if (_mainBg != null && ViewScaler.isEnable)
        {
            // Applied only when the background is assigned and ViewScaler is enabled; the fixed
            // -40 y offset is set in the same case.
            _mainBg.transform.localScale = ViewScaler.GetCalBgScale(BgSize);
            _mainBg.transform.localPosition = new Vector3(0, -40);
        }

        game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_LOAD;
        // GameObject.Find returns only active objects, so both buttons must be active when the
        // scene starts or these fields stay null.
        btn_facebooklogin    = GameObject.Find("btn_facebooklogin");
        btn_play    = GameObject.Find("btn_guest");

        Main_title = GameObject.Find("Main_title");

        // With a saved login and no pending version check the buttons are hidden and login starts
        // at once; with a pending version check nothing happens here, and without a saved login
        // the loading popup is hidden.
        if(game.define.GLOBAL_SM.bLogin) {
            if (!game.define.GLOBAL_SM.bVersionCheck) {
                btn_facebooklogin.SetActive (false);
                btn_play.SetActive(false);
                c_FaceBook.loginToFacebook();
            }
        } else {
            c_pop.GetComponent<scPopup>().setLoading(false);
        }
    }
	void Update () {

        // Nothing in Update runs while a version check is pending.
        if (!game.define.GLOBAL_SM.bVersionCheck) {
            // While bRetry_net is set, the rest of Update is skipped every frame, even when the
            // retry is not for NETWORK_MAIN.
            if(game.define.GLOBAL_SM.bRetry_net) {
                
                // Resends game info only for a retry of this screen's request (POST sets
                // retry_type to NETWORK_MAIN) and only when no request is outstanding; setting
                // bGameInfo true blocks a second send until a failure clears it.
                if(game.define.GLOBAL_SM.retry_type == game.define.GAME_STATE.NETWORK_MAIN && game.define.GLOBAL_SM.bGameInfo == false) {
                    game.define.GLOBAL_SM.bRetry_net = false;
                    autoLoginInit = true;
                    c_util.F_LOG("success fb login");
                    game.define.GLOBAL_SM.bGameInfo = true;
                    
                    Dictionary<string, string> obj = new Dictionary<string, string>();
                    obj.Add("access_token", c_FaceBook.s_userAccessToken);
                    obj.Add("device", "android");
                    obj.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());

                    if(game.define.CONST_VALUE.BEST_HTTP_HTTPS) {
                        StartCoroutine(POST_Http(game.define.URL.GAME_INFO, obj));
                    }else {
                        POST(game.define.URL.GAME_INFO, obj);
                    }
                }
                
                return;
            }
            // Waits out the frame counter, then calls loginToFacebook once c_FaceBook reports it
            // is initialised.
            if(autoLogin && !autoLoginInit){
                if(autologin_cnt < 100 ){
                    autologin_cnt ++; 

                }else if(c_FaceBook.isInit && !autoLoginInit2){
                    autoLoginInit2 = true;
                    c_FaceBook.loginToFacebook();
                }
            }

            // Fires once: blogin is set and the button reference nulled inside, so later frames
            // fail the check even while the login stays valid.
            if(c_FaceBook.checkFacebookLogin() && !blogin && btn_facebooklogin != null){

                blogin = true;
                btn_facebooklogin.SetActive (false);
                btn_play.SetActive(false);
                btn_facebooklogin   = null;
                btn_play    = null;
                // Marks game info as requested so the retry branch won't send a duplicate.
                game.define.GLOBAL_SM.bGameInfo = true;

                c_pop.GetComponent<scPopup>().setLoading(false);
                // LoadingScene is added on top, so this scene and its Update keep running while
                // the request completes.
                Application.LoadLevelAdditive("LoadingScene");

                if(c_FaceBook.checkFacebookLogin()) {
                    autoLoginInit = true;
                    c_util.F_LOG("success fb login");
                    
                    Dictionary<string, string> obj = new Dictionary<string, string>();
                    obj.Add("access_token", c_FaceBook.s_userAccessToken);
                    obj.Add("device", "android");
                    obj.Add("userversion", game.define.VERSION_CONTROL.APP_VERSION_ANDROID.ToString());

                    // BestHTTP is used with a polling coroutine when the flag is set; otherwise a
                    // WWW request is sent and followed by WaitForRequest.
                    if(game.define.CONST_VALUE.BEST_HTTP_HTTPS) {
                        StartCoroutine(POST_Http(game.define.URL.GAME_INFO, obj));
                    }else {
                        POST(game.define.URL.GAME_INFO, obj);
                    }
                }
            }
            
            // The flag is reset first, so the user data is built and the lobby load started a
            // single time for each time it is raised.
            if(game.define.GLOBAL_SM.isParsingEnd){
                game.define.GLOBAL_SM.isParsingEnd = false;
                
                game.define.GLOBAL_SM.myInfo = null;
                
                // Each field is looked up by name in c_xmlLoad.obj; the last two arguments are the
                // literal "0".
                game.define.GLOBAL_SM.myInfo = new Data.Storage.GameInfo.UserInfoData(c_xmlLoad.obj["BONUS_TERM"],
                                                                                      c_xmlLoad.obj["MAX_LEVEL"],
                                                                                      c_xmlLoad.obj["coin"],
                                                                                      c_xmlLoad.obj["dailyspin"],
                                                                                      c_xmlLoad.obj["dailyspin_leftTime"],
                                                                                      c_xmlLoad.obj["days"],
                                                                                      c_xmlLoad.obj["experience"],
                                                                                      c_xmlLoad.obj["fb_credit"],
                                                                                      c_xmlLoad.obj["fb_fname"],
                                                                                      c_xmlLoad.obj["fb_imgsrc"],
                                                                                      c_xmlLoad.obj["fb_name"],
                                                                                      c_xmlLoad.obj["friends_count"],
                                                                                      c_xmlLoad.obj["game_level"],
                                                                                      c_xmlLoad.obj["jewel"],
                                                                                      c_xmlLoad.obj["level_zone"],
                                                                                      c_xmlLoad.obj["life"],
                                                                                      c_xmlLoad.obj["life_process_time"],
                                                                                      c_xmlLoad.obj["life_reward_date"],
                                                                                      c_xmlLoad.obj["max_life"],
                                                                                      c_xmlLoad.obj["mid"],
                                                                                      c_xmlLoad.obj["neighbor_count"],
                                                                                      c_xmlLoad.obj["sound_stat"],
                                                                                      c_xmlLoad.obj["star_point"],
                                                                                      c_xmlLoad.obj["start_unix_time"],
                                                                                      c_xmlLoad.obj["total_play"],
                                                                                      c_xmlLoad.obj["total_spend"],
                                                                                      c_xmlLoad.obj["uid"],
                                                                                      c_xmlLoad.obj["unix_life_reward_date"],
                                                                                      c_xmlLoad.obj["wdate"],
                                                                                      "0",
                                                                                      "0");

                game.define.GLOBAL_SM.bConnectInit = false;
                // Started by name, which resolves to the public StartLoad coroutine below;
                // LobbyScene loads one second later.
                StartCoroutine("StartLoad");
            }

            // Escape only raises GLOBAL_SM.bExit; this class does nothing more with it.
            if(Input.GetKeyDown(KeyCode.Escape)){
                game.define.GLOBAL_SM.bExit = true;
            }
        }
    }

#region 	/* post */
    /// <summary>
    /// Sends the form through WWW and returns the request while WaitForRequest handles the reply;
    /// retry_type is set first so a later network retry is matched to this screen by Update.
    /// </summary>
    private WWW POST(string url, Dictionary<string, string> post) {
        game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_MAIN;
        c_util.N_LOG("POST 2");
        WWWForm form = new WWWForm();
        
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        
        // c_util.setRequestTime is called right after the request is created, and bNoLoading stays
        // true until the handler clears it.
        WWW www = new WWW(url, form);
        c_util.setRequestTime();
        
        game.define.GLOBAL_SM.bNoLoading = true;
        StartCoroutine(WaitForRequest(www));
        return www;
    }
    
    /// <summary>
    /// Waits for the WWW to finish; both the success and the error path lower bConnect,
    /// bConnectInit and bNoLoading.
    /// </summary>
    private IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
        // check for errors
        if (www.error == null)
        {
            // The body is gzip-compressed: the bytes go through a MemoryStream, a decompressing
            // GZipStream and a UTF-8 reader to give the text c_xmlLoad parses.
            Stream compressedStream = new MemoryStream(www.bytes);
            compressedStream = new GZipStream(compressedStream, CompressionMode.Decompress);
            StreamReader sr = new StreamReader(compressedStream, Encoding.UTF8);                
            resultData = sr.ReadToEnd();
            
            c_util.N_LOG ("WWW Ok!: " + resultData);
            // The same text is fed to both parsers, loadMyInfo first.
            c_xmlLoad.loadMyInfo (resultData);
            c_xmlLoad.getHalloweenXML (resultData);

            www.Dispose();
            
            game.define.GLOBAL_SM.bNoLoading = false;
            game.define.GLOBAL_SM.bConnect   = false;
            game.define.GLOBAL_SM.bConnectInit   = false;
        } else {
            c_util.N_LOG("WWW Error: "+ www.error);
            game.define.GLOBAL_SM.bConnect   = false;
            game.define.GLOBAL_SM.bConnectInit   = false;
            game.define.GLOBAL_SM.bNoLoading = false;
            // Clearing bGameInfo lets the retry branch in Update send the request again after
            // connectionLost.
            game.define.GLOBAL_SM.bGameInfo = false;

            c_util.connectionLost();
        }

    }




    /// <summary>
    /// BestHTTP variant: polls the request every 0.1 seconds, relying on the HTTPRequestStates
    /// ordering so any state at or after Finished ends the loop.
    /// </summary>
    private IEnumerator POST_Http(string url, Dictionary<string, string> post) {
        game.define.GLOBAL_SM.retry_type = game.define.GAME_STATE.NETWORK_MAIN;
        c_util.N_LOG("POST 2");
        
        HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post) {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();
        
        while (webHttp.State < HTTPRequestStates.Finished) {
            yield return new WaitForSeconds(0.1f);
        }
        
        c_util.setRequestTime();
        
        game.define.GLOBAL_SM.bNoLoading = true;
        // c_util.Https_State turns the finished request into an int, and 0 selects the handler's
        // success branch.
        WaitForRequest(c_util.Https_State(webHttp), webHttp);
    }
    
    /// <summary>
    /// Synchronous counterpart of the WWW handler: reads https.Response.Data, then applies the same
    /// gunzip, parse and flag resets.
    /// </summary>
    private void WaitForRequest(int _error, HTTPRequest https){
        if(_error == 0) {
            Stream compressedStream = new MemoryStream(https.Response.Data);
            compressedStream = new GZipStream(compressedStream, CompressionMode.Decompress);
            StreamReader sr = new StreamReader(compressedStream, Encoding.UTF8);                
            resultData = sr.ReadToEnd();
            
            c_util.N_LOG ("WWW Ok!: " + resultData);
            c_xmlLoad.loadMyInfo (resultData);
            c_xmlLoad.getHalloweenXML (resultData);

            
            game.define.GLOBAL_SM.bNoLoading = false;
            game.define.GLOBAL_SM.bConnect   = false;
            game.define.GLOBAL_SM.bConnectInit   = false;

        } else {
            c_util.N_LOG("WWW!: "+ _error);
            game.define.GLOBAL_SM.bConnect   = false;
            game.define.GLOBAL_SM.bConnectInit   = false;
            game.define.GLOBAL_SM.bNoLoading = false;
            game.define.GLOBAL_SM.bGameInfo = false;

            c_util.connectionLost();
        }
    }
#endregion

#region main btn
    /// <summary>
    /// Guest entry, ignored during a version check or while bConnect is set; it hides both buttons
    /// and clears bLogin, and when GUEST_NETWORK is false adds LoadingScene and starts the lobby
    /// load.
    /// </summary>
    void onPlayBtnClick(){
        c_util.N_LOG("onPlayBtnClick");
        if (game.define.GLOBAL_SM.bVersionCheck) {
            return;
        }
        if(game.define.GLOBAL_SM.bConnect){
            return;
        }
        btn_facebooklogin.SetActive(false);
        btn_play.SetActive(false);
        game.define.GLOBAL_SM.bLogin = false;
        
        if(game.define.CONST_VALUE.GUEST_NETWORK) {
        } else {
            c_pop.GetComponent<scPopup>().setLoading(false);
            Application.LoadLevelAdditive("LoadingScene");
            StartCoroutine("StartLoad");
        }

    }

    void onLoginBtnClick(){
        c_util.N_LOG("onLoginBtnClick");
        if (game.define.GLOBAL_SM.bVersionCheck) {
            return;
        }
        if(game.define.GLOBAL_SM.bConnect){
            return;
        }
        // Login is requested only after c_FaceBook reports initialisation; a click before that
        // does nothing.
        if(c_FaceBook.isInit) {
            c_FaceBook.loginToFacebook();
        }
    }

    void onSettingBtnClick(){

        c_util.N_LOG("onSettingBtnClick");
        if (game.define.GLOBAL_SM.bVersionCheck) {
            return;
        }
        if (game.define.GLOBAL_SM.bConnect) {
            return;
        }
        // bShowpopup is cleared before the option popup is drawn, and the shared title object is
        // hidden.
        game.define.GLOBAL_SM.bShowpopup = false;
        c_pop.GetComponent<scPopup>().DrawOptionpopup();
        Main_title.SetActive(false);
    }

    /// <summary>
    /// Waits one second, then loads LobbyScene asynchronously; both the guest path and the parsed
    /// game-info path start it.
    /// </summary>
    public IEnumerator StartLoad () {
        yield return new WaitForSeconds(1f);
        AsyncOperation async = Application.LoadLevelAsync ("LobbyScene");
        yield return async;
    }
#endregion
}
