using UnityEngine;

/// <summary>
/// Sound clip names, looked up by string; a name must match its asset exactly or nothing plays.
/// </summary>
public class SOUND_TYPE : MonoBehaviour
{
	// COMMON
	public static string COMMON_EFF1 = "EFFECT_COMMON_0001";		// pop icon 
	public static string COMMON_EFF2 = "EFFECT_COMMON_0002";		// pop open
	public static string COMMON_EFF3 = "EFFECT_COMMON_0003";		// pop close
	public static string COMMON_EFF4 = "EFFECT_COMMON_0004";		// collect icon 
	public static string COMMON_EFF5 = "EFFECT_COMMON_0005";		// board unlock
	public static string COMMON_EFF6 = "EFFECT_COMMON_0006";		// box ready
	public static string COMMON_EFF7 = "EFFECT_COMMON_0007";		// box start
	
	
	// LOBBY
	public static string LOBBY_BGM  = "BGM_LOBBY_0001";			// Christmas
	public static string LOBBY_EFF1 = "EFFECT_LOBBY_0001";		// FOLD
	/// <summary>
	/// This name has three digits, unlike its neighbours, so it must match an asset named the same
	/// way.
	/// </summary>
	public static string LOBBY_EFF2 = "EFFECT_LOBBY_002";			// unfold 
	public static string LOBBY_EFF3 = "EFFECT_LOBBY_0003";		// stage blink
	public static string LOBBY_EFF4 = "EFFECT_LOBBY_0004";		
	public static string LOBBY_EFF5 = "EFFECT_LOBBY_0005";
	public static string LOBBY_EFF6 = "EFFECT_LOBBY_0006";	
	public static string LOBBY_EFF7 = "EFFECT_LOBBY_0007";	
	public static string LOBBY_EFF8 = "EFFECT_LOBBY_0008";
	public static string LOBBY_EFF9 = "EFFECT_LOBBY_0009";

	//INGAME
	public static string INGAME_BGM = "BGM_INGAME_0001";
	public static string INGAME_EFF1 = "EFFECT_INGAME_0001"; // clear
	public static string INGAME_EFF2 = "EFFECT_INGAME_0002"; // CARD SELECT
	public static string INGAME_EFF3 = "EFFECT_INGAME_0003"; // CARD MOVE VALIDITY
	public static string INGAME_EFF4 = "EFFECT_INGAME_0004"; // CARD OPEN
	public static string INGAME_EFF5 = "EFFECT_INGAME_0005"; // FLIP CARD
	/// <summary>
	/// Ten separate card down variants, numbered 1 to 10.
	/// </summary>
	public static string INGAME_EFF6_1 = "EFFECT_INGAME_0006_1"; // card down
	public static string INGAME_EFF6_2 = "EFFECT_INGAME_0006_2"; // card down
	public static string INGAME_EFF6_3 = "EFFECT_INGAME_0006_3"; // card down
	public static string INGAME_EFF6_4 = "EFFECT_INGAME_0006_4"; // card down
	public static string INGAME_EFF6_5 = "EFFECT_INGAME_0006_5"; // card down
	public static string INGAME_EFF6_6 = "EFFECT_INGAME_0006_6"; // card down
	public static string INGAME_EFF6_7 = "EFFECT_INGAME_0006_7"; // card down
	public static string INGAME_EFF6_8 = "EFFECT_INGAME_0006_8"; // card down
	public static string INGAME_EFF6_9 = "EFFECT_INGAME_0006_9"; // card down
	public static string INGAME_EFF6_10 = "EFFECT_INGAME_0006_10"; // card down
	
	public static string INGAME_EFF7 = "EFFECT_INGAME_0007"; // PET CLICK
	public static string INGAME_EFF8 = "EFFECT_INGAME_0008"; // TIME OUT  WARNING
	public static string INGAME_EFF9 = "EFFECT_INGAME_0009"; // time out fail
	public static string INGAME_EFF10 = "EFFECT_INGAME_0010"; // BALLOON
	public static string INGAME_EFF11 = "EFFECT_INGAME_0011"; // STAR
	public static string INGAME_EFF12 = "EFFECT_INGAME_0012"; // RETER
	public static string INGAME_EFF13 = "EFFECT_INGAME_0013"; // LIFE UP
	public static string INGAME_EFF14 = "EFFECT_INGAME_0014"; // MISSION CLER
	public static string INGAME_EFF15 = "EFFECT_INGAME_0015"; // STAR RESULT
	public static string INGAME_EFF16 = "EFFECT_INGAME_0016"; // popup - 팝업 애니 시작
	public static string INGAME_EFF17 = "EFFECT_INGAME_0017"; // 시네마 박스 열기
	public static string INGAME_EFF18 = "EFFECT_INGAME_0018"; // 스타박스 준비
	public static string INGAME_EFF19 = "EFFECT_INGAME_0019"; // 스타박스 신호보내고 열려
	public static string INGAME_EFF20 = "EFFECT_INGAME_0020"; // RAINBOW CARD
	public static string INGAME_EFF21 = "EFFECT_INGAME_0021"; // 팝업 확인
	public static string INGAME_EFF22 = "EFFECT_INGAME_0022"; // 사용자가 스크롤 사용시,
	public static string INGAME_EFF23 = "EFFECT_INGAME_0023"; // 인게임에서 부스터 아이템 사용시
	public static string INGAME_EFF24 = "EFFECT_INGAME_0024"; // THANKSGIVING CARD START
	public static string INGAME_EFF25 = "EFFECT_INGAME_0025"; // BONUS TIME
	public static string INGAME_EFF26 = "EFFECT_INGAME_0026"; // THANKSGIVING GAVE UP
	public static string INGAME_EFF27 = "EFFECT_INGAME_0027"; // PUMPKIN CARD
	public static string INGAME_EFF28 = "EFFECT_INGAME_0028"; // BREAD CARD
	public static string INGAME_EFF29 = "EFFECT_INGAME_0029"; // TURKEY CARD
	public static string INGAME_EFF30 = "EFFECT_INGAME_0030"; // SUB MISSION RESULT

	// EVENT
	public static string HALLOWEEN_EVENT_START = "EFFECT_HALLOWEEN_EVENT_START"; //Halloween - Start - Train Whistle
	/// <summary>
	/// Event sound names carry no number and are used exactly as written.
	/// </summary>
	public static string HALLOWEEN_EVENT_END = "EFFECT_HALLOWEEN_EVENT_END"; //Halloween - End

	// SYNC-EVENT
	public static string XMAS_EVENT_BALL = "XMAS_EVENT_BALL";

	// COMBO
	public static string COMBO_EFF1 = "st_comb_1";				// No sound 
	public static string COMBO_EFF2 = "st_comb_2";				// Pon x
	public static string COMBO_EFF3 = "st_comb_3";				// Pon pon x
	public static string COMBO_EFF4 = "st_comb_4";				// Tin tin tin x
	public static string COMBO_EFF5 = "st_comb_5";				// Prong + Scratch

}
