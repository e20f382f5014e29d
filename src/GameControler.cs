/*
 * Runs one round trip with the server at the start and at the end of a game. gameStartPOST sends
 * form fields and starts a coroutine that waits for the reply, decodes it as UTF-8 and hands it to
 * onGameStartOK. On success, onGameStartOK reads the result, session key and map data from the
 * XML, initializes the shared Game and switches to game mode. gameEnd collects the finished game's
 * results and that session key into a field dictionary. gameEndPOST and its coroutine follow the
 * same send, wait and decode path into onGameEndOK, which clears the key and returns to the lobby.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class GameControler : tk2dSprite
{
    /// <summary>
    /// Each construction replaces the static Game instance, which every GameControler and every
    /// caller share.
    /// </summary>
    public GameControler()
    {
        gameObject = new Game();
    }

    public static Game gameObject;

    /// <summary>
    /// Set from the start reply and cleared after a normal end reply; gameEnd sends it back as
    /// session_key.
    /// </summary>
    private string currentGameKey = "";
    public int[] selectItemArr;
    public int currentLevel = 0;

    private List<string> ingameImgUrlList;

    private void onGameStartOK(string _fileName)
    {
        c_util.G_LOG("gameMode + ongame");

        XmlDocument doc = new XmlDocument();
        // With no resolver, the parser does not fetch DTDs or external entities that the response
        // text refers to.
        doc.XmlResolver = null;
        doc.LoadXml(_fileName);

        XmlNodeList nodes = doc.GetElementsByTagName("");

        string _result = null;
        int _hack = 0;
        string mapArray = null;

        // When several nodes match, each one overwrites the values from the one before, so the
        // last node wins. A missing attribute makes .Value throw, and a non-numeric hack_code
        // makes int.Parse throw.
        foreach (XmlNode node in nodes)
        {
            _result = node.Attributes["result"].Value;
            currentGameKey = node.Attributes["session_key"].Value;

            _hack = int.Parse(node.Attributes["hack_code"].Value);
            mapArray = node.Attributes["map_data"].Value;
        }

        // _result stays null when no node matched, and then the game is not started.
        if (_result == "success")
        {
            gameObject.init(currentLevel, mapArray, selectItemArr);
            Solitaire.gameMode();

            ++Game.C_gameData.GamePlayCount;
        }
    }

    private WWW gameStartPOST(string url, Dictionary<string, string> post)
    {
        WWWForm form = new WWWForm();

        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(url, form);
        c_util.setRequestTime();

        StartCoroutine(gameStartWaitForRequest(www));
        return www;
    }

    private IEnumerator gameStartWaitForRequest(WWW www)
    {
        yield return www;

        // On error the reply is only logged and no handler runs, so the game state stays as it
        // was.
        if (www.error == null)
        {
            Stream stream = new MemoryStream(www.bytes);
            StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8);
            string resultData = sr.ReadToEnd();

            c_util.N_LOG("WWW Ok!: " + resultData);
            onGameStartOK(resultData);

            www.Dispose();
        }
        else
        {
            c_util.N_LOG("WWW Error: " + www.error);
        }
    }

    public void gameEnd()
    {
        c_util.G_LOG(" gameEnd gameEnd gameEnd gameEnd gameEnd gameEnd gameEnd gameEnd ");
		
        Dictionary<string, string> post = new Dictionary<string, string>();
		
        post.Add("gid", currentLevel.ToString());
        post.Add("score", Game.C_gameData.getscore().ToString());		
		
        post.Add("targetcard", Game.C_gameData.RemainTargetCard.ToString());
        post.Add("ingamecard", Game.C_gameData.RemainIngameCard.ToString());
        post.Add("carddeck", Game.C_gameData.RemainCardDeck.ToString());
        post.Add("addcard", Game.C_gameData.Use_AddCard.ToString());
        post.Add("addtime", Game.C_gameData.Use_AddTime.ToString());
        post.Add("joker", Game.C_gameData.Use_Joker.ToString());
        post.Add("hold", Game.C_gameData.Use_Hold.ToString());
        post.Add("undo", Game.C_gameData.Use_Undo.ToString());
        post.Add("ingameitem1", Game.C_gameData.Use_Ingameitem1.ToString());
        post.Add("ingameitem2", Game.C_gameData.Use_Ingameitem2.ToString());
        post.Add("ingameitem3", Game.C_gameData.Use_Ingameitem3.ToString());
        post.Add("maxcombo", Game.C_gameData.m_bestCombo.ToString());
		
        post.Add("result_reason", Game.C_gameData.m_FailCode.ToString());
        post.Add("turncount", Game.C_gameData._moveTurnCount.ToString());
        // m_FailCode keeps MISSION_SUCCESS (-1) from GameData.init unless a failure code has
        // replaced it.
        post.Add("result", (Game.C_gameData.m_FailCode == GameCommon.MISSION_SUCCESS) ? "success" : "fail");
        post.Add("session_key", currentGameKey);
    }

    private void onGameEndOK(string _fileName)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(_fileName);

        XmlNodeList nodes = doc.GetElementsByTagName("");

        string _result = null;

        foreach (XmlNode node in nodes)
        {
            _result = node.Attributes["result"].Value;
        }

        // A null _result, which happens when no node matched, also passes this test. Only an
        // explicit "hack" result or an empty result keeps the session key and stays out of the
        // lobby.
        if (_result != "hack" && _result != "") // 정삭 작동 일 때
        {
            currentGameKey = "";
            Solitaire.lobbyMode();
        }
    }

    private WWW gameEndPOST(string url, Dictionary<string, string> post)
    {
        c_util.N_LOG("gameEndPOST");

        WWWForm form = new WWWForm();

        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(url, form);
        c_util.setRequestTime();

        StartCoroutine(gameEndWaitForRequest(www));
        return www;
    }

    private IEnumerator gameEndWaitForRequest(WWW www)
    {
        yield return www;

        if (www.error == null)
        {
            Stream stream = new MemoryStream(www.bytes);
            StreamReader sr = new StreamReader(stream, System.Text.Encoding.UTF8);
            string resultData = sr.ReadToEnd();

            c_util.N_LOG("WWW Ok!: " + resultData);
            onGameEndOK(resultData);

            www.Dispose();
        }
        else
        {
            c_util.N_LOG("WWW Error: " + www.error);
        }
    }
}
