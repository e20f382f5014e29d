/*
 * Program-wide state shared through the public static fields of one MonoBehaviour subclass that
 * has no methods, so any script can read or write a value without holding an instance. The fields
 * cover connection and login flags, currency counts, level progress, popup and animation stepping,
 * friend-request flags, seasonal event timers and rewards, and settings toggles. Every field is
 * public and mutable, so a value holds whatever the last writer stored, and nothing here enforces
 * an order between writers. Fields with no initializer start at the type's default: false, 0, null
 * for arrays, lists and dictionaries, and DateTime.MinValue for dates.
 */
namespace game.define
{
	using System;
	using System.Collections.Generic;
	using Data.Storage.GameInfo;
	using UnityEngine;

	public class GLOBAL_SM : MonoBehaviour
	{
		/// <summary>
		/// Until assigned, these start as DateTime.MinValue and TimeSpan.Zero, like every other
		/// date and span field here.
		/// </summary>
		public static DateTime startRequesttime;
		public static TimeSpan remainRequesttime;
		/// <summary>
		/// Null until assigned, so members of myInfo cannot be read before the player data is
		/// stored here.
		/// </summary>
		public static UserInfoData myInfo;
		/// <summary>
		/// A jagged array that starts null. The outer array and each inner array must be allocated
		/// before indexing, and the inner arrays may differ in length.
		/// </summary>
		public static bool[][] levelzone_tbox_opned;
		public static string buyshop_target_item;
		public static string buyshop_target_id;
		public static int buyshop_target_count;
		/// <summary>
		/// Starts null. The outer dictionary is keyed by int and each inner one by string, so both
		/// levels must be created before a value is added.
		/// </summary>
		public static Dictionary<int, Dictionary<string, int>> localGameInfo;
		public static DateTime savetime;
		public static DateTime curtime;
		public static DateTime nowtime;
		public static TimeSpan remaintime;
		public static DateTime onedaytime;
		public static TimeSpan onedaytimeSpan;
		public static DateTime nettime;
		public static DateTime m_eventTime;
		public static DateTime free_key_curtime;
		public static DateTime free_key_nowtime;
		public static TimeSpan free_key_remaintime;
		public static Dictionary<int, Dictionary<string, string>> Halloween_Reward;
		public static Dictionary<string, string> Halloween_RewardPopup;
		public static DateTime thanks_event_curtime;
		public static DateTime thanks_finish_curtime;
		public static Dictionary<string, string> Thanks_RewardPopup;
		public static DateTime christmas_event_curtime;
		public static DateTime christmas_skin_curtime;
		public static Dictionary<string, string> Christmas_Play_RewardPopup;
		public static Dictionary<string, string> Christmas_Skin_RewardPopup;
		public static Dictionary<string, string> Christmas_Tree_RewardPopup;
		public static List<int> ChristmasSubMission;
		public static DateTime jewel_event_sale_curtime;
		public static DateTime valentineday_event_sale_curtime;
		public static DateTime m_valentineTime;
		public static List<string> DailyCard_Coin_Reward;
		public static DateTime sync_event_curtime;
		public static DateTime patrick_event_curtime;
		public static Dictionary<string, string> Patrick_Reward_Popup;

		/// <summary>
		/// Reads and writes the public field bconnect below with no check. Because that field is
		/// also public, a write through either name is seen through the other.
		/// </summary>
		public static bool bConnect
		{
			get { return bconnect; }
			set { bconnect = value; }
		}

		public static int s_numOfRankinList = 0;
		public static int s_numOfMail = 0;
		public static int tBoxCount = 0;
		public static int currentKeyCnt = 0;
		public static bool isParsingEnd = false;
		/// <summary>
		/// Backing field of bConnect. It starts false, so the connection reads as down until some
		/// code sets it.
		/// </summary>
		public static bool bconnect = false;
		public static bool bConnectInit = false;
		public static bool bLogin = false;
		public static bool bLogin_pre = false;
		public static int jewelCnt = 0;
		public static int lifeCnt = 0;
		public static int coinCnt = 0;
		public static int starCnt = 0;
		public static int s_level = 0;
		public static int select_level = 0;
		public static int current_level = 0;
		public static int max_level_web = 0;
		public static int max_level = 0;
		public static int max_end_level = 0;
		public static int max_levelzone = 0;
		public static int select_levelzone = 0;
		public static bool bShowpopup = false;
		public static bool bPopupAniStart = false;
		public static int popup_idx = 0;
		public static bool bConnectionload = false;
		public static bool bAbusing = false;
		public static bool bRetry_net = false;
		public static int retry_type = 0;
		public static int post_type = 0;
		/// <summary>
		/// Starts null, as does mcSequence, so code that reads a sequence must first check that a
		/// list has been assigned.
		/// </summary>
		public static List<int> popupSequence = null;
		public static int shopType = 0;
		public static int missionType = 0;
		/// <summary>
		/// Starts as an empty string rather than null, so a plain null check passes before any key
		/// is stored. IsNullOrEmpty catches both cases.
		/// </summary>
		public static string session_key = string.Empty;
		public static bool bPurchaseInit = false;
		public static bool bLoading = false;
		public static bool bLoadingScene = false;
		public static int rewardCnt = 0;
		public static int[] levelzone_star = null;
		public static bool bTboxAni = false;
		public static int TboxAniCnt = 0;
		public static bool bTboxAniStart = false;
		public static bool bTboxAniEnd = false;
		public static bool bPause = false;
		public static bool bExit = false;
		public static List<int> mcSequence = null;
		public static bool bmcSeq = false;
		public static string myUID = string.Empty;
		public static string myName = string.Empty;
		public static string myImg = string.Empty;
		public static bool sendLifeFlag = false;
		public static bool sendLifeFlag2 = false;
		public static bool sendLifeFlag3 = false;
		public static bool sendKeyFlag = false;
		public static bool requestLifeFlag = false;
		public static bool requestKeyFlag = false;
		public static bool boosterFlag = false;
		public static bool boosterRequestFlag = false;
		public static bool inviteFlag = false;
		public static bool gameHelpFlag = false;
		public static bool networkSendLifeFlag = false;
		public static bool networkSendLifeFlag3 = false;
		public static bool networkSendLifeFlag2 = false;
		public static bool networkSendKeyFlag = false;
		public static bool networkRequestLifeFlag = false;
		public static bool networkBoosterFlag = false;
		public static bool networkBoosterRequestFlag = false;
		public static bool networkRequestKeyFlag = false;
		public static bool networkInviteFlag = false;
		public static bool networkGameHelpFlag = false;
		public static bool gameHelpFlagInit = false;
		public static int sendFriendIdx = 0;
		public static int sendFriendIdx2 = 0;
		public static string fbRequestString = string.Empty;
		public static string sendKeySerialString = string.Empty;
		/// <summary>
		/// Starts null, unlike session_key and the my* strings, which start empty.
		/// </summary>
		public static string strMapData = null;
		/// <summary>
		/// The starting values form two ranges, one for combo frequency and one for combo count,
		/// each from 1 to 5.
		/// </summary>
		public static int n_combo_frequency_max = 5;
		public static int n_combo_frequency_min = 1;
		public static int n_combo_max = 5;
		public static int n_combo_min = 1;
		/// <summary>
		/// Both card counts start at 4, but they are separate fields, so changing one does not
		/// change the other.
		/// </summary>
		public static int n_carddeck_count = 4;
		public static int n_missionTime = 0;
		public static int n_missionCombo = 0;
		public static int n_missionCardCount = 4;
		public static List<int> m_star = null;
		public static bool bShowIngamepopup = false;
		/// <summary>
		/// These four friend arrays all start null and are assigned separately, so nothing keeps
		/// their lengths equal.
		/// </summary>
		public static UserInfoData[] friendsModel = null;
		public static UserInfoData[] friendsModel2 = null;
		public static float[] friendsTime = null;
		public static bool[] bfriendsSend = null;
		public static List<bool> Mission_Result = null;
		/// <summary>
		/// The only array here that is allocated up front: four slots, all false. Indexes 0 to 3
		/// are valid, and index 4 throws.
		/// </summary>
		public static bool[] start_item = new bool[4];
		public static int buyitemIdx = 0;
		public static int item_friendCard_cnt = 0;
		public static int bSuggestion_cnt1 = 0;
		public static int bSuggestion_cnt2 = 0;
		/// <summary>
		/// Music, effect and notification toggles all start on.
		/// </summary>
		public static bool BG_ON = true;
		public static bool EFF_ON = true;
		public static bool NOTI_ON = true;
		public static bool bSnd_load = false;
		public static int curRanking = 0;
		public static int preRanking = 0;
		public static int passFriendIdx = 0;
		public static bool bunlockStage = false;
		public static bool bNewitemShow = false;
		/// <summary>
		/// Each date component starts at 1. A month and day of 1 are the lowest values the DateTime
		/// constructor accepts; 0 would throw.
		/// </summary>
		public static int life_year = 1;
		public static int life_month = 1;
		public static int life_day = 1;
		public static int life_hour = 1;
		public static int life_min = 1;
		public static int life_sec = 1;
		/// <summary>
		/// A second set of date components with the same starting values, kept apart from the first
		/// set.
		/// </summary>
		public static int life_year2 = 1;
		public static int life_month2 = 1;
		public static int life_day2 = 1;
		public static int life_hour2 = 1;
		public static int life_min2 = 1;
		public static int life_sec2 = 1;
		public static int life_remain = 1;
		public static bool blifeTimeChk = false;
		public static bool guestShow = true;
		public static bool bshowHelp = false;
		public static bool bClearEffInit = false;
		public static bool bClearEffStart = false;
		public static bool bClearEffEnd = false;
		public static int iClearAniCnt = 0;
		public static bool bLobbyItemEff = false;
		public static bool bNoLoading = false;
		public static string LastHelpUserID = null;
		public static int[] iKeyCnt = null;
		public static bool[] bGateOpened = null;
		/// <summary>
		/// Both tutorial dictionaries start null and must be created before lookup.
		/// </summary>
		public static Dictionary<int, int> tuto_level = null;
		public static Dictionary<int, bool> bShow_Tutorial = null;
		public static int n_tutorialStep = 0;
		public static bool bShowTooltip = false;
		public static bool bNetConn = true;
		public static string syc_str = null;
		public static string NETWORK_KEY = null;
		public static string NETWORK_KEY_OR = null;
		public static int bIntroIdx = 0;
		public static bool bIntro = false;
		public static bool m_event = false;
		public static bool m_event_reward = false;
		public static bool m_event_check = false;
		/// <summary>
		/// The event date components follow the same pattern as the life fields: each starts at 1.
		/// </summary>
		public static int event_Time_year = 1;
		public static int event_Time_month = 1;
		public static int event_Time_day = 1;
		public static int event_Time_hour = 1;
		public static int event_Time_min = 1;
		public static int event_Time_sec = 1;
		public static bool bFreeKey = false;
		public static bool bNetFreeKey = false;
		/// <summary>
		/// Both waiting times start at -1, while the other counters in this class start at 0.
		/// </summary>
		public static int m_key_waiting_time = -1;
		public static int m_free_key_waiting_time = -1;
		public static bool Halloween_Event = false;
		public static bool bHalloween_InGame = false;
		public static bool bHalloween_Reward = false;
		public static int Halloween_Count = 0;
		public static int Halloween_In_Count = 0;
		public static int Halloween_Total_Count = 0;
		public static int Halloween_Pro = 0;
		public static bool Thanks_Event = false;
		public static bool bThanks_InGame = false;
		public static bool bThanks_N_Reward = false;
		public static bool bThanks_S_Reward = false;
		public static bool bThanks_Reward = false;
		/// <summary>
		/// The Thanksgiving and Christmas times are floats, while Sync_Event_Time and
		/// Patrick_Event_Time are ints.
		/// </summary>
		public static float Thanks_Event_Time = 0f;
		public static float Thanks_Event_Finish_Time = 0f;
		public static int Thanks_Total_Count = 0;
		public static int Thanks_State = 0;
		public static int Thanks_Card_Amount = 0;
		public static int Thanks_Count = 0;
		/// <summary>
		/// Starting totals of 15 and 30. Like every field here, they are public and can be
		/// overwritten.
		/// </summary>
		public static int Thanks_N_total_Count = 15;
		public static int Thanks_S_total_Count = 30;
		public static bool Christmas_Event = false;
		public static bool Christmas_Card_Skin = false;
		public static int n_Christmas_Card_idx = 0;
		public static bool bChristmas_Card_Skin_Reward = false;
		public static bool bChristmas_Jewel_Reward = false;
		public static bool bChristmas_InGame_Reward = false;
		public static float Christmas_Event_Time = 0f;
		public static float Christmas_Event_Card_Skin_Time = 0f;
		public static int Christmas_Total_Count = 0;
		public static int Christmas_Box_Count = 0;
		public static string Christmas_Ingame_Type = null;
		public static int Christmas_Ingame_Idx = 0;
		public static int n_Christmas_Sub_Star = 0;
		public static int n_Christmas_Sub_Combo = 0;
		public static bool bChristmas_InGame = false;
		public static string str_Christmas_Reward_type = null;
		public static int n_Christmas_Reward_index = 0;
		public static int n_Christmas_Reward_amount = 0;
		public static bool Jewel_Event = false;
		public static float Jewel_Event_Sale_Time = 0f;
		public static string str_ca_Command = null;
		public static bool Valentineday_Event = false;
		public static bool ValentineDay_Info = false;
		public static float Valentineday_Event_Sale_Time = 0f;
		/// <summary>
		/// The valentine date components also start at 1.
		/// </summary>
		public static int valentine_Time_year = 1;
		public static int valentine_Time_month = 1;
		public static int valentine_Time_day = 1;
		public static int valentine_Time_hour = 1;
		public static int valentine_Time_min = 1;
		public static int valentine_Time_sec = 1;
		/// <summary>
		/// Coin cards start at 4 and bonus boards at 5.
		/// </summary>
		public static int CoinCard_Count = 4;
		public static int BonusBoard_Count = 5;
		public static bool bFreeCoinCard = false;
		public static bool bBuyCoinCard = false;
		public static bool bOpenCoinCard = false;
		public static int nDailySpin = 0;
		public static int nDailyDay = 0;
		public static int nDailyTime = 0;
		public static int nDailyTargetCard = 0;
		public static int n_Daily_Coin_Card = 0;
		public static int n_Daily_Bonus_Coin = 0;
		public static int n_Total_Daily_Coin = 0;
		public static bool bCoinCardClick = false;
		public static bool Sync_Event = false;
		public static int Sync_Event_Time = 0;
		/// <summary>
		/// The remaining count starts at 0, not at the total of 10, so it has to be set before play
		/// counts down.
		/// </summary>
		public static int Sync_Event_Play_Total_Count = 10;
		public static int Sync_Event_Play_Remain_Count = 0;
		public static bool bSync_Event_Quit = false;
		public static bool bSync_Event_Result = false;
		public static bool bSync_Event_Fail = false;
		public static int Version_Update_Check = 0;
		public static int Version_Force_Update_Check = 0;
		public static string Version_Update_txt = null;
		public static bool bVersionCheck = true;
		public static bool Patrick_Event = false;
		public static int Patrick_Event_Time = 0;
		/// <summary>
		/// The Patrick counts and their totals (7 and 10) are floats, so a count divided by its
		/// total keeps its fraction. For example, 3 of 7 gives about 0.43 rather than 0.
		/// </summary>
		public static float Patrick_Card_Count_3 = 0f;
		public static float Patrick_Card_Count_4 = 0f;
		public static float Patrick_Card_Total_3 = 7f;
		public static float Patrick_Card_Total_4 = 10f;
		public static bool Get_Patrick_Card = false;
		public static bool bPatrick_Reward = false;
		public static bool bPatrick_Skin_Card = false;
		public static int Patrick_InGame_Card = 0;
		public static int TextComboMaxCount = 0;
		public static bool bGameInfo = false;
		public static bool bGamePermissionClick = false;
		public static int nGamePermissionCheck = 0;
		public static int nVersionChekCount = 0;
		/// <summary>
		/// The tutorial total starts at 34.
		/// </summary>
		public static int nTutorial_Total_Count = 34;
		public static bool bTutorial_Help = false;
		public static bool bNextLevel = false;
		public static int nNextCnt = 0;
		public static bool bFirstRating = false;
		public static bool bSetRating = false;
		/// <summary>
		/// Starts null, as do the other dictionaries in this class.
		/// </summary>
		public static Dictionary<int, int> dRatingLevel = null;
		public static bool bShowRating = false;
		public static bool bNewStageOpen = false;
	}
}
