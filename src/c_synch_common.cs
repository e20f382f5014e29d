using game.define;

/// <summary>
/// The COMMON part of the offline sync payload: who the queued games belong to. Taken when the
/// first game is queued.
/// </summary>
public class c_synch_common
{
	public string uid;
	public string access_token;
	public string signed_key;
	public string device;
	public string userversion;

	public c_synch_common()
	{
		uid = GLOBAL_SM.myUID;
		access_token = c_FaceBook.s_userAccessToken;
		signed_key = GLOBAL_SM.NETWORK_KEY_OR;
		device = "android";
		userversion = VERSION_CONTROL.APP_VERSION_ANDROID.ToString();
	}
}
