/*
 * Checks the game's own helper classes through the engine harness. It covers integer encoding and
 * the tamper check on saved values, number and time formatting, the HTTP state helper, and the
 * parsing of map strings into card records.
 */
using System;
using BestHTTP;
using game.data.mapdata;
using UnityEngine;
using Xunit;

/// <summary>The rules the game's own added classes hold.</summary>
[Collection("engine")]
public class OwnClassesTests
{
    [Fact]
    public void JewelEncodingRoundTripsAndTamperedSavesReadZero()
    {
        Harness.Fresh();
        // The encode/decode pair is checked against these static keys and this random key, set
        // before any value is written.
        EncryptedPlayerPrefs.keys = new[] { "a", "b", "c", "d", "e" };
        EncryptedPlayerPrefs.RndKey = 123;
        Assert.Equal(4567, EncryptedPlayerPrefs.decodingInt(EncryptedPlayerPrefs.encryptionInt(4567)));
        Assert.NotEqual(4567, EncryptedPlayerPrefs.encryptionInt(4567));

        EncryptedPlayerPrefs.SetInt("jewel", 30);
        Assert.Equal(30, EncryptedPlayerPrefs.GetInt("jewel"));
        // A plain PlayerPrefs write under the same name skips the encrypted write, so GetInt
        // rejects it and returns 0, not 9999.
        PlayerPrefs.SetInt("jewel", 9999);
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("jewel"));

        string[] keys = EncryptedPlayerPrefs.keys;      // a check made without the secret keys
        EncryptedPlayerPrefs.keys = null;
        EncryptedPlayerPrefs.SetInt("jewel", 9999);
        // The keys are restored before the read, so the value written without them is read with
        // them and rejected as 0.
        EncryptedPlayerPrefs.keys = keys;
        Assert.Equal(0, EncryptedPlayerPrefs.GetInt("jewel"));
    }

    [Fact]
    public void NumbersAndTimesAreFormatted()
    {
        Assert.Equal("1,234,567", 1234567.c_tostring());
        // 125 seconds is 2 minutes and 5 seconds, so the result is 02:05.
        Assert.Equal("02:05", c_util.formatTime(125));
        // 3725 is 3600 + 120 + 5, that is 1 hour, 2 minutes and 5 seconds.
        Assert.Equal("01:02:05", c_util.formatTime2(3725));
        Assert.Equal("07", c_util.makeTwoDigit(7));
        // With true the minutes stay unpadded, so 125 gives 2:05.
        Assert.Equal("2:05", c_util.parseMinSec(125, true));
    }

    [Fact]
    public void HttpsStateIsZeroOnlyForAnAnswer()
    {
        Harness.Fresh();
        // The three outcomes are a script the harness server serves, an unknown script on the same
        // server, and a port nothing listens on.
        HTTPRequest ok = Send(Harness.Server.BaseUrl + "m_xml_version.php");
        HTTPRequest missing = Send(Harness.Server.BaseUrl + "no_such_script.php");
        HTTPRequest refused = Send("http://127.0.0.1:1/");
        // Https_State is 0 for an answer, the HTTP status for an error reply, and nonzero when no
        // connection is made.
        Assert.Equal(0, c_util.Https_State(ok));
        Assert.Equal(404, c_util.Https_State(missing));
        Assert.NotEqual(0, c_util.Https_State(refused));
    }

    static HTTPRequest Send(string url) { return Harness.Send(new HTTPRequest(new Uri(url), HTTPMethods.Post)); }

    [Fact]
    public void MapParserFillsEachCardsEightFields()
    {
        // Cards split on '/' and fields on '^', eight per card in x, y, z, value, obstacle,
        // obstacledata, mission, evert order.
        var cards = MapParser.MapdataParsing("1^2^3^4^5^6^7^8/0^1^0^13^0^0^1^0");
        Assert.Equal(2, cards.Count);
        MapData a = cards[0];
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { a.x, a.y, a.z, a.value, a.obstacle, a.obstacledata, a.mission, a.evert });
        Assert.Equal(13, cards[1].value);
        // A non-numeric field throws FormatException rather than being skipped.
        Assert.Throws<FormatException>(() => MapParser.MapdataParsing("1^2^x^4^5^6^7^8"));
    }
}
