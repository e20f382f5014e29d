// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity: FB, AccessToken, the result
// interfaces and delegates), a plain sign-in stand-in. It records every call in FB.Calls and
// prints it. Init succeeds; LogInWithReadPermissions logs in the fixed test user (FB.TestUser)
// with an access token and grants what was asked, less FB.DeclinedPermissions; FB.CancelNextLogin
// makes the next login come back cancelled. AppRequest answers as sent: a new request id and the
// recipients that were given. Callbacks are answered at once, inside the call.
// Settings: SOLITAIRE_FB_UID, SOLITAIRE_FB_NAME, SOLITAIRE_FB_TOKEN (the test user).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
        IEnumerable<string> To { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions.ToArray();
            ExpirationTime = DateTime.Now.AddDays(60);
        }
    }

    /// <summary>The fixed user the stand-in signs in.</summary>
    public class TestUser
    {
        public string UserId = Setting("SOLITAIRE_FB_UID", "100000000000001");
        public string Name = Setting("SOLITAIRE_FB_NAME", "Test User");
        public string Token = Setting("SOLITAIRE_FB_TOKEN", "TEST_ACCESS_TOKEN");

        static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }
    }

    class Result : ILoginResult, IAppRequestResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public string RequestID { get; set; }
        public IEnumerable<string> To { get; set; }
    }

    public static class FB
    {
        static long nextRequestId = 1000000000000001;

        public static TestUser TestUser = new TestUser();
        /// <summary>Permissions the test user refuses when asked.</summary>
        public static readonly List<string> DeclinedPermissions = new List<string>();
        /// <summary>When set, the next login is cancelled by the user (then it clears).</summary>
        public static bool CancelNextLogin;
        /// <summary>Every call made, in order ("Init", "LogInWithReadPermissions public_profile,user_friends", ...).</summary>
        public static readonly List<string> Calls = new List<string>();

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[facebook] " + call);
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            Record("Init");
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            List<string> asked = permissions == null ? new List<string> { "public_profile" } : permissions.ToList();
            Record("LogInWithReadPermissions " + string.Join(",", asked));
            Result result = new Result();
            if (!IsInitialized)
            {
                result.Error = "FB.Init has not been called";
            }
            else if (CancelNextLogin)
            {
                CancelNextLogin = false;
                result.Cancelled = true;
                result.RawResult = "{\"cancelled\":true}";
            }
            else
            {
                // Permissions granted earlier in the session are kept, as the SDK does.
                IEnumerable<string> held = AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.Permissions : new string[0];
                IEnumerable<string> granted = held.Union(asked.Where(p => !DeclinedPermissions.Contains(p)));
                AccessToken.CurrentAccessToken = new AccessToken(TestUser.Token, TestUser.UserId, granted);
                result.AccessToken = AccessToken.CurrentAccessToken;
                result.RawResult = "{\"user_id\":\"" + TestUser.UserId + "\",\"access_token\":\"" + TestUser.Token + "\"}";
            }
            if (callback != null) callback(result);
        }

        public static void LogOut()
        {
            Record("LogOut");
            AccessToken.CurrentAccessToken = null;
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
                                      IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "",
                                      string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            string[] recipients = to == null ? new string[0] : to.Where(t => !string.IsNullOrEmpty(t)).ToArray();
            Record("AppRequest \"" + title + "\" \"" + message + "\" to " + string.Join(",", recipients));
            Result result = new Result();
            if (!IsLoggedIn)
            {
                result.Error = "not logged in";
            }
            else
            {
                result.RequestID = (nextRequestId++).ToString();
                result.To = recipients;
                result.RawResult = "{\"request\":\"" + result.RequestID + "\",\"to\":[" + string.Join(",", recipients.Select(r => "\"" + r + "\"")) + "]}";
            }
            if (callback != null) callback(result);
        }

        /// <summary>Forgets the session (tests start from nothing).</summary>
        public static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            CancelNextLogin = false;
            DeclinedPermissions.Clear();
            Calls.Clear();
            TestUser = new TestUser();
        }
    }
}
