/*
 * On scene start, posts a level-update check to the server and hands the reply to the XML loader.
 * A constant flag picks the transport: BestHTTP polled in a coroutine, or Unity's WWW awaited in
 * one. Either way the body is gunzipped as UTF-8 text, and the shared GLOBAL_SM connection flags
 * are cleared. On failure, bShowpopup is also cleared and connectionLost is called. The loading
 * indicator turned on at the start is turned off at the end of both paths.
 */
using UnityEngine;
using System.Collections;
using game.define;
using System.Collections.Generic;

public class scNewLevelUpdate : MonoBehaviour {
    GameObject c_pop;

	// Use this for initialization
	void Start () {
        // c_pop must be found before LevelUpdateCheck runs, since it shows the loading indicator
        // through it; loadMaxLevel runs before the check, which reads CONST_VALUE.MAX_STAGE.
        c_pop = GameObject.Find("Popup");
        c_data.loadMaxLevel();
        LevelUpdateCheck();
	}

    public void LevelUpdateCheck() {
        c_pop.GetComponent<scPopup>().setLoading(true);
        GLOBAL_SM.retry_type = GAME_STATE.LEVEL_UPDATE_CHECK;

        // Form fields are signed_key, added only when a key exists, and level, the max stage as
        // text (12 becomes "12").
        Dictionary<string, string> post = new Dictionary<string, string>();

        // KEY
        if (GLOBAL_SM.NETWORK_KEY_OR != null)
            post.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
        // LEVEL
        post.Add("level", CONST_VALUE.MAX_STAGE.ToString());

        if (CONST_VALUE.BEST_HTTP_HTTPS)
            StartCoroutine(LevelUpdateCheckPOST_Http(URL.LEVELUPDATE, post));
        else
            LevelUpdateCheckPOST(URL.LEVELUPDATE, post);
    }

    private WWW LevelUpdateCheckPOST(string url, Dictionary<string, string> post) {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post) {
            form.AddField(post_arg.Key, post_arg.Value);
        }
        WWW www = new WWW(url, form);

        // Here the request time is recorded when the request is sent, while the BestHTTP path
        // records it after the response finishes.
        c_util.setRequestTime();
        StartCoroutine(LevelUpdateCheckWaitForRequest(www));
        return www;
    }

    private IEnumerator LevelUpdateCheckPOST_Http(string url, Dictionary<string, string> post) {
        var webHttp = new BestHTTP.HTTPRequest(new System.Uri(url), BestHTTP.HTTPMethods.Post);
        foreach (KeyValuePair<string, string> post_arg in post) {
            webHttp.AddField(post_arg.Key, post_arg.Value);
        }
        webHttp.Send();

        // Polls every 0.1 seconds until the request reaches Finished or a later end state, such as
        // an error or timeout.
        while (webHttp.State < BestHTTP.HTTPRequestStates.Finished) {
            yield return new WaitForSeconds(0.1f);
        }

        c_util.setRequestTime();

        // Https_State turns the finished request into a code where 0 means success and any other
        // value takes the failure branch.
        LevelUpdateCheckWaitForRequest(c_util.Https_State(webHttp), webHttp);
    }

    #region HTTPS
    void LevelUpdateCheckWaitForRequest(int _error, BestHTTP.HTTPRequest webHttp) {
        if (_error == 0) {
            c_util.N_LOG("start Ok!: " + webHttp.Response.DataAsText);

            /**
            * 서버에서 데이터를 전달할 시, 아래의 Response(string, Byte[]) 값들에 아직 gzip, json을 통해 변조가 완료되지 
            * 않은 raw한 값이 담겨있음을 유의해야함
            **/
            System.IO.Stream stream = new System.IO.MemoryStream(webHttp.Response.Data);
            stream = new Ionic.Zlib.GZipStream(stream, Ionic.Zlib.CompressionMode.Decompress);
            System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);

            string result = reader.ReadToEnd();

            c_util.N_LOG("WWW Ok!: " + result);
            c_xmlLoad.getLevelUpdateCheckXML(result);

            // Connection flags are cleared whether the reply parses or fails, so the next request
            // is not blocked.
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
        } else {
            c_util.N_LOG("VersionCheckWaitForRequest!: " + (webHttp.Response != null ? webHttp.Response.DataAsText : ""));

            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            GLOBAL_SM.bShowpopup = false;
            c_util.connectionLost();
        }
        c_pop.GetComponent<scPopup>().setLoading(false);
    }
    #endregion

    private IEnumerator LevelUpdateCheckWaitForRequest(WWW www) { //request결과 받기
        // Suspends until the download ends; a non-null error then takes the failure branch.
        yield return www;

        if (www.error == null) {
            c_util.N_LOG("start Ok!: " + www.text);
            //www.bytes 긁어온 파일을 스트림으로 만들기
            //스트림으로 만든파일을 gzip 해제 시키기
            //gzip 해제시킨 파일을 Encoding.UTF8 처리
            //UTF8 에서 string 으로 변환

            Debug.Log(" www.bytes " + www.bytes);
            System.IO.Stream stream = new System.IO.MemoryStream(www.bytes);
            stream = new Ionic.Zlib.GZipStream(stream, Ionic.Zlib.CompressionMode.Decompress);
            System.IO.StreamReader reader = new System.IO.StreamReader(stream, System.Text.Encoding.UTF8);
            string result = reader.ReadToEnd();
            c_util.N_LOG("WWW Ok!: " + result);
            c_xmlLoad.getLevelUpdateCheckXML(result);

            www.Dispose();

            
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
        } else {
            GLOBAL_SM.bConnect = false;
            GLOBAL_SM.bConnectInit = false;
            GLOBAL_SM.bShowpopup = false;
            c_util.connectionLost();
        }
        // Runs after both branches, so the loading indicator is always hidden once the request
        // ends.
        c_pop.GetComponent<scPopup>().setLoading(false);
    }
}
