/*
 * Holds the game's shared tuning values as static fields: screen positions for UI windows, scoring
 * amounts, mission type and result codes, purchase types and database item ids. None of the fields
 * is const or readonly, so any code can overwrite them at run time, and every reader then sees the
 * new value.
 */
using UnityEngine;

public class GameCommon
{
	public static string DEFAULT_IMAGE_EXTENSION = ".png";
	
	public static int MISSION_TYPE_TIME = 0;
	public static int MISSION_FAIL_TIME = 0;
	
	
	public static int MAIN_FRAME_POSX = 164;
	public static int MAIN_FRAME_POSY = 501;
	
	public static int SCORE_POSX = 208;
	public static int SCORE_POSY = 620;
	
	public static int HOLD_AREA_POSX = 201;
	public static int HOLD_AREA_POSY = 510;
	public static int HOLD_AREA_GAP = 61;
	public static int HOLD_AREA_TOTAL_NUM = 2;
	
	/// <summary>
	/// GameData.addScore uses these two when it is called with no score: 100 plus 50 for each point
	/// of the current combo. A combo of 2 therefore gives 200 before any multiplier item is
	/// applied.
	/// </summary>
	public static int CARD_DEFULT_SCORE = 100;
	public static int CARD_COMBO_MULTI_SCORE = 50;
	
	/// <summary>
	/// If a negative amount like this is passed to GameData.addScore, no multipliers are applied
	/// and the combo resets. The total is then clamped so it never drops below 0.
	/// </summary>
	public static int CLICK_MISS_MINUS_SCORE = -50;
	
	public static int ITEM_SLOT_WINDOW_POSX = 448;
	public static int ITEM_SLOT_WINDOW_POSY = 5;
	
	public static int MISSION_INFO_POSX = 5;
	public static int MISSION_INFO_POSY = 58;
	
	public static int MISSION_TYPE_COMBO = 1;
	public static int MISSION_TYPE_MAIN = 2;
	
	public static int SCORE_GAUGE_POSX = 245;
	public static int SCORE_GAUGE_POSY = 613;
	
	/// <summary>
	/// GameData.init starts each game with m_FailCode set to this value. GameControler.gameEnd
	/// reports "success" only while m_FailCode still holds it; each other code below names a
	/// failure reason.
	/// </summary>
	public static int MISSION_SUCCESS = -1; //미션 성공
	public static int MISSION_FAIL_COMBO = 1; //미션 실패-콤보실패
	public static int MISSION_FAIL_CARD_EMPTY = 2;	//미션 실패- 덱, 카드 없음
	public static int MISSION_FAIL_SCORE = 3;		//미션 실패- 점수다 못채움
	public static int MISSION_FAIL_EXIT = 4;		//미션 실패- 나감
	public static int MISSION_FAIL_BOMB = 5;		//미션 실패- 폭탄
	
	public static int ALARM_WINDOW_POSX = 200;
	public static int ALARM_WINDOW_POSY = 480;
	
	public static int CARD_PURCHASE_ALARM_CONDITION = 6;
	public static int CARD_PURCHASH_ADD_COUNT = 10;
	
	public static int UNDO_WINDOW_POSX = 573;
	public static int UNDO_WINDOW_POSY = 514;
	public static int ONE_GAME_UNDO_COUNT = 1;
	
	/////////////////////////////////////////////////////////////////////////
	// Lobby Setting (extra 건드리지 마요)
	public static int LOBBY_BG_IMG_WIDTH = 700;
	public static int LOBBY_BOTTOM_BG_IMG_HEIGHT = 480;
	public static int LOBBY_BG_IMG_HEIGHT = 480;
	public static int LOBBY_TOP_BG_IMG_HEIGHT = 160;
	
	public static int GAME_TOTAL_WIDTH = 760;
	public static int GAME_TOTAL_HEIGHT = 480;
	/////////////////////////////////////////////////////////////////////////
	
	
	
	public static int BUY_SUFFLE_CARD_COUNT = 10;
	
	public static int BUY_TYPE_COIN = 1;
	public static int BUY_TYPE_JEWEL = 2;
	public static int BUY_TYPE_CREDIT = 3;
	
	
	public static int EXTRA_CARD_DB_ITEM_ID = 1;
	public static int EXTRA_JOKER_DB_ITEM_ID = 2;
	public static int MULTIPLIER_DB_ITEM_ID = 3;
	public static int UNDO_DB_ITEM_ID = 4;
	public static int HAMMER_DB_ITEM_ID = 5;
	public static int NUMBERCHANGE_DB_ITEM_ID = 6;
	public static int MAGNET_DB_ITEM_ID = 7;
	public static int HIGHLIGHT_DB_ITEM_ID = 8;
	public static int LIFE_UP_DB_ITEM_ID = 9;
	public static int COIN_UP_DB_ITEM_ID = 10;
	public static int FLIP_DB_ITEM_ID = 11;
	public static int SCORE_UP_DB_ITEM_ID = 12;
	public static int HOLD_PLUS_DB_ITEM_ID = 13;
}
