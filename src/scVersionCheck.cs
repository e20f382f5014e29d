/*
 * Runs a version check against the server when the scene starts, if the global flag asks for it.
 * VersionCheck builds a POST form and sends it either through BestHTTP in a polling coroutine or
 * through Unity's WWW, depending on a constant. Both paths parse the reply as XML, then draw the
 * update popup or close it. Shared state lives in GLOBAL_SM: Update watches bRetry_net and calls
 * retryNet, which resends the request or, once the attempt counter passes one, gives up and moves
 * retry_type to login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using game.define;
using BestHTTP;

public class scVersionCheck: MonoBehaviour {

    /// <summary>
    /// Found by name in Start; every later request, reply and retry reaches scPopup through it, so
    /// Start must run first.
    /// </summary>
    GameObject c_pop;

    // Use this for initialization
    void Start () {
        c_pop = GameObject.Find ("Popup");

        // The first request is sent only when this flag is set; onVersionUpdateCloseClick clears
        // it.
        if(GLOBAL_SM.bVersionCheck)
            VersionCheck ();
    }


    /// <summary>
    /// Returns the new value for GLOBAL_SM.bRetry_net: false once a retry is sent or the check is
    /// abandoned, and true when retry_type is not a version check, so the flag stays set.
    /// </summary>
    private bool retryNet()
    {
        // Example from a counter of 0: VersionCheck raises it to 1, so one retry is sent and
        // raises it to 2; the next retry sees 2, gives up and resets it to 0.
        if(GLOBAL_SM.nVersionChekCount > 1){
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            GLOBAL_SM.bShowpopup = false;
            onVersionUpdateCloseClick();
            GLOBAL_SM.nVersionChekCount = 0;
        }
        else
        {
            switch(GLOBAL_SM.retry_type)
            {
                case GAME_STATE.NETWORK_VERSION_CHECK:
                    // Repeats the request built in VersionCheck, including the counter increment.
                    c_pop.GetComponent<scPopup>().setLoading(true);

                    GLOBAL_SM.nVersionChekCount++;
                    GLOBAL_SM.retry_type = GAME_STATE.NETWORK_VERSION_CHECK;
                    Dictionary<string, string> post = new Dictionary<string, string>();

                    if(GLOBAL_SM.NETWORK_KEY_OR !=null)
                    {
                        post.Add ("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
                    }

                    post.Add ("device", "android");
                    post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());

                    if(CONST_VALUE.BEST_HTTP_HTTPS)
                    {
                        StartCoroutine ( VersionCheckPOST_Http(URL.VERSION_CHECK, post) );
                    }
                    else
                    {
                        VersionCheckPOST (URL.VERSION_CHECK, post);
                    }

                break;

                default:
                    return true;
            }
        }

        return false;
    }

    void Update()
    {
        if(GLOBAL_SM.bRetry_net )
        {
            // Runs each frame while the flag is set, which is then kept or cleared by the result
            // of retryNet.
            GLOBAL_SM.bRetry_net = retryNet ();

            return;
        }
    }

    /*	버전체크	*/
    public void VersionCheck()
    {
        c_pop.GetComponent<scPopup>().setLoading(true);

        // retryNet uses the counter to limit retries and retry_type to choose what to resend.
        GLOBAL_SM.nVersionChekCount++;
        GLOBAL_SM.retry_type = GAME_STATE.NETWORK_VERSION_CHECK;

        Dictionary<string, string> post = new Dictionary<string, string>();

        // signed_key is sent only when a key exists.
        if(GLOBAL_SM.NETWORK_KEY_OR !=null)
        {
            post.Add ("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
        }

        post.Add ("device", "android");
        post.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());

        // Either transport ends in an overload of VersionCheckWaitForRequest.
        if(CONST_VALUE.BEST_HTTP_HTTPS)
        {
            StartCoroutine ( VersionCheckPOST_Http(URL.VERSION_CHECK, post) );
        }
        else
        {
            VersionCheckPOST (URL.VERSION_CHECK, post);
        }
    }


    /// <summary>
    /// Copies the fields into a WWWForm, starts the request and hands it to the waiting coroutine.
    /// </summary>
    private WWW VersionCheckPOST
    (string url, Dictionary<string, string> post)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(url, form);


        StartCoroutine(VersionCheckWaitForRequest(www));
        return www;
    }


    IEnumerator VersionCheckPOST_Http (string url, Dictionary<string, string> post)
    {
        HTTPRequest webHttp;
        webHttp = new HTTPRequest(new System.Uri(url), HTTPMethods.Post);

        foreach(KeyValuePair<string, string> post_arg in post)
        {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }

        webHttp.Send();

        // Polls every 0.1 seconds until the request reaches Finished or a later state.
        while(webHttp.State < HTTPRequestStates.Finished)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // c_util.Https_State turns the finished request into a code; the handler treats 0 as
        // success.
        VersionCheckWaitForRequest (c_util.Https_State (webHttp), webHttp);
    }


    private void VersionCheckWaitForRequest (int  _error, HTTPRequest https) {
        if(_error == 0)
        {
            c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
            c_xmlLoad.getVersionCheckXML(https.Response.DataAsText);

            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;

            // Zero draws the update popup; any other value closes the popup and clears
            // bVersionCheck.
            if(GLOBAL_SM.Version_Update_Check == 0)
            {
                c_pop.GetComponent<scPopup>().DrawVersionCheck();
            }
            else
            {
                onVersionUpdateCloseClick();
            }
        }
        else
        {
            // On failure the response may be null, so an empty string is logged then.
            c_util.N_LOG("VersionCheckWaitForRequest!: " + (https.Response != null ? https.Response.DataAsText : ""));

            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            GLOBAL_SM.bShowpopup = false;

            c_util.connectionLost ();
        }

        // The loading indicator is hidden after either branch.
        c_pop.GetComponent<scPopup>().setLoading(false);
    }


    private IEnumerator VersionCheckWaitForRequest(WWW www)
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            c_util.N_LOG("start Ok!: " + www.text);
            c_xmlLoad.getVersionCheckXML(www.text);
            // Disposed only after its text has been read and parsed.
            www.Dispose ();

            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;

            if(GLOBAL_SM.Version_Update_Check == 0)
            {
                c_pop.GetComponent<scPopup>().DrawVersionCheck();
            }
            else
            {
                onVersionUpdateCloseClick();
            }
        }
        else
        {
            c_util.N_LOG("VersionCheckWaitForRequest!: " + www.error);

            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            GLOBAL_SM.bShowpopup = false;

            c_util.connectionLost ();
        }

        c_pop.GetComponent<scPopup>().setLoading(false);
    }

    void onVersionUpdateClick()
    {
        c_util.N_LOG ("onVersionUpdateClick");

        // Ignored while bConnect is set.
        if(GLOBAL_SM.bConnect)
            return;

        // Opens the store page for the current platform type; other platform types do nothing.
        if(CONST_VALUE.GamePlatformType == CONST_VALUE.PlatformType.GooglePlay)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.solitaire");
        }
        else if(CONST_VALUE.GamePlatformType == CONST_VALUE.PlatformType.Amazon)
        {
            Application.OpenURL("amzn://apps/android?p=com.dorteria.solitaire");
        }
    }

    void onVersionUpdateCloseClick()
    {
        c_pop.GetComponent<scPopup>().ClosePopup();
        GLOBAL_SM.bVersionCheck = false;

        // A later retryNet call then returns true without resending the version check.
        GLOBAL_SM.retry_type = GAME_STATE.NETWORK_LOGIN;
    }
}
