using UnityEngine;
using System.Collections.Generic;

using Facebook.Unity;

using game.define;

/// <summary>
/// The Facebook session. Callers poll checkFacebookLogin after loginToFacebook; the login callback
/// keeps the access token sent with every server request and raises GLOBAL_SM.bLogin (saved, so the
/// next start logs in by itself). App requests answer through the GLOBAL_SM send flags: the flag
/// the caller raised before appRequest becomes its network flag, which the lobby posts with
/// fbRequestString as recvURL.
/// </summary>
public static class c_FaceBook {

    public static string s_userAccessToken = string.Empty;
    public static bool isInit = false;
    public static bool isPermissionUserFriends = false;

    private static readonly List<string> READ_PERMISSIONS = new List<string> { "public_profile", "email", "user_friends" };

    public static void InitSDK() {
        c_util.F_LOG("InitSDK");
        if (!FB.IsInitialized) {
            FB.Init(OnInitComplete, OnHideUnity);
        } else {
            OnInitComplete();
        }
    }

    private static void OnInitComplete() {
        isInit = FB.IsInitialized;
        c_util.F_LOG("FB init " + isInit + " login " + FB.IsLoggedIn);
        // A session the SDK kept from before is taken over as it is.
        if (FB.IsLoggedIn) {
            takeToken(AccessToken.CurrentAccessToken);
        }
    }

    private static void OnHideUnity(bool isGameShown) {
        Time.timeScale = isGameShown ? 1f : 0f;
    }

    public static void loginToFacebook() {
        c_util.F_LOG("loginToFacebook");
        if (!isInit) {
            InitSDK();
        }
        FB.LogInWithReadPermissions(READ_PERMISSIONS, LoginCallback);
    }

    private static void LoginCallback(ILoginResult result) {
        if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled || !FB.IsLoggedIn) {
            c_util.F_LOG("fb login failed: " + (result == null ? "no result" : result.Cancelled ? "cancelled" : result.Error));
            s_userAccessToken = string.Empty;
            GLOBAL_SM.bLogin = false;
            return;
        }
        takeToken(result.AccessToken ?? AccessToken.CurrentAccessToken);

        GLOBAL_SM.bLogin = true;
        GLOBAL_SM.bLogin_pre = true;
        c_data.savebLogin();
    }

    private static void takeToken(AccessToken token) {
        if (token == null) return;
        s_userAccessToken = token.TokenString;
        isPermissionUserFriends = hasPermission(token, "user_friends");
        c_util.F_LOG("fb user " + token.UserId + " friends permission " + isPermissionUserFriends);
    }

    private static bool hasPermission(AccessToken token, string permission) {
        if (token == null || token.Permissions == null) return false;
        foreach (string p in token.Permissions) {
            if (p == permission) return true;
        }
        return false;
    }

    public static bool checkFacebookLogin() {
        return FB.IsLoggedIn && !string.IsNullOrEmpty(s_userAccessToken);
    }

    public static void Logout() {
        c_util.F_LOG("Logout");
        if (FB.IsLoggedIn) {
            FB.LogOut();
        }
        s_userAccessToken = string.Empty;
        isPermissionUserFriends = false;
        GLOBAL_SM.bLogin = false;
        c_data.savebLogin();
    }

    // Asks for user_friends again; the click that needed it (bGamePermissionClick) has to be repeated.
    public static void checkUserFriendsPermission() {
        c_util.F_LOG("checkUserFriendsPermission");
        if (!isInit) {
            InitSDK();
        }
        FB.LogInWithReadPermissions(new List<string> { "user_friends" }, PermissionCallback);
    }

    private static void PermissionCallback(ILoginResult result) {
        GLOBAL_SM.nGamePermissionCheck++;
        GLOBAL_SM.bGamePermissionClick = false;
        if (result == null || !string.IsNullOrEmpty(result.Error) || result.Cancelled) {
            return;
        }
        takeToken(result.AccessToken ?? AccessToken.CurrentAccessToken);
    }

    // _to: friend uids joined with ','. _message is the request text, _title the dialog title.
    public static void appRequest(string _to, string _message, string _title) {
        c_util.F_LOG("appRequest to " + _to);
        List<string> to = null;
        if (!string.IsNullOrEmpty(_to)) {
            to = new List<string>(_to.Split(','));
        }
        FB.AppRequest(_message, to, null, null, null, string.Empty, _title, AppRequestCallback);
    }

    private static void AppRequestCallback(IAppRequestResult result) {
        bool sent = result != null && string.IsNullOrEmpty(result.Error) && !result.Cancelled && !string.IsNullOrEmpty(result.RequestID);

        if (sent) {
            // recvURL: the request id and its recipients, as a query string.
            string to = string.Empty;
            if (result.To != null) {
                foreach (string uid in result.To) {
                    to += (to.Length == 0 ? "" : ",") + uid;
                }
            }
            GLOBAL_SM.fbRequestString = "request=" + result.RequestID + "&to=" + to;
            c_util.F_LOG("appRequest sent " + GLOBAL_SM.fbRequestString);
        } else {
            c_util.F_LOG("appRequest not sent: " + (result == null ? "no result" : result.Cancelled ? "cancelled" : result.Error));
        }

        // Each pending send flag turns into its network flag once the request went out; either
        // way the flag is spent.
        if (GLOBAL_SM.sendKeyFlag)         { GLOBAL_SM.sendKeyFlag = false;         GLOBAL_SM.networkSendKeyFlag = sent; }
        if (GLOBAL_SM.sendLifeFlag)        { GLOBAL_SM.sendLifeFlag = false;        GLOBAL_SM.networkSendLifeFlag = sent; }
        if (GLOBAL_SM.sendLifeFlag2)       { GLOBAL_SM.sendLifeFlag2 = false;       GLOBAL_SM.networkSendLifeFlag2 = sent; }
        if (GLOBAL_SM.sendLifeFlag3)       { GLOBAL_SM.sendLifeFlag3 = false;       GLOBAL_SM.networkSendLifeFlag3 = sent; }
        if (GLOBAL_SM.requestLifeFlag)     { GLOBAL_SM.requestLifeFlag = false;     GLOBAL_SM.networkRequestLifeFlag = sent; }
        if (GLOBAL_SM.requestKeyFlag)      { GLOBAL_SM.requestKeyFlag = false;      GLOBAL_SM.networkRequestKeyFlag = sent; }
        if (GLOBAL_SM.boosterFlag)         { GLOBAL_SM.boosterFlag = false;         GLOBAL_SM.networkBoosterFlag = sent; }
        if (GLOBAL_SM.boosterRequestFlag)  { GLOBAL_SM.boosterRequestFlag = false;  GLOBAL_SM.networkBoosterRequestFlag = sent; }
        if (GLOBAL_SM.inviteFlag)          { GLOBAL_SM.inviteFlag = false;          GLOBAL_SM.networkInviteFlag = sent; }
        if (GLOBAL_SM.gameHelpFlag)        { GLOBAL_SM.gameHelpFlag = false;        GLOBAL_SM.networkGameHelpFlag = sent; }
    }
}
