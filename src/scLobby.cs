/*
 * Runs the lobby scene: the vertically scrolling world map of ten-level zones, the top bar
 * counters, the seasonal event icons and the friend ranking board. Awake resets the shared
 * GLOBAL_SM flags. Start then branches on GAME_STATE.CURRENT_STATE, which records how the previous
 * scene ended. It loads server or local progress, totals stars per zone and decides which treasure
 * boxes count as opened, and finally builds the map, the rank board and the intro. Other scripts
 * and popups raise static GLOBAL_SM flags, and Update polls them every frame to start network
 * posts, frame-counted animations or follow-up popups, clearing each flag as it acts. Every post
 * has two paths, a WWW form and a BestHTTP coroutine, chosen by CONST_VALUE.BEST_HTTP_HTTPS; both
 * paths end in a handler that hides the loading overlay.
 */
#define CROSS_PROMOTION_WORLD_MAP

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using game.define;
using BestHTTP;
using Holoville.HOTween;
using System;

public class scLobby : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened lobby; other scripts reach the
	/// lobby's public setters through it.
	/// </summary>
	public static scLobby Instance;

	[SerializeField] private SmoothMoves.BoneAnimation lobbyunlock_ani;
	[SerializeField] private scPopup c_pop;
	[SerializeField] private GameObject board_topbar;
	[SerializeField] private scJewelDisplay JewelDisplay;
	[SerializeField] private UILabel label_coin;
	[SerializeField] private UILabel label_life;
	[SerializeField] private UILabel label_heart;
    [SerializeField] private UILabel label_message;
	[SerializeField] private GameObject btn_plus;
	[SerializeField] private GameObject e_stage_effect_back;
	[SerializeField] private GameObject e_landmark_effect_back;
	[SerializeField] private GameObject levelball_arrow;
	[SerializeField] private GameObject pouch_coin_img;
	[SerializeField] private GameObject right_guest;
	[SerializeField] private GameObject btn_open;
	[SerializeField] private GameObject btn_close;
	[SerializeField] private GameObject locked01;
	[SerializeField] private GameObject unlockTooltip;
	[SerializeField] private GameObject intro_bg;
	[SerializeField] private GameObject intro_cut;
	[SerializeField] private GameObject intro_skip;
	[SerializeField] private GameObject lobby_UI;
	[SerializeField] private GameObject home_Btn;
	[SerializeField] private GameObject hallowen_icon;
	[SerializeField] private GameObject thanks_icon;
	[SerializeField] private UILabel thanks_count;
	[SerializeField] private GameObject christmas_icon;
	[SerializeField] private GameObject thanks_arr;
	[SerializeField] private GameObject sale_icon;
	[SerializeField] private GameObject valentine_Ribbon;
	[SerializeField] private GameObject valentine_icon;
	[SerializeField] private GameObject DailyCard_icon;
	[SerializeField] private GameObject Sync_Icon;
	[SerializeField] private UILabel Sync_count;
	[SerializeField] private GameObject Patrick_Icon;

	[SerializeField] private GameObject board_user_ranking;
	/// <summary>
	/// Cached in Init; the rank board slide tweens move it, and Start hands it to
	/// CrosspromotionManager.
	/// </summary>
	private	Transform				boardUserRankingTr = null;

	/// <summary>
	/// Static so it outlives a scene reload; drawValentineEffect removes the previous heart
	/// animation before it creates a new one.
	/// </summary>
	public static GameObject valentineAni = null;

	/// <summary>
	/// Countdowns in seconds, set from outside this class. Update subtracts deltaTime and calls
	/// DrawThanksTip once when a countdown crosses zero, then holds it at 0.
	/// </summary>
	public static float m_thanks_Ntip = 0f;
	public static float m_thanks_Stip = 0f;

	//18. lobbyСEI iO?И
	private bool bInit = false;
	/// <summary>
	/// bTouch is true from an accepted touch start until the drag ends or hits a map edge. bMove is
	/// true while a map tween, unlock sequence or chest animation runs, and it blocks both touch
	/// handling and every click handler.
	/// </summary>
	private bool bTouch = false;
	private bool bMove = false;
	/// <summary>
	/// True while the ranking board is slid in. When it is false the touch handlers widen the map's
	/// touch area by 108 units.
	/// </summary>
	private bool brankShow = true;
	private static bool guestShow_pre = false;

	//19. C?·I iO?И
	public static Dictionary<string, bool> tooltipCtr = new Dictionary<string, bool>();

	/// <summary>
	/// Zone index sent as "tid" with a key request, taken as max_level/10.
	/// </summary>
	private string _tidT;

	//20. lobbyCC
	//21. Map SCROLL ∫Ø?ш
	private float T_Y ;
	private float T_Y1;
	private float T_Y2;
	private float T_Y3;
	private float T_X;
	private float T_X2;
	/// <summary>
	/// Per-zone flags: bLoadMap is set once a zone's objects have been built by LoadMap, and
	/// bshowMap tracks whether they are active. setMap toggles bshowMap without destroying
	/// anything.
	/// </summary>
	private bool [] bshowMap;
	private bool [] bLoadMap;

	//30. TBOX iO?И
	private string tbox_kid;
	private string tbox_type;
	private int tbox_amount;

	//36. ∏ ??«ѕ??
	private float scrollY;
	private float scrollAmount;
	private double scrollSpeed;

	//50. ∏ ∑ŒµўΩ√ √ ±‚?Ф iO?И
	private bool bMapLoading;
	/// <summary>
	/// bArrowSet starts the level-ball arrow bob in Update, ArrowCnt counts its frames, brankMove
	/// is true while the rank board tweens, and bLockShow mirrors whether the lock overlay is
	/// active.
	/// </summary>
	private bool bArrowSet;
	private bool bArrowSet2;
	private float ArrowCnt;
	private bool brankMove;
	private bool bLockShow;

	//?????? ∞Ы??
	GameObject clearAni;
	GameObject lock_key_empty;
	private GameObject tboxAni;
	GameObject bg_lock_black;
	GameObject Map_Skin;
	GameObject RankGrid;
	GameObject lobbyItemAni;
	GameObject[] lobby_item;

	//60. ƒ≥∑ørnx ?з±A±в ?ю?Ф C?
	GameObject[] Friend_slot;
	GameObject[] lock_key;
	GameObject[] rank_star_time;
	GameObject[] rank_time_label;
	GameObject[] rank_star_label;
	GameObject[] friend_collect_coin_img;

	//70. Map iO?И
	GameObject[] lobby_stage;
	GameObject[] landmark;
	GameObject[][] star_box;
	GameObject[][] star_box_icon;
	GameObject[][] star_box_tooltip;
	GameObject[][] level_bg;
	GameObject[][] level_guideline;
	GameObject[][][] levelstar;

	//intro
	private float introTime;
	private int netFriendIdx;
	private Vector2 tboxPosition;

	private GameObject _goLobbyCam;

	private DateTime touchStartTime;
	private DateTime touchEndTime;

	/// <summary>
	/// Time of the last one-second tick of the friend cooldown timers in Update.
	/// </summary>
	private DateTime	sendtime_cur = DateTime.Now;

	/// <summary>
	/// Publishes the singleton before any other script's Start can ask for it, then resets lobby
	/// state.
	/// </summary>
	void Awake ()
	{
		Instance = this;
		Init();
	}

	/// <summary>
	/// Resets lobby-local and shared flags, hides effect objects, and sets each event icon from
	/// login state and event data. An event icon shows only when logged in, its event flag is set,
	/// and (for most events) its remaining time or count is above zero.
	/// </summary>
	void Init()
	{
		// Initialises HOTween, which the map, unlock, rank board and coin tweens in this class
		// depend on.
		HOTween.Init(true, true, true);

		bInit = false;
		bTouch = false;
		bMove = false;
		bArrowSet = false;
		brankShow = true;

		GLOBAL_SM.bShowpopup = false;
		GLOBAL_SM.bPopupAniStart = false;
		GLOBAL_SM.guestShow = true;

		// Effect
		GLOBAL_SM.bTboxAni = false;
		GLOBAL_SM.bTboxAniStart = false;
		GLOBAL_SM.bTboxAniEnd = false;
		GLOBAL_SM.bClearEffInit = false;
		GLOBAL_SM.bClearEffStart = false;
		GLOBAL_SM.bClearEffEnd = false;
		GLOBAL_SM.bNewitemShow = false;

		//guest
		if(GLOBAL_SM.bLogin_pre)
		{
			// Hides the guest prompt when the player was logged in before.
			GameObject.Find("guestText").SetActive(false);
		}

		_goLobbyCam = GameObject.Find("LobbyCamera");

		boardUserRankingTr = board_user_ranking.transform;
		// Places the ranking board at a fixed horizontal design position converted to world units.
		// The rank board tweens later move it relative to this spot.
		boardUserRankingTr.position = new Vector3((CONST_VALUE.FIX_X * CONST_VALUE.NGUI_SCALE)/CONST_VALUE.SCALE_X, 0, 0);

		// Effect Animation ended to Default
		lobbyunlock_ani.gameObject.SetActive(false);
		e_stage_effect_back.SetActive(false);
		e_landmark_effect_back.SetActive(false);
		levelball_arrow.SetActive(false);
		pouch_coin_img.SetActive(false);
		btn_open.SetActive(false);

		// Halloween has no time check: the icon follows only the login state and the event flag.
		if(hallowen_icon != null){
			if(GLOBAL_SM.bLogin){
				if(!GLOBAL_SM.Halloween_Event){
					hallowen_icon.SetActive(false);
				} else{
					hallowen_icon.SetActive(true);
				}
			} else{
				hallowen_icon.SetActive(false);
			}
		}

		if((null != thanks_icon) && (null != thanks_count)){
			if(GLOBAL_SM.bLogin){
				if(!GLOBAL_SM.Thanks_Event){
					thanks_icon.SetActive(false);
				} else{
					if(GLOBAL_SM.Thanks_Event_Time > 0){
						thanks_icon.SetActive(true);

						thanks_count.text = GLOBAL_SM.Thanks_Total_Count.ToString();		// Count
					} else{
						thanks_icon.SetActive(false);
					}
				}
			} else{
				thanks_icon.SetActive(false);
			}
		}

		if((null != christmas_icon) && (null != thanks_arr)){
			if(GLOBAL_SM.bLogin){
				if(!GLOBAL_SM.Christmas_Event){
					christmas_icon.SetActive(false);
				} else{
					if(GLOBAL_SM.Christmas_Event_Time > 0){
						christmas_icon.SetActive(true);
						// DrawThanksArr hides the shared arrow that the Thanksgiving and Christmas
						// icons use.
						DrawThanksArr();
					} else{
						christmas_icon.SetActive(false);
					}
				}
			} else{
				christmas_icon.SetActive(false);
			}
		}

		if(null != sale_icon){
			if(GLOBAL_SM.bLogin){
				if(!GLOBAL_SM.Jewel_Event){
					sale_icon.SetActive(false);
				} else{
					if(GLOBAL_SM.Jewel_Event_Sale_Time > 0){
						sale_icon.SetActive(true);
					} else{
						sale_icon.SetActive(false);
					}
				}
			} else{
				sale_icon.SetActive(false);
			}
		}

		if((null != valentine_Ribbon) && (null != valentine_icon)){
			if(GLOBAL_SM.bLogin){
				if(!GLOBAL_SM.Valentineday_Event){
					valentine_Ribbon.SetActive(false);
					valentine_icon.SetActive(false);
				} else{
					if(GLOBAL_SM.Valentineday_Event_Sale_Time > 0){
						valentine_Ribbon.SetActive(true);
						valentine_icon.SetActive(true);
					} else{
						valentine_Ribbon.SetActive(false);
						valentine_icon.SetActive(false);
					}
				}
			} else{
				valentine_Ribbon.SetActive(false);
				valentine_icon.SetActive(false);
			}
		}
		
		// The daily coin card icon is only ever hidden here; when the feature is on and the player
		// is logged in it keeps its scene state.
		if(DailyCard_icon != null){
			if(!CONST_VALUE.DAILY_COIN_CARD || !GLOBAL_SM.bLogin){
				DailyCard_icon.SetActive(false);
			}
		}

		if((null != Sync_Icon) && (null != Sync_count)){
			if(GLOBAL_SM.bLogin){
				if(!GLOBAL_SM.Sync_Event){
					Sync_Icon.SetActive(false);
				} else{
					// The remaining play count is both the show condition and the badge number, so
					// a count of 0 hides the icon.
					if(GLOBAL_SM.Sync_Event_Play_Remain_Count > 0){
						Sync_Icon.SetActive(true);
						Sync_count.text = GLOBAL_SM.Sync_Event_Play_Remain_Count.ToString();
					} else{
						Sync_Icon.SetActive(false);
					}
				}
			} else{
				Sync_Icon.SetActive(false);
			}
		}

		if(null != Patrick_Icon){
			if(GLOBAL_SM.bLogin){
				if(!GLOBAL_SM.Patrick_Event){
					Patrick_Icon.SetActive(false);
				} else{
					if(GLOBAL_SM.Patrick_Event_Time > 0){
						Patrick_Icon.SetActive(true);
					} else{
						Patrick_Icon.SetActive(false);
					}
				}
			} else{
				Patrick_Icon.SetActive(false);
			}
		}
		
	}

	/// <summary>
	/// Chooses what to do from how the lobby was entered: a fresh load or login loads progress and
	/// may open mail or event popups; a cleared level shows reward popups and advances progress; a
	/// failed level shows the fail result. It then totals stars, decides box states and draws
	/// everything.
	/// </summary>
	void Start () {
		/* GameClear∑Œ ∞® ∞ж?мø° Map∞ъ LevelBall C?∏ё? ?¬ΩCAp'lE */
		if(GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_LOAD ||
			GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_LOGIN)
		{
			// Switching to the lobby state here means a later return from a game lands in the
			// clear or fail branches instead of reloading data.
			GAME_STATE.CURRENT_STATE = GAME_STATE.GAME_LOBBY;
			if(GLOBAL_SM.bLogin)
			{
				setDataForLogin();
				
				//lifeCAo∏? ±??A·E?A?
				c_data.loadLifeTime ();
				setLife(GLOBAL_SM.lifeCnt);
				
				//?O∏Є«Ё?«øO·E?º?O?CS?? ?Ф¥??и¥?
				if(GLOBAL_SM.s_numOfMail > 0)
				{
					c_pop.DrawMessageCenter();
					GLOBAL_SM.bshowHelp = true;
				}
				else
				{
					if(c_FaceBook.isPermissionUserFriends)
					{
						c_pop.DrawHelpFriends();
					}
					//ODS№I ?@СгC?AI ∏O?UC?? ?s±®C?AI ?a±?A? ? I¬ΩCAp'lE?а
					else if(GLOBAL_SM.bNewStageOpen)
					{
						c_pop.DrawNewStageOpen();
					}
				}
			}
			else
			{
				setDataForLogout();

				//lifeCAo∏? ±??A·E?A?
				c_data.loadLifeTime ();
				setLife(GLOBAL_SM.lifeCnt);
				
				if(CONST_VALUE.MOBIL_EVENT_MODE)
				{
					c_data.loadMobileEvent();
					c_data.loadValentineEvent();
					/* EventModeø° ∏В¥O ?CA±¥| ?S°? */
					if(GLOBAL_SM.max_level >= 8 && (!GLOBAL_SM.m_event && !GLOBAL_SM.m_event_reward))
					{
						c_pop.DrawMobileEventpopup();
					}
				}
			}
		}
		else if(GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_CLEAR)
		{
			// After a clear, only one popup opens, in this order of priority: Halloween,
			// Thanksgiving, Christmas (needs both its flags), sync event, St Patrick card, then
			// the combo popup (10 or more combos at level 30 or above), then the plain clear
			// popup.
			setTopUI();
			
			if(GLOBAL_SM.bHalloween_InGame){
				if(GLOBAL_SM.bHalloween_Reward){
					// The Halloween in-game flag is cleared only when the reward popup opens, so
					// the pumpkin popup keeps appearing after later clears until then.
					GLOBAL_SM.bHalloween_InGame = false;
					
					c_pop.DrawHalloweenRewardpopup();
				} else{
					c_pop.DrawHalloweenPumpkinpopup();
				}
			} else if(GLOBAL_SM.bThanks_InGame){
				c_pop.DrawThanksCardpopup();
			} else if(GLOBAL_SM.bChristmas_InGame_Reward && GLOBAL_SM.bChristmas_InGame){
				c_pop.DrawChristmasRewardpopup();
			} else if(GLOBAL_SM.bSync_Event_Result){
				if(GLOBAL_SM.bLogin){
					GLOBAL_SM.bSync_Event_Fail = false;
					c_pop.DrawSyncEventResult();
				}
			} else if(GLOBAL_SM.Get_Patrick_Card){
				if(GLOBAL_SM.bLogin){
					if(GLOBAL_SM.bPatrick_Reward){
						// A "skin" reward type gets its own popup. The reward flag is dropped
						// after either popup, while Get_Patrick_Card stays set, so the next clear
						// can still show the card popup.
						if(GLOBAL_SM.Patrick_Reward_Popup["reward_type"].Equals("skin")){
							c_pop.DrawPatrickEventSkin();
						} else{
							c_pop.DrawPatrickEventReward();
						}
						GLOBAL_SM.bPatrick_Reward = false;
					} else{
						GLOBAL_SM.Get_Patrick_Card = false;
						c_pop.DrawPatrickEventCard();
					}
				}
			}else if(GLOBAL_SM.TextComboMaxCount >= 10 && GLOBAL_SM.select_level >= 30){
                c_pop.DrawComboSystemPopup();
			}
			else{
				c_pop.DrawClearpopup();
			}

			// Progress moves only when the cleared level is the frontier one. Replaying an older
			// level leaves max_level unchanged.
			if(GLOBAL_SM.select_level == GLOBAL_SM.max_level) {
				GLOBAL_SM.max_level ++;
				
				// Logged-in players take the value the server sent (max_end_level) instead of the
				// local increment; a result queued offline had no reply and keeps the increment.
				if(GLOBAL_SM.bLogin && GLOBAL_SM.bNetConn) {	// ∑Œ±A?I?·E?ª ? Weø? ∏win ∑? ∞Ёe
					GLOBAL_SM.max_level = GLOBAL_SM.max_end_level;
				} 
				
				// The web copy, the current level and max_level are kept equal after an advance.
				GLOBAL_SM.max_level_web = GLOBAL_SM.max_level;
				GLOBAL_SM.s_level = GLOBAL_SM.max_level;
				// C?AIIA EμE?¨иAI CA?A WFI·I ¿I?Ф¥?
				if(GLOBAL_SM.bLogin) {
					// A new max_level ending in 1 is the first level of a zone behind a gate. For
					// example, 20 becomes 21, and if box table entry 1 is not "opened" the gate
					// effect is armed. Guests check bGateOpened instead of the server table.
					if(GLOBAL_SM.max_level%10 == 1 && (c_xmlLoad.tBoxObj[(GLOBAL_SM.max_level/10)-1]["opened"] != "true")) {
						GLOBAL_SM.bClearEffInit = true;
					}
					GLOBAL_SM.bClearEffStart = false;
				}
				else {		
					if(GLOBAL_SM.max_level%10 == 1 && !GLOBAL_SM.bGateOpened[(GLOBAL_SM.max_level/10)-1]) {
						GLOBAL_SM.bClearEffInit = true;
					}
					GLOBAL_SM.bClearEffStart = false;
				}
				
				// Checks the three shop items' unlock levels. The first one newly reached is
				// marked shown and saved, and the break limits this to one new item per clear.
				for (int i = 0; i < 3; i++) {
					if(GLOBAL_SM.max_level == SHOP.ITEM_UNLOCK_LEVEL[i] && !GAME_STATE.MAGIC_TOOL_SHOW[i]) {
						GAME_STATE.MAGIC_TOOL_SHOW[i] = true;
						c_data.saveItemShow();
						
						GLOBAL_SM.bNewitemShow = true;
						
						break;
					}
				}
				
				// Guests have no server copy, so their advanced progress is saved locally at once.
				if(!GLOBAL_SM.bLogin)
				{
					c_data.saveLocalGameData();
				}
			}
		}
		else if((GAME_STATE.CURRENT_STATE >= GAME_STATE.GAME_QUIT && GAME_STATE.CURRENT_STATE <= GAME_STATE.GAME_FAIL_BOMB) 
				|| GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_FAIL_SCORE)
		{
			setTopUI();

			if(GLOBAL_SM.bSync_Event_Result){
				if(GLOBAL_SM.bLogin){
					GLOBAL_SM.bSync_Event_Fail = true;
					c_pop.DrawSyncEventResult();
				}
			} else{
				c_pop.DrawFailpopup();
			}
		}

		// Star totals per zone are rebuilt on every Start; level index i belongs to zone i/10.
		GLOBAL_SM.levelzone_star = new int[CONST_VALUE.MAX_LEVEL_ZONE+1];
		for(int i = 0; i < GLOBAL_SM.levelzone_star.Length; i++) {
			GLOBAL_SM.levelzone_star[i] = 0;
		}

		if(GLOBAL_SM.bLogin) {
			label_message.text = c_util.c_tostring(GLOBAL_SM.s_numOfMail);
			
			try{
				/* ¡J¿ά±e≥Î */
				for(int i = 0; i < c_xmlLoad.rankInfoObj.Count; i++){
					for(int j = 0; j < c_xmlLoad.rankInfoObj[i].Count; j++){
						if(c_xmlLoad.rankInfoObj[i][j]["uid"].Equals(GLOBAL_SM.myUID)){
							GLOBAL_SM.levelzone_star[i/10] += int.Parse(c_xmlLoad.rankInfoObj[i][j]["star_point"]);
						}
					}
				}
			} catch(Exception e){
				
			}

			//∆Ú?A tBox CAΩA. ? WFI statusA a?¨иC?AI?·E?D?·E?I A.
			if(GLOBAL_SM.levelzone_tbox_opned == null) {
				GLOBAL_SM.levelzone_tbox_opned = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1][];
				for(int i = 0; i < GLOBAL_SM.levelzone_tbox_opned.Length; i++) {
					GLOBAL_SM.levelzone_tbox_opned[i] = new bool[3];
					for(int j = 0; j < 3; j++) {
						GLOBAL_SM.levelzone_tbox_opned[i][j] = false;
					}
				}
				
				for(int i = 0; i < CONST_VALUE.MAX_LEVEL_ZONE + 1; i++) {
					for(int j = 0; j < 3; j++) {
						if(!c_xmlLoad.tBoxObj2.ContainsKey(i)){
							Debug.LogFormat("Not Found i, Box[{0}][{1}]", i, j);
						}
						
						var t2 = c_xmlLoad.tBoxObj2[i];
						if(!t2.ContainsKey(j)){
							Debug.LogFormat("Not Found J, Box[{0}][{1}]", i, j);
							Debug.LogFormat("Prev Cnt : {0}", c_xmlLoad.tBoxObj2[i-1].Count);
						}else{
							if(!c_xmlLoad.tBoxObj2[i][j].ContainsKey("star_requirement")){
								Debug.LogFormat("Box[{0}][{1}] : {2}", i, j, c_xmlLoad.tBoxObj2[i][j].Keys.ToString());
							}
							
							// Example: a zone with 17 stars and a box requiring 15 is marked
							// opened here; one requiring 20 stays closed.
							if(GLOBAL_SM.levelzone_star[i] >= int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]))
							{
								GLOBAL_SM.levelzone_tbox_opned[i][j] = true;
							}
						}
					}
				}
			}
		} else {
			
			try{
				/* ¡J¿ά±e≥Î */
				for(int i = 0; i < GLOBAL_SM.localGameInfo.Count; i++){
					// Guest star counts come from the local per-level records, keyed by level
					// index the same way as the server lists.
					GLOBAL_SM.levelzone_star[i/10] +=  GLOBAL_SM.localGameInfo[i]["star"];
				}
			} catch(Exception e)
			{
				
			}
			
			//∆Ú?A tBox CAΩA. ? WFI statusA a?¨иC?AI?·E?D?·E?I A.
			if(GLOBAL_SM.levelzone_tbox_opned == null) {
				GLOBAL_SM.levelzone_tbox_opned = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1][];
				
				for(int i = 0; i < GLOBAL_SM.levelzone_tbox_opned.Length; i++) {
					GLOBAL_SM.levelzone_tbox_opned[i] = new bool[3];
					for(int j = 0; j < 3; j++) {
						GLOBAL_SM.levelzone_tbox_opned[i][j] = false;
					}
				}
				
				for(int i = 0; i < CONST_VALUE.MAX_LEVEL_ZONE + 1; i++) {
					for(int j = 0; j < 3; j++) {
						// Here each box has its own try, so a missing table entry skips only that
						// box.
						try{
							if(GLOBAL_SM.levelzone_star[i] >= int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"])) {
								GLOBAL_SM.levelzone_tbox_opned[i][j] = true;
							}
						} catch(Exception e){
						}
					}
				}
			}
		}

		// Guests have no mail or ranking, so both parts of the UI are hidden.
		if(!GLOBAL_SM.bLogin) {
			GameObject.Find("message").SetActive(false);
			board_user_ranking.SetActive(false);
		}else{
			// Logged-in players lose the guest panel, and the rank board toggle runs once without
			// the click guards.
			setGuest(false);
			clickRankShowStart();
		}

		if(GLOBAL_SM.BG_ON) {
			AudioController.Play(SOUND_TYPE.LOBBY_BGM);
		}
		
		GLOBAL_SM.bLoadingScene = false;
		
		if(CONST_VALUE.UPDATE_MODE) {
			// Key wait time comes from the box table entry of the zone before the frontier.
			// Mathf.Max keeps the index at 0 below level 10; for example, max_level 35 reads entry
			// 2. The free-key timer starts only when a logged-in player sits on a zone's first
			// level, which is a gate.
			GLOBAL_SM.m_key_waiting_time = int.Parse(c_xmlLoad.tBoxObj[Mathf.Max(0, (GLOBAL_SM.max_level/10)-1)]["key_waiting_time"]) ;
			if(GLOBAL_SM.max_level % 10 == 1) {
				if(GLOBAL_SM.bLogin) {
					GLOBAL_SM.m_free_key_waiting_time = int.Parse(c_xmlLoad.tBoxObj[Mathf.Max(0, (GLOBAL_SM.max_level/10)-1)]["free_key_waiting_time"]) ;
					
					GLOBAL_SM.free_key_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.m_free_key_waiting_time);
				}
			}
		}

		if(CONST_VALUE.THANKS_EVENT_MODE && GLOBAL_SM.bLogin) {
			// Event end times are stored as absolute times so the time controller can count down
			// against the clock.
			GLOBAL_SM.thanks_event_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Thanks_Event_Time);
			GLOBAL_SM.thanks_finish_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Thanks_Event_Finish_Time);
		}
		
		/* ∏A?A¿I?КDμ«·? лg¿e§?∑? ∞Ё and º?∏O·? F[«a*Oo∏„A ?DΩ?ҐI2?I? Αe?A«a*Ao */
		c_data.loadRating();
		
		// drawlobby must run first: it builds the map and sets scrollY, which drawRank's
		// neighbours drawHome and the effects read.
		drawlobby();
		drawRank();
		DrawIntro();
		drawHome();
		drawValentineEffect();

		// The cross-promotion manager is optional; when present it receives the rank board
		// transform to attach its world map button.
		var cpMan = GameObject.Find("CrosspromotionManager");
		if(null != cpMan){
			var cpMng = cpMan.GetComponent<CrosspromotionManager>();
			if(null != cpMng){
				cpMng.SetWorldMapButton(boardUserRankingTr);
			}
		}
	}

	
	// Update is called once per frame
	void Update () {

		// Per-frame work runs in this order: timers, the retry short-circuit, animations, queued
		// network posts, then touch and back-key input.
		if(label_life != null)
			c_lifeController.runLifeTime(label_life, label_heart);
		
		if(CONST_VALUE.UPDATE_MODE) {
			c_timeController.runFreeKeyTime ();
			
			// Shows the free-key countdown while its label is visible; once the countdown reads 0
			// the free-key check is armed.
			if(c_pop.free_key_time_text != null && c_pop.free_key_time_text.activeSelf) {
				c_pop.free_key_time_text.GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.free_key_remaintime.TotalSeconds);
				
				if((int)GLOBAL_SM.free_key_remaintime.TotalSeconds == 0) {
					if(!GLOBAL_SM.bNetFreeKey) GLOBAL_SM.bNetFreeKey = true;	
				} 
			}
			
			// Clearing bFreeKey makes this post fire once per arming, even though bNetFreeKey
			// stays set.
			if(GLOBAL_SM.bNetFreeKey && GLOBAL_SM.bFreeKey) {
				GLOBAL_SM.bFreeKey = false;
				
				Dictionary<string, string> data = new Dictionary<string, string>();
				data.Add("access_token", c_FaceBook.s_userAccessToken);
				if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				
				if(CONST_VALUE.BEST_HTTP_HTTPS)
					StartCoroutine(FreeKeyPOST_Http(URL.CHECK_FREE_KEY, data));
				else
					FreeKeyPOST(URL.CHECK_FREE_KEY, data);
			}
		}
		
		if(CONST_VALUE.THANKS_EVENT_MODE && GLOBAL_SM.Thanks_Event && GLOBAL_SM.bLogin) {
			c_timeController.runThanksEventTime ();
		}

		// Thanksgiving Tip On/Off
		if(m_thanks_Ntip > 0)
		{
			m_thanks_Ntip -= (1.0f*Time.deltaTime);
			
			if(m_thanks_Ntip <= 0)
			{
				m_thanks_Ntip = 0;
				
				c_pop.DrawThanksTip();
			}
		}

		// Thanksgiving Tip On/Off
		if(m_thanks_Stip > 0)
		{
			m_thanks_Stip -= (1.0f*Time.deltaTime);
			
			if(m_thanks_Stip <= 0)
			{
				m_thanks_Stip = 0;

				c_pop.DrawThanksTip();
			}
		}

		if(CONST_VALUE.CHRISTMAS_EVENT_MODE && GLOBAL_SM.Christmas_Event && GLOBAL_SM.bLogin) {
			c_timeController.runChristmasEventTime ();
		}
		
		if(CONST_VALUE.JEWEL_EVENT_MODE && GLOBAL_SM.Jewel_Event && GLOBAL_SM.bLogin) {
			c_timeController.runJewelEventTime ();
		}
		
		if(CONST_VALUE.VALENTINEDAY_EVENT_MODE && GLOBAL_SM.Valentineday_Event && GLOBAL_SM.bLogin) {
			c_timeController.runValentineDayEventTime ();
		}
		
		if(CONST_VALUE.SYNC_EVENT_MODE && GLOBAL_SM.Sync_Event && GLOBAL_SM.bLogin) {
			c_timeController.runSyncEventTime ();
		}

		if(CONST_VALUE.STPATRICK_EVENT_MODE && GLOBAL_SM.Patrick_Event && GLOBAL_SM.bLogin) {
			c_timeController.runPatrickEventTime ();
		}

		// retryNet re-raises the flag of the failed request and returns false, which clears
		// bRetry_net; the early return lets the re-raised flag be handled on the next frame. A
		// retry_type it does not recognise returns true, so this frame and the following ones stop
		// here.
		if(GLOBAL_SM.bRetry_net) {
			GLOBAL_SM.bRetry_net = retryNet();
			return;
		}
		
		// The arrow bob is counted in frames: frames 0 to 19 move it down by 0.5 scaled units
		// each, frames 20 to 38 move it up, and frame 39 resets the count, so the net drift per
		// cycle is zero and its speed follows the frame rate.
		if(bArrowSet) {
			if(ArrowCnt < 20) {
				levelball_arrow.SetActive(true);
				levelball_arrow.transform.position = new Vector3(levelball_arrow.transform.position.x, levelball_arrow.transform.position.y - 0.5f*CONST_VALUE.NGUI_SCALE, levelball_arrow.transform.position.z);
			}else if(ArrowCnt < 39) {
				levelball_arrow.SetActive(true);
				levelball_arrow.transform.position = new Vector3(levelball_arrow.transform.position.x, levelball_arrow.transform.position.y + 0.5f*CONST_VALUE.NGUI_SCALE, levelball_arrow.transform.position.z);
			} else ArrowCnt = 0;
			
			ArrowCnt ++;
		}

		// The help-appreciation request is sent once per arming; gameHelpFlag records that it went
		// out.
		if(GLOBAL_SM.gameHelpFlagInit)
		{
			GLOBAL_SM.gameHelpFlagInit = false;
			GLOBAL_SM.gameHelpFlag = true;
			c_FaceBook.appRequest(GLOBAL_SM.LastHelpUserID, "Appreciating your friend for help", "Thanks for helping me");
		}

		/* ºφ∑αK?лГ«ѕ∏„*/
		if(scrollAmount != 0) {
			scrollY -= scrollAmount/4;
			scrollAmount -= scrollAmount/4;
			
			if(scrollY > 0) {
				scrollY = 0;
				scrollAmount = 0;
			} 
			else if (scrollY < -(CONST_VALUE.MAX_LEVEL_ZONE * 640)) {
				scrollY = -CONST_VALUE.MAX_LEVEL_ZONE * 640;
				scrollAmount = 0;
			}
			
			Map_Skin.transform.position = new Vector3(0, scrollY*CONST_VALUE.NGUI_SCALE, 0);
			// setMap activates or loads the zones that come near the view as the fling moves.
			setMap();
			
			//§­ºe∞ёA·? °? 15e He A¡CIF? ?O1? 0A±aE?
			if(scrollAmount <= 15 && scrollAmount >= -15)
				scrollAmount = 0 ;
			
			drawHome();
		}

		
		//?§¿ºAO½?и√я FriendS ƒ≥∑ø ?А?ћ?∏? 1!/?AsA c.
		if(GLOBAL_SM.bLogin)
		{
			// Friend cooldowns tick once per second of clock time rather than per frame, for at
			// most the first 100 rows, matching the rows drawRank built.
			TimeSpan	intervalTime = DateTime.Now - sendtime_cur;

			if(1.0 <= intervalTime.TotalSeconds)
			{
				if(null != rank_time_label)
				{
					int i = GLOBAL_SM.s_numOfRankinList;
					
					if(i > 100)
					{
						i = 100;
					}

					for(int j=0 ; j<i ; j++)
					{
						GLOBAL_SM.friendsTime[j]--;
						rank_time_label[j].GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.friendsTime[j]);
					}
				}

				sendtime_cur = DateTime.Now;
			}
		}
		
		// The unlock sequence is started once per raised flag.
		if(GLOBAL_SM.bunlockStage) {
			drawUnlockAni();
			GLOBAL_SM.bunlockStage = false;
		}
		
		// NEXT STAGE
		if(GLOBAL_SM.bNextLevel) {
			GLOBAL_SM.nNextCnt ++;
			
			if(GLOBAL_SM.nNextCnt == 90f) {
				GLOBAL_SM.bNextLevel = false;
				GLOBAL_SM.nNextCnt = 0;
				
				if(GLOBAL_SM.bShowRating) {
					c_pop.DrawRating();					
				}else {
					if(c_xmlLoad.tBoxObj[GLOBAL_SM.select_levelzone]["opened"] == "false") {		//?§?S4?A⌠AIA?A·I°e 子へ
						if(GLOBAL_SM.select_level %10 == 0 && GLOBAL_SM.select_levelzone == CONST_VALUE.MAX_LEVEL_ZONE) {
							//THE ENDI°? ¿-?Ɍгo?, ∏ё??и¥I.
							
							c_pop.DrawToBeContinuedpopup();
						}else if(GLOBAL_SM.select_level %10 == 0 && GLOBAL_SM.select_levelzone == GLOBAL_SM.max_levelzone) {	//?§?O´«I±?E?°«∏E?≥∫ø‡
							c_pop.DrawUnlocknextstage();
						}else if(GLOBAL_SM.select_levelzone > 0) {							//Map I¥©A?A? ?§?S4?E?°«∏E??CAΩA∫ø‡
							GLOBAL_SM.select_level ++;
									
							if(GLOBAL_SM.max_level < GLOBAL_SM.select_level) GLOBAL_SM.select_level = GLOBAL_SM.max_level; 
							// In zones above 0 the next level's play popup opens only if the
							// previous zone's gate is open; zone 0 has no gate.
							if(c_xmlLoad.tBoxObj[GLOBAL_SM.select_levelzone-1]["opened"] == "true") {		//WΩA?§A· EμE? ??§?S4?В ?§?S?°«AE?y(C· WΩA?C? EμE?∏e EμE? ??§?S4?В ?°??A·AO½OE?)

								c_pop.DrawPlaypopup();
							}
						}
						else if(GLOBAL_SM.select_levelzone == 0)//Map 1C? I¥©A?A? ?§?S4?Iy
						{		//WΩA?§A· EμE? ??§?S4?В ?§?S?°«AE?y
							GLOBAL_SM.select_level ++;
							if(GLOBAL_SM.max_level < GLOBAL_SM.select_level) GLOBAL_SM.select_level = GLOBAL_SM.max_level; 
							
							c_pop.DrawPlaypopup();
						}
					}
				}
			}
		}
		
		// Clear Effect
		if(GLOBAL_SM.bClearEffStart) {
			GLOBAL_SM.iClearAniCnt ++;
			if(GLOBAL_SM.iClearAniCnt == 10) {
				/* Cb?·A·I M√Øo ¿I?ФА?°I ?¬½A?о§?A ?¨┤I ?а */
				clearAni = c_util.LoadSmoothMoves3("Prefabs/Lobby/sm/landmark_change2", "Map_Skin", new Vector3(CONST_VALUE.landmark_position[GLOBAL_SM.select_levelzone%CONST_VALUE.MapStageRepeat].x, CONST_VALUE.landmark_position[GLOBAL_SM.select_levelzone%CONST_VALUE.MapStageRepeat].y + 80, -7));
				clearAni.GetComponent<SmoothMoves.BoneAnimation>().Play();

				// Landmark clip number: zone 5 gives (3 % 28) + 3 = 6, so "landmark_06_after";
				// with MAP_UPDATE it gives (5 % 34) + 1, also 6.
				int temp_num = ((GLOBAL_SM.select_levelzone -2) % 28) + 3;
				if(CONST_VALUE.MAP_UPDATE){
					temp_num = (GLOBAL_SM.select_levelzone % 34) + 1;
				}
				
				string ani_str = "landmark_" + string.Format("{0:D2}", temp_num) + "_after";
				landmark[GLOBAL_SM.select_levelzone].GetComponent<SmoothMoves.BoneAnimation>().Play(ani_str);
			}
			
			// ∞˙»PeqoA ·?SA 8≥?A? ?°??I ·aE?D?Ф¥?.
			if(GLOBAL_SM.iClearAniCnt > 80) {
				GLOBAL_SM.iClearAniCnt = 0;
				GLOBAL_SM.bClearEffStart = false;
				GameObject.DestroyObject(clearAni);
				clearAni = null;
				
				// Outside the last zone the map scrolls 320 units at the configured speed;
				// MoveMapEnd then queues the unlock popup.
				if(GLOBAL_SM.select_levelzone != CONST_VALUE.MAX_LEVEL_ZONE) {
					CONST_VALUE.MAP_SCROLL_Y = 320;
					CONST_VALUE.MAP_SCROLL_SPEED = 20;
					clickMoveMap(0);
				}
				GLOBAL_SM.bNextLevel = true;
			}
		}
		
		// TBOX Move Animation Start - Open TBOX
		if(GLOBAL_SM.bTboxAniStart) {
			bMove = true;
			
			GLOBAL_SM.bTboxAniEnd = true;
			GLOBAL_SM.bTboxAniStart = false;
			GLOBAL_SM.bTboxAni = false;
			
			if(GLOBAL_SM.bLogin){
				// TBOX ?CAEA?
				GLOBAL_SM.retry_type = GAME_STATE.NETWORK_TBOX;
				Dictionary<string, string> data = new Dictionary<string, string>();
				data.Add("access_token", c_FaceBook.s_userAccessToken);
				if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				data.Add("device", "android");
				data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
				data.Add("kid", tbox_kid);
				
				if(CONST_VALUE.BEST_HTTP_HTTPS)
					StartCoroutine(tBoxPOST_Http(URL.OPEN_TBOX, data));
				else
					tBoxPOST(URL.OPEN_TBOX, data);

			} else {
				if ( tbox_type == "2" ) {
					GLOBAL_SM.coinCnt += tbox_amount;
					setCoin(GLOBAL_SM.coinCnt);
					
					c_data.saveLocalGameData();
				} else {
				}
			}
		}

		// If a clear effect is running, the chest animation is dropped. Otherwise frame 5 spawns a
		// chest (type "1") or a coin pouch 88 units right of and below the box slot, and after
		// frame 90 everything is destroyed, input is released and, for a key, the key-received
		// popup is queued.
		if(GLOBAL_SM.bTboxAniEnd) {
			if(GLOBAL_SM.bClearEffStart){
				GLOBAL_SM.bTboxAniEnd = false;
			}else{
				GLOBAL_SM.TboxAniCnt ++;
				
				if(GLOBAL_SM.TboxAniCnt == 5) {
					if(tbox_type == "1") {
						tboxAni = c_util.LoadSmoothMoves4("Prefabs/Lobby/sm/treacurebox_ani", "Map_Skin", new Vector3(CONST_VALUE.tbox_position[(int)tboxPosition.x%CONST_VALUE.MapStageRepeat,(int)tboxPosition.y].x + 88,
																														CONST_VALUE.tbox_position[(int)tboxPosition.x%CONST_VALUE.MapStageRepeat,(int)tboxPosition.y].y - 88,
																														-1));
					} else {
						tboxAni = c_util.LoadSmoothMoves4("Prefabs/Lobby/sm/coinpouch_ani", "Map_Skin", new Vector3(CONST_VALUE.tbox_position[(int)tboxPosition.x%CONST_VALUE.MapStageRepeat,(int)tboxPosition.y].x + 88,
																													CONST_VALUE.tbox_position[(int)tboxPosition.x%CONST_VALUE.MapStageRepeat,(int)tboxPosition.y].y - 88,
																													-1));
					}
					tboxAni.GetComponent<SmoothMoves.BoneAnimation>().Play();
				}

				if(GLOBAL_SM.TboxAniCnt > 90) {
					GLOBAL_SM.TboxAniCnt = 0;
					bMove = false;
					GLOBAL_SM.bTboxAniEnd = false;
					GameObject.DestroyObject(tboxAni);
					tboxAni = null;
					// The popup queue is emptied before the key popup is added, so that popup is
					// the only entry left.
					GLOBAL_SM.popupSequence.Clear();
					
					if(tbox_type == "1") {
						GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_KEYRECELVED);
					}
				}
			}
		}
		
		// SHOP item EFF
		if(GLOBAL_SM.bLobbyItemEff) {
			GLOBAL_SM.bLobbyItemEff = false;
			
			lobbyItemAni = c_util.LoadSmoothMoves3("Prefabs/Lobby/sm/e_icon_effect_02","Map_Skin",
			                                       new Vector3(CONST_VALUE.lobby_item_position[GLOBAL_SM.select_levelzone].x, CONST_VALUE.lobby_item_position[GLOBAL_SM.select_levelzone].y, -7f));
			lobbyItemAni.transform.localScale = new Vector3(1f, 1f, 1f);
			
			lobbyItemAni.GetComponent<SmoothMoves.BoneAnimation>().Play();
			lobbyItemAni.GetComponent<SmoothMoves.BoneAnimation>().RegisterUserTriggerDelegate(LiveUserTrigger);
		}
		
		// INTRO
		if(GLOBAL_SM.bIntro) {
			introTime += 1.0f*Time.deltaTime;
			if(introTime >= 2.0f) {
				GLOBAL_SM.bIntro = false;
				introTime = 0;
				DrawIntro();
			}
		}

		//send key ?I?AC?O· ?ю?Ч6
		if(GLOBAL_SM.networkSendKeyFlag)
		{
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_SEND_KEY;
			GLOBAL_SM.networkSendKeyFlag = false;
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("serialized", GLOBAL_SM.sendKeySerialString);
			data.Add("recvURL", GLOBAL_SM.fbRequestString);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.KEY_SEND2, data));
			else
				apprequestPOST(URL.KEY_SEND2, data);
		}
		if(GLOBAL_SM.networkSendLifeFlag) {
            /* ∏f≥Оы*? ?§I?Ф? ?ю?Ч6 */
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_SEND_LIFE;
			GLOBAL_SM.networkSendLifeFlag = false;
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("sendtype", "request");
			data.Add("recvURL", GLOBAL_SM.fbRequestString);

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, data));
			else
				apprequestPOST(URL.SEND_GIFT, data);

		}
		if(GLOBAL_SM.networkRequestLifeFlag) {
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_REQ_LIFE;
			GLOBAL_SM.networkRequestLifeFlag = false;
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("sendtype", "request");
			data.Add("recvURL", GLOBAL_SM.fbRequestString);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, data));
			else
				apprequestPOST(URL.SEND_GIFT, data);
		}
		if(GLOBAL_SM.networkRequestKeyFlag) {
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_REQ_KEY;
			GLOBAL_SM.networkRequestKeyFlag = false;
			
			// Example: max_level 47 sends tid "4".
			_tidT= (GLOBAL_SM.max_level/10).ToString();
			
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("tid", _tidT);
			data.Add("recvURL", GLOBAL_SM.fbRequestString);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.KEY_REQUEST, data));
			else
				apprequestPOST(URL.KEY_REQUEST, data);
		}
		if(GLOBAL_SM.networkBoosterFlag) {
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_SEND_BOOSTER;
			GLOBAL_SM.networkBoosterFlag = false;
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("sendtype", "response");
			data.Add("recvURL", GLOBAL_SM.fbRequestString);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.BOOSTER_SEND, data));
			else
				apprequestPOST(URL.BOOSTER_SEND, data);
		}
		if(GLOBAL_SM.networkBoosterRequestFlag) {
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_REQ_BOOSTER;
			GLOBAL_SM.networkBoosterRequestFlag = false;
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("sendtype", "request");
			data.Add("recvURL", GLOBAL_SM.fbRequestString);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.BOOSTER_SEND, data));
			else
				apprequestPOST(URL.BOOSTER_SEND, data);
		}
		if(GLOBAL_SM.networkInviteFlag) {
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_INVITE;
			GLOBAL_SM.networkInviteFlag = false;
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("recvURL", GLOBAL_SM.fbRequestString);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.INVITE, data));
			else
				apprequestPOST(URL.INVITE, data);
		}
		if(GLOBAL_SM.networkGameHelpFlag) {
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_HELP;
			GLOBAL_SM.networkGameHelpFlag = false;
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("sendtype", "normal");
			data.Add("recvURL", GLOBAL_SM.fbRequestString);

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, data));
			else
				apprequestPOST(URL.SEND_GIFT, data);
		}
		// - send life and receive key
		if(GLOBAL_SM.networkSendLifeFlag2) {
			GLOBAL_SM.networkSendLifeFlag2 = false;
					
			if(GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].waiting <= 0) {
				GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx] = 14400;
				GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].waiting = 14400;
			}
			
			GLOBAL_SM.bfriendsSend[GLOBAL_SM.sendFriendIdx] = false;
			GameObject.Find("collect_btn"+GLOBAL_SM.sendFriendIdx).SetActive(false);
			GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].sendable = false;
			rank_star_time[GLOBAL_SM.sendFriendIdx].SetActive(true);
			rank_time_label[GLOBAL_SM.sendFriendIdx].GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx]);
			rank_star_label[GLOBAL_SM.sendFriendIdx].GetComponent<UILabel>().text = GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].star.ToString();

			
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("sendtype", "normal");
			data.Add("recvURL", GLOBAL_SM.fbRequestString);

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, data));
			else
				apprequestPOST(URL.SEND_GIFT, data);
		}
		// Same as the send above, but also started from the side ranking: the side row named by
		// sendFriendIdx2 has its heart hidden and its check mark made visible, while the main rank
		// row uses sendFriendIdx.
		if(GLOBAL_SM.networkSendLifeFlag3) {
			GLOBAL_SM.networkSendLifeFlag3 = false;
			
			GameObject.Find("siderankheaart"+GLOBAL_SM.sendFriendIdx2).SetActive(false);
			GameObject.Find("siderankcheck"+GLOBAL_SM.sendFriendIdx2).GetComponent<UISprite>().alpha = 100;
			
			if(GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].waiting <= 0) {
				GameObject.Find("rankingboard_coin"+GLOBAL_SM.sendFriendIdx).SetActive(false);
				GameObject.Find("frd_icon_coin"+GLOBAL_SM.sendFriendIdx).GetComponent<UISprite>().spriteName = "clip_heartplus";
				GameObject.Find("frd_txt_collect"+GLOBAL_SM.sendFriendIdx).GetComponent<UISprite>().spriteName = "txt_send";
			}
			
			if(GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx] <= 0) {
				GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx] = 14400;
				GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].waiting = 14400;
			}
			GLOBAL_SM.bfriendsSend[GLOBAL_SM.sendFriendIdx] = false;
			GameObject.Find("collect_btn"+GLOBAL_SM.sendFriendIdx).SetActive(false);
			GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].sendable = false;
			rank_star_time[GLOBAL_SM.sendFriendIdx].SetActive(true);
			rank_time_label[GLOBAL_SM.sendFriendIdx].GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.friendsTime[GLOBAL_SM.sendFriendIdx]);
			rank_star_label[GLOBAL_SM.sendFriendIdx].GetComponent<UILabel>().text = GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].star.ToString();
			
			Dictionary<string, string> data = new Dictionary<string, string>();
			data.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data.Add("device", "android");
			data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data.Add("sendtype", "normal");
			data.Add("recvURL", GLOBAL_SM.fbRequestString);
			
			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(apprequestPOST_Http(URL.SEND_GIFT, data));
			else
				apprequestPOST(URL.SEND_GIFT, data);
		}
		
		// Only the first touch drives map scrolling; each phase goes to its handler.
		if (Input.touchCount > 0) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				onStart (Input.GetTouch (0).position);
			} else if (Input.GetTouch (0).phase == TouchPhase.Moved) {
				onMove (Input.GetTouch (0).position);
			} else if (Input.GetTouch (0).phase == TouchPhase.Ended) {
				onEnd (Input.GetTouch (0).position);
			}
		}
		
		//°??a11. ?·═E?A? ?s¬ΩA·?∞e?ёя ?CA±¥| ?≥Iy
		if(!GLOBAL_SM.bLoadingScene && Input.GetKeyDown(KeyCode.Escape) && (GLOBAL_SM.str_ca_Command == null)) 
		{
			GLOBAL_SM.bExit = true;
		}
		
	}
	

	//??N©»ɪ P@S
	void WaitForRequest(int _error, HTTPRequest https)
	{
		if(_error == 0)
		{
			c_util.N_LOG("start Ok!: " + https.Response.DataAsText);
			GLOBAL_SM.coinCnt += c_xmlLoad.getCollectCoin2(https.Response.DataAsText);
			setCoin(GLOBAL_SM.coinCnt);
			GLOBAL_SM.bConnectInit = false;
		}
		else
		{
			c_util.connectionLost();
		}
		c_pop.setLoading(false);
	}

	//freekey
	void FreeKeyWaitForRequest(int _error, HTTPRequest https)
	{
		bool openpopup = false;
		
		if(_error == 0)
		{
			openpopup = c_xmlLoad.freeKeyXML(https.Response.DataAsText);
			
			GLOBAL_SM.bConnectInit = false ;
		}
		else
		{
			c_util.connectionLost();
		}
		c_pop.setLoading(false);
		
		if(openpopup) {
			openpopup = false;
			c_pop.ClosePopup ();
			GLOBAL_SM.bShowpopup = false;
			c_pop.DrawUnlocknextstage();
		}
	}

	//TreasureCAnA A? O?O?
	void tBoxWaitForRequest(int _error, HTTPRequest https)
	{
		if(_error == 0)
		{
			GLOBAL_SM.coinCnt = c_xmlLoad.getCollectCoin(https.Response.DataAsText);
			setCoin(GLOBAL_SM.coinCnt);

			GLOBAL_SM.bConnectInit = false ;
			GLOBAL_SM.bNextLevel = true;
		}
		else
		{
			c_util.connectionLost();
        }
		c_pop.setLoading(false);
	}

	/// <summary>
	/// Fetches the friends list with a plain GET; the reply is only checked for an error and
	/// disposed.
	/// </summary>
	UnityEngine.WWW getFriendsListPost () {
		WWW www = new WWW(URL.FRIENDS_LIST);
		StartCoroutine(FriendsListWaitForRequest(www));
		return www;
	}
	
	IEnumerator FriendsListWaitForRequest(WWW www) {
		yield return www;
		
		// check for errors
		if(www.error == null)
		{
			www.Dispose();
			GLOBAL_SM.bConnectInit = false ;
		}
		else
		{
			c_util.connectionLost();
        }
	}
	
	/// <summary>
	/// WWW form path for social requests: shows the loading overlay, copies each field into the
	/// form and waits on a coroutine.
	/// </summary>
	UnityEngine.WWW apprequestPOST (string url, Dictionary<string, string> post) {
		c_util.F_LOG("apprequestPOST");

		c_pop.setLoading(true);
		
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_Arg in post) {
			form.AddField(post_Arg.Key, post_Arg.Value);
		}
		
		WWW www = new WWW(url, form);
		StartCoroutine(apprequestWaitForRequest(www));
		return www;
	}
	
	/// <summary>
	/// BestHTTP path: polls every 0.1 seconds until the request reaches Finished or a later state,
	/// then c_util.Https_State turns the outcome into an error code where 0 means success.
	/// </summary>
	IEnumerator apprequestPOST_Http (string url, Dictionary<string, string> post) {
		c_pop.setLoading(true);
		
		HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_Arg in post) {
			webHttp.AddField(post_Arg.Key, post_Arg.Value);
		}
		webHttp.Send();
		
		while(webHttp.State < HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		apprequestWaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	
	/// <summary>
	/// WWW result of a social request: success only clears the connection-init flag, and the
	/// loading overlay is hidden either way.
	/// </summary>
	IEnumerator apprequestWaitForRequest(WWW www) {
		yield return www;
		
		c_util.F_LOG("apprequestWaitForRequest");
		
		// check for errors
		if(www.error == null)
		{
			c_util.F_LOG("WWW apprequest Ok!: ");
			www.Dispose();
			GLOBAL_SM.bConnectInit = false ;
		}
		else
		{
			c_util.F_LOG("WWW Error: " + www.error);
			c_util.connectionLost();
		}
		c_pop.setLoading(false);
	}
	
	//??N©»ɪ P@SНとка
	void apprequestWaitForRequest(int _error, HTTPRequest https)
	{
		if(_error == 0)
		{
			c_util.F_LOG("WWW apprequest Ok!: ");
			GLOBAL_SM.bConnectInit = false ;
		}
		else
		{
			c_util.connectionLost();
		}
		c_pop.setLoading(false);
	}
	
	/// <summary>
	/// WWW path for opening a chest; its result handler sets the coin total and starts the
	/// next-level step.
	/// </summary>
	UnityEngine.WWW tBoxPOST (string url, Dictionary<string, string> post) {
		c_pop.setLoading(true);

		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_Arg in post) {
			form.AddField(post_Arg.Key, post_Arg.Value);
		}
		
		WWW www = new WWW(url, form);
		StartCoroutine(tBoxWaitForRequest(www));
		return www;
	}
	
	IEnumerator tBoxPOST_Http (string url, Dictionary<string, string> post) {
		c_pop.setLoading(true);
		
		HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_Arg in post) {
			webHttp.AddField(post_Arg.Key, post_Arg.Value);
		}
		webHttp.Send();
		
		while(webHttp.State < HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		tBoxWaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	
	/// <summary>
	/// WWW result of opening a chest; it behaves like the BestHTTP handler above, using the reply
	/// text.
	/// </summary>
	IEnumerator tBoxWaitForRequest(WWW www) {
		yield return www;
		
		// check for errors
		if(www.error == null)
		{
			GLOBAL_SM.coinCnt = c_xmlLoad.getCollectCoin(www.text);
			setCoin(GLOBAL_SM.coinCnt);

			www.Dispose();
			
			GLOBAL_SM.bConnectInit = false ;
			GLOBAL_SM.bNextLevel = true;
		}
		else
		{
			c_util.connectionLost();
		}
		c_pop.setLoading(false);
	}
	
	/// <summary>
	/// WWW path for collecting a friend bonus; the result is added to the coins in WaitForRequest.
	/// </summary>
	UnityEngine.WWW POST (string url, Dictionary<string, string> post, bool isZip) {
		c_pop.setLoading(true);
		
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_Arg in post) {
			form.AddField(post_Arg.Key, post_Arg.Value);
		}
		
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www));
		return www;
	}

	IEnumerator POST_Http (string url, Dictionary<string, string> post) {
		c_pop.setLoading(true);

		HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_Arg in post) {
			webHttp.AddField(post_Arg.Key, post_Arg.Value);
		}
		webHttp.Send();

		while(webHttp.State < HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		WaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	
	/// <summary>
	/// WWW result of a friend bonus: the reply's coin amount is added to the current total.
	/// </summary>
	IEnumerator WaitForRequest(WWW www) {
		yield return www;
		
		// check for errors
		if(www.error == null)
		{
			GLOBAL_SM.coinCnt += c_xmlLoad.getCollectCoin2(www.text);
			setCoin(GLOBAL_SM.coinCnt);
			
			www.Dispose();
			GLOBAL_SM.bConnectInit = false ;
		}
		else
		{
			c_util.connectionLost();
		}
		c_pop.setLoading(false);
	}
	
	/// <summary>
	/// WWW path for the free-key check.
	/// </summary>
	UnityEngine.WWW FreeKeyPOST (string url, Dictionary<string, string> post) {
		c_pop.setLoading(true);
		
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_Arg in post) {
			form.AddField(post_Arg.Key, post_Arg.Value);
		}
		
		WWW www = new WWW(url, form);
		StartCoroutine(FreeKeyWaitForRequest(www));
		return www;
	}

	IEnumerator FreeKeyPOST_Http (string url, Dictionary<string, string> post) {
		c_pop.setLoading(true);

		HTTPRequest webHttp = new HTTPRequest(new Uri(url), HTTPMethods.Post);
		foreach (KeyValuePair<string, string> post_Arg in post) {
			webHttp.AddField(post_Arg.Key, post_Arg.Value);
		}
		webHttp.Send();

		while(webHttp.State < HTTPRequestStates.Finished)
		{
			yield return new WaitForSeconds(0.1f);
		}
		
		FreeKeyWaitForRequest(c_util.Https_State(webHttp), webHttp);
	}
	
	/// <summary>
	/// WWW result of the free-key check; it swaps in the unlock popup exactly as the BestHTTP
	/// handler does.
	/// </summary>
	IEnumerator FreeKeyWaitForRequest(WWW www) {
		yield return www;
		
		bool openpopup = false;
		
		// check for errors
		if(www.error == null)
		{
			openpopup = c_xmlLoad.freeKeyXML(www.text);
			
			www.Dispose();
			GLOBAL_SM.bConnectInit = false ;
		}
		else
		{
			c_util.connectionLost();
		}
		c_pop.setLoading(false);
		
		if(openpopup) {
			openpopup = false;
			c_pop.ClosePopup ();
			GLOBAL_SM.bShowpopup = false;
			c_pop.DrawUnlocknextstage();
		}
	}

	//U.A? ?§c?РI?·I ¿C?AY A? ≥?°eA c? A? UnpAю I?■(Common)
	void drawUnlockAni() {
		bMove = true;

		GLOBAL_SM.s_level = GLOBAL_SM.max_level;
		GLOBAL_SM.max_levelzone = GLOBAL_SM.max_level/10;

		GLOBAL_SM.currentKeyCnt = 0;
		
		lobbyunlock_ani.gameObject.SetActive(true);
		lobbyunlock_ani.Play("e_lock");
		
		HOTween.To(lobbyunlock_ani.transform,
		           1.8f,
		           new TweenParms ()
		           .Prop ("position", new Vector3(0,0,0), true)
		           .OnComplete(drawUnlockAni2)); 
	}
	
	/// <summary>
	/// Second step of a zone unlock: moves the lock and the dark overlay to the new frontier and
	/// scrolls there. MAP_SCROLL_Y is set so that MoveMapEnd2's subtraction leaves scrollY at
	/// -zone*640. Example: scrollY -1280 with zone 3 gives MAP_SCROLL_Y 640, and scrollY ends at
	/// -1920.
	/// </summary>
	void drawUnlockAni2() {
		//?CY ≥?°eA c?AI ¿A°«∏e ?¬ΩCAp'lE?¨иC?A? ?I’A№ё U.AI A с??А? SA⌠A№? U.A? ¿A∏•Iy.
		if (!bLockShow) {
			bg_lock_black.SetActive(true);
			locked01.SetActive(true);
			bLockShow = true;
		}
		
		locked01.transform.position = new Vector3(-240f*CONST_VALUE.NGUI_SCALE, (320f + (scrollY + GLOBAL_SM.max_levelzone*640))* CONST_VALUE.NGUI_SCALE, 0);
		
		// The end
		if(CONST_VALUE.MAX_LEVEL_ZONE + 1 - GLOBAL_SM.max_levelzone < 1){
			bg_lock_black.SetActive(false);
		} else {
			// The overlay is 640 units tall for each zone past the frontier and starts just above
			// it.
			bg_lock_black.transform.localScale = new Vector3(1140,640*(CONST_VALUE.MAX_LEVEL_ZONE+1-GLOBAL_SM.max_levelzone),1);
			bg_lock_black.transform.position = new Vector3(0,(320f + (scrollY + GLOBAL_SM.max_levelzone*640)) * CONST_VALUE.NGUI_SCALE,-8f*CONST_VALUE.NGUI_SCALE);
		}
		
		lobbyunlock_ani.gameObject.SetActive(false);
		
		CONST_VALUE.MAP_SCROLL_Y = (int)(scrollY + GLOBAL_SM.max_levelzone*640);
		clickMoveMap(1f);
	}
	
	/// <summary>
	/// Builds the map around the selected level: finds the map root, allocates the per-zone arrays,
	/// loads only the zones near the selected one, sets the key icons, positions the map on the
	/// selected zone and draws the lock.
	/// </summary>
	void drawlobby() {
		DateTime StartTime = DateTime.Now;
		
		// Example: level 21 gives zone 2. The zone is capped at the last zone.
		GLOBAL_SM.select_levelzone = (GLOBAL_SM.select_level-1)/10;
		
		if(GLOBAL_SM.select_levelzone > CONST_VALUE.MAX_LEVEL_ZONE) {
			GLOBAL_SM.select_levelzone = CONST_VALUE.MAX_LEVEL_ZONE;
		}
		
		int bingo = GLOBAL_SM.select_levelzone;
		
		//В?А? Αi?aAI: 10A▓?«±??C! IFd? WFI»є¿∏µ".
		//E?E?II: ⌡∑AIEA?a,?CIO?a,«Ч¿CСA?aA® B¡?A¿ Έ?≈“n коAΩ
		if(GLOBAL_SM.select_level > 10 && GLOBAL_SM.select_level % 10 == 1 && !GLOBAL_SM.bGateOpened[GLOBAL_SM.max_level / 10 - 1] && !GLOBAL_SM.bClearEffInit && GLOBAL_SM.select_level == GLOBAL_SM.max_level)
		{
			GLOBAL_SM.select_levelzone--;
			GLOBAL_SM.select_level--;
		}
		
		Map_Skin = GameObject.Find("Map_Skin");
		
		lobby_stage = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1];
		landmark = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1];
		star_box = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		star_box_icon = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		star_box_tooltip = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		levelstar = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][][];
		level_bg = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		bshowMap = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1];
		bLoadMap = new bool[CONST_VALUE.MAX_LEVEL_ZONE+1];
		level_guideline = new GameObject[CONST_VALUE.MAX_LEVEL_ZONE+1][];
		lock_key = null;
		lock_key = new GameObject[3];
		
		lock_key_empty = null;
		lock_key_empty = GameObject.Find("lock_key_empty");
		
		//guest
		if(GLOBAL_SM.max_level < CONST_VALUE.FreeStageUnlock){
			lock_key_empty.SetActive(false);
		}
		
		bg_lock_black = GameObject.Find("bg_lock_black");
		bLockShow = false;
		
		// Landmark level numbers are placed for every zone, but full zone content is loaded only
		// within two zones of the selection. For selected zone 5 that is zones 3 to 7; setMap
		// loads the others as the view reaches them.
		for(int i = 0; i < CONST_VALUE.MAX_LEVEL_ZONE+1; i++) {		// 31C? A?≥?°fI?¬ν
			c_util.LoadLandmarkNum(Map_Skin, (i+1) * 10);
			
			//≈ч?nº√j?A лg¿e||?∞е?АWN?Ф¥? отΛ?лgА?Ф¥?Єe·A?·E?¨I. 
			if(i+2 < GLOBAL_SM.select_levelzone || i-2 > GLOBAL_SM.select_levelzone) continue;
			LoadMap(i);
		}
		
		// Key icon i is shown only when i is less than currentKeyCnt; for example, 1 key shows
		// only key_open1. Players below the free unlock level see none.
		for(int i = 0; i < 3; i++) {
			lock_key[i] = GameObject.Find("key_open" + (i+1));
			
			//guest
			if(GLOBAL_SM.max_level < CONST_VALUE.FreeStageUnlock){
				lock_key[i].SetActive(false);
			}else{
				if(i > GLOBAL_SM.currentKeyCnt - 1) {
					lock_key[i].SetActive(false);
				}
			}
		}
		
		bg_lock_black.SetActive(false);
		locked01.SetActive(false);
		
		//Map I¥©A?A·? I¡-A?AO ?§c?AIEA?a ?ºе?O·AI ?A±aE?
		scrollY = -(GLOBAL_SM.select_levelzone * 640);
		Map_Skin.transform.position = new Vector3(0, scrollY*CONST_VALUE.NGUI_SCALE, 0);
		
		DateTime EndTime = DateTime.Now;
		
		drawLock();
	}
	
	/// <summary>
	/// Builds one zone: spawns its stage prefab, looks up its level balls, stars, guides and box
	/// objects by name, spawns the landmark animation, then draws boxes and stars. It also places
	/// the frontier arrow when this is the frontier zone, and the shop item displays in zones 0 to
	/// 2.
	/// </summary>
	void LoadMap(int i) {
		bMapLoading = true;
		
		//≥?°fЄe?ф¥?
		lobby_stage[i] = c_util.LoadStagePrefab(i, scrollY);
		
		bshowMap[i] = true;
		bLoadMap[i] = true;
		
		//·№∫§ H??E? §??A?AI?·E? Σ?е?
		level_bg[i] = new GameObject[9];
		level_guideline[i] = new GameObject[10];
		levelstar[i] = new GameObject[9][];
		// Level slots 0 to 8 are balls named by level number; for zone 2 these are level_bg21 to
		// level_bg29 and their star_21_01-style stars. Guides cover slots 0 to 9, as
		// level_guide_20 to level_guide_29.
		for(int j = 0; j < 10; j++) {
			if(j != 9) {
				level_bg[i][j] = GameObject.Find("level_bg" + ((i*10)+(j+1)));
				levelstar[i][j] = new GameObject[3];
				levelstar[i][j][0] = GameObject.Find("star_"+((i*10)+(j+1))+"_01");
				levelstar[i][j][1] = GameObject.Find("star_"+((i*10)+(j+1))+"_02");
				levelstar[i][j][2] = GameObject.Find("star_"+((i*10)+(j+1))+"_03");
			}
			level_guideline[i][j] = GameObject.Find("level_guide_"+((i*10)+j));
		}
		
		//Treasure C?AI §⌐AI R?A? H??E? ??№«AφA?AI?·E? Σ?е? and ECE? ·|∏Θμ«D·
		star_box[i] = new GameObject[3];
		star_box_icon[i] = new GameObject[3];
		star_box_tooltip[i] = new GameObject[3];
		for(int j = 0; j < 3; j++) {
			star_box[i][j] = GameObject.Find("star_reward"+i+"_0"+(j+1));
			
			// Box icon names pad the zone to two digits below 10; clickToolTip depends on that
			// fixed-width name.
			if(i < 10) {
				star_box_icon[i][j] = GameObject.Find("icon_tbox0"+i+"_0"+(j+1));
			} else {
				star_box_icon[i][j] = GameObject.Find("icon_tbox"+i+"_0"+(j+1));		}
			
			star_box_tooltip[i][j] = GameObject.Find("tooltip_"+i+"_0"+(j+1));
		}
		
		//?©WΩe?ф¥?
		string Inst_ = null;
		// Landmark prefab number: zone 0 gives (-1 % 28) + 2 = 1, zone 1 gives 2, and zones 28 and
		// 29 give 29 and 2, so after zone 0 the landmarks cycle through 2 to 29. MAP_UPDATE
		// switches this to a 1 to 34 cycle.
		int temp_num = (i - 1) % 28 + 2;		// AxΩAO! ¿ЄΩOA?┘☆AI ??N©»ɪ.
		
		if(CONST_VALUE.MAP_UPDATE){
			temp_num = (i % 34) + 1;
		}
		Inst_ = "Prefabs/Lobby/sm/sm_landmark_" + string.Format("{0:D2}", temp_num);	// 00AI CΩA∏лc· C? ?°х¬½A?Ф¥?.
		
		landmark[i] = c_util.LoadSmoothMoves2(Inst_, "Map_Skin", new Vector3(CONST_VALUE.landmark_position[temp_num-1].x, CONST_VALUE.landmark_position[temp_num-1].y + (640 * i) + scrollY, 0));
		// The landmark's label holds its level number, a multiple of 10.
		landmark[i].GetComponent<UILabel>().text = ((i+1) * 10).ToString();
		
		string landmarkAster_Inst_ = null;

		// The "_after" clip marks a passed landmark. Example: max_level_web 31 gives 3, so zones 0
		// and 1 show "_after", and zone 2 (whose landmark is level 30) does too unless a clear
		// effect is pending, which plays the change instead.
		if((GLOBAL_SM.max_level_web-1)/10 > (i+1) || ((GLOBAL_SM.max_level_web-1)/10 == (i+1) && !GLOBAL_SM.bClearEffInit)) {
			landmarkAster_Inst_ = "landmark_" + string.Format("{0:D2}", temp_num) + "_after";
		}
		else {
			landmarkAster_Inst_ = "landmark_" + string.Format("{0:D2}", temp_num) + "_before";
		}
		
		landmark[i].GetComponent<SmoothMoves.BoneAnimation>().Play(landmarkAster_Inst_);

		
		//Treasure C? A??IAI §⌐∏Θμ«D§e
		drawTbox(i);
		
		//Ω◄eыэAI ¿C№e Έ?∏«§e
		drawStar(i);
		
		bMapLoading = false;
		
		//AoECAWFIAοЄn┌
		if(i == (GLOBAL_SM.max_level/10)) {
			if(GLOBAL_SM.max_level <= CONST_VALUE.MAX_STAGE){
				if(GLOBAL_SM.max_level % 10 != 0) {
					e_stage_effect_back.SetActive(true);
					levelball_arrow.SetActive(true);
					levelball_arrow.transform.position = new Vector3(GameObject.Find("level"+GLOBAL_SM.max_level).transform.position.x - 317f*CONST_VALUE.NGUI_SCALE, GameObject.Find("level"+GLOBAL_SM.max_level).transform.position.y - 140f*CONST_VALUE.NGUI_SCALE, levelball_arrow.transform.position.z);
					e_stage_effect_back.transform.position = new Vector3(GameObject.Find("level"+GLOBAL_SM.max_level).transform.position.x - (320f*CONST_VALUE.NGUI_SCALE), GameObject.Find("level"+GLOBAL_SM.max_level).transform.position.y - (250f*CONST_VALUE.NGUI_SCALE), e_stage_effect_back.transform.position.z);
					e_landmark_effect_back.SetActive(false);
				} else {
					e_landmark_effect_back.SetActive(true);
					levelball_arrow.SetActive(true);
					levelball_arrow.transform.position = new Vector3(landmark[(GLOBAL_SM.max_level/10)-1].transform.position.x, landmark[(GLOBAL_SM.max_level/10)-1].transform.position.y + 140f*CONST_VALUE.NGUI_SCALE, levelball_arrow.transform.position.z);
					e_landmark_effect_back.transform.position = new Vector3(landmark[(GLOBAL_SM.max_level/10)-1].transform.position.x, landmark[(GLOBAL_SM.max_level/10)-1].transform.position.y, e_landmark_effect_back.transform.position.z);
					e_stage_effect_back.SetActive(false);
				}
				bArrowSet = true;
			} else {
				levelball_arrow.SetActive(false);
			}
		}
		
		// The three item displays switch to "_after" once max_level reaches 4, 13 and 24
		// respectively.
		if(i < 3) {

			lobby_item = new GameObject[3];
			
			lobby_item[i] = c_util.LoadSmoothMoves3("Prefabs/Lobby/sm/lobby_item","Map_Skin",
			                                        new Vector3(CONST_VALUE.lobby_item_position[i].x, CONST_VALUE.lobby_item_position[i].y + (640 * i) + scrollY, 0));
			lobby_item[i].transform.localScale = new Vector3(1f, 1f, 1f);
			
			string aster = null;
			
			if(i == 0) {
				if(GLOBAL_SM.max_level < 4){
					aster = "extracard_before";
				} else {
					aster = "extracard_after";
				}
			}else if(i == 1) {
				if(GLOBAL_SM.max_level < 13) {
					aster = "jokercard_before";
				} else {
					aster = "jokercard_after";
				}
			}else if(i == 2) {
				if(GLOBAL_SM.max_level < 24) {
					aster = "multiplier_before";
				} else {
					aster = "multiplier_after";
				}
			}
	
			lobby_item[i].GetComponent<SmoothMoves.BoneAnimation>().Play(aster);
		}
	}
	
	/// <summary>
	/// Shows or hides the gate lock and the dark overlay for the frontier zone. In the last zone
	/// nothing is locked; otherwise the tooltip shows the missing keys (3 minus those collected, or
	/// 0 up to the free unlock level) and the overlay covers every zone past the frontier.
	/// </summary>
	void drawLock() {
		//°e?L?A·AEA?a
		if(CONST_VALUE.MAX_LEVEL_ZONE - GLOBAL_SM.max_levelzone < 1) {
			if(bLockShow) {
				bg_lock_black.SetActive(false);
				locked01.SetActive(false);
				
				bLockShow = false;
			}
		}
		else {
			if(!bLockShow) {
				bg_lock_black.SetActive(true);
				locked01.SetActive(true);
			}
			bLockShow = true;
			
			//KEY SETTING	
			int lockKeyCnt = 0;
			if(GLOBAL_SM.max_level > CONST_VALUE.FreeStageUnlock){
				lockKeyCnt = 3-GLOBAL_SM.currentKeyCnt;
			}
			
			c_util.setTooltip(unlockTooltip, lockKeyCnt);
			
			locked01.transform.position = new Vector3(-240f*CONST_VALUE.NGUI_SCALE,
			                                          (320 + (640 * GLOBAL_SM.max_levelzone) + scrollY) * CONST_VALUE.NGUI_SCALE, 0);
			bg_lock_black.transform.localScale = new Vector3(1140, 640*(CONST_VALUE.MAX_LEVEL_ZONE-GLOBAL_SM.max_levelzone),1);
			bg_lock_black.transform.position = new Vector3(0, (-320 + (640 * (GLOBAL_SM.max_levelzone+1) + scrollY)) * CONST_VALUE.NGUI_SCALE,-8f*CONST_VALUE.NGUI_SCALE);
		}
	}
	
	//Treasure BOX DRAw
	void drawTbox(int i) {
		for(int j = 0; j < 3; j++) {
			star_box[i][j].SetActive(true);
			
			if(GLOBAL_SM.bLogin) {
				// Zones beyond the star table have no boxes to show.
				if(i >= GLOBAL_SM.levelzone_star.Length) {
					star_box[i][j].SetActive(false);										
				} else{
					if(GLOBAL_SM.levelzone_star[i] >= int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"])) {					//Έ?≈“n n¡¬?AI AI≠E?┘AI toxC?AI???е?.
						if(!GLOBAL_SM.levelzone_tbox_opned[i][j]) {			//WF?A AΩA?q AA toxAO ⌡AII??AI?·E?
							GLOBAL_SM.levelzone_tbox_opned[i][j] = true;		//WF?A TBox¡I A?y?­I?·E? ?³Iy.
							GLOBAL_SM.bTboxAni = true;
							tboxAni = null;
							tbox_kid = c_xmlLoad.tBoxObj2[i][j]["kid"];
							tboxPosition = new Vector2(i,j);
							if ( c_xmlLoad.tBoxObj2[i][j]["type"] == "1" ) {
								GLOBAL_SM.currentKeyCnt++;
								tbox_type = "1";
							} else {
								tbox_type = "2";
								tbox_amount = int.Parse(c_xmlLoad.tBoxObj2[i][j]["amount"]);
							}
						}
						star_box[i][j].SetActive(false);							//A?y?­I?·? TBoxAI ?ND°¨A?y?­I?·E? I?I÷.
					}
					else {	// NOT OPENED TBOX
						if(c_xmlLoad.tBoxObj2[i][j]["type"] == "1") {				//KEY
							if(i < GLOBAL_SM.max_levelzone) {		//ά?°? °?A?§c?OS?A¿EAI?? KEYA Oc A c?.
								star_box[i][j].SetActive(false);	
							} else {
								star_box_icon[i][j].GetComponent<UISprite>().spriteName = "keybox_FNC_Mainstage";
								star_box_icon[i][j].transform.localScale = new Vector3(87, 78, 1);
								
								star_box[i][j].GetComponentInChildren<UILabel>().text = GLOBAL_SM.levelzone_star[i].ToString() + "/" + c_xmlLoad.tBoxObj2[i][j]["star_requirement"];

								// Example: 17 of 20 stars shows "17/20", and the tooltip receives
								// 3 as the stars still needed.
								c_util.setTooltip2(star_box_tooltip[i][j], 1, i, j, int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]) - GLOBAL_SM.levelzone_star[i]);
							}
						} else {
							star_box_icon[i][j].GetComponent<UISprite>().spriteName = "coinbox_FNC_Mainstage";
							star_box_icon[i][j].transform.localScale = new Vector3(68, 79, 1);
							
							star_box[i][j].GetComponentInChildren<UILabel>().text = GLOBAL_SM.levelzone_star[i].ToString() + "/" + c_xmlLoad.tBoxObj2[i][j]["star_requirement"];
							
							c_util.setTooltip2(star_box_tooltip[i][j], 2, i, j, int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]) - GLOBAL_SM.levelzone_star[i]);
						}
					}
				}
			}
			else {
				//SB?◄eыэ Σ?eIAc? ?JIØ.(WFI±I A?A└А?Ф¥?)
				if(i >= GLOBAL_SM.levelzone_star.Length) {
					star_box[i][j].SetActive(false);
				}else{
					if(GLOBAL_SM.levelzone_star[i] >= int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"])) {					//Έ?≈“n n¡¬?AI AI≠E?┘AI toxC?AI???е?.
						if(!GLOBAL_SM.levelzone_tbox_opned[i][j]) {			//WF?A AΩA?q AA toxAO ⌡AII??AI?·E?
							GLOBAL_SM.levelzone_tbox_opned[i][j] = true;		//WF?A TBox¡I A?y?­I?·E? ?³Iy.
							GLOBAL_SM.bTboxAni = true;
							tboxAni = null;
							tbox_kid = c_xmlLoad.tBoxObj2[i][j]["kid"];
							tboxPosition = new Vector2(i,j);
							if ( c_xmlLoad.tBoxObj2[i][j]["type"] == "1" ) {
								GLOBAL_SM.currentKeyCnt++;
								c_data.keySave();
								tbox_type = "1";
							} else {
								tbox_type = "2";
								tbox_amount = int.Parse(c_xmlLoad.tBoxObj2[i][j]["amount"]);
							}
						}
						star_box[i][j].SetActive(false);							//A?y?­I?·? TBoxAI ?ND°¨A?y?­I?·E? I?I÷.
					} else {															//A?y?­I?E? I?I№E? TBOXA≤AI eX?I?AI Σ?еCЎ
						if(c_xmlLoad.tBoxObj2[i][j]["type"] == "1") {				//KEY
							if(i < (GLOBAL_SM.max_level-1)/10) {		//ά?°? °?A?§c?OS?A¿EAI?? KEYA Oc A c?.
								star_box[i][j].SetActive(false);	
							} else {
								star_box_icon[i][j].GetComponent<UISprite>().spriteName = "keybox_FNC_Mainstage";
								star_box_icon[i][j].transform.localScale = new Vector3(87, 78, 1);
								
								star_box[i][j].GetComponentInChildren<UILabel>().text = GLOBAL_SM.levelzone_star[i].ToString() + "/" + c_xmlLoad.tBoxObj2[i][j]["star_requirement"];

								c_util.setTooltip2(star_box_tooltip[i][j], 1, i, j, int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]) - GLOBAL_SM.levelzone_star[i]);
							}
						} else {
							star_box_icon[i][j].GetComponent<UISprite>().spriteName = "coinbox_FNC_Mainstage";
							star_box_icon[i][j].transform.localScale = new Vector3(68, 79, 1);
							
							star_box[i][j].GetComponentInChildren<UILabel>().text = GLOBAL_SM.levelzone_star[i].ToString() + "/" + c_xmlLoad.tBoxObj2[i][j]["star_requirement"];

							c_util.setTooltip2(star_box_tooltip[i][j], 2, i, j, int.Parse(c_xmlLoad.tBoxObj2[i][j]["star_requirement"]) - GLOBAL_SM.levelzone_star[i]);
						}
					}
				}
			}
		}
	}
	
	//Level starx C? ?ю?җAΩ AO?ё
	void drawStar(int i) {
		GLOBAL_SM.current_level = 0;
		for(int j = 0; j < 10; j++) {
			level_guideline[i][j].SetActive(false);
			if(j != 9) {
				levelstar[i][j][0].SetActive(false);
				levelstar[i][j][1].SetActive(false);
				levelstar[i][j][2].SetActive(false);
				level_bg[i][j].GetComponent<UISprite>().spriteName = "btn_LevelBallEnabled";
			}
			if(GLOBAL_SM.bLogin) {
				if(c_xmlLoad.rankInfoObj.ContainsKey(i)) {		//Αl°Ыа?AI?O?A? ?y?­I?·E? ?ю?Ч6
					try {
						for(int k = 0; k < c_xmlLoad.rankInfoObj[j+i*10].Count; k ++) {
							if(c_xmlLoad.rankInfoObj[j+i*10][k]["uid"].Equals(GLOBAL_SM.myUID)) {		// IΩAφB?≥?I÷ AOE?¨I.
								if(j != 9) {
									level_bg[i][j].GetComponent<UISprite>().spriteName = "btn_LevelBall";
								}
								GLOBAL_SM.current_level = j;
								// One star lights only the middle star (index 1), two stars light
								// the outer pair (indices 0 and 2), and three light all of them.
								// Each case also shows the guide.
								if(c_xmlLoad.rankInfoObj[j+i*10][k]["star_point"].Equals("1")) {
									if(j != 9) {
										levelstar[i][j][0].SetActive(false);
										levelstar[i][j][1].SetActive(true);
										levelstar[i][j][2].SetActive(false);
									}
									level_guideline[i][j].SetActive(true);
								}
								else if(c_xmlLoad.rankInfoObj[j+i*10][k]["star_point"].Equals("2")) {
									if(j != 9) {
										levelstar[i][j][0].SetActive(true);
										levelstar[i][j][1].SetActive(false);
										levelstar[i][j][2].SetActive(true);
									}
									level_guideline[i][j].SetActive(true);
								}
								else if(c_xmlLoad.rankInfoObj[j+i*10][k]["star_point"].Equals("3")) {
									if(j != 9) {
										levelstar[i][j][0].SetActive(true);
										levelstar[i][j][1].SetActive(true);
										levelstar[i][j][2].SetActive(true);
									}
									level_guideline[i][j].SetActive(true);
								}
							}
						}
					}
					catch(Exception e) {
					}
				}
			}
			else {
				if(GLOBAL_SM.localGameInfo.ContainsKey(j+i*10)) {		//Αl°Ыа?AI?O?A? ?y?­I?·E? ?ю?Ч6
					try {
						if(j != 9) {
							level_bg[i][j].GetComponent<UISprite>().spriteName = "btn_LevelBall";
						}
						GLOBAL_SM.current_level = j;
						if(GLOBAL_SM.localGameInfo[j+i*10]["star"].Equals(1)) {
							if(j != 9) {
								levelstar[i][j][0].SetActive(false);
								levelstar[i][j][1].SetActive(true);
								levelstar[i][j][2].SetActive(false);
							}
							level_guideline[i][j].SetActive(true);
						}
						else if(GLOBAL_SM.localGameInfo[j+i*10]["star"].Equals(2)) {
							if(j != 9) {
								levelstar[i][j][0].SetActive(true);
								levelstar[i][j][1].SetActive(false);
								levelstar[i][j][2].SetActive(true);
							}
							level_guideline[i][j].SetActive(true);
						}
						else if(GLOBAL_SM.localGameInfo[j+i*10]["star"].Equals(3)) {
							if(j != 9) {
								levelstar[i][j][0].SetActive(true);
								levelstar[i][j][1].SetActive(true);
								levelstar[i][j][2].SetActive(true);
							}
							level_guideline[i][j].SetActive(true);
						}
					}
					catch(Exception e) {
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the friend ranking board: destroys the old rows, then for up to 100 entries
	/// instantiates a row, renames its children with the row index so later GameObject.Find calls
	/// can address each row, and fills name, level, stars, medal and the collect or send state.
	/// </summary>
	void drawRank() {
		RankGrid = GameObject.Find("RankGrid");
		
		int temp_num = GLOBAL_SM.s_numOfRankinList;
		if(temp_num > 100) {
			temp_num = 100;
		}
		
		if(Friend_slot != null) {
			for(int j = 0; j < temp_num; j++) {
				GameObject.Destroy(Friend_slot[j]);
				Friend_slot[j] = null;
			}
			Friend_slot = null;
		}

		if(GLOBAL_SM.bLogin) {
			
			bool bsend = true;
			
			Friend_slot = new GameObject[temp_num];
			
			rank_star_time = new GameObject[temp_num];
			rank_time_label = new GameObject[temp_num];
			rank_star_label = new GameObject[temp_num];
			friend_collect_coin_img = new GameObject[temp_num];
			
			for(int i = 0; i < temp_num; i++) {
				Friend_slot[i] = c_util.LoadScrollPopupPrefab("RankGrid", "Prefabs/Lobby/ngui/robby_frd_list_cell", "LobbyCamera");
				Friend_slot[i].transform.localPosition = new Vector3(0f, 0f, 0f);
				// Renaming right after each instantiation matters: the new row is then the only
				// one whose children still carry the default names, so GameObject.Find reaches it
				// and not an earlier row.
				GameObject.Find("collect_btn").name = "collect_btn" + i;
				GameObject.Find("rankingboard_coin").name = "rankingboard_coin" + i;
				GameObject.Find("frd_icon_coin").name = "frd_icon_coin" + i;
				GameObject.Find("frd_txt_collect").name = "frd_txt_collect" + i;
				GameObject.Find("rank_star_time").name = "rank_star_time" + i;
				GameObject.Find("label_time").name = "label_time" + i;
				GameObject.Find("label_star").name = "label_star" + i;
				GameObject.Find("friend_collect_coin_img").name = "friend_collect_coin_img" + i;
				friend_collect_coin_img[i] = GameObject.Find("friend_collect_coin_img" + i);
				friend_collect_coin_img[i].SetActive(false);
				
				rank_star_time[i] = GameObject.Find("rank_star_time" + i);
				rank_time_label[i] = GameObject.Find("label_time" + i);
				rank_star_label[i] = GameObject.Find("label_star" + i);
				
				UILabel[] a = Friend_slot[i].GetComponentsInChildren<UILabel>();

				
				bsend = true;
				
				// bfriendsSend decides the row layout. When true, the action button is live and
				// the level and star texts are blank; when false, the buttons are hidden and the
				// cooldown timer is shown.
				bsend = GLOBAL_SM.bfriendsSend[i];
				
				
				for(int j = 0; j < a.Length; j++) {
					if(a[j].tag == "rank_name_txt") {
						a[j].text = GLOBAL_SM.friendsModel[i].firstName;
					}else if(a[j].tag == "rank_point_txt") {
						if(!bsend) {
							a[j].text = GLOBAL_SM.friendsModel[i].level.ToString();
						} else {
							a[j].text = string.Empty;
						}	
					} else if(a[j].tag == "rank_star_txt") {
						if(!bsend) {
							a[j].text = GLOBAL_SM.friendsModel[i].star.ToString();
						} else {
							a[j].text = string.Empty;
						}
					} else if(a[j].tag == "ranking_label") {
						// Rows 0 to 2 get medals instead of a rank number; row 4 shows "4".
						if(i > 2) {
							a[j].text = (i+1).ToString();
						}else {
							a[j].text = string.Empty;
						}
					}
				}
				
				UISprite[] b = Friend_slot[i].GetComponentsInChildren<UISprite>();
				
				for(int j = 0; j < b.Length; j++) {
					if(b[j].tag == "rank_medal") {
						if(i == 0) {				// 1? ?¨IO
							b[j].spriteName = "clip_rankingboard_medal_1st";
						} else if (i == 1) {
							b[j].spriteName = "clip_rankingboard_medal_2nd";
						} else if (i == 2) {
							b[j].spriteName = "clip_rankingboard_medal_3rd";
						} else
						{
							b[j].alpha = 0.0f;
						}
					} else if(b[j].tag == "rank_info_box") {
						if(i < 3) {
							b[j].alpha = 0.0f;
						}
					} else if(b[j].tag == "rank_star_img") {
						if(bsend) {
							b[j].alpha = 0.0f;
						}
					} else if(b[j].tag == "rank_heart_img") {
						b[j].alpha = 0.0f;
					} else if(b[j].tag == "ranking_line") {
						if(i < 3) { 
							b[j].alpha = 0f;
						}
					}
				}
				
				UISprite[] a2 = Friend_slot[i].GetComponentsInChildren<UISprite>();
				for(int j = 0; j < a2.Length; j++) {
					if(a2[j].tag == "rank_btn") {
						if(!bsend){
							GameObject.Find("collect_btn"+i).SetActive(false);
							GameObject.Find("rankingboard_coin"+i).SetActive(false);
							
							// My own row has no cooldown, so its timer is hidden and it shows my
							// star count.
							if(GLOBAL_SM.friendsModel[i].uid == GLOBAL_SM.myUID){
								rank_time_label[i].SetActive(false);
								rank_star_label[i].GetComponent<UILabel>().text = GLOBAL_SM.myInfo.star.ToString();
							} else {
								rank_time_label[i].GetComponent<UILabel>().text = c_util.formatTime2((int)GLOBAL_SM.friendsTime[i]);
								rank_star_label[i].GetComponent<UILabel>().text = GLOBAL_SM.friendsModel[i].star.ToString();
							}
						} else {
							// The button's tag becomes "t_" plus the row index, which
							// clickRankCoin parses back with Substring(2).
							rank_star_time[i].SetActive(false);
							
							((UISprite)a2[j]).tag = "t_" + i;
							((UISprite)a2[j]).GetComponent<UIButtonMessage>().target = _goLobbyCam;
						}
					}
				}
				
				UITexture[] a3 = Friend_slot[i].GetComponentsInChildren<UITexture>();
				for(int j = 0; j < a3.Length; j++) {
					if(a3[j].tag == "rank_btn") {
						if(!bsend){
							((UITexture)a3[j]).GetComponent<UIButtonMessage>().target = null;
						} else {
							((UITexture)a3[j]).tag = "t_" + i;
							((UITexture)a3[j]).GetComponent<UIButtonMessage>().target = _goLobbyCam;
						}
					}
				}
				
				// A friend who can be sent to but is still on cooldown shows the heart-plus and
				// "send" sprites instead of the coin.
				if(bsend && GLOBAL_SM.friendsTime[i] > 0){  //bool && time
					GameObject.Find("rankingboard_coin"+i).SetActive(false);
					GameObject.Find("frd_icon_coin"+i).GetComponent<UISprite>().spriteName = "clip_heartplus";
					GameObject.Find("frd_txt_collect"+i).GetComponent<UISprite>().spriteName = "txt_send";
				}
				
				StartCoroutine(c_util.drawUserPicture(Friend_slot[i].GetComponentInChildren<UITexture>().material, GLOBAL_SM.friendsModel[i].portraitImageURL, 0));
			}
			
			if(temp_num != 0) {
				RankGrid.GetComponent<UIGrid>().Reposition();	
			} 
		}
		else {
			//Guest. ?nx C? ?Ф¥?.
		}
		
	}
	
	/// <summary>
	/// Copies the logged-in profile into GLOBAL_SM: levels capped at MAX_STAGE, event state read
	/// from c_xmlLoad with each block in its own try so a missing key leaves that event's defaults,
	/// gate and key state from the box table, currencies, and the friend models built from the
	/// ranking rows.
	/// </summary>
	void setDataForLogin() {

		GLOBAL_SM.s_level = GLOBAL_SM.myInfo.level;
		GLOBAL_SM.max_level = GLOBAL_SM.myInfo.level;
		GLOBAL_SM.max_level_web = GLOBAL_SM.max_level;
		
		if(GLOBAL_SM.max_level > CONST_VALUE.MAX_STAGE)
		{
			GLOBAL_SM.max_level = CONST_VALUE.MAX_STAGE;
			GLOBAL_SM.s_level = GLOBAL_SM.max_level;
		}
		
		GLOBAL_SM.select_level = GLOBAL_SM.s_level;

		GLOBAL_SM.iKeyCnt = null;
		GLOBAL_SM.iKeyCnt = new int[CONST_VALUE.MAX_LEVEL_ZONE + 1];
		
		GLOBAL_SM.bGateOpened = null;
		GLOBAL_SM.bGateOpened = new bool[CONST_VALUE.MAX_LEVEL_ZONE + 1];
		
		GLOBAL_SM.max_levelzone = GLOBAL_SM.myInfo.mapArea;

		GLOBAL_SM.bGameInfo = false;

		if(CONST_VALUE.MOBIL_EVENT_MODE) {
			try {
				// The mobile event flag is read only when the server object has more than 30
				// entries.
				if (c_xmlLoad.obj.Count > 30){
					GLOBAL_SM.m_event = c_xmlLoad.obj["mobile_event"] == "0" ? false : true;
				}
			} catch (Exception e) {
			}
		}
		
		if(CONST_VALUE.EVENT_UPDATE_MODE) {
			try {
				if(c_xmlLoad.obj["event_halloween"] != null) {
					GLOBAL_SM.Halloween_Event = (c_xmlLoad.obj["event_halloween"] == "n" ? false : true);

					if(GLOBAL_SM.Halloween_Event) {
						if(hallowen_icon != null) {
							hallowen_icon.SetActive(true);
						}
					} else {
						if(hallowen_icon != null) {
							hallowen_icon.SetActive(false);
						}
					}
				}
			} catch (Exception e) {
			}
		}

		if(CONST_VALUE.THANKS_EVENT_MODE) {
			try {
				if(c_xmlLoad.obj["event_thanksgiving"] != null) {
					GLOBAL_SM.Thanks_Event = true;
					
					GLOBAL_SM.Thanks_Event_Time = float.Parse(c_xmlLoad.obj["event_thanksgiving"]);
					GLOBAL_SM.thanks_event_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Thanks_Event_Time);
					
					GLOBAL_SM.Thanks_Event_Finish_Time = float.Parse(c_xmlLoad.obj["event_thanksgiving_finish"]);
					GLOBAL_SM.thanks_finish_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Thanks_Event_Finish_Time);
					
					GLOBAL_SM.Thanks_Total_Count = int.Parse(c_xmlLoad.obj["event_thanksgiving_userinfo"]);
					GLOBAL_SM.Thanks_N_total_Count = int.Parse(c_xmlLoad.obj["event_thanksgiving_normal_gacha_cnt"]);
					GLOBAL_SM.Thanks_S_total_Count = int.Parse(c_xmlLoad.obj["event_thanksgiving_normal_special_cnt"]);
					
					// The Thanksgiving event counts as off when both its running and finishing
					// times are 0.
					if(GLOBAL_SM.Thanks_Event_Time == 0.0f && GLOBAL_SM.Thanks_Event_Finish_Time == 0.0f){
						GLOBAL_SM.Thanks_Event = false;
					}
					
					if(GLOBAL_SM.Thanks_Event) {
						if(thanks_icon != null) {
							thanks_icon.SetActive(true);
							DrawThanksArr();
						}
					} else {
						if(thanks_icon != null) {
							thanks_icon.SetActive(false);
						}
					}
				}
			} catch (Exception e) {
			}
		}
		
		if(CONST_VALUE.JEWEL_EVENT_MODE) {
			try {
				if(c_xmlLoad.obj["EVENT_JEWEL_SALE"] != null) {

					GLOBAL_SM.Jewel_Event_Sale_Time = float.Parse(c_xmlLoad.obj["EVENT_JEWEL_SALE"]);
					GLOBAL_SM.jewel_event_sale_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Jewel_Event_Sale_Time);

					if(GLOBAL_SM.Jewel_Event_Sale_Time > 0.0f){
						GLOBAL_SM.Jewel_Event = true;
					}
				}
			} catch (Exception e) {
			}
		}

		// Christmas data is refreshed only when the event flag is already set before login data is
		// applied.
		if(GLOBAL_SM.Christmas_Event) { //
			if(c_xmlLoad.eventObj.Count > 0){
				GLOBAL_SM.Christmas_Event = true;
				
				GLOBAL_SM.Christmas_Total_Count = int.Parse(c_xmlLoad.eventObj["now_ticket_count"]);

				try {
					GLOBAL_SM.Christmas_Event_Time = float.Parse(c_xmlLoad.eventObj["event_time"]);
					GLOBAL_SM.christmas_event_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Christmas_Event_Time);
				}catch (Exception e){
				}

				try {
					GLOBAL_SM.Christmas_Event_Card_Skin_Time = float.Parse(c_xmlLoad.eventObj["skin_expire_time"]);
					GLOBAL_SM.christmas_skin_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Christmas_Event_Card_Skin_Time);

					GLOBAL_SM.n_Christmas_Card_idx = int.Parse(c_xmlLoad.eventObj["sk_id"]);
				}catch (Exception e){
				}
				
				if(GLOBAL_SM.Christmas_Event_Time == 0.0f){
					GLOBAL_SM.Christmas_Event = false;
				}
				
				if(GLOBAL_SM.Christmas_Event) {
					if(christmas_icon != null) {
						christmas_icon.SetActive(true);
						DrawThanksArr();
					}

					if(GLOBAL_SM.n_Christmas_Card_idx == 1){
						GLOBAL_SM.Christmas_Card_Skin = true;
					}
				} else {
					if(christmas_icon != null) {
						christmas_icon.SetActive(false);
					}
				}
			}

			try {
				if(c_xmlLoad.obj["skin_expire_time"] != null) {
					GLOBAL_SM.Christmas_Event_Card_Skin_Time = float.Parse(c_xmlLoad.obj["skin_expire_time"]);
					GLOBAL_SM.christmas_skin_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Christmas_Event_Card_Skin_Time);

					if(GLOBAL_SM.Christmas_Event_Card_Skin_Time > 0)
					{
						GLOBAL_SM.Christmas_Card_Skin = true;
					}
					else
					{
						GLOBAL_SM.Christmas_Card_Skin = false;
					}
				}
			} catch (Exception e) {
			}
		}

		if(CONST_VALUE.VALENTINEDAY_EVENT_MODE) {
			try {
				if(c_xmlLoad.obj["EVENT_VALENTINEDAY"] != null) {
					
					GLOBAL_SM.Valentineday_Event_Sale_Time = float.Parse(c_xmlLoad.obj["EVENT_VALENTINEDAY"]);
					GLOBAL_SM.valentineday_event_sale_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Valentineday_Event_Sale_Time);

					if(GLOBAL_SM.Valentineday_Event_Sale_Time > 0.0f){
						GLOBAL_SM.Valentineday_Event = true;
					}
				}
			} catch (Exception e) {
			}
		}

		if(CONST_VALUE.DAILY_COIN_CARD){
			GLOBAL_SM.nDailySpin = int.Parse(c_xmlLoad.obj["dailyspin"]);
			GLOBAL_SM.nDailyDay = int.Parse(c_xmlLoad.obj["days"]);
			GLOBAL_SM.nDailyTime = int.Parse(c_xmlLoad.obj["dailyspin_leftTime"]);

			if(GLOBAL_SM.nDailySpin > 0){
				GLOBAL_SM.bFreeCoinCard = true;
				GLOBAL_SM.bBuyCoinCard = false;
			} else{
				GLOBAL_SM.bBuyCoinCard = true;
				GLOBAL_SM.bFreeCoinCard = false;
			}
		}
		
		if(CONST_VALUE.SYNC_EVENT_MODE) {
			try {

				GLOBAL_SM.Sync_Event_Time = int.Parse(c_xmlLoad.obj["EVENT_GAMESYNC_LEFT_TIME"]);
				GLOBAL_SM.sync_event_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Sync_Event_Time);
				GLOBAL_SM.Sync_Event_Play_Remain_Count = int.Parse(c_xmlLoad.obj["EVENT_GAMESYNC_LEFT_PLAY_COUNT"]);
				
				if(GLOBAL_SM.Sync_Event_Time > 0 && GLOBAL_SM.Sync_Event_Play_Remain_Count > 0){
					GLOBAL_SM.Sync_Event = true;
				}

			} catch (Exception e) {
			}
		}

		if(CONST_VALUE.STPATRICK_EVENT_MODE) {
			try {
				GLOBAL_SM.Patrick_Event_Time = int.Parse(c_xmlLoad.STDObj["eventTime"]);
				GLOBAL_SM.patrick_event_curtime = DateTime.Now.AddSeconds((float)GLOBAL_SM.Patrick_Event_Time);
				
				if(GLOBAL_SM.Patrick_Event_Time > 0){
					GLOBAL_SM.Patrick_Event = true;
				}

				GLOBAL_SM.Patrick_Card_Count_3 = int.Parse(c_xmlLoad.STDObj["now_card_count_3"]);
				GLOBAL_SM.Patrick_Card_Count_4 = int.Parse(c_xmlLoad.STDObj["now_card_count_4"]);

				GLOBAL_SM.bPatrick_Skin_Card = c_xmlLoad.STDObj["isSkin"] == "1" ? true : false;
				
			} catch (Exception e) {
			}

		}

		// Each opened gate sets max_levelzone to the zone after it and fills its key count.
		// Example: gates 0 and 1 open gives max_levelzone 2. The clamp keeps it at the last zone.
		for(int i = 0; i < CONST_VALUE.MAX_LEVEL_ZONE+1; i++) { 
			//CV¡J¿ά

			if(c_xmlLoad.tBoxObj[i]["opened"] == "true") {
				GLOBAL_SM.bGateOpened[i] = true;
				GLOBAL_SM.max_levelzone = i+1;
				GLOBAL_SM.iKeyCnt[i] = 3;
			}
		}
		
		if(GLOBAL_SM.max_levelzone > CONST_VALUE.MAX_LEVEL_ZONE) {
			GLOBAL_SM.max_levelzone = CONST_VALUE.MAX_LEVEL_ZONE;
		}
		
		GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(GLOBAL_SM.myInfo.jewel);
		GLOBAL_SM.coinCnt = GLOBAL_SM.myInfo.coin;
		GLOBAL_SM.myUID = GLOBAL_SM.myInfo.uid;
		GLOBAL_SM.myName = GLOBAL_SM.myInfo.firstName;
		GLOBAL_SM.myImg = GLOBAL_SM.myInfo.portraitImageURL;
		GLOBAL_SM.starCnt = GLOBAL_SM.myInfo.star;
		
		// Collected keys for the frontier gate are the number of key senders recorded for that
		// zone.
		GLOBAL_SM.currentKeyCnt = c_xmlLoad.keySenderObj[GLOBAL_SM.max_levelzone].Count;
		
		//∆«lIbA?AO ¡JɩF?A? ?Ф¥??Ф¥».

		JewelDisplay.setJewel();
		label_coin.text = c_util.c_tostring(GLOBAL_SM.coinCnt);
		label_message.text = c_util.c_tostring(GLOBAL_SM.s_numOfMail);
		// (WFId° FriendsModelΑ∞e ? WFI toxC? G§°e∏üΩAO½.) - lobby center E?±n оA¿e? modelø° IEAo?AO?A?.
		GLOBAL_SM.friendsModel = new Data.Storage.GameInfo.UserInfoData[GLOBAL_SM.s_numOfRankinList];
		// friendsModel2 is the ranking without me, one shorter. The count check keeps it in bounds
		// when my uid is not in the list.
		GLOBAL_SM.friendsModel2 = new Data.Storage.GameInfo.UserInfoData[GLOBAL_SM.s_numOfRankinList-1];
		
		bool bInit2 = false;
		
		// Cooldown and send arrays are allocated only while null, so they persist across lobby
		// visits and are seeded from the server's waiting and sendable values only the first time.
		if(GLOBAL_SM.friendsTime == null) {
			GLOBAL_SM.bfriendsSend = new bool[GLOBAL_SM.s_numOfRankinList];
			GLOBAL_SM.friendsTime = new float[GLOBAL_SM.s_numOfRankinList];			
			bInit2 = true;
		}
		
		int count = 0;
		for(int i = 0 ; i < GLOBAL_SM.s_numOfRankinList; i++) {
			
			GLOBAL_SM.friendsModel[i] = new Data.Storage.GameInfo.UserInfoData("0", "0", c_xmlLoad.obj2[i]["coin"], "0", "0", "0", c_xmlLoad.obj2[i]["experience"], c_xmlLoad.obj2[i]["fb_credit"], c_xmlLoad.obj2[i]["fb_fname"], c_xmlLoad.obj2[i]["fb_imgsrc"], 
			                                                                    c_xmlLoad.obj2[i]["fb_name"], "0", c_xmlLoad.obj2[i]["game_level"], c_xmlLoad.obj2[i]["jewel"], c_xmlLoad.obj2[i]["level_zone"], c_xmlLoad.obj2[i]["life"], "0", c_xmlLoad.obj2[i]["life_reward_date"], c_xmlLoad.obj2[i]["max_life"], 
			                                                                    c_xmlLoad.obj2[i]["mid"], "0", "0", c_xmlLoad.obj2[i]["star_point"], c_xmlLoad.obj2[i]["start_unix_time"], c_xmlLoad.obj2[i]["total_play"], c_xmlLoad.obj2[i]["total_spend"], c_xmlLoad.obj2[i]["uid"], 
			                                                                    "0", c_xmlLoad.obj2[i]["wdate"], c_xmlLoad.obj2[i]["waiting"], c_xmlLoad.obj2[i]["sendable"]);
			
			//·TCc? GLOBAL_SMA? μ?≥c?A 2AO ¿C?АНho AIπ‗?A aA? ⌡AIAI?A? ?U»⌡?CAI WFId?? ?¬ΩAоB?Ф¥?.
			if(bInit2) {
				GLOBAL_SM.friendsTime[i] = GLOBAL_SM.friendsModel[i].waiting;
				GLOBAL_SM.bfriendsSend[i] = GLOBAL_SM.friendsModel[i].sendable;
			}
			
			if(!c_xmlLoad.obj2[i]["uid"].Equals(GLOBAL_SM.myUID)) {
				if(count < GLOBAL_SM.s_numOfRankinList-1)
				{
					GLOBAL_SM.friendsModel2[count] = GLOBAL_SM.friendsModel[i];
				}
				count++;
			}
		}
		
		// ∏щф¥C??C? Ω«гAAIА?AI¿O ?y?­I?·E?∏В ?ю?Ч6
		for(int i = 0; i < 4; i++) { 
			GAME_STATE.MAGIC_TOOL_IID[i] = 0;
		}
	}
	
	/// <summary>
	/// Guest setup: loads game and box info from the bundled option XML and local save, then
	/// mirrors the local levels with the same MAX_STAGE cap as login.
	/// </summary>
	void setDataForLogout() {
		c_xmlLoad.loadGameInfo("Xmls/option");
		c_xmlLoad.loadTboxInfo("Xmls/option");
		c_data.loadLocalGameData();
		
		GLOBAL_SM.s_level = GLOBAL_SM.max_level;
		GLOBAL_SM.select_level = GLOBAL_SM.s_level;
		GLOBAL_SM.max_level_web = GLOBAL_SM.max_level;
		
		if(GLOBAL_SM.max_level > CONST_VALUE.MAX_STAGE)
		{
			GLOBAL_SM.max_level = CONST_VALUE.MAX_STAGE;
			GLOBAL_SM.s_level = GLOBAL_SM.max_level;
		}

		JewelDisplay.setJewel();
		label_life.text = c_util.c_tostring(GLOBAL_SM.lifeCnt);
		label_coin.text = c_util.c_tostring(GLOBAL_SM.coinCnt);

		for(int i = 0; i < 4; i++) { 
			GAME_STATE.MAGIC_TOOL_IID[i] = 0;
		}
	}
	
	/// <summary>
	/// Refreshes the top bar after returning from a game.
	/// </summary>
	void setTopUI() {
		JewelDisplay.setJewel();
		label_life.text = c_util.c_tostring(GLOBAL_SM.lifeCnt);
		label_coin.text = c_util.c_tostring(GLOBAL_SM.coinCnt);
		setLife(GLOBAL_SM.lifeCnt);
	}
	
	/// <summary>
	/// Turns the stored retry_type into a retry. Types 4 to 11 re-raise the matching request flag,
	/// so Update resends on the next frame. Type 12 resends the chest opening with the stored
	/// tbox_kid, and type 13 resends the bonus collection for netFriendIdx. Any handled type
	/// returns false.
	/// </summary>
	bool retryNet() {
		switch(GLOBAL_SM.retry_type) {
			case 4:
				GLOBAL_SM.networkSendKeyFlag = true;
				break;
			
			case 5:
				GLOBAL_SM.networkSendLifeFlag = true;
				break;
			
			case 6:
				GLOBAL_SM.networkRequestLifeFlag = true;
				break;
			
			case 7:
				GLOBAL_SM.networkRequestKeyFlag = true;
				break;
			
			case 8:
				GLOBAL_SM.networkBoosterFlag = true;
				break;
			
			case 9:
				GLOBAL_SM.networkBoosterRequestFlag = true;
				break;
			
			case 10:
				GLOBAL_SM.networkInviteFlag = true;
				break;
			
			case 11:
				GLOBAL_SM.networkGameHelpFlag = true;
				break;
			
			//x
			case 12:	//CAΩAFId ?«≥Oμ«∏?..NT
				Dictionary<string, string> data = new Dictionary<string, string>();
				
				data.Add("access_token", c_FaceBook.s_userAccessToken);
				if (GLOBAL_SM.NETWORK_KEY_OR != null) data.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				data.Add("device", "android");
				data.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
				data.Add("kid", tbox_kid);
				
				if(CONST_VALUE.BEST_HTTP_HTTPS)
					StartCoroutine(tBoxPOST_Http(URL.OPEN_TBOX, data));
				else
					tBoxPOST(URL.OPEN_TBOX, data);
				
				break;
			
			//∏щф¥C?°eCx
			case 13:
				Dictionary<string, string> data2 = new Dictionary<string, string>();
				
				data2.Add("access_token", c_FaceBook.s_userAccessToken);
				if (GLOBAL_SM.NETWORK_KEY_OR != null) data2.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
				data2.Add("device", "android");
				data2.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
				data2.Add("target_uid", GLOBAL_SM.friendsModel[netFriendIdx].uid);
				
				if(CONST_VALUE.BEST_HTTP_HTTPS)
					StartCoroutine(POST_Http(URL.COLLECT_FRIEND_BONUS, data2));
				else
					POST(URL.COLLECT_FRIEND_BONUS, data2, false);
				
				break;
			default:
				return true;
		}
		
		return false;
	}
	
	//25. Touch Events
	//Touch Event: OnTouchStart Event
	void onStart(Vector2 e) {
		if(tooltipCtr.Count > 0) 
		{
			foreach(KeyValuePair<string, bool> val in tooltipCtr) {
				string key = val.Key;
				if(key.Equals("99")) {
					unlockTooltip.SetActive(false);
				} else {
					int i = int.Parse(key.Substring(0, 2));
					int j = int.Parse(key.Substring(3));
					
					star_box_tooltip[i][j].SetActive(false);
				}
			}
			
			tooltipCtr.Clear();
		}
		
		if(bTouch || bMove || GLOBAL_SM.bLoadingScene || GLOBAL_SM.bShowpopup) return;

		bTouch = true;
		
		T_Y = (CONST_VALUE.Screen_height - e.y) / CONST_VALUE.SCALE_X;
		T_X = (e.x) / CONST_VALUE.SCALE_X;

		T_Y1 = T_Y;
		T_Y2 = 0;
		T_Y3 = 0;
		scrollAmount = 0;
		scrollSpeed = 0;

		touchStartTime = DateTime.Now;

		int temp_offset=0;

		if(!brankShow)
		{
			temp_offset = 108;
		}
		
		// Touches right of 820 plus FIX_X, or 108 further when the board is slid out, belong to
		// the board and do not scroll the map.
		if(T_X > (820f + CONST_VALUE.FIX_X + temp_offset)) {
			bTouch = false;
		}
		
	}
	
	//Touch Event: OnTouchMove Event
	void onMove(Vector2 e) {
		if(!bTouch || bMove)	
			return;
		
		if(GLOBAL_SM.bShowpopup) {
			bTouch = false;
			return;
		}
		
		T_Y2 = (CONST_VALUE.Screen_height - e.y) / CONST_VALUE.SCALE_X;
		
		scrollY -= (T_Y2 - T_Y1);
		
		if(scrollY > 0) {
			scrollY = 0;
			bTouch = false;
		} else if (scrollY < -(CONST_VALUE.MAX_LEVEL_ZONE * 640)) {
			scrollY = -(CONST_VALUE.MAX_LEVEL_ZONE * 640);
			bTouch = false;
			
			//Scrollqzm§O¿AΩAψ ¿○· ∏с°е ¿U»▀» WD¿-╡Љ?CA §­·±eыA?y?­I?Ф¥?.
			if((T_Y2 - T_Y1) > 15.0f){
				c_pop.DrawToBeContinuedpopup();
			}
		}
		Map_Skin.transform.position = new Vector3(0, scrollY*CONST_VALUE.NGUI_SCALE, 0);
		setMap();
		
		// The previous point is updated after the move, so each call applies only its own step.
		T_Y1 = (CONST_VALUE.Screen_height - e.y) / CONST_VALUE.SCALE_X;

		drawHome();
	}
	
	//Touch Event: OnTouchEnd Event
	void onEnd(Vector2 e) {
		if(!bTouch || bMove)	
			return;
		
		if(GLOBAL_SM.bShowpopup) {
			bTouch = false;
			return;
		}
		
		bTouch = false;

		int temp_offset=0;
		
		if(!brankShow)		// rank_board&?¨ICa°Ґ «∞ ║д?ё?¨иC?AY?╣ OC? Ифнё O· ┬Z±e?.
		{
			temp_offset = 108;
		}
		
		T_X = (e.x) / CONST_VALUE.SCALE_X;

		if(T_X > (820f + CONST_VALUE.FIX_X + temp_offset)) {			// рф?·ё еу ?% Χш?°О?.
			return;
		}
		
		T_Y3 = (CONST_VALUE.Screen_height - e.y) / CONST_VALUE.SCALE_X;
		
		// T_Y2 is 0 when no move event came, so the step is measured from the start point instead.
		if(T_Y2 == 0) {
			scrollY -= (T_Y3 - T_Y1);
		}
		else {
			scrollY -= (T_Y3 - T_Y2);
		}
		
		if(scrollY > 0) {
			scrollY = 0;
		} else if (scrollY < -(CONST_VALUE.MAX_LEVEL_ZONE * 640)) {
			if((T_Y3 - T_Y1) > 15.0f) {
				c_pop.DrawToBeContinuedpopup();
			}
			scrollY = -CONST_VALUE.MAX_LEVEL_ZONE * 640;
		}
		Map_Skin.transform.position = new Vector3(0, scrollY*CONST_VALUE.NGUI_SCALE, 0);
		setMap();
		
		touchEndTime = DateTime.Now;
		
		if((touchEndTime - touchStartTime).TotalSeconds > 0.35f) {
			scrollAmount = T_Y3 - (T_Y2 == 0 ? T_Y1 : T_Y2);
		}
		else {
			scrollAmount = T_Y3 - T_Y;
		}
		
		scrollSpeed = (touchEndTime - touchStartTime).TotalSeconds * 3;
		scrollAmount = scrollAmount / (float)scrollSpeed;
		
		drawHome();
	}
	
	/// <summary>
	/// Keeps only zones near the view alive: a zone within two zones of -scrollY/640 is shown (or
	/// loaded on first need), and any other is deactivated but kept. Example: scrollY -1600 gives
	/// 2.5, so zones 1 to 4 are shown. Reactivated landmarks replay their before or after clip,
	/// since the clip does not survive deactivation.
	/// </summary>
	void setMap() {
		c_pop.setLoading( true );
		for(int i = 0; i < CONST_VALUE.MAX_LEVEL_ZONE+1; i++) {
			if(i < (-scrollY / 640f) - 2 || i > (-scrollY / 640f) + 2) {
				if(bshowMap[i]) {
					bshowMap[i] = false;
					landmark[i].SetActive(false);
					lobby_stage[i].SetActive(false);
				}
			} else {
				if(!bshowMap[i]) {
					if(bLoadMap[i]) {
						bshowMap[i] = true;
						landmark[i].SetActive(true);
						
						string landmarkAster_Inst_ = null;

						int temp_num = ((i -1) % 28) + 2;
						if(CONST_VALUE.MAP_UPDATE){
							temp_num = (i % 34) + 1;
						}

						if((GLOBAL_SM.max_level_web-1)/10 > (i+1) || ((GLOBAL_SM.max_level_web-1)/10 == (i+1) && !GLOBAL_SM.bClearEffInit)) {
							landmarkAster_Inst_ = "landmark_" + string.Format("{0:D2}", temp_num) + "_after";
						}
						else {
							landmarkAster_Inst_ = "landmark_" + string.Format("{0:D2}", temp_num) + "_before";
						}
						
						landmark[i].GetComponent<SmoothMoves.BoneAnimation>().Play(landmarkAster_Inst_);
						
						
						lobby_stage[i].SetActive(true);
					}
					else {
						LoadMap(i);
					}
				}
			}
		}
		c_pop.setLoading( false );
	}
	
	//28. Map scrollPos setting
	void endHome() {
		bMove = false;
		bTouch = false;
		
		scrollY = -GLOBAL_SM.max_levelzone * 640;
		
		scrollAmount = 0;
		drawHome();
	}
	
	//29. Home Button On/Off
	void drawHome() {
		if((scrollY < (-(GLOBAL_SM.max_levelzone-1)*640 - 320*CONST_VALUE.SCALE_Y)) && 
			(scrollY > (-(GLOBAL_SM.max_levelzone+1)*640 + 320*CONST_VALUE.SCALE_Y))) {
			home_Btn.SetActive(false);
		} else {
			home_Btn.SetActive(true);
		}
	}
	
	/// <summary>
	/// Tween end for the post-clear scroll: commits the scrolled distance to scrollY and queues the
	/// unlock popup. Up to the free unlock level the player is given all 3 keys first.
	/// </summary>
	void MoveMapEnd() {
		bMove = false;
		bTouch = false;
		
		scrollY = scrollY - CONST_VALUE.MAP_SCROLL_Y;
		
		//40. ∑¯0ц оA»⌡?·WΩ I?-
		
		if(GLOBAL_SM.max_level <= CONST_VALUE.FreeStageUnlock) {
			GLOBAL_SM.currentKeyCnt = 3;
		}
		
		GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_UNLOCKNEXTSTAGE);
	}
	
	/// <summary>
	/// Tween end for a finished unlock: hides the spent key icons, commits scrollY, refreshes
	/// nearby zones and queues the congratulation popup.
	/// </summary>
	void MoveMapEnd2() {
		bMove = false;
		bTouch = false;
		
		for(int i = 0; i < 3; i++) {
			lock_key[i].SetActive(false);
		}
		
		scrollY = scrollY - CONST_VALUE.MAP_SCROLL_Y;
		setMap();
		
		GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_CONGRATULATION);
		
		if(GLOBAL_SM.max_level < CONST_VALUE.FreeStageUnlock) {
			lock_key_empty.SetActive(false);
		} else {
			lock_key_empty.SetActive(true);
		}
	}
	
	void endRankMove() {
		brankMove = false;
	}
	
	/// <summary>
	/// Tweens the map by -MAP_SCROLL_Y units relative to its current position. dir 0 ends in
	/// MoveMapEnd and dir 1 in MoveMapEnd2; any other value sets a duration of 0.1 times dir and
	/// ends in endHome. Callers set MAP_SCROLL_Y first.
	/// </summary>
	void clickMoveMap(float dir) {
		bMove = true;
		if(dir == 0) {
			HOTween.To(Map_Skin.transform,
			           0.5f,
			           new TweenParms ()
			           .Prop ("position", new Vector3(0,(-CONST_VALUE.MAP_SCROLL_Y)*CONST_VALUE.NGUI_SCALE,0), true)
			           .OnComplete(MoveMapEnd)); 
		} else if(dir == 1) {
			HOTween.To(Map_Skin.transform,
			           0.5f,
			           new TweenParms ()
			           .Prop ("position", new Vector3(0,(-CONST_VALUE.MAP_SCROLL_Y)*CONST_VALUE.NGUI_SCALE,0), true)
			           .OnComplete(MoveMapEnd2)); 
		}
		else {
			HOTween.To(Map_Skin.transform,
			           0.1f*Mathf.Abs(dir),
			           new TweenParms ()
			           .Prop ("position", new Vector3(0,(-CONST_VALUE.MAP_SCROLL_Y)*CONST_VALUE.NGUI_SCALE,0), true)
			           .OnComplete(endHome)); 
		}
	}
	
	/// <summary>
	/// Handles a ranking row button. When the friend's cooldown is over it collects the bonus: the
	/// cooldown restarts at 14400 seconds, a coin sprite flies up and drops away, and the
	/// collection post goes out. When the friend can be sent to, it also starts a send-life app
	/// request, which later raises one of Update's send flags.
	/// </summary>
	void clickRankCoin(GameObject _obj) {
		if(GLOBAL_SM.bShowpopup || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		//2«“ Side Ranking AO??A?y?­I?·E? X.
		string tagtemp = _obj.tag;
		
		// The tag was set to "t_" plus the row index in drawRank; "t_5" gives row 5.
		int i = int.Parse(tagtemp.ToString().Substring(2));
		if(GLOBAL_SM.friendsModel[i].waiting <= 0) {
			GLOBAL_SM.friendsTime[i] = 14400f;
			GameObject.Find("rankingboard_coin"+i).SetActive(false);
			
			friend_collect_coin_img[i].SetActive(true);			// Move Material
			HOTween.To(friend_collect_coin_img[i].transform,
			           0.15f,
			           new TweenParms ()
			           .Prop ("position", new Vector3(0,40*CONST_VALUE.NGUI_SCALE,0), true)
			           .OnComplete(CollectCoinAni, friend_collect_coin_img[i])); 

			GameObject.Find("frd_icon_coin"+i).GetComponent<UISprite>().spriteName = "clip_heartplus";
			GameObject.Find("frd_txt_collect"+i).GetComponent<UISprite>().spriteName = "txt_send";

			GLOBAL_SM.friendsModel[i].waiting = 14400;							//∏щф?оA?» 4CF? Do??Ф¥?.
			
			netFriendIdx = i;
			
			GLOBAL_SM.retry_type = GAME_STATE.NETWORK_RANKCOIN;	// 10coin?I?ю?Ч6
			
			Dictionary<string, string> data2 = new Dictionary<string, string>();
			data2.Add("access_token", c_FaceBook.s_userAccessToken);
			if (GLOBAL_SM.NETWORK_KEY_OR != null) data2.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			data2.Add("device", "android");
			data2.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			data2.Add("target_uid", GLOBAL_SM.friendsModel[i].uid);

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(POST_Http(URL.COLLECT_FRIEND_BONUS, data2));
			else
				POST(URL.COLLECT_FRIEND_BONUS, data2, false);
		}
		
		//41. x CalmC? ¿EÀã№p
		if(GLOBAL_SM.friendsModel[i].sendable) {			
			GLOBAL_SM.sendFriendIdx = i;
			GLOBAL_SM.sendLifeFlag2 = true;
			c_FaceBook.appRequest(GLOBAL_SM.friendsModel[i].uid, "Send life!", "Help a friend with an extra life");
		}
	}
	
	/// <summary>
	/// The gate lock opens the unlock (or coming-soon) popup only when the gate is closed and the
	/// player has already reached past it; otherwise it just shows the key tooltip. Example:
	/// max_level 31 with zone 2 gives (30)/10 = 3, which is more than 2, so the popup opens.
	/// </summary>
	void clickLock() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		if(c_xmlLoad.tBoxObj[GLOBAL_SM.max_levelzone]["opened"] == "false" && 
		   ((GLOBAL_SM.max_level-1)/10) > GLOBAL_SM.max_levelzone)
		{
			if(GLOBAL_SM.max_level >= CONST_VALUE.MAX_STAGE){
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_COMMINGSOON);
			} else{
				GLOBAL_SM.popupSequence.Add(GAME_STATE.POPUP_UNLOCKNEXTSTAGE);
			}
		} else {
			unlockTooltip.SetActive(true);
			
			if(!tooltipCtr.ContainsKey("99"))
			{
				tooltipCtr.Add("99", true);
			}
		}

	}
	
	/// <summary>
	/// Slides the ranking board 108 scaled units in or out, relative to where it is, and swaps the
	/// open and close buttons. brankMove blocks further toggles until endRankMove.
	/// </summary>
	void clickRankShow() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		brankMove = true;
		
		//03. Friends LIST OUT? ¬ΩA?
		btn_open.SetActive(brankShow);
		btn_close.SetActive(!brankShow);
		
		brankShow = !brankShow;

		if(brankShow) {		//board_user_ranking In
			HOTween.To(boardUserRankingTr,
			           0.5f,
			           new TweenParms ()
			           .Prop ("position", new Vector3(-108*CONST_VALUE.NGUI_SCALE,0,0), true).OnComplete(endRankMove)); 
			
			
		} else {			//board_user_ranking Out
			HOTween.To(boardUserRankingTr,
			           0.5f,
			           new TweenParms ()
			           .Prop ("position", new Vector3(108*CONST_VALUE.NGUI_SCALE,0,0), true).OnComplete(endRankMove)); 
		}
	}
	
	/// <summary>
	/// Same toggle without the input guards, used once from Start for logged-in players.
	/// </summary>
	void clickRankShowStart() {
		brankMove = true;
		
		//03. Friends LIST OUT? ¬ΩA?
		btn_open.SetActive(brankShow);
		btn_close.SetActive(!brankShow);
		
		brankShow = !brankShow;
		
		if(brankShow) {		//board_user_ranking In
            HOTween.To(boardUserRankingTr,
			           0.5f,
			           new TweenParms ()
			           .Prop ("position", new Vector3(-108*CONST_VALUE.NGUI_SCALE,0,0), true).OnComplete(endRankMove)); 
			
			
		} else {			//board_user_ranking Out
			HOTween.To(boardUserRankingTr,
			           0.5f,
			           new TweenParms ()
			           .Prop ("position", new Vector3(108*CONST_VALUE.NGUI_SCALE,0,0), true).OnComplete(endRankMove)); 
		}
	}
	
	/// <summary>
	/// A level ball's label holds its level number. Play opens only for reached levels in zones up
	/// to the frontier, so a level whose gate is still closed is ignored.
	/// </summary>
	void clickLevelBall(GameObject _obj) {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		GLOBAL_SM.select_level = int.Parse(_obj.GetComponent<UILabel>().text);
		
		if(GLOBAL_SM.select_level <= GLOBAL_SM.max_level) {
			if(((GLOBAL_SM.select_level - 1) / 10) > GLOBAL_SM.max_levelzone) {
				return;
			}
			
			c_pop.DrawPlaypopup();
			
			GLOBAL_SM.s_level = GLOBAL_SM.select_level;
		}
	}
	
	/// <summary>
	/// Opens one box tooltip from the clicked icon's name: the characters at offset 9 give the zone
	/// and those at offset 12 the 1-based box number. Example: "icon_tbox03_02" gives zone 3 and
	/// box 2, stored under key "03_1". Zones past the frontier are ignored.
	/// </summary>
	void clickToolTip(GameObject _obj) {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		string tag = _obj.name;
		int a = int.Parse(tag.ToString().Substring(9,2));
		int b = int.Parse(tag.ToString().Substring(12,2));
		
		if(a > GLOBAL_SM.max_levelzone) {
			return;
		}
		
		// Already on
		if(tooltipCtr.ContainsKey((a) + "_" + (b-1))) {
			return;
		}
		
		if(a < 10) {
			tooltipCtr.Add("0" + (a) + "_" + (b-1), true);
		} else {
			tooltipCtr.Add((a) + "_" + (b-1), true);
		}
		star_box_tooltip[a][b-1].SetActive(true);
	}
	
	
	void clickCoinStore() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawCoinStorepopup();
	}
	
	void clickLifeStore() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || SHOP.INFINITE_ENERGY_ON|| GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawLifeStorepopup();
	}
	
	void clickJewelStore() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawJewelStorepopup();
	}
	
	void clickOption() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawOptionpopup();
	}
	
	/// <summary>
	/// Scrolls back to the frontier zone: makes sure every zone between the current view and the
	/// frontier is shown or loaded, then tweens the full distance. Example: from zone 10 to
	/// frontier 2 the distance is -6400 + 1280 = -5120, zones 2 to 10 are readied, and dir = 5 +
	/// 9/9 = 6 gives a 0.6-second tween.
	/// </summary>
	void clickHome() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		scrollAmount = 0;
		
		float scrollYTemp = -(GLOBAL_SM.max_levelzone * 640);
		int bef = 0;
		int aft = 0;
		
		//640 C? ?s╡Ло? {boef, -boef+1} И┐е?
		CONST_VALUE.MAP_SCROLL_Y = ((Map_Skin.transform.position.y)/CONST_VALUE.NGUI_SCALE) - scrollYTemp;
		
		// A negative distance means the view is below the frontier, so the range runs from the
		// frontier down to one past the current zone; otherwise it runs from the current zone to
		// one past the frontier. Both ends are clamped to the zone array.
		if(CONST_VALUE.MAP_SCROLL_Y < 0) {
			bef = GLOBAL_SM.max_levelzone;
			aft = -(int)(((Map_Skin.transform.position.y)/CONST_VALUE.NGUI_SCALE) / 640f) + 1;
		} else {
			bef = -(int)(((Map_Skin.transform.position.y)/CONST_VALUE.NGUI_SCALE) / 640f);
			aft = GLOBAL_SM.max_levelzone + 1;
		}
		
		if(bef < 0) {
			bef = 0;
		}
		
		if(aft > CONST_VALUE.MAX_LEVEL_ZONE+1) {
			aft = CONST_VALUE.MAX_LEVEL_ZONE+1;
		}
		
		for(int i = bef; i < aft; i++) {
			if(bLoadMap[i]) {
				bshowMap[i] = true;
				landmark[i].SetActive(true);
				string landmarkAster_Inst_ = null;

				int temp_num = ((i -1) % 28) + 2;
				if(CONST_VALUE.MAP_UPDATE){
					temp_num = (i % 34) + 1;
				}

				if((GLOBAL_SM.max_level_web-1)/10 > (i+1) || ((GLOBAL_SM.max_level_web-1)/10 == (i+1) && !GLOBAL_SM.bClearEffInit)) {
					landmarkAster_Inst_ = "landmark_" + string.Format("{0:D2}", temp_num) + "_after";
				}
				else {
					landmarkAster_Inst_ = "landmark_" + string.Format("{0:D2}", temp_num) + "_before";
				}
				
				landmark[i].GetComponent<SmoothMoves.BoneAnimation>().Play(landmarkAster_Inst_);
				
				lobby_stage[i].SetActive(true);
			}
			else {
				LoadMap(i);
			}
		}
		
		clickMoveMap(5 + (aft - bef) / 9f);
	}
	
	/// <summary>
	/// Without the friends permission, the click asks for it and records that the request came from
	/// this click, instead of opening the message center.
	/// </summary>
	void clickMessageCenter() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		if(c_FaceBook.isPermissionUserFriends)
		{
			c_pop.DrawMessageCenter();
		}
		else
		{
			GLOBAL_SM.bGamePermissionClick = true;
			c_FaceBook.checkUserFriendsPermission();
		}
	}
	
	// shop
	void clickMagicShop() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawMagicShoppopup();
	}
	
	// 41.Invite
	void clickInvite() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
	}
	
	//Halloween Event
	void clickHalloween() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawHalloweenInfopopup();
	}
	
	//Thanks Event
	void clickThanks() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}

		c_pop.DrawThanksInfopopup();
	}
	
	//Christmas Event
	void clickChristmas() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawChristmasInfopopup();
	}

	//Valentine Event
	void clickValentine() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		// The info flag is set before the popup opens; the popup code reads it.
		GLOBAL_SM.ValentineDay_Info = true;
		c_pop.DrawValentineDayInfo();
	}

	//Daily Coin Event
	void clickCoinCard() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawDailyCoinCardInfo();
	}

	//Sync Event
	void clickSyncEvent() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawSyncEventInfo();
	}

	//StPatrick Event
	void clickPatrickEvent() {
		if(brankMove || GLOBAL_SM.bShowpopup || bMove || GLOBAL_SM.bLoadingScene) {
			return;
		}
		
		c_pop.DrawPatrickEventInfo();
	}
	
	/// <summary>
	/// Index 5 is past the last cut, so DrawIntro closes the intro at once.
	/// </summary>
	void clickIntroSkip() {
		if(GLOBAL_SM.bLoadingScene) {
			return;
		}

		GLOBAL_SM.bIntro = false;
		GLOBAL_SM.bIntroIdx = 5;
		
		DrawIntro();
	}
	
	/// <summary>
	/// Second leg of the collected-coin flight: after rising 40 units, the sprite drops 70 and is
	/// then destroyed by removeCoin.
	/// </summary>
	public void CollectCoinAni(TweenEvent data) {
		GameObject go = (GameObject)((object[])data.parms)[0];
		
		HOTween.To(go.transform,
		           0.25f,
		           new TweenParms ()
		           .Prop ("position", new Vector3(0,-70*CONST_VALUE.NGUI_SCALE,0), true)
		           .OnComplete(removeCoin,go)); 
	}
	
	public void removeCoin(TweenEvent data) {
		GameObject go = (GameObject)((object[])data.parms)[0];
		GameObject.DestroyObject(go);
		go = null;
	}

	/// <summary>
	/// Replaces the Valentine heart over the life icon while the event runs and the lobby UI is
	/// visible: "heart_full" when lives are at HEART_MAX, "heart_defualt" otherwise.
	/// </summary>
	public void drawValentineEffect(){
		if(GLOBAL_SM.Valentineday_Event){
			if(valentineAni != null){
				c_util.RemoveSprite(valentineAni);
			}

			GameObject icon_heart = GameObject.Find("icon_heart");
			
			if(lobby_UI.activeSelf) {
				valentineAni = c_util.LoadSmoothMoves3("Prefabs/Lobby/sm/valentine_heart", "heart",
			                                           new Vector3(icon_heart.transform.localPosition.x, icon_heart.transform.localPosition.y + 2, icon_heart.transform.localPosition.z - 1));
				valentineAni.transform.localScale = new Vector3(1f, 1f, 1f);
				
				string temp = null;
				if(GLOBAL_SM.lifeCnt >= CONST_VALUE.HEART_MAX) {
					temp = "heart_full";
				} else {
					temp = "heart_defualt";
				}
				
				valentineAni.GetComponent<SmoothMoves.BoneAnimation>().Play(temp);
			}
		}
	}

	public void LiveUserTrigger(SmoothMoves.UserTriggerEvent utEvent) {
		if(utEvent.tag == "lobby_item_end") {
			GameObject.DestroyObject(lobbyItemAni);
			lobbyItemAni = null;
		}
	}
	
	/// <summary>
	/// Intro for a brand-new player, at max_level 1. Each call advances bIntroIdx and shows the
	/// next cut material, from Intro_cut_01 to Intro_cut_04, with Update calling again every 2
	/// seconds. Once the index reaches 4 the lobby UI returns. Any other player only has the intro
	/// objects hidden.
	/// </summary>
	public void DrawIntro() {
		if(GLOBAL_SM.max_level == 1) {
			if(GLOBAL_SM.bIntroIdx < 4) {
				lobby_UI.SetActive(false);
				
				GLOBAL_SM.bIntro = true;
				GLOBAL_SM.bPopupAniStart = true;
				
				GLOBAL_SM.bIntroIdx ++;
				
				intro_cut.GetComponentInChildren<UITexture>().material = Resources.Load("Prefabs/Lobby/material/Intro_cut_0" + GLOBAL_SM.bIntroIdx) as Material;
			} else {
				lobby_UI.SetActive(true);
				
				intro_bg.SetActive(false);
				intro_cut.SetActive(false);
				intro_skip.SetActive(false);
				
				GLOBAL_SM.bIntro = false;
				GLOBAL_SM.bPopupAniStart = false;
				
				drawValentineEffect();
			}
		} else {
			lobby_UI.SetActive(true);
			
			intro_bg.SetActive(false);
			intro_cut.SetActive(false);
			intro_skip.SetActive(false);
		}
	}

	public void DrawThanksArr(){
		if(thanks_arr != null){
			thanks_arr.SetActive(false);
		}
	}
	
	/// <summary>
	/// Changes the guest panel only when the requested state differs from the stored one, then
	/// stores it.
	/// </summary>
	public void setGuest(bool bShow) {
		if(bShow && !GLOBAL_SM.guestShow) {
			right_guest.SetActive(bShow);
		}
		if(!bShow && GLOBAL_SM.guestShow) {
			right_guest.SetActive(bShow);
		}
		
		GLOBAL_SM.guestShow = bShow;
	}
	
	public void setCoin(int _coin) {
		GLOBAL_SM.coinCnt = _coin;
		label_coin.text = c_util.c_tostring(GLOBAL_SM.coinCnt);
	}
	
	/// <summary>
	/// Stores and shows the life count. With one-day or infinite energy the heart icon switches to
	/// its full sprite and the label reads "FULL"; one-day energy also hides the plus button.
	/// </summary>
	public void setLife(int _life) {
		GLOBAL_SM.lifeCnt = _life;
		if(label_life != null) {
			label_life.text = c_util.c_tostring(GLOBAL_SM.lifeCnt);
		}
		
		if(SHOP.ONEDAY_ENERGY_ON) {
			btn_plus.SetActive(false);
		}
		
		if(SHOP.ONEDAY_ENERGY_ON || SHOP.INFINITE_ENERGY_ON)
		{
			GameObject.Find("icon_heart").GetComponent<UISprite>().spriteName = "icon_lobby_lifefull";
			
			label_life.text = string.Empty;
			label_heart.text = "FULL";
		}
	}
	
	public void setMail() {
		label_message.text = c_util.c_tostring(GLOBAL_SM.s_numOfMail);
	}
	
	/// <summary>
	/// The jewel count is stored in encrypted form, and the display reads it back when it
	/// refreshes.
	/// </summary>
	public void setJewel(int _jewel) {
		GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(_jewel);
		
		if(JewelDisplay != null) {
			JewelDisplay.setJewel();
		}
	}

	public void setThanksCnt(){
		if(thanks_count != null){
			thanks_count.text = GLOBAL_SM.Thanks_Total_Count.ToString();
		}
	}
}
