/*
 * Builds server addresses once, when the class is first used. SERVER_SETTING reads the environment
 * variable, APP_BASE falls back to a fixed address when it is null, and each endpoint is APP_BASE
 * joined with a script name. Static field initializers run in textual order, so SERVER_SETTING and
 * APP_BASE must stay above every field that uses them.
 */
namespace game.define
{	
	using UnityEngine;

	public class URL : MonoBehaviour
	{
		/// <summary>
		/// The SOLITAIRE_SERVER environment variable (for example "http://127.0.0.1:8787/"), when set,
		/// replaces the base and the absolute SYNCHRONIZATION address below.
		/// </summary>
		static readonly string SERVER_SETTING = System.Environment.GetEnvironmentVariable("SOLITAIRE_SERVER");
		public static string APP_BASE = SERVER_SETTING ?? "https://api.example/solitaire_new/";
		/// <summary>
		/// Does not use APP_BASE, so the environment setting leaves it unchanged.
		/// </summary>
		public static string APP_URL = "https://apps.example/card-app";
		/// <summary>
		/// Computed once, when the fields are initialized, so assigning APP_BASE later does not
		/// change this address or any below it. If this line were moved above APP_BASE, Concat
		/// would treat the still-null base as empty and give only the file name.
		/// </summary>
		public static string GAME_START = string.Concat(APP_BASE, "m_xml_game_start.php");
		public static string GAME_END = string.Concat(APP_BASE, "m_xml_game_end.php");
		public static string FRIENDS_LIST = string.Concat(APP_BASE, "m_xml_friends_list.php");
		public static string GAME_INFO = string.Concat(APP_BASE, "m_xml_gameinfo.php");
		public static string OPEN_GATE = string.Concat(APP_BASE, "m_xml_open_tbox.php");
		public static string OPEN_TBOX = string.Concat(APP_BASE, "m_xml_starkey.php");
		public static string COLLECT_FRIEND_BONUS = string.Concat(APP_BASE, "m_xml_collect_friend_bonus.php");
		public static string DAILY_SPIN = string.Concat(APP_BASE, "m_xml_daily_card.php");
		public static string EXCHANGE = string.Concat(APP_BASE, "m_xml_exchange_jewel.php");
		public static string KEY_SEND2 = string.Concat(APP_BASE, "m_key_send2.php");
		public static string SEND_GIFT = string.Concat(APP_BASE, "m_send_gift.php");
		public static string INVITE = string.Concat(APP_BASE, "m_invite.php");
		public static string RANK = string.Concat(APP_BASE, "m_xml_stage_rank.php");
		public static string BUY_HONEY = string.Concat(APP_BASE, "m_xml_buy_jewel.php");
		public static string VERSION_CHECK = string.Concat(APP_BASE, "m_xml_version.php");
		public static string KEY_REQUEST = string.Concat(APP_BASE, "m_key_request.php");
		public static string USE_ITEM = string.Concat(APP_BASE, "m_xml_use_item.php");
		public static string BOOSTER_SEND = string.Concat(APP_BASE, "m_xml_booster_send.php");
		public static string CHECK_FREE_KEY = string.Concat(APP_BASE, "m_xml_check_free_key.php");
		public static string THANKSGIVING_BOX = string.Concat(APP_BASE, "m_xml_event_thanksgiving.php");
		public static string THANKSGIVING_COIN_CARD = string.Concat(APP_BASE, "m_xml_event_thanksgiving_finish.php");
		public static string OPENGRANPH = string.Concat(APP_BASE, "opengraph.php");
		public static string LEVELUPDATE = string.Concat(APP_BASE, "m_xml_new_data.php");
		/// <summary>
		/// The _NF addresses are built from the same APP_BASE in the same way as the fields above.
		/// </summary>
		public static string GAME_START_NF = string.Concat(APP_BASE, "m_xml_game_start_nf.php");
		public static string GAME_END_NF = string.Concat(APP_BASE, "m_xml_game_end_nf.php");
		public static string GAME_INFO_NF = string.Concat(APP_BASE, "m_xml_gameinfo_nf.php");
		public static string OPEN_GATE_NF = string.Concat(APP_BASE, "m_xml_open_tbox_nf.php");
		public static string OPEN_TBOX_NF = string.Concat(APP_BASE, "m_xml_starkey_nf.php");
		public static string DAILY_SPIN_NF = string.Concat(APP_BASE, "m_xml_daily_spin_nf.php");
		public static string EXCHANGE_NF = string.Concat(APP_BASE, "m_xml_exchange_jewel_nf.php");
		public static string BUY_HONEY_NF = string.Concat(APP_BASE, "m_xml_buy_jewel_nf.php");
		public static string USE_ITEM_NF = string.Concat(APP_BASE, "m_xml_use_item_nf.php");
		public static string JOIN_NF = string.Concat(APP_BASE, ".php");
		public static string SYNCHRONIZATION_NF = string.Concat(APP_BASE, ".php");
		/// <summary>
		/// Without the SOLITAIRE_SERVER setting this absolute address does not use APP_BASE, so
		/// changing the base leaves it unchanged.
		/// </summary>
		public static string SYNCHRONIZATION = SERVER_SETTING == null ? "https://dev.example/solitaire/m_game_sync.php" : string.Concat(APP_BASE, "m_game_sync.php");
	}
}
