using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using BestHTTP;

using game.define;

/// <summary>
/// Shared helpers: log channels, number and time text, random numbers, sprites and prefabs, popup
/// animations, request state and time-outs, the life timer and profile pictures.
/// </summary>
public static class c_util {

#region log
    // Each channel prints only while its CONST_VALUE flag is on.
    public static void L_LOG(object msg) { if (CONST_VALUE.L_DEBUG_MODE) Debug.Log("[L] " + msg); }
    public static void N_LOG(object msg) { if (CONST_VALUE.N_DEBUG_MODE) Debug.Log("[N] " + msg); }
    public static void G_LOG(object msg) { if (CONST_VALUE.G_DEBUG_MODE) Debug.Log("[G] " + msg); }
    public static void S_LOG(object msg) { if (CONST_VALUE.S_DEBUG_MODE) Debug.Log("[S] " + msg); }
    public static void F_LOG(object msg) { if (CONST_VALUE.F_DEBUG_MODE) Debug.Log("[F] " + msg); }
#endregion

#region text
    // 1234567 -> "1,234,567"
    public static string c_tostring(this int value) {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    // Seconds as "mm:ss" (the life countdown).
    public static string formatTime(int seconds) {
        if (seconds < 0) seconds = 0;
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    // Seconds as "hh:mm:ss" (friend waiting time, one-day pass).
    public static string formatTime2(int seconds) {
        if (seconds < 0) seconds = 0;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
    }

    // 5 -> "05"
    public static string makeTwoDigit(int value) {
        return value.ToString("D2");
    }

    // Seconds as "m:ss" (with a colon) or "mss".
    public static string parseMinSec(int seconds, bool colon) {
        if (seconds < 0) seconds = 0;
        return string.Format(colon ? "{0}:{1:D2}" : "{0}{1:D2}", seconds / 60, seconds % 60);
    }
#endregion

#region random
    // A whole number from min to max, both included.
    public static int betweenRan(int min, int max) {
        if (max < min) { int t = min; min = max; max = t; }
        return UnityEngine.Random.Range(min, max + 1);
    }

    // A whole number from min up to but not including max.
    public static int getRandomInt(int min, int max) {
        return UnityEngine.Random.Range(min, max);
    }
#endregion

#region sprite
    private static readonly Dictionary<int, tk2dSpriteCollectionData> s_spriteData = new Dictionary<int, tk2dSpriteCollectionData>();
    private static readonly Color CARD_DIM = new Color(0.4f, 0.4f, 0.4f, 1f);

    // Registers the sprite collection for an index (SolitaireGlobal.ATLUS_TYPE).
    public static void SetData(tk2dSpriteCollectionData data, int idx) {
        s_spriteData[idx] = data;
    }

    public static GameObject LoadSprite(int idx, string spriteName) {
        GameObject go = new GameObject(spriteName);
        tk2dSprite sprite = go.AddComponent<tk2dSprite>();
        tk2dSpriteCollectionData data;
        if (s_spriteData.TryGetValue(idx, out data) && data != null) {
            sprite.SetSprite(data, spriteName);
        } else {
            sprite.SetSprite(spriteName);
        }
        return go;
    }

    public static void RemoveSprite(GameObject go) {
        if (go != null) {
            go.SetActive(false);
            UnityEngine.Object.Destroy(go);
        }
    }

    // A card that can be played is drawn lit, a covered one dimmed.
    public static GameObject CardLayerSprite(GameObject go, bool activation) {
        if (go == null) return go;
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        if (sprite != null) {
            Color c = activation ? Color.white : CARD_DIM;
            c.a = sprite.color.a;
            sprite.color = c;
        }
        return go;
    }

    // Places a card at map cell (x, y) on layer z, in screen pixels: cells are half a card apart
    // plus spacing, rows counted down from CARD_Y_MAX, a higher layer nearer the camera.
    public static void CardPosition(GameObject go, float x, float y, float z) {
        float sx = CONST_VALUE.SCALE_X;
        float sy = CONST_VALUE.SCALE_Y;
        float row = CardCommon.CARD_Y_MAX - y;
        go.transform.localPosition = new Vector3(
            (x + 1) * (CardCommon.CARD_WIDTH * sx / 2f) + CardCommon.START_POS_X * sx + CardCommon.CARD_SPACE_WIDTH * sx * x + CONST_VALUE.FIX_X,
            row * (CardCommon.CARD_HEIGHT * sy / 2f) + CardCommon.START_POS_Y * sy + CardCommon.CARD_SPACE_HEIGHT * sy * row,
            -z);
        go.transform.localScale = new Vector3(sx, sy, 1f);
        go.transform.localRotation = Quaternion.identity;
    }
#endregion

#region prefab
    // Instantiates Resources/<path> under the object named parentName (none: at the root), at the
    // parent's origin, on the layer of the object named layerName, keeping the prefab's name.
    private static GameObject Spawn(string path, string parentName, string layerName) {
        UnityEngine.Object prefab = Resources.Load(path, typeof(GameObject));
        if (prefab == null) {
            Debug.LogError("c_util: no prefab " + path);
            return new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = prefab.name;
        if (!string.IsNullOrEmpty(parentName)) {
            GameObject parent = GameObject.Find(parentName);
            if (parent != null) go.transform.parent = parent.transform;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        if (!string.IsNullOrEmpty(layerName)) {
            GameObject layerFrom = GameObject.Find(layerName);
            if (layerFrom != null) SetLayer(go.transform, layerFrom.layer);
        }
        go.SetActive(true);
        return go;
    }

    private static void SetLayer(Transform t, int layer) {
        t.gameObject.layer = layer;
        foreach (Transform child in t) SetLayer(child, layer);
    }

    // Map pixels (a position on the lobby map as scrolled now) to NGUI world units.
    private static GameObject SpawnOnMap(string path, string parentName, Vector3 mapPosition) {
        GameObject go = Spawn(path, parentName, parentName);
        go.transform.position = getNGUIposition2(mapPosition.x, mapPosition.y, mapPosition.z);
        return go;
    }

    // An in-game SmoothMoves animation; the caller parents and places it.
    public static GameObject LoadSmoothMoves(string name) {
        return Spawn("Prefabs/InGame/sm/" + name, null, "tk2dCamera");
    }

    // A landmark of the lobby map.
    public static GameObject LoadSmoothMoves2(string path, string parentName, Vector3 mapPosition) {
        return SpawnOnMap(path, parentName, mapPosition);
    }

    // A lobby map effect (clear effect, shop item sign).
    public static GameObject LoadSmoothMoves3(string path, string parentName, Vector3 mapPosition) {
        return SpawnOnMap(path, parentName, mapPosition);
    }

    // A treasure box or coin pouch opening on the map.
    public static GameObject LoadSmoothMoves4(string path, string parentName, Vector3 mapPosition) {
        return SpawnOnMap(path, parentName, mapPosition);
    }

    // path is under Prefabs/ ("Popup/ngui/..." or "InGame/ngui/...").
    public static GameObject LoadPopupPrefab(string parentName, string path, string layerName) {
        return Spawn("Prefabs/" + path, parentName, layerName);
    }

    public static GameObject LoadPopupPrefab2(string parentName, string path, string layerName) {
        return Spawn("Prefabs/" + path, parentName, layerName);
    }

    // A cell of a scrolled list: added under the grid, which lays it out.
    public static GameObject LoadScrollPopupPrefab(string gridName, string path, string layerName) {
        GameObject go = Spawn(path, gridName, layerName);
        GameObject grid = GameObject.Find(gridName);
        UIGrid uiGrid = grid != null ? grid.GetComponent<UIGrid>() : null;
        if (uiGrid != null) uiGrid.repositionNow = true;
        return go;
    }

    // A piece attached to a card (ribbon, hat): parented to the card object named cardName.
    public static GameObject LoadCardPrefab(string cardName, string path, string layerName) {
        return Spawn("Prefabs/" + path, cardName, layerName);
    }

    // A card effect under the tk2d camera; the caller usually re-parents it to the card.
    public static GameObject LoadCardAniPrefab(string parentName, string path, string layerName) {
        return Spawn("Prefabs/" + path, parentName, layerName);
    }

    // The map section of zone idx (levels idx*10+1 .. idx*10+10), placed for the current scroll.
    public static GameObject LoadStagePrefab(int idx, float scrollY) {
        GameObject go = SpawnOnMap("Prefabs/Lobby/stage/lobby_stage_" + string.Format("{0:D2}", idx % CONST_VALUE.MapStageRepeat + 1),
                                   "Map_Skin", new Vector3(0f, 640f * idx + scrollY, 0f));
        go.name = "lobby_stage" + idx;
        // Its nine level balls, "level<N>" labelled N (the text scLobby.clickLevelBall reads).
        for (int j = 1; j <= 9; j++)
            go.transform.Find("level" + (idx * 10 + j)).GetComponent<UILabel>().text = (idx * 10 + j).ToString();
        return go;
    }

    // The level number shown on a zone's landmark (num is the zone's last level: 10, 20, ...).
    public static void LoadLandmarkNum(GameObject mapSkin, int num) {
        int zone = num / 10 - 1;
        GameObject go = Spawn("Prefabs/Lobby/ngui/landmark_num", null, mapSkin != null ? mapSkin.name : null);
        if (mapSkin != null) go.transform.parent = mapSkin.transform;
        Vector3 landmark = CONST_VALUE.landmark_position[zone % CONST_VALUE.MapStageRepeat];
        go.transform.localPosition = new Vector3(landmark.x, landmark.y + 640f * zone, landmark.z - 1f);
        go.name = "landmark_num" + num;
        go.GetComponentInChildren<UILabel>().text = num.ToString();
    }

    // The locked zone's tooltip: how many keys are still missing.
    public static void setTooltip(GameObject tooltip, int keyCnt) {
        if (tooltip == null) return;
        UILabel label = tooltip.GetComponentInChildren<UILabel>();
        if (label == null) return;
        label.text = keyCnt > 0 ? keyCnt + (keyCnt == 1 ? " more key to open" : " more keys to open") : "Open!";
    }

    // A star box's tooltip: type 1 key box, 2 coin box, of zone i, box j; stars still missing.
    public static void setTooltip2(GameObject tooltip, int type, int i, int j, int starCnt) {
        if (tooltip == null) return;
        tooltip.name = "tooltip_" + i + "_0" + (j + 1);
        UILabel label = tooltip.GetComponentInChildren<UILabel>();
        if (label == null) return;
        string reward = type == 1 ? "a key" : "coins";
        label.text = starCnt > 0 ? "Collect " + starCnt + (starCnt == 1 ? " more star" : " more stars") + " to get " + reward : "Open to get " + reward;
    }

    // NGUI pixels to world units.
    public static Vector3 getNGUIposition2(float x, float y, float z) {
        return new Vector3(x, y, z) * CONST_VALUE.NGUI_SCALE;
    }

    // The top of the arc the combo clock is thrown along from one point to the target card's:
    // above the midpoint, higher the farther apart they are.
    public static Vector2 gettrianglePoint(Vector2 from, Vector2 to, CardData target) {
        float distance = Vector2.Distance(from, to);
        return new Vector2((from.x + to.x) / 2f, Mathf.Max(from.y, to.y) + distance / 2f);
    }
#endregion

#region popup animation
    private const float POPUP_START_SCALE = 0.5f;

    // Shows a lobby popup, growing it in; clicks wait (bPopupAniStart) until it is open.
    public static void popupAniStart(GameObject popup, bool ani) {
        if (popup == null) return;
        popup.SetActive(true);
        if (!ani) return;
        GLOBAL_SM.bPopupAniStart = true;
        Grow(popup, () => { GLOBAL_SM.bPopupAniStart = false; });
    }

    // Shrinks a lobby popup away and hides it; then no popup is shown (the queue goes on).
    public static void popupCloseAniStart(GameObject popup, bool ani) {
        if (popup == null) return;
        if (!ani) { popup.SetActive(false); return; }
        GLOBAL_SM.bPopupAniStart = true;
        Shrink(popup, () => { GLOBAL_SM.bPopupAniStart = false; GLOBAL_SM.bShowpopup = false; });
    }

    // Shows an in-game popup; Game closes it after a while (bShowIngamepopup).
    public static void InGamepopupAniStart(GameObject popup, bool ani) {
        if (popup == null) return;
        popup.SetActive(true);
        GLOBAL_SM.bShowIngamepopup = true;
        if (ani) Grow(popup, null);
    }

    // Hides an in-game popup and removes it (MessageWindow.isPopupOpen looks for a live one);
    // the board takes taps again. A popup that ends the level (Game.m_PopupCode set) then
    // finishes the exit (Game.TestQuitEnd).
    public static void InGamepopupCloseAniStart(GameObject popup, bool ani) {
        Game.b_SlidePopup = false;
        if (popup == null) return;
        if (!ani) { popup.SetActive(false); return; }
        Shrink(popup, () => { UnityEngine.Object.Destroy(popup); if (Game.m_PopupCode != -1) Game.TestQuitEnd(); });
    }

    private static void Grow(GameObject popup, TweenDelegate.TweenCallback done) {
        popup.transform.localScale = Vector3.one * POPUP_START_SCALE;
        HOTween.To(popup.transform, CONST_VALUE.popupAniTime, new TweenParms()
            .Prop("localScale", Vector3.one)
            .OnComplete(() => { if (done != null) done(); }));
    }

    private static void Shrink(GameObject popup, TweenDelegate.TweenCallback done) {
        HOTween.To(popup.transform, CONST_VALUE.popupAniTime, new TweenParms()
            .Prop("localScale", Vector3.one * POPUP_START_SCALE)
            .OnComplete(() => {
                if (popup != null) popup.SetActive(false);
                if (done != null) done();
            }));
    }
#endregion

#region network
    public const int HTTPS_OK = 0;
    public const int HTTPS_NO_RESPONSE = 1;
    public const int HTTPS_ERROR = 2;
    public const int HTTPS_ABORTED = 3;
    public const int HTTPS_CONNECTION_TIMEOUT = 4;
    public const int HTTPS_TIMEOUT = 5;
    public const int HTTPS_NOT_FINISHED = 6;

    // 0 for a finished request with a 2xx answer; otherwise the HTTP status, or one of the codes above.
    public static int Https_State(HTTPRequest request) {
        if (request == null) return HTTPS_NO_RESPONSE;
        switch (request.State) {
            case HTTPRequestStates.Finished:
                if (request.Response == null) return HTTPS_NO_RESPONSE;
                if (request.Response.IsSuccess) {
                    // The first answer after a lost connection: online again, the games queued
                    // meanwhile (c_synchronize.AddSynch) go to SYNCHRONIZATION.
                    if (!GLOBAL_SM.bNetConn) {
                        GLOBAL_SM.bNetConn = true;
                        GameObject.Find("c_net").SendMessage("MakeJsonToSync");
                        if (GLOBAL_SM.syc_str != null) GameObject.Find("c_net").SendMessage("Sync_Post");
                    }
                    return HTTPS_OK;
                }
                N_LOG("https status " + request.Response.StatusCode + " " + request.Uri);
                return request.Response.StatusCode;
            case HTTPRequestStates.Error:
                N_LOG("https error " + (request.Exception != null ? request.Exception.Message : "") + " " + request.Uri);
                return HTTPS_ERROR;
            case HTTPRequestStates.Aborted:
                return HTTPS_ABORTED;
            case HTTPRequestStates.ConnectionTimedOut:
                return HTTPS_CONNECTION_TIMEOUT;
            case HTTPRequestStates.TimedOut:
                return HTTPS_TIMEOUT;
            default:
                return HTTPS_NOT_FINISHED;
        }
    }

    // The request failed: the open connection is dropped and scPopup shows the connection-lost
    // popup on its next frame (retry resends by GLOBAL_SM.retry_type). Until a request is answered
    // again, level starts and results are queued for the offline sync (GLOBAL_SM.bNetConn).
    public static void connectionLost() {
        N_LOG("connectionLost retry_type=" + GLOBAL_SM.retry_type);
        GLOBAL_SM.bNetConn = false;
        GLOBAL_SM.bConnect = false;
        GLOBAL_SM.bConnectInit = false;
        GLOBAL_SM.bNoLoading = false;
        GLOBAL_SM.bConnectionload = true;
    }

    public static void setRequestTime() {
        GLOBAL_SM.startRequesttime = DateTime.Now;
    }

    // False once the request has run longer than CONST_VALUE.WAIT_TIME seconds.
    public static bool remainRequestTime() {
        GLOBAL_SM.remainRequesttime = DateTime.Now - GLOBAL_SM.startRequesttime;
        return GLOBAL_SM.remainRequesttime.TotalSeconds < CONST_VALUE.WAIT_TIME;
    }
#endregion

#region life timer
    // GLOBAL_SM.curtime is when the next life comes. remainLifeTime sets GLOBAL_SM.remaintime to the
    // time left until then; once it has passed, remaintime is minus the ticks earned (capped at the
    // missing lives), which c_lifeController adds before setLifeTime starts the next countdown.
    private static DateTime s_loadedSavetime;
    private static DateTime s_nextLifeTime;
    private static bool s_wasFull;

    private static int lifeMax() {
        return CONST_VALUE.HEART_MAX + (SHOP.MORE_ENERGY_ON ? 3 : 0);
    }

    public static void remainLifeTime() {
        DateTime now = DateTime.Now;
        GLOBAL_SM.nowtime = now;
        int tick = CONST_VALUE.life_time_tick;

        if (SHOP.ONEDAY_ENERGY_ON) {
            TimeSpan left = GLOBAL_SM.onedaytime - now;
            GLOBAL_SM.onedaytimeSpan = left.TotalSeconds > 0 ? left : TimeSpan.Zero;
        }

        // A fresh load (c_data.loadLifeTime) whose saved countdown is still running goes on from it.
        if (GLOBAL_SM.savetime != s_loadedSavetime) {
            s_loadedSavetime = GLOBAL_SM.savetime;
            if (GLOBAL_SM.savetime > now) GLOBAL_SM.curtime = GLOBAL_SM.savetime;
        }

        // While lives are full the countdown waits at a whole tick; it starts when one is spent.
        if (GLOBAL_SM.lifeCnt >= lifeMax() || s_wasFull || GLOBAL_SM.curtime == default(DateTime)) {
            GLOBAL_SM.curtime = now.AddSeconds(tick);
        }
        s_wasFull = GLOBAL_SM.lifeCnt >= lifeMax();

        TimeSpan remain = GLOBAL_SM.curtime - now;
        if (remain.TotalSeconds > 0 || tick <= 0) {
            GLOBAL_SM.remaintime = remain;
            s_nextLifeTime = GLOBAL_SM.curtime;
            return;
        }

        int earned = 1 + (int)(-remain.TotalSeconds / tick);
        int missing = Mathf.Max(0, lifeMax() - GLOBAL_SM.lifeCnt);
        if (earned > missing) earned = missing;
        GLOBAL_SM.remaintime = TimeSpan.FromSeconds(-(double)earned * tick);
        s_nextLifeTime = GLOBAL_SM.curtime.AddSeconds((double)earned * tick);
    }

    // Starts the next countdown after earned lives were added.
    public static void setLifeTime() {
        DateTime now = DateTime.Now;
        if (GLOBAL_SM.lifeCnt >= lifeMax() || s_nextLifeTime <= now) {
            GLOBAL_SM.curtime = now.AddSeconds(CONST_VALUE.life_time_tick);
        } else {
            GLOBAL_SM.curtime = s_nextLifeTime;
        }
        s_wasFull = GLOBAL_SM.lifeCnt >= lifeMax();
        s_nextLifeTime = GLOBAL_SM.curtime;
        GLOBAL_SM.remaintime = GLOBAL_SM.curtime - now;
    }
#endregion

#region picture
    // Loads a profile picture from its URL into the material; a failed load is tried again up to
    // twice (retry counts the tries made).
    public static IEnumerator drawUserPicture(Material material, string url, int retry) {
        if (material == null || string.IsNullOrEmpty(url)) yield break;
        if (!url.StartsWith("http://") && !url.StartsWith("https://")) {
            // A bundled picture (the dummy friends) is a resource path.
            Texture tex = Resources.Load(url, typeof(Texture)) as Texture;
            if (tex != null) material.mainTexture = tex;
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;

        if (www.error == null) {
            if (material != null) material.mainTexture = www.texture;
        } else {
            N_LOG("drawUserPicture " + url + " : " + www.error);
            if (retry < 2) {
                yield return drawUserPicture(material, url, retry + 1);
            }
        }
        www.Dispose();
    }
#endregion
}
