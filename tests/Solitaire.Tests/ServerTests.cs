/*
 * Sends one request to each endpoint the game's jobs call on the harness server and passes the
 * reply to the matching c_xmlLoad parser. Post builds every request with the same token and device
 * fields and requires Https_State 0. Text reads the reply as text, and Gunzip inflates a gzip
 * reply first.
 */
using System;
using System.IO;
using BestHTTP;
using game.define;
using UnityEngine;
using Xunit;

/// <summary>One request of each kind the jobs make, sent as the callers send it, its reply parsed by c_xmlLoad.</summary>
[Collection("engine")]
public class ServerTests
{
    /// <summary>
    /// fields holds names and values in turn, so its length must be even.
    /// </summary>
    static HTTPRequest Post(string url, params string[] fields)
    {
        HTTPRequest r = new HTTPRequest(new Uri(url), HTTPMethods.Post);
        r.AddField("access_token", "TEST_ACCESS_TOKEN");
        r.AddField("device", "android");
        for (int i = 0; i < fields.Length; i += 2) r.AddField(fields[i], fields[i + 1]);
        // Asserting state 0 here stops the test at the request that failed, before its reply
        // reaches a parser.
        Assert.Equal(0, c_util.Https_State(Harness.Send(r)));
        return r;
    }

    static string Text(string url, params string[] fields) { return Post(url, fields).Response.DataAsText; }

    static string Gunzip(string url, params string[] fields)
    {
        // The level-update and game-info replies are gzip bodies, so the raw Response.Data bytes
        // are inflated before they are read.
        Stream s = new Ionic.Zlib.GZipStream(new MemoryStream(Post(url, fields).Response.Data), Ionic.Zlib.CompressionMode.Decompress);
        return new StreamReader(s).ReadToEnd();
    }

    [Fact]
    public void EachEndpointAnswersWhatTheGameParses()
    {
        Harness.Fresh();
        // This parser sets GLOBAL_SM.Version_Update_Check, which is 1 for the harness server's
        // answer.
        c_xmlLoad.getVersionCheckXML(Text(URL.VERSION_CHECK));
        Assert.Equal(1, GLOBAL_SM.Version_Update_Check);

        // The level-update reply sets CONST_VALUE.MAX_STAGE, here 70 from the server's level data.
        c_xmlLoad.getLevelUpdateCheckXML(Gunzip(URL.LEVELUPDATE, "level", "0"));
        Assert.Equal(70, CONST_VALUE.MAX_STAGE);

        c_xmlLoad.loadMyInfo(Gunzip(URL.GAME_INFO));
        // loadMyInfo fills c_xmlLoad.obj, and its coin entry is the server player's coin as a
        // string.
        Assert.Equal(Harness.Server.Player.Coin.ToString(), c_xmlLoad.obj["coin"]);

        // The start reply parses to false and leaves the level's map data in GLOBAL_SM.strMapData.
        Assert.False(c_xmlLoad.getGameStartXML(Text(URL.GAME_START, "gid", "1")));
        Assert.False(string.IsNullOrEmpty(GLOBAL_SM.strMapData));
        string end = Text(URL.GAME_END, "gid", "1", "result", "success", "score", "99999");
        // The third entry of the clear result is 3 for a score of 99999.
        int[] clear = c_xmlLoad.getClearXML(end);
        Assert.Equal(3, clear[2]);

        Assert.False(c_xmlLoad.openGateXML(Text(URL.OPEN_GATE, "tid", "1")));
        Assert.True(c_xmlLoad.getCollectCoin(Text(URL.OPEN_TBOX, "kid", "1")) > 0);
        Assert.Equal(10, c_xmlLoad.getCollectCoin2(Text(URL.COLLECT_FRIEND_BONUS, "target_uid", "2")));
        Assert.Equal(2, c_xmlLoad.getDailySpinXML(Text(URL.DAILY_SPIN, "spin_type", "0", "card_idx", "1")).Length);

        // The first entry of the exchange result is the jewel count, which must equal the server
        // player's.
        int jewel = c_xmlLoad.getExchangeXML(Text(URL.EXCHANGE, "target_item", "coin", "target_id", "1", "target_count", "1"))[0];
        Assert.Equal(Harness.Server.Player.Jewel, jewel);
        Assert.Equal(3, c_xmlLoad.getInGameItemXML(Text(URL.USE_ITEM, "target_id", "6")).Length);
        Assert.Equal(0, c_xmlLoad.getThanksCoinCard(Text(URL.THANKSGIVING_COIN_CARD)));
        // These endpoints are only checked for "success" in the reply, and each is sent the same
        // recvURL field.
        foreach (string u in new[] { URL.KEY_SEND2, URL.SEND_GIFT, URL.INVITE, URL.KEY_REQUEST, URL.BOOSTER_SEND, URL.OPENGRANPH })
            Assert.Contains("success", Text(u, "recvURL", "request=1&to=2"));
    }
}
