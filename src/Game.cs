/*
 * Runs one level of the card game as a Unity component whose static fields hold the whole in-game
 * state, so other classes read and change the board through Game's members. Awake places the fixed
 * sprites and UI panels for the screen size and layout flag. Start builds GameData and calls init,
 * which parses the map string into m_cardDataArr and then sets up the deck, jokers, first open
 * card, card sprites, missions and windows in a fixed order. Each frame, Update turns a mouse
 * press into a card, deck, joker or hold action through mouseClick, runs the popup and tutorial
 * timers, and counts down timer cards. Draws go through nextCard and ShuffleCardChange, and
 * TestQuit tears the level down and resets the statics so the next level starts from scratch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using game.data.mapdata;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using JsonFx.Json;
using System;
using game2;
using game.view.window;

public class Game : MonoBehaviour {

	public static string EVENT_LOBBY = "Event.Lobby";

	/// <summary>
	/// Value and color of the card face up on the open slot. ShuffleCardChange, shuffCardDataChange
	/// and beforSuffleCardSetting rewrite it, and decktest, removeCardDeck and addHoldCard read its
	/// color to build sprite names.
	/// </summary>
	public static ShuffleCard C_shuffleCard = null;
	/// <summary>
	/// Snapshot taken at the start of nextCard. It carries the open card's value from before the
	/// draw so removeAbleCardEffect can compare against it.
	/// </summary>
	private static ShuffleCard C_beforShuffleCard = null;
	public static GameData C_gameData= null;
	public static JokerCard C_jokerCard = null;
	public static JokerCard C_jokerCard2 = null;
	public static GameManager C_gameMannager = null;
	/// <summary>
	/// Parsed layout of the current level. cardSetting may rewrite obstacle fields in it to place
	/// event cards, and mouseClick, getremaincard and the sprite helpers index it in step with
	/// m_card and spMapCards.
	/// </summary>
	public static List<MapData> m_cardDataArr = null;
	/// <summary>
	/// Second parse of the same map string, made in a separate MapdataParsing call. Only getcard
	/// searches it.
	/// </summary>
	public static List<MapData> m_cardDataArrdefult = null;
	private static tk2dSprite m_cardLayer = null;
	public static CardDepthManager m_depthManager;
	public string m_cardDataStr;

	public static ShuffleChangeBtn C_shuffleChangeBtn = null; 
	public static HoldCardWindow C_holdCardWindow = null;
	public static MissionInfoWindow C_missionInfoWindow = null;
	public static ComboGaugeWindow C_comboGaugeWindow = null; 
    public static ComboRabitWindow C_ComboRabitWindow = null;
	public static SubMissionInfoWindow C_SubMissionInfoWindow = null ;
	public static JokerWindow C_jokerWindow = null;
	public static AlarmWindow C_alarmWindow = null;
	public static ScoreGaugeWindow C_scoreGaugeWindow = null; 
	public static UndoBtnWindow C_undoWindow = null; 
	public static ComboTextWindow C_comboTextWindow = null; 
	public static MessageWindow C_messageWindow = null; 

	public static AddCardEffect C_addCardEffect = null; 
	private static ItemApplyEffect C_itemApplyEffect = null; 
	public static RemainShuffleEffect C_remainShuffleEffect = null; 
	public static RemainJokerEffect C_remainJokerEffect = null;
	public static BestComboEffect C_bestcomboEffect = null;
	public static ItemUseEffect C_itemUseEffect = null;
	private static SpecialCardEffect C_specialCardEffect = null;
	public static PoolManager C_poolManager= null;
	public static FlipoverUtil C_flipoverUtil= null;
	
	/// <summary>
	/// Sprites and input flags shared by the board follow. Index i in spMapCards, spMapCardIcon,
	/// spCardNum, spCardName, spCardColor and m_card refers to the card at m_cardDataArr[i],
	/// because cardSetting adds to all of them in one pass over that list.
	/// </summary>
	tk2dSprite m_topLayer;
	public tk2dSprite m_gameLayer;

	public static bool  isFirst = true;
	/// <summary>
	/// Maps each parsed MapData to its CardData through addCard. Dictionary.Add throws on a
	/// repeated key, so the map must be cleared (deinit does this) before a layout is added again.
	/// </summary>
	public static Dictionary<object,object> m_cardMapData = null;

	/// <summary>
	/// The six sprite collections, registered with c_util under indices 0 to 5 in Awake.
	/// </summary>
	public tk2dSpriteCollectionData data;
	public tk2dSpriteCollectionData data1;
	public tk2dSpriteCollectionData data2;
	public tk2dSpriteCollectionData data3;
	public tk2dSpriteCollectionData data4;
	public tk2dSpriteCollectionData data5;
	
	public GameObject[] spCardSetting;
	public static GameObject spCard = null;
	/// <summary>
	/// One sprite per layout card, sized to the card count in init and filled in cardSetting.
	/// Entries are removed through removesprite.
	/// </summary>
	public static GameObject[] spMapCards = null;
	/// <summary>
	/// Leaf icons, set only for face-up Patrick event cards; every other slot stays null.
	/// </summary>
	public static GameObject[] spMapCardIcon = null;

	private static GameObject spDeckSlot = null;
	public static GameObject spFlbackCard = null;
	/// <summary>
	/// Four face-down sprites stacked over the deck; FlbackCardDeck shows as many of them as the
	/// remaining deck size allows.
	/// </summary>
	public static GameObject[] spFlBack = null;

	public static List<int> spCardNum = null;
	/// <summary>
	/// Face sprite name of each layout card. It is stored even for cards drawn face down, so the
	/// face can be set when the card turns.
	/// </summary>
	public static List<string> spCardName = null;
	public static List<string> spCardColor = null;

	public static GameObject spCardremain = null;
	public static GameObject spScore = null;

	public static GameObject spJewel = null;
	public static GameObject spMainMission = null;
	public static GameObject spMainMCount = null;
	public static GameObject spSubMCount = null;
	public static GameObject spMainMCheck = null;
	public static GameObject spSubMCheck = null;
	public static GameObject spSubMissionBack = null;
	public static GameObject spSubMission = null;
	public static GameObject spSubIcon = null;
	
	public static GameObject spChristmasMainMCount = null;
	public static GameObject spChristmasSubMCount = null;
	public static GameObject spChristmasMainMCheck = null;
	public static GameObject spChristmasSubMCheck = null;
	public static GameObject spChristmasSubMissionBack = null;
	public static GameObject spChristmasMainMission = null;
	public static GameObject spChristmasSubMission = null;
	public static GameObject spChristmasMainIcon = null;
	public static GameObject spChristmasSubIcon = null;

	public static bool mouseDown = false;
	public static CardData m_cardData = null;
	/// <summary>
	/// Time.timeSinceLevelLoad at the start of the current one-second FPS window.
	/// </summary>
	private float timeA;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle ;
	public static GameObject testfps;
	public GameObject TestExit;
	public GameObject testLock;
	public GameObject spLevel;
	public static SolitaireUtil s_util;
	public static CardMotion C_cardMotion;
	public GameObject spLog;
	public static HatEffectController hatEffect;
	public static NextCard m_NextCard;
	public static ComboTextSystem C_comboTextSystem;
	public CardEventManager C_CardEventManager = new CardEventManager();

	private static GameObject spitem_hammer = null;
	private static GameObject spitem_hammerLock = null;
	private static GameObject spitem_hammerCount = null;
	private static GameObject spitem_hammerLabel = null;
	private static GameObject spitem_hammerPlus = null;
	private static GameObject spitem_hammerLockLevel = null;
	private static GameObject spitem_hammerLockIcon = null;
	private static GameObject spitem_hammerLockBg = null;
	private static GameObject spitem_mag = null;
	private static GameObject spitem_magLock = null;
	private static GameObject spitem_magCount = null;
	private static GameObject spitem_magLabel = null;
	private static GameObject spitem_magPlus = null;
	private static GameObject spitem_magLockLevel = null;
	private static GameObject spitem_magLockIcon  = null;
	private static GameObject spitem_magLockBg = null;
	private static GameObject spitem_wand = null;
	private static GameObject spitem_wandLock = null;
	private static GameObject spitem_wandCount = null;
	private static GameObject spitem_wandLabel = null;
	private static GameObject spitem_wandPlus = null;
	private static GameObject spitem_wandLockLevel = null;
	private static GameObject spitem_wandLockIcon = null;
	private static GameObject spitem_wandLockBg = null;
	private static GameObject ItemHammerAniPrefab = null;
	private static GameObject ItemMagAniPrefab = null;
	private static GameObject ItemWandAniPrefab = null;
	private static SmoothMoves.BoneAnimation _ItemHammerAni = null ;
	private static SmoothMoves.BoneAnimation _ItemMagAni = null ;
	private static SmoothMoves.BoneAnimation _ItemWandAni = null;

	/// <summary>
	/// Result of the last hit test in mouseClick. When no card was hit, clicknum and clickindex are
	/// both 0 and clickcolor is null; TestQuit resets them to -1 and null.
	/// </summary>
	public static int clicknum = -1;
	public static int clickindex = -1;
	public static string clickcolor = null;
	/// <summary>
	/// Grid position (x, y, z) of the last card that mouseClick sent a ClickOn to.
	/// </summary>
	public static int _x = 0;
	public static int _y = 0;
	public static int _z = 0;
	
	/// <summary>
	/// CardData for each layout card, in m_cardDataArr order; m_isbRemove marks cards already taken
	/// off the board.
	/// </summary>
	public static List<CardData> m_card= null;
	public static CardData m_holdCard = null;
	public static CardData m_batchCard = null;
	
	public static bool isClick = false;
	public static bool playLock = false;
	public static bool playKey = false;
	
	/// <summary>
	/// Z for the next sprite placed on the open slot. Each draw and each removeCardDeck lowers it
	/// by one, so a new sprite has a lower z than the previous one; TestQuit puts it back to -250.
	/// </summary>
	public static float cardDeckZ = -250f;
	/// <summary>
	/// Value of the first open card when shuffleCardSetting picks it at random; the fixed tutorial
	/// openings leave it unchanged.
	/// </summary>
	public static int m_cardDeck = 0;
	
	public static bool isCardMove = false;
	
	public static GameObject spJoker =  null;
	public static GameObject spJoker2 =  null;
	
	public static GameObject spHold = null;
	public static GameObject spHold2 = null;
	public static GameObject spHoldLock =  null;
	public static GameObject spHoldLock2 = null;
	/// <summary>
	/// Values now parked in hold slots 1 and 2, set by HoldDeck. TestQuit resets them to -1.
	/// </summary>
	public static int m_holdnum = 0;
	public static int m_holdnum2 = 0;
	public static bool b_hold = false;
	public static bool b_hold2 = false;
	/// <summary>
	/// Which hold slot the current hold action targets: 0 for the first, 1 for the second. HoldDeck
	/// and removeHoldDeck branch on it.
	/// </summary>
	public static int m_holdClick = -1;
	
	public static bool b_joker = false;
	public static bool b_buyJoker = false;
	public static bool b_friendAlarm = false;
	public static bool b_cardAlarm = false;
	public static bool b_Popup = false;
	public static bool b_FinishPopup = false;
	public static bool b_StartPopup = false;
	
	public static GameObject IngameUI_R =  null;//Ingame_ui_right
	public static GameObject IngameUI_L =  null;//Ingame_ui_left
	public static GameObject IngameUI_C =  null;//Ingame_ui_center
	public static GameObject IngameUI_R_Rabit =  null;
	public static GameObject IngameUI_CARD =  null;
	
	public static GameObject spFriendCard = null;
	
	/// <summary>
	/// Tween length in seconds. The deck flip uses half of it per leg, so a draw animates in 0.15 s
	/// plus 0.15 s.
	/// </summary>
	public static float moveSpeed = 0.3f;

	public static GameObject spIngameBG = null;
	
	private static GameObject C_pointerArrow =  null;

	/// <summary>
	/// Remain-shuffle effect lists. They are created once with the class, and TestQuit clears them
	/// instead of replacing them.
	/// </summary>
	public static List<GameObject> spremainshuffle = new List<GameObject>();
	public static List<GameObject> RemainShuffleAniPrefab = new List<GameObject>();
	public static List<SmoothMoves.BoneAnimation> _RemainShuffleAni = new List<SmoothMoves.BoneAnimation>();
	public static List<int> _remaincardIdx = new List<int>();
	public static List<int> _remaincardX = new List<int>();
	public static List<int> _remaincardY = new List<int>();
	public static List<GameObject> _remainScore = new List<GameObject>();
	
	public static List<GameObject> spAddCard = new List<GameObject>();

	public static bool b_finish = false;
	
	public static bool b_undo = false;
	public static bool b_twinundo = false;
	public static int m_undoIdx = -1;
	public static int m_undoNum = -1;
	public static int m_obstacleIdx = -1;
	public static bool b_itemPlay = false;
	
	public static int nextswingindex = -1;

	/// <summary>
	/// Last number written to the open card by shuffCardDataChange or the combo branch of
	/// ShuffleCardChange.
	/// </summary>
	public static int n_deckNum = -1;
	
	public static bool b_GameStop = false;
	public static bool b_comboRabit = false;
	
	public static bool b_retry = false;
    public static bool b_PopupClick = false;
	public static bool b_PopupItemBuy = false;
	public static bool b_CpoupState = false;
	public static bool b_ConnectpoupState = false;
	public static bool b_buybomb = false;

	/// <summary>
	/// The flags below are set by popups and input handlers; mouseClick, clickItem and
	/// clickIngamePopup each return early while certain of them are set.
	/// </summary>
	public static int INGAME_STATE = 0;
	public static bool b_ItemPlaying = false;

	public static GameObject spCardDeck = null;
	public static GameObject spCardEffect = null;

	/// <summary>
	/// While true, TimerCardTime stops counting down timer cards. The popup and item buttons set it
	/// when they open a popup.
	/// </summary>
	public static bool b_ClockState = false;
	/// <summary>
	/// -1 lets TestQuit unload assets and load LoadingScene itself. Any other value, such as the 1
	/// set by the give-up button, leaves that to TestQuitEnd.
	/// </summary>
	public static int m_PopupCode = -1;
	public static GameObject background_black = null;
	public static GameObject c_pop = null;
	public static bool b_SlidePopup = false;
	public static bool b_FailBuyItem = false;
	public static bool bInGameItemBuy = false;
	public static bool b_Halloween_Event = false;
	public static bool b_Thanks_Event = false;

	public static GameObject spComboText = null;
	public static GameObject spComboBG = null;
	public static GameObject spComboCountText = null;
	public static int nComboCount = 0;

	public Game() {
		
	}

	/// <summary>
	/// Seconds an in-game popup has been shown. It idles at -1, so a popup closes about one second
	/// later than its threshold: about 3 s for the 2 s start check, about 4 s for the 3 s finish
	/// check.
	/// </summary>
	public float m_ShowIngamepopup = -1f;
	/// <summary>
	/// Builds the screen before Start. It places the background, deck, jokers, hold slots and the
	/// friend card for the current skin and layout, finds the UI labels, loads the mission goals
	/// for guests and fills the mission boards.
	/// </summary>
	private void Awake(){
		c_util.G_LOG("Start");
		s_util = new SolitaireUtil();
		C_cardMotion = new CardMotion();

		// Picks the background number from the level in blocks of ten levels. Level 25 gives
		// (24/10 - 1) % 28 + 2 = 3; level 11 gives 2; levels 1 to 10 give 1, because C# keeps the
		// sign of -1 % 28. With MAP_UPDATE, level 25 gives 24/10 % 34 + 1 = 3, cycling 1 to 34.
		int _bgChangeLevel = ((game.define.GLOBAL_SM.select_level-1)/10-1)%28+2;
		if (game.define.CONST_VALUE.MAP_UPDATE) {
			_bgChangeLevel =((game.define.GLOBAL_SM.select_level-1)/10)%34+1;
		}
		// D2 pads the number to two digits, so background 3 loads
		// "Prefabs/InGame/material/ingame_bg_03".
		string _balloonideName = "Prefabs/InGame/material/ingame_bg_"+string.Format("{0:D2}",(_bgChangeLevel));
		spIngameBG = GameObject.Find("GameBg");

		spIngameBG.GetComponent<MeshRenderer>().material = Resources.Load(_balloonideName) as Material;
		// Centres the background quad on screen and scales it to the screen size, so it covers the
		// whole view at any resolution.
		spIngameBG.transform.position = new Vector3(Screen.width/2,Screen.height/2,2);
		spIngameBG.transform.localScale = new Vector3(Screen.width,Screen.height,1);

		background_black = GameObject.Find("background_black");
		background_black.SetActive(false);
		spDeckSlot = null;

		spDeckSlot = GameObject.Find("cardslot");
		// Every bottom-row position in this class comes in two forms. The old layout (UI_UX_CHANGE
		// off) is the new one shifted right by 80 scaled units: deck x 0 becomes 80, open slot 88
		// becomes 168, joker 165 becomes 245, hold slots -164 and -87 become -84 and -7.
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			spDeckSlot.transform.position = new Vector3(Screen.width/2, 69f*game.define.CONST_VALUE.SCALE_Y, 1f);
		} else {
			spDeckSlot.transform.position = new Vector3(Screen.width/2+80f*game.define.CONST_VALUE.SCALE_X, 69f*game.define.CONST_VALUE.SCALE_Y, 1f);
		}
		
		spDeckSlot.transform.localScale = new Vector3(game.define.CONST_VALUE.SCALE_X, game.define.CONST_VALUE.SCALE_Y, 1f);
		
		//add UI
		IngameUI_L = GameObject.Find("Ingame_ui_left");
		// In the old layout the side panels are pushed outward by FIX_X: the left one left here,
		// the right one right below.
		if (!game.define.CONST_VALUE.UI_UX_CHANGE) {
			IngameUI_L.transform.localPosition = new Vector3(IngameUI_L.transform.localPosition.x-game.define.CONST_VALUE.FIX_X,IngameUI_L.transform.localPosition.y,IngameUI_L.transform.localPosition.z);
		}
		
		IngameUI_R = GameObject.Find("Ingame_ui_right");
		if (!game.define.CONST_VALUE.UI_UX_CHANGE) {
			IngameUI_R.transform.localPosition = new Vector3(IngameUI_R.transform.localPosition.x+game.define.CONST_VALUE.FIX_X,IngameUI_R.transform.localPosition.y,IngameUI_R.transform.localPosition.z);
		}
		
		// The combo rabbit sits under the left panel in the new layout and under the right one in
		// the old.
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			IngameUI_R_Rabit = GameObject.Find("Ingame_ui_left/combo");
		} else {
			IngameUI_R_Rabit = GameObject.Find("Ingame_ui_right/combo");
		}
		
		
		IngameUI_C = GameObject.Find("Ingame_ui_center");
		
		//add UI
		IngameUI_CARD = GameObject.Find("cardsetting");
		
		//add card
		c_util.SetData(data, 0);
		c_util.SetData(data1, 1);
		c_util.SetData(data2, 2);
		c_util.SetData(data3, 3);
		c_util.SetData(data4, 4);
		c_util.SetData(data5, 5);
		
		// draw card back
		if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
			spCardDeck = c_util.LoadSprite(4,"christmas_card_red_14");
		} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			spCardDeck = c_util.LoadSprite(5,"patrick_red_14");
		} else {
			spCardDeck = c_util.LoadSprite(0,"Obj_card_red_14");
		}
		
		// Parented under cardsetting, so hiding IngameUI_CARD in TestQuit hides it too.
		// mouseClick's open-slot hit zone uses the same x offsets (88 or 168) and y 50 as this
		// sprite.
		spCardDeck.transform.parent = GameObject.Find("cardsetting").transform;
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			spCardDeck.transform.localPosition = new Vector3(Screen.width/2+88f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ+1);
		} else {
			spCardDeck.transform.localPosition = new Vector3(Screen.width/2+168f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ+1);
		}
		
		spCardDeck.name = " DeckCard ";
		
		// Face-down sprite over the deck at y 79, matching the deck hit zone in mouseClick;
		// nextCard and txtSetting hide it when the deck runs out.
		if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
			spFlbackCard = c_util.LoadSprite(4,"christmas_card_back");
		} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			spFlbackCard = c_util.LoadSprite(5,"patrick_skin_back");
		} else {
			spFlbackCard = c_util.LoadSprite(0,"Obj_card_flbackcard");
		}
		spFlbackCard.transform.parent = GameObject.Find("cardsetting").transform;
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			spFlbackCard.transform.position = new Vector3(Screen.width/2, 79f*game.define.CONST_VALUE.SCALE_Y, -1f);
		} else {
			spFlbackCard.transform.position = new Vector3(Screen.width/2+80f*game.define.CONST_VALUE.SCALE_X, 79f*game.define.CONST_VALUE.SCALE_Y, -1f);
		}
		
		spFlbackCard.name = " FlbackCard ";
		
		
		//joker card draw
		
		if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
			spJoker = c_util.LoadSprite(4,"christmas_card_red_14");
		} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			spJoker = c_util.LoadSprite(5,"patrick_red_14");
		} else {
			spJoker = c_util.LoadSprite(0,"Obj_card_red_14");
		}

		// The joker sprite's x (165 or 245) and y 50 are repeated in mouseClick's joker hit zone,
		// so the two must change together.
		spJoker.transform.parent = GameObject.Find("cardsetting").transform;
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			spJoker.transform.position = new Vector3(Screen.width/2+165f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -10f);
		} else {
			spJoker.transform.position = new Vector3(Screen.width/2+245f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -10f);
		}
		
		spJoker.name = " JokerCard ";
		
		//holdCard draw
		spHold = c_util.LoadSprite(0,"Obj_card_flbackcard");
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			spHold.transform.position = new Vector3(Screen.width/2-164f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -15f);
		} else {
			spHold.transform.position = new Vector3(Screen.width/2-84f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -15f);
		}
		
		spHold.name = " HoldCard ";
		spHold.SetActive(false);
		
		// The first hold slot's lock starts hidden, so the slot is usable. mouseClick shows it
		// after a held card is taken back, and the slot then refuses further clicks.
		spHoldLock = GameObject.Find("cardslot/icon_lock_1");
		spHoldLock.SetActive(false);
		
		//holdCard2 draw
		spHold2 = c_util.LoadSprite(0,"Obj_card_flbackcard");
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			spHold2.transform.position = new Vector3(Screen.width/2-87f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -15f);
		} else {
			spHold2.transform.position = new Vector3(Screen.width/2-7f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -15f);
		}
		
		spHold2.name = " HoldCard2 ";
		spHold2.SetActive(false);
		
		// The second slot's lock stays as the scene has it; holdCardAreaSetting hides it only when
		// the hold-plus item was bought.
		spHoldLock2 = GameObject.Find("cardslot/icon_lock_2");

		//Friend Card
		if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
			spFriendCard = c_util.LoadSprite(4,"christmas_card_back");
		} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			spFriendCard = c_util.LoadSprite(5,"patrick_skin_back");
		} else {
			spFriendCard = c_util.LoadSprite(0,"Obj_card_flbackcard");
		}
		// Placed 50 scaled units above the face-down deck sprite, at z cardDeckZ + 5.5, which is
		// -244.5 at the start of a level.
		spFriendCard.transform.localPosition = new Vector3(spFlbackCard.transform.localPosition.x, spFlbackCard.transform.localPosition.y + game.define.CONST_VALUE.SCALE_Y*50, cardDeckZ+5.5f);
		spFriendCard.name = " FriendCard ";
		spFriendCard.SetActive(false);
		
		
		// Looks up the item buttons now, because txtSetting, called later by init, reads their
		// count labels.
		IngameItemSetting();
		
		//System text setting
		spCardremain = GameObject.Find("label_cardcount");
		spScore = GameObject.Find("label_score");
		spJewel = GameObject.Find("top_label_jewel");
		topJewelSetting();
		
		// Starts the first FPS window.
		timeA = Time.timeSinceLevelLoad;
		
		// Keeps this object alive when TestQuit and TestQuitEnd load LoadingScene additively.
		DontDestroyOnLoad(this);
		
		spLevel = GameObject.Find("label_lv");
		spLevel.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.select_level.ToString();
		spLevel.SetActive(false);
		
		// Chained assignment: sets both the global text-combo maximum and the local combo count to
		// 0 before the label shows it.
		nComboCount = game.define.GLOBAL_SM.TextComboMaxCount = 0;
		spComboText = GameObject.Find("comboCount");
		spComboBG = GameObject.Find("comboCount/frame_combobg");
		spComboCountText = GameObject.Find("label_combo_count");
		spComboCountText.GetComponentInChildren<UILabel>().text = nComboCount.ToString();
		if (!game.define.CONST_VALUE.COMBO_TEXT_SYSTEM) {
			spComboText.SetActive(false);
		}
		
		// Guests take the mission goals from the level table row select_level - 1, so level 7
		// reads row 6. Logged-in players keep the values already in GLOBAL_SM.
		if (!game.define.GLOBAL_SM.bLogin) {
			game.define.GLOBAL_SM.n_missionCardCount = int.Parse(c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["mission_card_count"]);
			game.define.GLOBAL_SM.n_missionCombo = int.Parse(c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["mission_combo"]);
			game.define.GLOBAL_SM.n_missionTime = int.Parse(c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["mission_time"]);
		}
		
		// displayMission reads the three goals just set, so it must run after them.
		displayMission();
		displaySubMission();
		

		c_pop = GameObject.Find("Popup");
		
		b_retry = false;
		
		spLog = GameObject.Find("label_log");
		spLog.GetComponentInChildren<UILabel>().text = string.Empty;
		spLog.SetActive(false);
		
		// Resets per-level event counters before play starts.
		game.define.GLOBAL_SM.Halloween_In_Count = 0;
		game.define.GLOBAL_SM.Get_Patrick_Card = false;
	}
	
	/// <summary>
	/// Per-frame driver. It ticks the event timers for logged-in players, handles a mouse press,
	/// closes the start and finish popups after their delay, advances the item tutorial, counts
	/// FPS, follows the combo rabbit animation and updates timer cards.
	/// </summary>
	private void Update(){
		if (game.define.CONST_VALUE.THANKS_EVENT_MODE && game.define.GLOBAL_SM.Thanks_Event && game.define.GLOBAL_SM.bLogin) {
			c_timeController.runThanksEventTime();
		}
		if (game.define.CONST_VALUE.CHRISTMAS_EVENT_MODE && game.define.GLOBAL_SM.Christmas_Event && game.define.GLOBAL_SM.bLogin) {
			c_timeController.runChristmasEventTime();
		}
		if (game.define.CONST_VALUE.JEWEL_EVENT_MODE && game.define.GLOBAL_SM.Jewel_Event && game.define.GLOBAL_SM.bLogin) {
			c_timeController.runJewelEventTime();
		}
		if (game.define.CONST_VALUE.VALENTINEDAY_EVENT_MODE && game.define.GLOBAL_SM.Valentineday_Event && game.define.GLOBAL_SM.bLogin) {
			c_timeController.runValentineDayEventTime();
		}
		if (game.define.CONST_VALUE.SYNC_EVENT_MODE && game.define.GLOBAL_SM.Sync_Event && game.define.GLOBAL_SM.bLogin) {
			c_timeController.runSyncEventTime();
		}
		if (game.define.CONST_VALUE.STPATRICK_EVENT_MODE && game.define.GLOBAL_SM.Patrick_Event && game.define.GLOBAL_SM.bLogin) {
			c_timeController.runPatrickEventTime();
		}
		
		// A press is ignored while b_Popup is set. The hint arrow is re-evaluated before the click
		// is handled.
		if(!b_Popup && Input.GetMouseButtonDown(0)){
			pointerExposeSetting();	
			mouseClick();
		}

		// Start popup path: once shown long enough, the popup closes and, if it was the start
		// message, the item effects and tutorial begin.
		if (game.define.GLOBAL_SM.bShowIngamepopup && !b_FinishPopup) {
			m_ShowIngamepopup += 1.0f * UnityEngine.Time.deltaTime;
			if(m_ShowIngamepopup > 2f){
				game.define.GLOBAL_SM.bShowIngamepopup = false;
				m_ShowIngamepopup = -1f;
				background_black.SetActive(false);
				c_util.InGamepopupCloseAniStart(C_messageWindow.StartPopup,true);
				c_util.G_LOG(" b_StartPopup  "+b_StartPopup);
				// b_StartPopup marks the level's opening message. Closing it plays the item
				// effects through MessageOut, queues any tutorial help and, in a Halloween game
				// with sound on, plays the event sound.
				if(b_StartPopup){
					MessageOut();
					b_StartPopup = false;
					DrawIngameTutorial();
					if (game.define.GLOBAL_SM.bLogin && b_Halloween_Event && game.define.GLOBAL_SM.EFF_ON) {
						AudioController.Play (SOUND_TYPE.HALLOWEEN_EVENT_START);
					}
				}
				// If b_Popup is still set when the popup closes, the level is left through
				// TestQuit.
				if(b_Popup){
					TestQuit();
					b_Popup = false;
				}
			}
		}

		// Finish popup path: after the longer delay it closes the popup, clears both flags and
		// leaves the level through TestQuit.
		if (game.define.GLOBAL_SM.bShowIngamepopup && b_FinishPopup) {
			m_ShowIngamepopup += 1.0f * UnityEngine.Time.deltaTime;
			if(m_ShowIngamepopup > 3f){
				game.define.GLOBAL_SM.bShowIngamepopup = false;
				m_ShowIngamepopup = -1f;
				c_util.InGamepopupCloseAniStart(C_messageWindow.StartPopup,true);
				b_Popup = false;
				b_FinishPopup = false;
				TestQuit();
			}
		}

		// While the item tutorial runs, DrawIngameTutorialEffect runs once per second. It blinks
		// the item's lock overlay, and on the fifth tick, when IngameTutoCnt passes 4, it ends the
		// tutorial.
		if(bIngameTuto){
			IngameTutoTime += 1.0f * UnityEngine.Time.deltaTime;
			if(IngameTutoTime > 1f){
				IngameTutoCnt ++;
				IngameTutoTime = 0;
				DrawIngameTutorialEffect();
			}
		}

		// Counts frames inside a one-second window. When the window passes, lastFPS stores the
		// count plus one (for the frame that ended the window) and a new window starts.
		if(Time.timeSinceLevelLoad - timeA <= 1) {
			fps++;
		}else{
			lastFPS = fps + 1;
			timeA = Time.timeSinceLevelLoad;
			fps = 0;
		}

		// The first frame the combo_rabit clip plays, b_comboRabit is set and the gauge object
		// hidden. Once the clip stops with the flag still set, jumpRabit is called; the flag is
		// not cleared here, so this repeats each frame until other code clears it.
		if(C_ComboRabitWindow._comboRabit != null){
			if(C_ComboRabitWindow._comboRabit.GetComponent<tk2dSpriteAnimator>().IsPlaying("combo_rabit")){
				if(!b_comboRabit){
					b_comboRabit = true;
					C_ComboRabitWindow._gaugeDisObj.SetActive(false);
				}
			}else{
				if (b_comboRabit) {
					C_ComboRabitWindow.jumpRabit();
				}
			}
		}

		TimerCardTime();
	}

	/// <summary>
	/// Ends the level. It hides the in-game UI, restores CardCommon layout values, removes the
	/// board sprites, calls deinit, resets every static flag and reference that the next Awake,
	/// Start and init depend on, and then either loads LoadingScene itself or leaves that to
	/// TestQuitEnd.
	/// </summary>
	public static void TestQuit(){
		c_util.G_LOG(" game_state "+game.define.GAME_STATE.CURRENT_STATE);
		IngameUI_L.SetActive(false);
		IngameUI_R.SetActive(false);
		IngameUI_C.SetActive(false);
		IngameUI_CARD.SetActive(false);

		// Restores the default board origin and spacing: 185, 155 in the old layout and 105, 135
		// in the new, with spacing 12 by 10.
		CardCommon.START_POS_X = 185;
		CardCommon.START_POS_Y = 155;
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			CardCommon.START_POS_X = 105;
			CardCommon.START_POS_Y = 135;
		}

		CardCommon.CARD_SPACE_WIDTH = 12;
		CardCommon.CARD_SPACE_HEIGHT = 10;
		
		c_util.RemoveSprite(spDeckSlot);
		c_util.RemoveSprite(spCard);
		c_util.RemoveSprite(spFlbackCard);
		c_util.RemoveSprite(spCardDeck);
		c_util.RemoveSprite(spCardEffect);
		c_util.RemoveSprite(DeckCard.goDeckCardEffect);
		
		// deinit reads m_cardDataArr, m_cardData, m_depthManager, m_cardMapData and
		// C_comboTextWindow, so it must run before the lines below set those to null.
		deinit();
		
		// isFirst true makes the next init rebuild the managers and windows instead of reusing
		// them.
		isFirst = true;
		clickindex = -1;
		clicknum = -1;
		clickcolor = null;
		m_holdnum = -1;
		m_holdnum2 = -1;
		m_holdClick = -1;

		nextswingindex = -1;
		
		_x = 0;
		_y = 0;
		_z = 0;
		cardDeckZ = -250;
		INGAME_STATE = 0;
		
		m_cardDeck = 0;
		
		isCardMove = false;
		mouseDown = false;
		isClick = false;
		playLock = false;
		playKey = false;
		
		b_hold = false;
		b_hold2 = false;
		b_finish = false;
		b_undo = false;
		b_twinundo = false;
		m_undoIdx = -1;
		m_undoNum = -1;
		m_obstacleIdx = -1;
		b_itemPlay = false;
		b_ItemPlaying = false;
		b_GameStop = false;
		b_PopupClick = false;
		b_PopupItemBuy = false;
		b_CpoupState = false;
		b_ConnectpoupState = false;
		b_buybomb = false;
		b_plusCard = false;
		b_ClearDelayTime = false;
	
		m_card= null;
		spCardName = null;
		spMapCards = null;
		spMapCardIcon = null;
		spFlBack = null;
		spCardNum = null;
		spCardColor = null;
		spHold = null;
		spHold2 = null;
		spHoldLock = null;
		spHoldLock2 = null;
		
		CardMotion.IS_PLAYING_MOTION = false;
		game.define.GLOBAL_SM.bShowpopup = false;
		game.define.GLOBAL_SM.bShowIngamepopup = false;
		
		m_cardData = null;
		m_cardDataArr = null;
		m_cardDataArrdefult = null;
		m_cardLayer = null;
		m_cardMapData = null;
		C_alarmWindow =null;
		
		m_depthManager = null;
		C_gameMannager = null;
		// With C_gameData null, the next Start builds a new GameData and calls init.
		C_gameData= null;
	
		hatEffect = null;
		m_holdCard = null;
		m_batchCard = null;
		
		b_buyJoker = false;
		b_Popup = false;
		b_FinishPopup = false;
		b_StartPopup = false;
		b_friendAlarm = false;
		b_cardAlarm = false;

		spIngameBG = null;
		C_pointerArrow = null;
		background_black = null;
		b_SlidePopup = false;
		b_FailBuyItem = false;
		bInGameItemBuy = false;
		b_Halloween_Event = false;

		s_util = null;
		C_cardMotion = null;
		spJewel = null;
		
		// These lists are created once with the class, so they are cleared rather than nulled.
		spremainshuffle.Clear();
		RemainShuffleAniPrefab.Clear();
		_RemainShuffleAni.Clear();
		_remaincardIdx.Clear();
		_remaincardX.Clear();
		_remaincardY.Clear();
		_remainScore.Clear();
		
		spAddCard.Clear();
		
		game.define.GLOBAL_SM.n_Christmas_Sub_Star = 0;
		game.define.GLOBAL_SM.n_Christmas_Sub_Combo = 0;
		game.define.GLOBAL_SM.str_Christmas_Reward_type = null;
		game.define.GLOBAL_SM.n_Christmas_Reward_amount = 0;
		game.define.GLOBAL_SM.n_Christmas_Reward_index = 0;
		if (game.define.GLOBAL_SM.ChristmasSubMission != null) {
			game.define.GLOBAL_SM.ChristmasSubMission.Clear();
		}
		game.define.GLOBAL_SM.ChristmasSubMission = null;
		
		c_util.G_LOG(" testquit "+b_retry+" m_PopupCode "+m_PopupCode);
		// Only the default code -1 loads LoadingScene here, after destroying the tk2d camera,
		// unloading unused assets and collecting garbage. Other codes wait for TestQuitEnd.
		if(m_PopupCode == -1){
			DestroyObject(GameObject.Find("tk2dCamera"));
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			Application.LoadLevelAdditive("LoadingScene");
		}
		b_retry = false;
	}
	
	/// <summary>
	/// Second half of a deferred quit. It destroys the camera and frees memory in every case, loads
	/// LoadingScene unless a retry was requested, and sets m_PopupCode back to -1.
	/// </summary>
	public static void TestQuitEnd(){
		DestroyObject(GameObject.Find("tk2dCamera"));
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		c_util.G_LOG("  TestQuitEnd    "+b_retry);
		if(!b_retry){
			Application.LoadLevelAdditive("LoadingScene");
		}
		m_PopupCode = -1;
	}
	
	/// <summary>
	/// Coroutine that yields until the given load finishes, logging before and after.
	/// </summary>
	private  System.Collections.IEnumerator WaitForQuit(AsyncOperation async){
		c_util.G_LOG(" wait for quit ");
		yield return async;
		c_util.G_LOG("Loading complete");
	}
	
	
	/// <summary>
	/// Runs init once per level: C_gameData is null only on the first Start after TestQuit. The
	/// background music then starts if enabled.
	/// </summary>
	void Start () {
		c_util.G_LOG("Game");
		if(C_gameData == null){
			c_util.G_LOG("  new ");
			C_gameData = new GameData();
			string PLAY_DATA = null;
			if(game.define.GLOBAL_SM.strMapData == null){
			    PLAY_DATA = "1^1^1^99^0^0^0^0/3^1^1^99^0^0^0^0/5^1^1^99^0^0^0^0/7^1^1^99^0^0^0^0/9^1^1^99^0^0^0^0/11^1^1^99^0^0^0^0/13^1^1^99^0^0^0^0/15^1^1^99^0^0^0^0/15^3^1^99^0^0^0^0/13^3^1^99^8^5^0^0/11^3^1^99^0^0^0^0/9^3^1^1^0^0^0^0/7^3^1^1^0^0^1^0/5^3^1^99^0^0^0^0/3^3^1^99^8^5^0^0/1^3^1^99^0^0^0^0/1^5^1^99^0^0^0^0/1^7^1^99^0^0^0^0/3^5^1^99^0^0^0^0/3^7^1^99^0^0^0^0/5^5^1^99^0^0^0^0/5^7^1^99^0^0^0^0/7^5^1^1^0^0^0^0/7^7^1^99^0^0^0^0/9^5^1^1^0^0^0^0/9^7^1^99^0^0^0^0/11^5^1^99^0^0^0^0/11^7^1^99^0^0^0^0/13^5^1^99^0^0^0^0/13^7^1^99^0^0^0^0/15^5^1^99^0^0^0^0/15^7^1^99^0^0^0^0";
			} else {
				PLAY_DATA = game.define.GLOBAL_SM.strMapData;
			}
			
			// The login state decides the final map string. When logged in and online, strMapData
			// (GAME_START's map) is used; otherwise (a guest, or a start queued offline with no
			// reply) the level table's map_data is used, replacing the value picked above.
			if (game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.bNetConn) {
				PLAY_DATA = game.define.GLOBAL_SM.strMapData;
			} else {
				PLAY_DATA = c_xmlLoad.gameInfoObj[game.define.GLOBAL_SM.select_level - 1]["map_data"];
			}
			// MAGIC_TOOL_IID supplies the item codes that init turns into GameData flags.
			init(game.define.GLOBAL_SM.select_level, PLAY_DATA, game.define.GAME_STATE.MAGIC_TOOL_IID);
		}
		
		if (game.define.GLOBAL_SM.BG_ON) {
			AudioController.Play (SOUND_TYPE.INGAME_BGM);
		}
	}
	
	/// <summary>
	/// Sets up a level from a map string. On the first call it creates the managers and windows; on
	/// later calls it runs deinit instead. It then parses the map, stacks the face-down sprites,
	/// fills the deck, applies item and shop flags, and builds jokers, the first open card, the
	/// cards, missions, hold slots and popups. The order matters because later steps read flags and
	/// data set by earlier ones.
	/// </summary>
	public void init(int _level , string _cardMapStr, int[] _itemData =null)
	{
		m_cardDataStr = _cardMapStr;
		// Objects made in this branch are reused on later calls until TestQuit sets isFirst back
		// to true.
		if (isFirst)
		{
			m_cardData = new CardData();
			
			bgSetting();
			if (m_cardMapData == null)
			{
				m_cardMapData = new Dictionary<object, object>();
			}
			
			if (C_alarmWindow == null)
			{
				C_alarmWindow = new AlarmWindow();
			}
			
			if (m_depthManager==null)
			{
				m_depthManager = new CardDepthManager(m_cardLayer);
			}
			
			if (C_gameMannager ==null)
			{	
				C_gameMannager= new GameManager(this);
			}

			C_shuffleCard= new ShuffleCard();
			C_scoreGaugeWindow = new ScoreGaugeWindow();
			C_undoWindow = new UndoBtnWindow();
			C_comboTextWindow = new ComboTextWindow();
			C_shuffleChangeBtn= new ShuffleChangeBtn();
			
			C_itemApplyEffect= new ItemApplyEffect();
			C_addCardEffect= new AddCardEffect();
			C_remainShuffleEffect = new RemainShuffleEffect();
		    C_remainJokerEffect = new RemainJokerEffect();
			C_bestcomboEffect = new BestComboEffect();
			C_itemUseEffect = new ItemUseEffect();
			C_specialCardEffect = new SpecialCardEffect(); 
			C_messageWindow = new MessageWindow();
			C_poolManager = new PoolManager();
			C_flipoverUtil = new FlipoverUtil(null);

			// The text-combo system starts from GameData's current combo, so C_gameData must
			// already exist; Start creates it before calling init.
			if(game.define.CONST_VALUE.COMBO_TEXT_SYSTEM){
				C_comboTextSystem = new ComboTextSystem();
				C_comboTextSystem.init(C_gameData.getcombo());
			}

			isFirst = false;

			if(game.define.CONST_VALUE.HAT_OBSTACLE){
				hatEffect = new HatEffectController();
			}

			if(game.define.CONST_VALUE.NEXT_CARD_SKILL){
				m_NextCard = new NextCard();
				m_NextCard.init();
			}
		} else {
			deinit();
		}
		// Runs on both paths, so the combo gauge and rabbit are re-initialised for every level.
		comboSystemSetting();
		
		// The map is parsed twice from the same string: m_cardDataArr becomes the working layout,
		// and the second list is searched only by getcard.
		m_cardDataArr= MapParser.MapdataParsing(_cardMapStr);
		m_cardDataArrdefult= MapParser.MapdataParsing(_cardMapStr);
		
		for(int i=0 ; i <= m_cardDataArr.Count ;i++)
		{
			spMapCards = new GameObject[i];
			spMapCardIcon = new GameObject[i];
			spCardNum = new List<int>();
			spCardName = new List<string>();
			spCardColor = new List<string>();
			spFlBack = new GameObject[i];
		}
		
		// Four face-down sprites, each 3 scaled units higher and one unit deeper in z than the
		// last. The top one, i = 3, sits at y 79 + 9 and z -4, which gives the deck a stacked
		// look.
		for (int i = 0;i < 4;i++){
			if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
				spFlBack[i] = c_util.LoadSprite(4,"christmas_card_back");
			} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
				spFlBack[i] = c_util.LoadSprite(5,"patrick_skin_back");
			} else {
				spFlBack[i] = c_util.LoadSprite(0,"Obj_card_flbackcard");
			}

			spFlBack[i].transform.parent = GameObject.Find("cardsetting").transform;
			if (game.define.CONST_VALUE.UI_UX_CHANGE) {
				spFlBack[i].transform.position = new Vector3(Screen.width/2, 79f*game.define.CONST_VALUE.SCALE_Y + i * 3 * game.define.CONST_VALUE.SCALE_Y, -1f-i);
			} else {
				spFlBack[i].transform.position = new Vector3(Screen.width/2+80f*game.define.CONST_VALUE.SCALE_X, 79f*game.define.CONST_VALUE.SCALE_Y + i * 3 * game.define.CONST_VALUE.SCALE_Y, -1f-i);
			}
			
			spFlBack[i].name = " FlbackCard " + i;
		}
		
		
		
		// GameData receives the layout and level before the deck is filled; shuffleCardSetting and
		// cardSetting later draw numbers from that deck.
		C_gameData.init(m_cardDataArr , _level);
		
		C_gameData.initCardDeck();
		
		// Leaves m_card as an empty list, reusing the existing instance when there is one, ready
		// for cardSetting to fill.
		for (int i=0;i <= m_cardDataArr.Count;i++){
			if (m_card!=null){
				m_card.Clear();
			}
			if (m_card == null) {
				m_card= new List<CardData>();
			}
		}
		
		
		
		
		// Fresh placeholders for the held card and the last clicked card.
		m_holdCard = new CardData();
		m_batchCard = new CardData();
		
		// Item codes: 1 adds shuffle cards, 2 adds a second joker, 3 sets the score multiplier, 4
		// adds the social cards. Codes of 0 or below and unknown codes are ignored.
		if (_itemData != null && _itemData.Length > 0) {
			for (int i = 0; i < _itemData.Length; i++)
			{
				if (_itemData[i] > 0)
				{
					switch (  _itemData[i]  ) {
					case 1: C_gameData.m_IsShuffleCardAdd = true;
						break;
					case 2: C_gameData.m_IsJokerCardAdd = true;
						break;
					case 3: C_gameData.m_IsMultiply = true;
						break;
					case 4:
						c_util.G_LOG("  333 ");
						C_gameData.m_IsSocialCardItem = true;
						break;
					}
				}
			}
		}
		
		// Copies shop purchases into GameData. holdCardAreaSetting reads m_IsHoldPlus and
		// itemUseEffect reads m_IsScoreUp, so this must come before both.
		ShopItemSetting();
		
		C_gameMannager.init();
		// joklerCardSetting reads m_IsJokerCardAdd from the item loop above, and
		// shuffleCardSetting takes the first open card from the deck filled by initCardDeck.
		joklerCardSetting();
		shuffleCardSetting();
		
		txtSetting();
		// cardSetting fills m_card, spMapCards and the parallel lists that mouseClick indexes, so
		// clicks only find cards after this runs.
		cardSetting();
		
		missionInfoSetting();
		missionInfoSetting();
		holdCardAreaSetting();
		
		C_alarmWindow.init();
		C_scoreGaugeWindow.init(SolitaireStorage.getStarScoreData(_level));
		C_undoWindow.init(false);
		C_jokerWindow.init();
		C_gameData.LastGame_Level = _level;
		
		C_messageWindow.init();
		
		// A pending Christmas reward shows its slide popup instead of the normal start message.
		if(game.define.GLOBAL_SM.str_Christmas_Reward_type != null){
			b_SlidePopup = true ;
			c_pop.GetComponent<scPopup>().DrawChristmasIngame();
		}else{
			gamestartPopup();
		}
		
		pointerExposeSetting();

		if(game.define.CONST_VALUE.HAT_OBSTACLE){
			hatEffect.gameReset();
		}

		// Records the starting deck size for the next-card skill.
		if(game.define.CONST_VALUE.NEXT_CARD_SKILL){
			m_NextCard._totalShuffle = C_gameData.m_cardDeck.Count;
		}
        c_util.G_LOG("5555555555555555");
	}

	/// <summary>
	/// Runs after the start popup closes: it plays the item effects, refreshes card activation and
	/// redraws the jewel count.
	/// </summary>
	private void MessageOut(){
		itemUseEffect();
		SolitaireUtil.CardActivationEfffect();	
		topJewelSetting();
	}

	/// <summary>
	/// Copies the purchased flag of each shop item into GameData for this level.
	/// </summary>
	private void ShopItemSetting(){
		C_gameData.m_IsHighlight = game.define.SHOP.SHOP_PURCHASED[ game.define.SHOP.HIGHLIGHT ];
		C_gameData.m_IsLifeUp = game.define.SHOP.SHOP_PURCHASED[ game.define.SHOP.LIFEUP ];
		C_gameData.m_IsCoinUp = game.define.SHOP.SHOP_PURCHASED[ game.define.SHOP.COINUP ];
		C_gameData.m_IsFlip = game.define.SHOP.SHOP_PURCHASED[ game.define.SHOP.FLIP ];
		C_gameData.m_IsScoreUp = game.define.SHOP.SHOP_PURCHASED[ game.define.SHOP.SCOREUP ];
		C_gameData.m_IsHoldPlus = game.define.SHOP.SHOP_PURCHASED[ game.define.SHOP.HOLD_PLUS ];
		
	}

	/// <summary>
	/// Creates the combo gauge and rabbit windows once and re-initialises them each level. Players
	/// below max level 4 do not see the rabbit.
	/// </summary>
	private void comboSystemSetting(){
		if(C_comboGaugeWindow == null){
			C_comboGaugeWindow = new ComboGaugeWindow();
		}
		if(C_ComboRabitWindow == null){
			C_ComboRabitWindow = new ComboRabitWindow();
		}
		C_comboGaugeWindow.init();
		C_ComboRabitWindow.init();
        if(game.define.GLOBAL_SM.max_level < 4){
			IngameUI_R_Rabit.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the opening message with this level's mission data and sets the game state to
	/// GAME_START. clickIngamePopup checks that state to ignore the give-up button while the
	/// opening message is shown.
	/// </summary>
	public static void gamestartPopup(){
		List<int> _missionInfoData = SolitaireStorage.getMissionData(C_gameData.m_currLevel);
		C_messageWindow.gamestartMessagePopup(_missionInfoData);
		game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
	}

	/// <summary>
	/// Creates the joker window. This runs only on init's first-call path, and init later calls
	/// C_jokerWindow.init on every call.
	/// </summary>
	private void bgSetting(){
		C_jokerWindow = new JokerWindow();
		
	}
	
	/// <summary>
	/// Records an exit failure, saves the log, ends the game and pauses the mission timer if the
	/// window exists.
	/// </summary>
	private void ClickExit(Event e){
		C_gameData .m_FailCode = GameCommon.MISSION_FAIL_EXIT;
		s_util.LogDataSave();
		Solitaire.gameControler.gameEnd();

		if(C_missionInfoWindow ){
			C_missionInfoWindow.pauseTimer();
		}
	}
	/// <summary>
	/// Builds the two hold slots. The second slot's lock is hidden only when the hold-plus item was
	/// bought, which is the condition mouseClick also checks.
	/// </summary>
	private void holdCardAreaSetting(){
		C_holdCardWindow = new HoldCardWindow();
		C_holdCardWindow.init();
		if(C_gameData.m_IsHoldPlus){
			spHoldLock2.SetActive(false);
		}
	}
	
	/// <summary>
	/// Builds the mission window from this level's mission data and subscribes timeMissionFail to
	/// its fail event. With no mission data the window is created but not initialised.
	/// </summary>
	private void missionInfoSetting(){
		C_gameData.m_missionData = SolitaireStorage.getMissionData(C_gameData.m_currLevel);
		C_missionInfoWindow = new MissionInfoWindow();
		C_missionInfoWindow.missionFailEvent +=new MissionInfoWindow.missionFaildeleget(timeMissionFail);
		if(C_gameData.m_missionData!= null)
		{
			C_missionInfoWindow.init(C_gameData.m_missionData);
		}
		
		//subMission
		C_SubMissionInfoWindow = new SubMissionInfoWindow();
		
	}

	/// <summary>
	/// Unsubscribes first, so a time failure is handled once even if the window raises the event
	/// again. Delegate removal matches on target and method, so the new delegate instance removes
	/// the one added earlier.
	/// </summary>
	private void timeMissionFail(){
		C_missionInfoWindow.missionFailEvent -=new MissionInfoWindow.missionFaildeleget(timeMissionFail);
		missionFail(GameCommon.MISSION_FAIL_TIME);
	}
	
	/// <summary>
	/// Set while a mission-clear check or a failure waits on its delay. mouseClick, clickItem and
	/// clickIngamePopup all return early while it is set.
	/// </summary>
	public static bool b_ClearDelayTime = false;
	
	/// <summary>
	/// Blocks input, then runs SolitaireUtil's delayed mission check on this component, because
	/// coroutines need a MonoBehaviour to run on.
	/// </summary>
	public void WaitCheckMissionClear(float _sec){
		b_ClearDelayTime = true;
		StartCoroutine(s_util.WaitCheckMissonClear(_sec));
	}
	
	/// <summary>
	/// Blocks input for _sec seconds, then reports the failure through missionFail.
	/// </summary>
	public void WaitMissionFail(float _sec,int _type){
		b_ClearDelayTime = true;
		StartCoroutine(WaitGameMissionFail(_sec,_type));
	}
	
	public System.Collections.IEnumerator WaitGameMissionFail(float _sec, int _type){
		yield return new WaitForSeconds (_sec);
		b_ClearDelayTime = false;
		missionFail(_type);
	}
	
	/// <summary>
	/// Stores the fail code, sets the matching GAME_STATE and opens a popup. Codes 0 (time) and 2
	/// (empty deck) first offer a continue popup and fall back to game over when it returns false;
	/// 1 and 3 go straight to game over; 5 (bomb) always offers a continue. Any other code only
	/// sets m_FailCode.
	/// </summary>
	public static void missionFail(int _type){
		C_gameData.m_FailCode = _type;
		switch(_type){
			case 0:
				c_util.G_LOG("Time Over");
				// A fail state, as the other cases set theirs, so the loading scene posts the result
				// (GAME_STATE has none for time: the lobby's fail popup shows the score line).
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_FAIL_SCORE;
				if(C_messageWindow.continueTimeMessagePopup()){
				}else{
					C_messageWindow.gameoverMessagePopup();
				}
				break;
			
			case 1:
				c_util.G_LOG("Combo Fail");
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_FAIL_COMBO;
				C_messageWindow.gameoverMessagePopup();
				break;

			case 2:					
				c_util.G_LOG(" card Empty ");
				c_util.G_LOG("Card Empty");
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_FAIL_CARD_EMPTY;
				if(C_messageWindow.continueMessagePopup(false)){
				}else{
					C_messageWindow.gameoverMessagePopup();
				}
				break;

			case 3:
				c_util.G_LOG("Score Fail");
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_FAIL_SCORE;
				C_messageWindow.gameoverMessagePopup();
				break;

			case 5:
				c_util.G_LOG("Bomb Fail");
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_FAIL_BOMB;
				C_messageWindow.continueMessagePopup(true);
				break;
		}

	}
	
	/// <summary>
	/// Reuses the first joker through reinit when it already exists. The second joker and its
	/// sprite are made only when the joker item was used; the sprite sits 3 scaled units above the
	/// first joker and half a unit deeper in z, so the two look stacked.
	/// </summary>
	private void joklerCardSetting(){
		
		if (C_jokerCard != null)
		{
			C_jokerCard.reinit();
		}
		else{
			C_jokerCard = new JokerCard();
			
		}
		
		if (C_gameData.m_IsJokerCardAdd)
		{
			C_jokerCard2 = new JokerCard();
			if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
				spJoker2 = c_util.LoadSprite(4,"christmas_card_red_14");
			} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
				spJoker2 = c_util.LoadSprite(5,"patrick_red_14");
			} else {
				spJoker2 = c_util.LoadSprite(0,"Obj_card_red_14");
			}
			spJoker2.transform.parent = GameObject.Find("cardsetting").transform;
			
			if (game.define.CONST_VALUE.UI_UX_CHANGE) {
				spJoker2.transform.position = new Vector3(Screen.width/2+165f*game.define.CONST_VALUE.SCALE_X, 53f*game.define.CONST_VALUE.SCALE_Y, -10.5f);
			} else {
				spJoker2.transform.position = new Vector3(Screen.width/2+245f*game.define.CONST_VALUE.SCALE_X, 53f*game.define.CONST_VALUE.SCALE_Y, -10.5f);
			}
			spJoker2.name = " JokerCard2 ";	
		}
	}
	
	/// <summary>
	/// Clears the previous level's board state before a new layout is loaded. It removes depth
	/// entries, drops both jokers, empties the card map so addCard can add the same MapData keys
	/// again, and resets the combo text to 0. Nothing happens when the old layout is empty.
	/// </summary>
	public static void deinit()
	{
		if(m_cardDataArr.Count > 0 ){
			for (int i =0;i < m_cardDataArr.Count;i++){
				float z = m_cardData.m_posZ;
				m_depthManager.removeChild(m_cardData, (int)z);
			}
			
			C_jokerCard = null;
			C_jokerCard2 = null;
			
			m_cardMapData.Clear();
			
			C_comboTextWindow.comboSetting(0);
		}
	}
	
	/// <summary>
	/// Cleared at the start of each nextCard and by TestQuit.
	/// </summary>
	public static bool b_plusCard = false;

	
	/// <summary>
	/// Draws the next card from the deck onto the open slot. It returns early when the deck is
	/// empty or an item is in use. Otherwise it changes the open card, updates combo, hint arrow
	/// and mission state, shows removable-card effects against the previous open card, refreshes
	/// the face-down stack and recomputes highlights.
	/// </summary>
	public static void nextCard(Event _e ,bool _isRemoveAbleCheck = true){
		c_util.G_LOG("nextCard");
		b_plusCard = false;
		
		// The snapshot keeps the open value from before the draw, so removeAbleCardEffect can
		// compare the old card with the board.
		C_beforShuffleCard = new ShuffleCard();
		C_beforShuffleCard.init(
			0,
			0,0,C_beforShuffleCard.m_type,C_shuffleCard.m_value,false,false
			);
		
		if(C_gameData.m_cardDeck.Count <= 0){
			return;
		}
		
		if(SolitaireUtil.CheckItemUseing()){
			return;
		}
		
		// With the next-card skill on, the value already prepared in m_NextCard is drawn;
		// otherwise 0 lets ShuffleCardChange pick a random number.
		ShuffleCardChange(0, null, false, game.define.CONST_VALUE.NEXT_CARD_SKILL ? m_NextCard.n_NextCardNum : 0);
		
		C_gameData.addCombo(true);
		pointerExposeSetting();
		s_util.CheckMissonClear();

		if(_isRemoveAbleCheck){
			SolitaireUtil.removeAbleCardEffect(C_beforShuffleCard);
		}
		
		if (C_gameData.m_cardDeck.Count == 0){
			spFlbackCard.SetActive(false);
		}
		// The face-down stack is refreshed after the draw so it matches the smaller deck.
		FlbackCardDeck();

		if(game.define.CONST_VALUE.NEXT_CARD_SKILL && game.define.GLOBAL_SM.Patrick_Event && game.define.GLOBAL_SM.bPatrick_Skin_Card ){
			m_NextCard.PatrickDay_Skill_Random();
		}

		// Highlights are cleared and recomputed because the open card's number changed.
		SolitaireUtil.removeHighlight();

		SolitaireUtil.highlightCardCheck();
	}

	/// <summary>
	/// Shows the face-down stack for the remaining deck: four sprites above 5 cards, three at 4,
	/// two at 3, one at 2 and none at 1.
	/// </summary>
	public static void FlbackCardDeck(){
		if (C_gameData.m_cardDeck.Count > 5){
			for (int i = 0; i < 4; i ++){
				spFlBack[i].SetActive(true);
			}
		} else if (C_gameData.m_cardDeck.Count == 4){
			for (int i = 0; i < 3; i ++){
				spFlBack[i].SetActive(true);
			}
			spFlBack[3].SetActive(false);
		} else if (C_gameData.m_cardDeck.Count == 3){
			for (int i = 0; i < 2; i ++){
				spFlBack[i].SetActive(true);
			}
			spFlBack[3].SetActive(false);
			spFlBack[2].SetActive(false);
		} else if (C_gameData.m_cardDeck.Count == 2){
			for (int i = 1; i < 4; i ++){
				spFlBack[i].SetActive(false);
			}
			spFlBack[0].SetActive(true);
		} else if(C_gameData.m_cardDeck.Count == 1){
			for (int i = 0; i < 4; i ++){
				spFlBack[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Places event cards into the layout, then creates the CardData, depth entry, map entry and
	/// sprite of each layout card and fills the parallel lists. Finally it sets each sprite's layer
	/// by whether the card is active, and refreshes the labels.
	/// </summary>
	private void cardSetting(){
		// Halloween_Pro is a percent: Random.Range(0,100) returns 0 to 99, so a value of 30
		// converts one card in 30 of 100 games.
		if (game.define.GLOBAL_SM.Halloween_Event && game.define.GLOBAL_SM.bLogin && UnityEngine.Random.Range(0,100) < game.define.GLOBAL_SM.Halloween_Pro ) {
			List<int> _RandomInt = new List<int>();
			for(int _i = 0 ; _i < m_cardDataArr.Count ; _i ++)
			{
				// Candidates are non-mission cards whose obstacle is 0 or outside the listed
				// codes. The three event passes each exclude 1 to 19 plus a different pair of 144,
				// 145 and 146.
				switch(m_cardDataArr[_i].obstacle)
				{
				case 0:
					if(m_cardDataArr[_i].mission == 0){
						_RandomInt.Add(_i);
					}
					
					break;
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 145:
				case 146:
					break;
				default:
					if(m_cardDataArr[_i].mission == 0){
						_RandomInt.Add(_i);
					}
					
					break;
				}
				
			}
			if(_RandomInt.Count > 0){
				// One random candidate becomes the Halloween card. b_Halloween_Event later
				// triggers the event sound when the start popup closes.
				m_cardDataArr[_RandomInt[UnityEngine.Random.Range(0,_RandomInt.Count)]].obstacle = CardCommon.OBSTACLE_HALLOWEEN_CARD;
				b_Halloween_Event = true;
			}
		}

		if(game.define.GLOBAL_SM.Thanks_Event && game.define.GLOBAL_SM.bLogin ){
			List<int> _RandomInt = new List<int>();
			for(int _i = 0 ; _i < m_cardDataArr.Count ; _i ++)
			{
				switch(m_cardDataArr[_i].obstacle)
				{
				case 0:
					if(m_cardDataArr[_i].mission == 0){
						_RandomInt.Add(_i);
					}
					
					break;
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 144:
				case 146:
					break;
				default:
					if(m_cardDataArr[_i].mission == 0){
						_RandomInt.Add(_i);
					}
					
					break;
				}
				
			}
			// The number of Thanksgiving cards is capped by the candidates: asking for 5 with 3
			// candidates places 3.
			int _thanksCardAmount = game.define.GLOBAL_SM.Thanks_Card_Amount;
			if(game.define.GLOBAL_SM.Thanks_Card_Amount > _RandomInt.Count){
				_thanksCardAmount = _RandomInt.Count;
			}
			// A pick that is already a Thanksgiving card is retried by stepping i back. The cap
			// above keeps the amount within the candidate count, so the loop can finish.
			for(int i = 0; i < _thanksCardAmount; i++ ){
				int _index = UnityEngine.Random.Range(0,_RandomInt.Count);
				
				if(m_cardDataArr[_RandomInt[_index]].obstacle!= CardCommon.OBSTACLE_THANKS_CARD ){
					m_cardDataArr[_RandomInt[_index]].obstacle = CardCommon.OBSTACLE_THANKS_CARD;
				}else{
					i--;
				}
				b_Thanks_Event = true;
			}
		}

		// The Patrick event places one card, and only when the event gives a positive in-game card
		// count.
		if (game.define.GLOBAL_SM.Patrick_Event && game.define.GLOBAL_SM.bLogin && game.define.GLOBAL_SM.Patrick_InGame_Card > 0) {
			List<int> _RandomInt = new List<int>();
			for(int _i = 0 ; _i < m_cardDataArr.Count ; _i ++)
			{
				switch(m_cardDataArr[_i].obstacle)
				{
				case 0:
					if(m_cardDataArr[_i].mission == 0){
						_RandomInt.Add(_i);
					}
					
					break;
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
				case 19:
				case 144:
				case 145:
					break;
				default:
					if(m_cardDataArr[_i].mission == 0){
						_RandomInt.Add(_i);
					}
					
					break;
				}
				
			}

			if(_RandomInt.Count > 0){
				m_cardDataArr[_RandomInt[UnityEngine.Random.Range(0,_RandomInt.Count)]].obstacle = CardCommon.OBSTACLE_PATRICK_CARD;
			}
			
		}
		
		// Two branches that differ only in where the value comes from. A fixed layout value is
		// used as given; a random value is chosen when GameManager.addCard builds the CardData and
		// is then removed from the deck pool.
		for(int i =0 ; i < m_cardDataArr.Count ; i++)
		{
			if(m_cardDataArr[i].value != CardCommon.CARD_NUMBER_RANDOM){
				// addCard, the depth entry and m_card are filled first, because the sprite name
				// below uses the new CardData's color.
				m_cardData = C_gameMannager.addCard(m_cardDataArr[i]);
				m_depthManager.addChild(m_cardData, m_cardDataArr[i].z);
				addCard(m_cardDataArr[i],m_cardData);
				m_card.Add(m_cardData);
				string _cardName = null;
				
				// Without the flip item, cards marked evert == 1 show a back sprite; the back
				// depends on the event obstacle and then the skin. With the flip item every card
				// shows its face.
				if (!C_gameData.m_IsFlip)
				{
					if(m_cardDataArr[i].evert == 1){
						if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
							_cardName = "Obj_card_Halloween_back";
						}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
							_cardName = "Obj_card_thxgiving_back";
						}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
							_cardName = "3clover_back";
							// A Patrick in-game card count of 4 switches the clover back and leaf
							// icon to their four-leaf versions.
							if (game.define.GLOBAL_SM.Patrick_InGame_Card == 4) {
								_cardName = "4clover_back";
							}
						}else if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
							_cardName = "christmas_card_back";
						} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
							_cardName = "patrick_skin_back";
						} else {
							_cardName = "Obj_card_flbackcard";
						}
					}
					else
					{
						if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
							_cardName = "Obj_card_Halloween_"+m_cardDataArr[i].value;
						}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
							_cardName = "Obj_card_thxgiving_"+m_cardDataArr[i].value;
						}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
							_cardName = "green_"+m_cardDataArr[i].value;
						}else if(game.define.GLOBAL_SM.Christmas_Card_Skin){
							_cardName = "christmas_card_"+m_cardData.m_cardColor+m_cardDataArr[i].value;
						} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
							_cardName = "patrick_"+m_cardData.m_cardColor+m_cardDataArr[i].value;
						} else {
							_cardName = "Obj_card_"+m_cardData.m_cardColor+m_cardDataArr[i].value;
						}
						
					}
				}
				else
				{
					if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
						_cardName = "Obj_card_Halloween_"+m_cardDataArr[i].value;
					}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
						_cardName = "Obj_card_thxgiving_"+m_cardDataArr[i].value;
					}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
						_cardName = "green_"+m_cardDataArr[i].value;
					}else if(game.define.GLOBAL_SM.Christmas_Card_Skin){
						_cardName = "christmas_card_"+m_cardData.m_cardColor+m_cardDataArr[i].value;
					} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
						_cardName = "patrick_"+m_cardData.m_cardColor+m_cardDataArr[i].value;
					} else {
						_cardName = "Obj_card_"+m_cardData.m_cardColor+m_cardDataArr[i].value;
					}
				}
				
				// spCardName always stores the face name, even for cards drawn face down.
				if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
					spCardName.Add("Obj_card_Halloween_"+m_cardDataArr[i].value);
				}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
					spCardName.Add("Obj_card_thxgiving_"+m_cardDataArr[i].value);
				}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
					spCardName.Add("green_"+m_cardDataArr[i].value);
				}else if(game.define.GLOBAL_SM.Christmas_Card_Skin){
					spCardName.Add("christmas_card_"+m_cardData.m_cardColor+m_cardDataArr[i].value);
				}else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
					spCardName.Add("patrick_"+m_cardData.m_cardColor+m_cardDataArr[i].value);
				} else {
					spCardName.Add("Obj_card_"+m_cardData.m_cardColor+m_cardDataArr[i].value);
				}
				// The atlas index follows the same order as the name: event obstacle first, then
				// skin.
				if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
					spMapCards[i] = c_util.LoadSprite(2,_cardName);
				}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
					spMapCards[i] = c_util.LoadSprite(3,_cardName);
				} else if (m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
					spMapCards[i] = c_util.LoadSprite(5,_cardName);
				} else if (game.define.GLOBAL_SM.Christmas_Card_Skin){
					spMapCards[i] = c_util.LoadSprite(4,_cardName);
				} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
					spMapCards[i] = c_util.LoadSprite(5,_cardName);
				} else {
					spMapCards[i] = c_util.LoadSprite(0,_cardName);
				}
				spMapCards[i].transform.parent = GameObject.Find("cardsetting").transform;
				c_util.CardPosition(spMapCards[i], (float)m_cardDataArr[i].x, (float)m_cardDataArr[i].y, (float)m_cardDataArr[i].z);
				spMapCards[i].name = "card_"+i+"_num_"+m_cardDataArr[i].value;
				
				// Face-up Patrick cards get a leaf icon as a child sprite, so it moves and is
				// layered with the card.
				if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD && m_cardDataArr[i].evert == 0){
					string _cardName1 = "icon_3leave";
					if (game.define.GLOBAL_SM.Patrick_InGame_Card == 4) {
						_cardName1 = "icon_4leave";
					}
					spMapCardIcon[i] = c_util.LoadSprite(5,_cardName1);
					spMapCardIcon[i].transform.parent = spMapCards[i].transform;
					spMapCardIcon[i].transform.localPosition = new UnityEngine.Vector3(-15,34,-0.2f);
				}
				
				spCardNum.Add(m_cardDataArr[i].value);
				spCardColor.Add(m_cardData.m_cardColor);
				
			}else if( m_cardDataArr[i].value ==CardCommon.CARD_NUMBER_RANDOM){
				m_cardData = C_gameMannager.addCard(m_cardDataArr[i]);
				m_depthManager.addChild(m_cardData, m_cardDataArr[i].z);
				addCard(m_cardDataArr[i],m_cardData);
				m_card.Add(m_cardData);
				string _cardName = null;
				
				if (!C_gameData.m_IsFlip)
				{
					if(m_cardDataArr[i].evert == 1){
						if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
							_cardName = "Obj_card_Halloween_back";
						}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
							_cardName = "Obj_card_thxgiving_back";
						}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
							_cardName = "3clover_back";
							if (game.define.GLOBAL_SM.Patrick_InGame_Card == 4) {
								_cardName = "4clover_back";
							}
						}else if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
							_cardName = "christmas_card_back";
						} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
							_cardName = "patrick_skin_back";
						} else {
							_cardName = "Obj_card_flbackcard";
						}
					}
					else
					{
						if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
							_cardName = "Obj_card_Halloween_"+m_cardData.m_value.ToString();
						}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
							_cardName = "Obj_card_thxgiving_"+m_cardData.m_value.ToString();
						}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
							_cardName = "green_"+m_cardData.m_value.ToString();
						}else if(game.define.GLOBAL_SM.Christmas_Card_Skin){
							_cardName = "christmas_card_"+m_cardData.m_cardColor+m_cardData.m_value.ToString();
						} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
							_cardName = "patrick_"+m_cardData.m_cardColor+m_cardData.m_value.ToString();
						} else {
							_cardName = "Obj_card_"+m_cardData.m_cardColor+m_cardData.m_value.ToString();
						}
					}
				}
				else
				{
					if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
						_cardName = "Obj_card_Halloween_"+m_cardData.m_value.ToString();
					}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
						_cardName = "Obj_card_thxgiving_"+m_cardData.m_value.ToString();
					}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
						_cardName = "green_"+m_cardData.m_value.ToString();
					}else if(game.define.GLOBAL_SM.Christmas_Card_Skin){
						_cardName = "christmas_card_"+m_cardData.m_cardColor+m_cardData.m_value.ToString();
					} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
						_cardName = "patrick_"+m_cardData.m_cardColor+m_cardData.m_value.ToString();
					} else {
						_cardName = "Obj_card_"+m_cardData.m_cardColor+m_cardData.m_value.ToString();
					}
				}
				
				if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
					spCardName.Add("Obj_card_Halloween_"+m_cardData.m_value.ToString());
				}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
					spCardName.Add("Obj_card_thxgiving_"+m_cardData.m_value.ToString());
				}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
					spCardName.Add("green_"+m_cardData.m_value.ToString());
				}else if(game.define.GLOBAL_SM.Christmas_Card_Skin){
					spCardName.Add("christmas_card_"+m_cardData.m_cardColor+m_cardData.m_value.ToString());
				}else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
					spCardName.Add("patrick_"+m_cardData.m_cardColor+m_cardData.m_value.ToString());
				} else {
					spCardName.Add("Obj_card_"+m_cardData.m_cardColor+m_cardData.m_value.ToString());
				}
				if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_HALLOWEEN_CARD ){
					spMapCards[i] = c_util.LoadSprite(2,_cardName);
				}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_THANKS_CARD ){
					spMapCards[i] = c_util.LoadSprite(3,_cardName);
				}else if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD ){
					spMapCards[i] = c_util.LoadSprite(5,_cardName);
				} else if (game.define.GLOBAL_SM.Christmas_Card_Skin){
					spMapCards[i] = c_util.LoadSprite(4,_cardName);
				} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
					spMapCards[i] = c_util.LoadSprite(5,_cardName);
				} else {
					spMapCards[i] = c_util.LoadSprite(0,_cardName);
				}
				c_util.CardPosition(spMapCards[i], (float)m_cardDataArr[i].x, (float)m_cardDataArr[i].y, (float)m_cardDataArr[i].z);
				spMapCards[i].name = "card_"+i+"_num_"+m_cardData.m_value.ToString();
				spMapCards[i].transform.parent = GameObject.Find("cardsetting").transform;
				
				if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD && m_cardDataArr[i].evert == 0){
					string _cardName1 = "icon_3leave";
					if (game.define.GLOBAL_SM.Patrick_InGame_Card == 4) {
						_cardName1 = "icon_4leave";
					}
					spMapCardIcon[i] = c_util.LoadSprite(5,_cardName1);
					spMapCardIcon[i].transform.parent = spMapCards[i].transform;
					spMapCardIcon[i].transform.localPosition = new UnityEngine.Vector3(-15,34,-0.2f);
				}
				
				spCardNum.Add(m_cardData.m_value);
				spCardColor.Add(m_cardData.m_cardColor);
				// Removes the chosen number from the deck pool, so random layout cards and draws
				// share one supply.
				C_gameData.removeCardNum(m_cardData.m_value);
				
			}
			
		}
		
		// Runs after every card exists, because CheckCardActivation looks at the cards around each
		// position, so an early card's state can depend on cards added later.
		for(int i = 0; i < m_cardDataArr.Count; i ++){
			spMapCards[i] = c_util.CardLayerSprite(spMapCards[i], SolitaireUtil.CheckCardActivation(m_cardDataArr[i].x, m_cardDataArr[i].y, m_cardDataArr[i].z));
			if(m_cardDataArr[i].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD && m_cardDataArr[i].evert == 0){
				spMapCardIcon[i] = c_util.CardLayerSprite(spMapCardIcon[i], SolitaireUtil.CheckCardActivation(m_cardDataArr[i].x, m_cardDataArr[i].y, m_cardDataArr[i].z));
			}
		}
		
		txtSetting();
	}
	
	
	/// <summary>
	/// Turns a mouse press into a game action. After the block-flag checks it hit-tests every card
	/// on the board and picks the topmost one under the pointer. A hit card gets ClickOn. With no
	/// card hit, the press is tested against the deck, open slot, joker and hold slot zones.
	/// </summary>
	private void mouseClick(){

		c_util.G_LOG(" b_finish "+b_finish+" b_itemPlay "+b_itemPlay+" b_GameStop "+b_GameStop);
		c_util.G_LOG(" GLOBAL_SM.bShowpopup "+game.define.GLOBAL_SM.bShowpopup+" b_PopupClick   "+b_PopupClick+"  b_ItemPlaying "+b_ItemPlaying +" b_SlidePopup "+b_SlidePopup);
		
		if(spLog.activeSelf){
			spLog.GetComponentInChildren<UILabel>().text =  "M i : "+b_itemPlay+" p : "+b_PopupClick;
		}
		// Each flag means an animation, item, popup or delayed check is in progress, and a click
		// then does nothing.
		if(b_finish){
			return;
		}
		
		if(b_itemPlay){
			return;
		}
		
		if(b_GameStop){
			return;
		}
		
		if(b_PopupClick){
			return;
		}
		
		if(b_ItemPlaying){
			return;
		}
		
		if(b_SlidePopup){
			return;
		}
		
		if(b_ClearDelayTime){
			return;
		}
		
		c_util.G_LOG(" mouseClick ");
		float _mouseX = 0;
		float _mouseY = 0;
		float _z = 0;
		int _num = 0;
		int _obstacle = 0;
		int _loopNum = 0;
		string _color = null;
		
		if((!game.define.GLOBAL_SM.bShowpopup )&& m_cardDataArr!=null)
		{
			
			_mouseX = Input.mousePosition.x;
			_mouseY = Input.mousePosition.y;
			
			for(int i =0 ; i < m_cardDataArr.Count; i ++)
			{
				if (m_cardDataArr[i]!=null)
				{
					// Horizontal bounds of card i. Its centre is (x + 1) × W/2 + START_POS_X +
					// CARD_SPACE_WIDTH × x + FIX_X, all scaled. With scale 1, FIX_X 0, start 185
					// and spacing 12, a card at x = 2 is centred at 1.5W + 209, where W is
					// CARD_WIDTH.
					float _cardXmin = (m_cardDataArr[i].x+1) * (CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2) + CardCommon.START_POS_X*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_SPACE_WIDTH*game.define.CONST_VALUE.SCALE_X * m_cardDataArr[i].x+ game.define.CONST_VALUE.FIX_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					float _cardXmax = (m_cardDataArr[i].x+1) * (CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2) + CardCommon.START_POS_X*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_SPACE_WIDTH*game.define.CONST_VALUE.SCALE_X * m_cardDataArr[i].x+ game.define.CONST_VALUE.FIX_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					
					// The vertical bounds use CARD_Y_MAX - y, so a larger grid y places the card
					// lower on screen, while mouse y grows upward.
					float _cardYmin = (CardCommon.CARD_Y_MAX - m_cardDataArr[i].y) * (CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2) + CardCommon.START_POS_Y*game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_SPACE_HEIGHT*game.define.CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX - m_cardDataArr[i].y) - CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
					float _cardYmax = (CardCommon.CARD_Y_MAX - m_cardDataArr[i].y) * (CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2) + CardCommon.START_POS_Y*game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_SPACE_HEIGHT*game.define.CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX - m_cardDataArr[i].y) + CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
					
					// A card wins when its negated z is below the best so far, which starts at 0.
					// Among overlapping hits the card with the largest z wins, and a card with z
					// of 0 or less can never be picked.
					float _cardZ = -m_cardDataArr[i].z;
					// Removed cards stay in the list but cannot be hit.
					if(m_card[i].m_isbRemove){
						continue;
					}
					
					
					if(_cardXmin < _mouseX && _mouseX < _cardXmax && _cardYmin < _mouseY && _mouseY < _cardYmax && _z > _cardZ){
						_z = _cardZ;
						_num = spCardNum[i];
						_obstacle = m_cardDataArr[i].obstacle;
						_loopNum = i;
						_color = spCardColor[i];
					}
				}
			}
			
			clicknum = _num;
			clickindex = _loopNum;
			clickcolor = _color;
			
			// _num is still 0 when no card was hit, so the press goes on to the deck and slot
			// zones.
			if(_num == 0){
				if(SolitaireUtil.CheckItemUseing()){
					return;
				}
				
				//nextCard
				float _nextCardXmin = 0f;
				float _nextCardXmax = 0f;
				float _nextCardYmin = 0f;
				float _nextCardYmax = 0f;
				float _deckCardXmin = 0f;
				float _deckCardXmax = 0f;
				float _deckCardYmin = 0f;
				float _deckCardYmax = 0f;
				
				if(game.define.CONST_VALUE.UI_UX_CHANGE){
					_nextCardXmin = Screen.width/2+88f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_nextCardXmax = Screen.width/2+88f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					
					_deckCardXmin = Screen.width/2 - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_deckCardXmax = Screen.width/2 + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
				}else{
					_nextCardXmin = Screen.width/2+168f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_nextCardXmax = Screen.width/2+168f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					
					_deckCardXmin = Screen.width/2+80f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_deckCardXmax = Screen.width/2+80f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
				}
				

				_nextCardYmin = 50f*game.define.CONST_VALUE.SCALE_Y - CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				_nextCardYmax = 50f*game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				
				_deckCardYmin = 79f*game.define.CONST_VALUE.SCALE_Y - CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				_deckCardYmax = 79f*game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				
				// The open-slot zone is checked before the deck zone, and both call nextCard. When
				// x is in the open-slot zone but y is outside it, the deck zone is not tried.
				if(_nextCardXmin < _mouseX && _mouseX < _nextCardXmax){
					if(_nextCardYmin < _mouseY && _mouseY < _nextCardYmax){
						nextCard(null);
					}
				}else if(_deckCardXmin < _mouseX && _mouseX < _deckCardXmax){
					if(_deckCardYmin < _mouseY && _mouseY < _deckCardYmax){
						nextCard(null);
					}
				}
				
				//jokerCard
				float _joker1Xmin = 0f;
				float _joker1Xmax = 0f;
				float _joker1Ymin = 0f;
				float _joker1Ymax = 0f;
				float _joker2Xmin = 0f;
				float _joker2Xmax = 0f;
				float _joker2Ymin = 0f;
				float _joker2Ymax = 0f;
				
				//HoldCard
				float _hold1Xmin = 0f;
				float _hold1Xmax = 0f;
				float _hold1Ymin = 0f;
				float _hold1Ymax = 0f;
				float _hold2Xmin = 0f;
				float _hold2Xmax = 0f;
				float _hold2Ymin = 0f;
				float _hold2Ymax = 0f;
				
				if(game.define.CONST_VALUE.UI_UX_CHANGE){
					_joker1Xmin = Screen.width/2+165f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_joker1Xmax = Screen.width/2+165f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					
					_hold1Xmin = Screen.width/2-164f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_hold1Xmax = Screen.width/2-164f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					
					_hold2Xmin = Screen.width/2-87f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_hold2Xmax = Screen.width/2-87f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
				}else{
					_joker1Xmin = Screen.width/2+245f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_joker1Xmax = Screen.width/2+245f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					
					_hold1Xmin = Screen.width/2-84f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_hold1Xmax = Screen.width/2-84f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					
					_hold2Xmin = Screen.width/2-7f*game.define.CONST_VALUE.SCALE_X - CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
					_hold2Xmax = Screen.width/2-7f*game.define.CONST_VALUE.SCALE_X + CardCommon.CARD_WIDTH*game.define.CONST_VALUE.SCALE_X/2;
				}
				
				
				_joker1Ymin = 50f*game.define.CONST_VALUE.SCALE_Y - CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				_joker1Ymax = 50f*game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				
				_joker2Ymin = 50f*game.define.CONST_VALUE.SCALE_Y - CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				_joker2Ymax = 50f*game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				
				_hold1Ymin = 50f*game.define.CONST_VALUE.SCALE_Y - CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				_hold1Ymax = 50f*game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				
				_hold2Ymin = 50f*game.define.CONST_VALUE.SCALE_Y - CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				_hold2Ymax = 50f*game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_HEIGHT*game.define.CONST_VALUE.SCALE_Y/2;
				
				// A press on the joker zone reaches C_jokerCard only while a joker sprite is
				// showing. With no second joker, the first must be active; with one, the second or
				// else the first must be active.
				if (_joker1Xmin < _mouseX && _mouseX < _joker1Xmax){
					if (_joker1Ymin < _mouseY && _mouseY < _joker1Ymax ){
						if (spJoker2 == null){
							if (spJoker.activeSelf){
								C_jokerCard.ClickOn();
							}
						} else if (spJoker2.activeSelf){
							C_jokerCard.ClickOn();
						}
						else if (spJoker.activeSelf){
							C_jokerCard.ClickOn();
						}
					}
				}
				else if (_hold1Xmin < _mouseX && _mouseX < _hold1Xmax){
					// Hold slot 1 works while its lock is hidden. Storing is refused on the first
					// open card (history size 1) and on a joker; taking the card back shows the
					// lock, so each slot can be used once per level.
					if (_hold1Ymin < _mouseY && _mouseY < _hold1Ymax && !spHoldLock.activeSelf){
						if (!b_hold){
							if (C_gameMannager.getShuffleCardHistorySize() == 1){
								return;
							}
							if (C_shuffleCard.m_value == CardCommon.CARD_NUMBER_JOKER){
								return;
							}
							CardMotion.IS_PLAYING_MOTION = false;
							m_holdClick = 0;
							C_holdCardWindow.m_holdAreaArr[0].ClickOn();
							b_hold = true;
						} else {
							m_holdClick = 0;
							C_holdCardWindow.m_holdAreaArr[0].m_holdCard.ClickOn();
							spHoldLock.SetActive(true);
							b_hold = false;
						}
					}
				}
				else if (_hold2Xmin < _mouseX && _mouseX < _hold2Xmax){
					// Hold slot 2 follows the same rules but also needs the hold-plus purchase.
					if (_hold2Ymin < _mouseY && _mouseY < _hold2Ymax && C_gameData.m_IsHoldPlus && !spHoldLock2.activeSelf){
						if (!b_hold2){
							if (C_gameMannager.getShuffleCardHistorySize() == 1){
								return;
							}
							if (C_shuffleCard.m_value == CardCommon.CARD_NUMBER_JOKER){
								return;
							}
							CardMotion.IS_PLAYING_MOTION = false;
							m_holdClick = 1;
							C_holdCardWindow.m_holdAreaArr[1].ClickOn();
							b_hold2 = true;
						} else {
							m_holdClick = 1;
							C_holdCardWindow.m_holdAreaArr[1].m_holdCard.ClickOn();
							spHoldLock2.SetActive(true);
							b_hold2 = false;
						}
					}
				}
				
				
			}else{
				// Records the clicked card's grid position, sends it ClickOn and remembers it as
				// m_batchCard.
				if(!m_card[_loopNum].m_isbRemove){
					_x = m_cardDataArr[_loopNum].x;
					_y = m_cardDataArr[_loopNum].y;
					Game._z = m_cardDataArr[_loopNum].z;
					
					isClick = true;
					m_card[_loopNum].ClickOn();
					m_batchCard = m_card[_loopNum];
				}
			}
		}
		
	}
	/// <summary>
	/// Handles the in-game item and shop buttons by tag. With no item in use, an unlocked item with
	/// a count above 0 is armed; at 0 the buy popup is queued. With an item in use, pressing that
	/// same item cancels it and runs the mission check again. The jewel-plus button is handled in
	/// both modes.
	/// </summary>
	private void clickItem( GameObject _obj){

		c_util.G_LOG(" b_finish "+b_finish+" b_itemPlay "+b_itemPlay+" b_GameStop "+b_GameStop+"   b_ItemPlaying  "+b_ItemPlaying);
		c_util.G_LOG(" GLOBAL_SM.bShowpopup "+game.define.GLOBAL_SM.bShowpopup+" b_PopupClick   "+b_PopupClick +"   b_SlidePopup "+b_SlidePopup);
		
		if(spLog.activeSelf){
			spLog.GetComponentInChildren<UILabel>().text =  "I i : "+b_itemPlay+" p : "+b_PopupClick;
		}

		if(b_finish){
			return;
		}

		if(b_itemPlay){
			return;
		}
		
		if(b_GameStop){
			return;
		}
		
		if(game.define.GLOBAL_SM.bShowpopup){
			return;
		}

		if(b_PopupClick){
			return;
		}

		if(b_ItemPlaying){
			return;
		}
		
		if(b_SlidePopup){
			return;
		}
		
		if(b_ClearDelayTime){
			return;
		}

		string tagName = _obj.tag;
		if(!SolitaireUtil.CheckItemUseing()){
			if (tagName.Equals("item_hammer")) {
					// Pressing an item during the item tutorial ends the tutorial arrow.
					if(bIngameTuto){
						DrawTutoItemArrow();
					}
					// Items below their unlock level do nothing. buyitemIdx is set before the
					// count check, so the queued buy popup knows which item to sell.
					if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[0] ){

						game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[0];
						if (C_gameData.m_hammerItemNum > 0) {
							C_gameData.m_IsHammerItem = true;
							itemActive ();
							SolitaireUtil.CardActivationEfffect ();
							SolitaireUtil.removeHighlight();
							SolitaireUtil.highlightCardCheck(true);
						} else {
							b_PopupClick = true;
							game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_ITEMBUYPOPUP);
						}
					}
			}
			
			if (tagName.Equals("item_wand")) {
				if(bIngameTuto){
					DrawTutoItemArrow();
				}
				if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[1] ){
					game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[1];
					if (C_gameData.m_numberChangeItemNum > 0) {
						C_gameData.m_IsNumberChangeItem = true;
						itemActive ();
						SolitaireUtil.CardActivationEfffect ();
						SolitaireUtil.removeHighlight();
						SolitaireUtil.highlightCardCheck(true);
					} else {
						b_PopupClick = true;
						game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_ITEMBUYPOPUP);						
					}
				}
			}
			
			if (tagName.Equals("item_mag")) {
				if(bIngameTuto){
					DrawTutoItemArrow();
				}
				if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[2] ){
					game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[2];
					if (C_gameData.m_magnetItemNum > 0) {
						C_gameData.m_IsMagnetItem = true;
						itemActive ();
						SolitaireUtil.CardActivationEfffect ();
						SolitaireUtil.removeHighlight();
						SolitaireUtil.highlightCardCheck(true);
					} else {
						b_PopupClick = true;
						game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_ITEMBUYPOPUP);
					}
				}		
			}
			// Opens the friend-help alarm; b_PopupClick blocks board clicks until the popup clears
			// it.
			if (tagName.Equals ("Ingame_friend")) {
				b_PopupClick = true;
				C_alarmWindow.C_flFriendHelpAlarm.mouseClick();
			}
			if (tagName.Equals ("Ingame_joker")) {
				b_PopupClick = true;
				// Price slot 3 is checked against the decoded jewel count. The purchase runs only
				// while the joker window's buy button is showing; without enough jewels the jewel
				// shop is queued.
				if(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.INGAME_ITEM_PRICE[3]){
					b_ClockState = true;
					c_util.G_LOG(" Ingame_joker "+C_jokerWindow.btn_buyjoker.activeSelf+" b_joker  "+b_joker);
					if(C_jokerWindow.btn_buyjoker.activeSelf){
						game.define.GLOBAL_SM.buyitemIdx =  14;
						c_pop.GetComponent<scPopup>().clickInGameItemUse();
					}
				}else{
					game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_JEWELSHOP);
				}
			}
			if (tagName.Equals ("Ingame_pluscard")) {
				c_util.G_LOG(" Play Ingame Pluscard ");
				b_PopupClick = true;
				b_ClockState = true;
				// The state is set back to GAME_START before buying extra cards.
				game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
				if(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.INGAME_ITEM_PRICE[4]){
					game.define.GLOBAL_SM.buyitemIdx =  15;
					c_pop.GetComponent<scPopup>().clickInGameItemUse();
					SolitaireUtil.CardActivationEfffect ();
				}else{
					game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_JEWELSHOP);
				}
			}
			
			if (tagName.Equals ("Ingame_undo")) {
				b_PopupClick = true;
				b_ClockState = true;
				if(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.INGAME_ITEM_PRICE[5]){

					game.define.GLOBAL_SM.buyitemIdx =  16;
					c_pop.GetComponent<scPopup>().clickInGameItemUse();
				}else{
					game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_JEWELSHOP);
				}
			}
			
			// Opens the options popup and pauses the timer cards.
			if (tagName.Equals ("Finish")) {
				b_PopupClick = true;
				b_ClockState = true;
				c_pop.GetComponent<scPopup>().DrawOptionpopup();
			}
		}else{
			if(tagName.Equals ("item_hammer")){
				if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[0] ){
					game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[0];
					if(C_gameData.m_hammerItemNum > 0 && C_gameData.m_IsHammerItem){
						C_gameData.m_IsHammerItem = false;
						itemActive ();
						SolitaireUtil.CardActivationEfffect ();
						SolitaireUtil.removeHighlight();
						SolitaireUtil.highlightCardCheck(false);
						s_util.CheckMissonClear();
					}
				}
			}
			if(tagName.Equals ("item_wand")){
				if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[1] ){
					game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[1];
					if(C_gameData.m_numberChangeItemNum > 0 && C_gameData.m_IsNumberChangeItem){
						C_gameData.m_IsNumberChangeItem = false;
						itemActive ();
						SolitaireUtil.CardActivationEfffect ();
						SolitaireUtil.removeHighlight();
						SolitaireUtil.highlightCardCheck(false);
						s_util.CheckMissonClear();
					}
				}
			}
			if(tagName.Equals ("item_mag")){
				if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[2] ){
					game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[2];
					if(C_gameData.m_magnetItemNum > 0 && C_gameData.m_IsMagnetItem){
						C_gameData.m_IsMagnetItem = false;
						itemActive ();
						SolitaireUtil.CardActivationEfffect ();
						SolitaireUtil.removeHighlight();
						SolitaireUtil.highlightCardCheck(false);
						s_util.CheckMissonClear();
					}
				}
			}
		}
		
		// The jewel shop can be opened whether or not an item is in use.
		if (tagName.Equals ("jewel_plus")) {
			b_ClockState = true;
			game.define.GLOBAL_SM.popupSequence.Add (game.define.GAME_STATE.POPUP_JEWELSHOP);
		}
	}

	/// <summary>
	/// Handles buttons on the continue and fail popups. The block flags, including both
	/// bomb-purchase flags, stop repeated presses while a purchase or popup is running. Give-up
	/// leaves the level, bomb-buy starts the purchase, plus-card buys cards or opens the jewel
	/// store, and each item button arms the item or slides the popup away when none is owned.
	/// </summary>
	private void clickIngamePopup(GameObject _obj){
		string tagName = _obj.tag;
		c_util.G_LOG("  tag    "+tagName);
		c_util.G_LOG(" b_finish "+b_finish+" b_itemPlay "+b_itemPlay+" b_GameStop "+b_GameStop
		             +" b_PopupClick "+b_PopupClick+"  b_buybomb "+b_buybomb+"  b_ItemPlaying "+b_ItemPlaying+" b_SlidePopup "+b_SlidePopup);
		
		if(spLog.activeSelf){
			spLog.GetComponentInChildren<UILabel>().text =  "P i : "+b_itemPlay+" p : "+b_PopupClick+" s "+b_CpoupState;
		}
		
		
		
		if(b_PopupClick){
			return;
		}
		
		if(b_CpoupState){
			return;
		}
		
		if(b_ClearDelayTime){
			return;
		}
		
		if(b_buybomb){
			return;
		}

		if(bBombBuy){
			return;
		}
		
		if(tagName.Equals ("Ingame_p_giveup")){
			// Give-up is ignored while the state is still GAME_START, which is the state
			// gamestartPopup sets.
			if(game.define.GAME_STATE.CURRENT_STATE == game.define.GAME_STATE.GAME_START){
				return;
			}
			b_PopupClick = true;
			b_GameStop = false;
			// Code 1 makes TestQuit skip the scene load; TestQuitEnd finishes it later.
			m_PopupCode = 1;
			C_messageWindow.C_messageContinue.onTryQuit();

			TestQuit();
		}
		
		if(tagName.Equals ("Ingame_p_bombbuy")){
			// The bomb can be bought only while the game is stopped and nothing is loading. Both
			// flags are set before the purchase call, so a second press is refused.
			if(!b_GameStop){
				return;
			}
			
			if(b_buybomb){
				return;
			}
			
			if (!game.define.GLOBAL_SM.bLoading) {
				b_buybomb = true;
				bBombBuy = true;
				
				b_PopupClick = true;
				c_util.G_LOG(" boom buy "+EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
				c_pop.GetComponent<scPopup>().clickInGameItemBomb();
			}
			
		}
		
		if (tagName.Equals ("Ingame_pluscard")) {
			c_util.G_LOG("  Ingame_pluscard  ");
			b_PopupClick = true;
			if(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt) >= game.define.SHOP.INGAME_ITEM_PRICE[4]){
				b_GameStop = false;
				game.define.GLOBAL_SM.buyitemIdx =  15;
				c_pop.GetComponent<scPopup>().clickInGameItemUse();
			}else{
				// Not enough jewels: the continue popup closes and the jewel store opens instead.
				C_messageWindow.C_messageContinue.closePopup();
				game.define.GLOBAL_SM.bShowpopup = false;
				c_pop.GetComponent<scPopup>().DrawJewelStorepopup();
				b_GameStop = false;
			}
		}
		
		
		if(tagName.Equals ("item_hammer")){
			game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[0];
			// With the item owned, the continue popup closes, the dim background is hidden, timers
			// resume and the item is armed. Without it, the popup slides out and b_FailBuyItem
			// records the failed use.
			if(C_gameData.m_hammerItemNum > 0){
				C_messageWindow.C_messageContinue.closePopup();
				b_SlidePopup = false;
				b_ClockState = false;
				background_black.SetActive(false);
				C_gameData.m_IsHammerItem = true;
				itemActive ();

			}else{
				b_PopupClick = true;
				b_FailBuyItem = true;
				c_util.InGamepopupCloseAniStart(C_messageWindow.C_messageContinue.ContinuePopup,true);
				
				b_SlidePopup = true;
			}
			b_GameStop = false;
		}
		
		if(tagName.Equals ("item_wand")){
			game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[1];
			if(C_gameData.m_numberChangeItemNum > 0){
				C_messageWindow.C_messageContinue.closePopup();
				b_SlidePopup = false;
				b_ClockState = false;
				background_black.SetActive(false);
				C_gameData.m_IsNumberChangeItem = true;
				itemActive ();
			}else{
				b_PopupClick = true;
				b_FailBuyItem = true;
				c_util.InGamepopupCloseAniStart(C_messageWindow.C_messageContinue.ContinuePopup,true);
				
				b_SlidePopup = true;
			}
			b_GameStop = false;
		}
		
		if(tagName.Equals ("item_mag")){
			game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[2];
			if(C_gameData.m_magnetItemNum > 0){
				C_messageWindow.C_messageContinue.closePopup();
				b_SlidePopup = false;
				b_ClockState = false;
				background_black.SetActive(false);
				C_gameData.m_IsMagnetItem = true;
				itemActive ();
			}else{
				b_PopupClick = true;
				c_util.G_LOG(" mag == 0 ");
				b_FailBuyItem = true;
				c_util.InGamepopupCloseAniStart(C_messageWindow.C_messageContinue.ContinuePopup,true);
				
				b_SlidePopup = true;
			}
			b_GameStop = false;
		}
	}

	/// <summary>
	/// Handles the tag "level2" button: it sets the star gauge to 3, marks any Halloween or
	/// Thanksgiving event as played in-game, sets the Halloween count to 1 and shows the success
	/// popup.
	/// </summary>
	private void clickSpeed( GameObject _obj){
		c_util.G_LOG(" clickSpeed ");
		string tagName = _obj.tag;
		if(tagName.Equals ("level2")){
			c_util.G_LOG("  tag    "+tagName);
			C_scoreGaugeWindow.m_currStarPoint = 3;
			if(game.define.GLOBAL_SM.Halloween_Event){
				game.define.GLOBAL_SM.bHalloween_InGame = true;
			}
			if(game.define.GLOBAL_SM.Thanks_Event){
				game.define.GLOBAL_SM.bThanks_InGame = true;
			}
			game.define.GLOBAL_SM.Halloween_In_Count = 1;
			C_messageWindow.gamesuccessMessagePopup();
		}
	}

	/// <summary>
	/// Shows or removes the pulsing hint animation on each of the three item buttons to match
	/// GameData's armed flags. An armed item's animation is destroyed and rebuilt, so it restarts
	/// from the beginning. Turning the hammer or magnet off also clears b_GameStop; turning the
	/// wand off does not.
	/// </summary>
	public static void itemActive(){
		if(C_gameData.m_IsHammerItem){
			if(ItemHammerAniPrefab != null){
				DestroyObject(_ItemHammerAni);
				c_util.RemoveSprite(ItemHammerAniPrefab);
				ItemHammerAniPrefab = null;
			}
			
			if(ItemHammerAniPrefab == null){
				ItemHammerAniPrefab = c_util.LoadSmoothMoves("e_item_hint");
				ItemHammerAniPrefab.layer = 8;
				ItemHammerAniPrefab.transform.parent = spitem_hammer.transform;
				ItemHammerAniPrefab.transform.localPosition = new Vector3(41f,-43f,-2f);
				ItemHammerAniPrefab.transform.localScale = new Vector3(1f,1f,1f);
				_ItemHammerAni = ItemHammerAniPrefab.GetComponent<SmoothMoves.BoneAnimation> ();
				_ItemHammerAni.CrossFade ("e_item_hint_n");
				
			}		
		}else if(!C_gameData.m_IsHammerItem){
			if(ItemHammerAniPrefab != null){
				DestroyObject(_ItemHammerAni);
				c_util.RemoveSprite(ItemHammerAniPrefab);
				ItemHammerAniPrefab = null;
			}
			b_GameStop = false;
		}
		
		if(C_gameData.m_IsMagnetItem){
			if(ItemMagAniPrefab != null){
				DestroyObject(_ItemMagAni);
				c_util.RemoveSprite(ItemMagAniPrefab);
				ItemMagAniPrefab = null;
			}
			
			if(ItemMagAniPrefab == null){
				ItemMagAniPrefab = c_util.LoadSmoothMoves("e_item_hint");
				ItemMagAniPrefab.layer = 8;
				ItemMagAniPrefab.transform.parent = spitem_mag.transform;
				ItemMagAniPrefab.transform.localPosition = new Vector3(41f,-43f,-2f);
				ItemMagAniPrefab.transform.localScale = new Vector3(1f,1f,1f);
				_ItemMagAni = ItemMagAniPrefab.GetComponent<SmoothMoves.BoneAnimation> ();
				_ItemMagAni.CrossFade("e_item_hint_n");
				
			}			
		}else if(!C_gameData.m_IsMagnetItem){
			if(ItemMagAniPrefab != null){
				DestroyObject(_ItemMagAni);
				c_util.RemoveSprite(ItemMagAniPrefab);
				ItemMagAniPrefab = null;
			}
			b_GameStop = false;
		}
		
		if(C_gameData.m_IsNumberChangeItem){
			if(ItemWandAniPrefab != null){
				DestroyObject(_ItemWandAni);
				c_util.RemoveSprite(ItemWandAniPrefab);
				ItemWandAniPrefab = null;
			}
			
			if(ItemWandAniPrefab == null){
				ItemWandAniPrefab = c_util.LoadSmoothMoves("e_item_hint");
				ItemWandAniPrefab.layer = 8;
				ItemWandAniPrefab.transform.parent = spitem_wand.transform;
				ItemWandAniPrefab.transform.localPosition = new Vector3(41f,-43f,-2f);
				ItemWandAniPrefab.transform.localScale = new Vector3(1f,1f,1f);
				_ItemWandAni = ItemWandAniPrefab.GetComponent<SmoothMoves.BoneAnimation> ();

				_ItemWandAni.CrossFade ("e_item_hint_n");
			}
		}else if(!C_gameData.m_IsNumberChangeItem){
			if(ItemWandAniPrefab != null){
				DestroyObject(_ItemWandAni);
				c_util.RemoveSprite(ItemWandAniPrefab);
				ItemWandAniPrefab = null;
			}
		}
	}
	
	/// <summary>
	/// Compares the deepest layout z, starting from 0, with the clicked sprite's depth. With a
	/// largest z of 3, SCALE_X 1 and a clicked sprite at local z -3, 3 ≤ 3 returns true. clickindex
	/// must be a valid index.
	/// </summary>
	public static bool deptSprite(){
		
		float _z = 0;
		for (int i = 0;i < m_cardDataArr.Count;i ++){
			if (_z < m_cardDataArr[i].z){
				_z = m_cardDataArr[i].z;
			}
		}
		if (_z * game.define.CONST_VALUE.SCALE_X <= -(spMapCards[clickindex].transform.localPosition.z)){
			c_util.G_LOG("    OKOKOK   ");
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Removes the card's sprite, and first its leaf icon when it is a Patrick card that has one.
	/// </summary>
	public static void removesprite(int _idx){
		if(m_cardDataArr[_idx].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD && spMapCardIcon[_idx] != null ){
			c_util.RemoveSprite(spMapCardIcon[_idx]);
		}
		c_util.RemoveSprite(spMapCards[_idx]);
	}
	
	/// <summary>
	/// Performs the same removal as removesprite.
	/// </summary>
	public static void removespriteData(int _idx){
		if(m_cardDataArr[_idx].obstacle ==CardCommon.OBSTACLE_PATRICK_CARD && spMapCardIcon[_idx] != null ){
			c_util.RemoveSprite(spMapCardIcon[_idx]);
		}
		c_util.RemoveSprite(spMapCards[_idx]);
	}
	
	/// <summary>
	/// Dictionary.Add throws on a key that is already present, so each MapData can be added once
	/// until deinit clears the map.
	/// </summary>
	private void addCard(object _cardData,CardData _card){
		m_cardMapData.Add(_cardData, _card);
	}
	/// <summary>
	/// The indexer throws KeyNotFoundException for a MapData that was never added.
	/// </summary>
	public CardData getCard(object _cardData){
		CardData _card = m_cardMapData[_cardData] as CardData;
		c_util.G_LOG(" getcard    "+_card);
		return _card;
	}
	
	
	/// <summary>
	/// Picks the first open card. Playing levels 1, 2, 4, 11 or 16 for the first time (selected
	/// equals max) gives a fixed opening value; any other case draws from the deck and stores it in
	/// m_cardDeck. A draw of 0 means the deck is empty, and nothing is placed.
	/// </summary>
	private void shuffleCardSetting(){
		int _ranNum = 0;

		if(game.define.GLOBAL_SM.select_level == 1 && game.define.GLOBAL_SM.max_level == 1 ){
			_ranNum = 7;
		}else if(game.define.GLOBAL_SM.select_level == 2 && game.define.GLOBAL_SM.max_level == 2){
			_ranNum = 2;
		}else if(game.define.GLOBAL_SM.select_level == 4 && game.define.GLOBAL_SM.max_level == 4){
			_ranNum = 13;
		}else if(game.define.GLOBAL_SM.select_level == 11 && game.define.GLOBAL_SM.max_level == 11){
			_ranNum = 13;
		}else if(game.define.GLOBAL_SM.select_level == 16 && game.define.GLOBAL_SM.max_level == 16){
			_ranNum = 3;
		}else{
			_ranNum = C_gameData.getCardNum();
			m_cardDeck = _ranNum;
		}
		
		if(_ranNum == 0){
			return;
		}

		C_shuffleCard.init(
			0,
			0,1,C_shuffleCard.m_type,_ranNum,false,false
		);
		
		// The first value starts the shuffle history that removeCardDeck, beforSuffleCardSetting
		// and the hold checks read.
		C_gameMannager.addShuffleCardHistory(C_shuffleCard.m_value);
		
		CardDeck(_ranNum);
		
		// The opening value is removed from the deck pool after its sprite is placed.
		C_gameData.removeCardNum(_ranNum);
		
		txtSetting();
	}
	
	/// <summary>
	/// Set when the draw was steered toward a board card. The extra deck entry is then removed at
	/// the end of ShuffleCardChange.
	/// </summary>
	public static bool bcheat = false;
	
	/// <summary>
	/// Sets the open card's next value, chosen in the first matching branch: a non-multi-life card
	/// takes its own value and color; _joker 1 makes a joker; a positive _skill gives that value
	/// with animation; a normal draw picks a deck number, possibly steered; the combo path takes a
	/// deck number without changing color. Then it updates highlights, history and alarms, animates
	/// the flip when _joker is 0 and removes the value from the deck pool.
	/// </summary>
	public static void ShuffleCardChange(int _joker = 0, CardData _card = null, bool _iscombo = false, int _skill = 0){
		uint _num = 0;
		if(_card !=null && !(_card is MultiLifeCard )){			
			shuffCardDataChange(_card.m_value, _card.m_cardColor);
		}else if(_joker == 1){
			shuffCardDataChange(CardCommon.CARD_NUMBER_JOKER, _card.m_cardColor);
			_num = (uint)CardCommon.CARD_NUMBER_JOKER;
		}else if(_skill > 0){
			_num = (uint)_skill;
			shuffCardDataChange((int)_num);
			txtSetting();
			if (game.define.GLOBAL_SM.EFF_ON) {
				AudioController.Play (SOUND_TYPE.INGAME_EFF22);
			}
			C_flipoverUtil.shufflecardFlipOver((int)_num);
			C_gameData.trunCountAdd(_card is MultiLifeCard ? true : false);
			m_NextCard.RemoveNextCard();
		}else if(!_iscombo){
			// Normal draw. A deck value of 0 means nothing to draw, and the method returns before
			// any state changes.
			_num = (uint)C_gameData.getCardNum();
			
			if (_num == 0){
				return;
			}
			
			int _ran = 50;
				
			bcheat = false;
			int _ranNum = UnityEngine.Random.Range(0,100);
			
			// A pending undo value replaces the random draw once, and m_undoNum then goes back to
			// -1.
			if (m_undoNum > 0) {
				_num = (uint)m_undoNum;
				m_undoNum = -1;
			}
			
			c_util.G_LOG("   ranNum "+_num + "  ran   "+_ranNum );
			// Draw assist. When the 0 to 99 roll is below 50 (half the time), Use_AddCard is
			// positive and the deck has 10 or fewer cards, the draw becomes one more or one less
			// than a random top-layer normal card, so it can be played.
			if(_ranNum < _ran && C_gameData.Use_AddCard > 0 && C_gameData.m_cardDeck.Count <= 10) {
				System.Collections.Generic.List<CardData> _cards = SolitaireUtil.getTopLayerNormalCardList();
				
				if(_cards.Count > 0){
					int _idx = UnityEngine.Random.Range(0,_cards.Count);
					_ranNum = UnityEngine.Random.Range(0,2);
					
					bcheat = true;
					
					if( _ranNum == 0 ){
						// Values wrap around: 13 + 1 becomes 1 and 1 - 1 becomes 13, so a top card
						// of 13 gives 1 or 12.
						_num =(uint)( _cards[_idx].m_value + 1 >= 14 ? 1 : _cards[_idx].m_value +1);
					}else{
						_num =(uint)( _cards[_idx].m_value - 1 == 0 ? 13 : _cards[_idx].m_value -1);
					}
					
				}					
			} 
			
			shuffCardDataChange((int)_num);
			txtSetting();
			if (game.define.GLOBAL_SM.EFF_ON) {
				AudioController.Play (SOUND_TYPE.INGAME_EFF22);
			}
			C_flipoverUtil.shufflecardFlipOver((int)_num);
			C_gameData.trunCountAdd(_card is MultiLifeCard ? true : false);
		}else{
			_num = (uint)C_gameData.getCardNum();
			C_gameData.addCombo(false);
			
			if (_num == 0){
				return;
			}
			
			C_shuffleCard.m_value = (int)_num;
			n_deckNum = (int)_num;
		}
		
		SolitaireUtil.highlightCardCheck();
		
		C_gameMannager.addShuffleCardHistory(C_shuffleCard.m_value);
		
		SolitaireUtil.CheckAlarmExpose();
		
		// Flip animation. A face-down copy moves from the deck for half of moveSpeed and turns to
		// 90°, edge-on. decktest then shows the face and finishes the turn on the open slot.
		// cardDeckZ drops by one, so each new copy sits at a lower z.
		if(_joker == 0){
			if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
				DeckCard.goDeckCardEffect = c_util.LoadSprite(4,"christmas_card_back");
			} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
				DeckCard.goDeckCardEffect = c_util.LoadSprite(5,"patrick_skin_back");
			} else {
				DeckCard.goDeckCardEffect = c_util.LoadSprite(0,"Obj_card_flbackcard");
			}
			
			DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;
			if (game.define.CONST_VALUE.UI_UX_CHANGE) {
				DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(Screen.width/2, 79f*game.define.CONST_VALUE.SCALE_Y, -1);
				DeckCard.goDeckCardEffect.transform.name = " effect card ";
				cardDeckZ--;
				HOTween.To(DeckCard.goDeckCardEffect.transform ,moveSpeed/2,
				           new TweenParms().Prop("position",new Vector3(Screen.width/2+44f*game.define.CONST_VALUE.SCALE_X, 65f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ))
				           .Prop("rotation", Quaternion.Euler(0f , 90f, 0f))
				           .Loops(1).OnComplete(decktest)
				           );
			} else {
				DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(Screen.width/2+80f*game.define.CONST_VALUE.SCALE_X, 79f*game.define.CONST_VALUE.SCALE_Y, -1);
				DeckCard.goDeckCardEffect.transform.name = " effect card ";
				cardDeckZ--;
				HOTween.To(DeckCard.goDeckCardEffect.transform ,moveSpeed/2,
				           new TweenParms().Prop("position",new Vector3(Screen.width/2+124f*game.define.CONST_VALUE.SCALE_X, 65f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ))
				           .Prop("rotation", Quaternion.Euler(0f , 90f, 0f))
				           .Loops(1).OnComplete(decktest)
				           );
			}
			
			
			
		}

		// Removes the drawn value from the deck pool; a steered draw then removes the last deck
		// entry, keeping the deck count the same as for a normal draw.
		C_gameData.removeCardNum((int)_num);

		if(bcheat){
			bcheat = false; 
			C_gameData.m_cardDeck.RemoveAt(C_gameData.m_cardDeck.Count-1);
		}
	}

	/// <summary>
	/// Second half of the draw flip, run when the first tween ends. It sets the face sprite for the
	/// new open value, starts edge-on at 270°, and turns to 360° while moving onto the open slot,
	/// with ease-in-out.
	/// </summary>
	public static void decktest(){
		
		if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
			DeckCard.goDeckCardEffect.GetComponentInChildren<tk2dSprite>().SetSprite("christmas_card_"+C_shuffleCard.m_cardColor+C_shuffleCard.m_value);
		} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			DeckCard.goDeckCardEffect.GetComponentInChildren<tk2dSprite>().SetSprite("patrick_"+C_shuffleCard.m_cardColor+C_shuffleCard.m_value);
		} else {
			DeckCard.goDeckCardEffect.GetComponentInChildren<tk2dSprite>().SetSprite("Obj_card_"+C_shuffleCard.m_cardColor+C_shuffleCard.m_value);
		}
		
		if (game.define.CONST_VALUE.UI_UX_CHANGE) {
			DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(Screen.width/2+44f*game.define.CONST_VALUE.SCALE_X, 65f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ);
			DeckCard.goDeckCardEffect.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
			HOTween.To(DeckCard.goDeckCardEffect.transform ,moveSpeed/2,
			           new TweenParms().Prop("position",new Vector3(Screen.width/2+88f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ))
			           .Prop("rotation", Quaternion.Euler(0f , 360f, 0f))
			           .Loops(1)
			           .Ease(EaseType.EaseInOutQuad)
			           );
		} else {
			DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(Screen.width/2+124f*game.define.CONST_VALUE.SCALE_X, 65f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ);
			DeckCard.goDeckCardEffect.transform.rotation = Quaternion.Euler(0f, 270f, 0f);
			HOTween.To(DeckCard.goDeckCardEffect.transform ,moveSpeed/2,
			           new TweenParms().Prop("position",new Vector3(Screen.width/2+168f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ))
			           .Prop("rotation", Quaternion.Euler(0f , 360f, 0f))
			           .Loops(1)
			           .Ease(EaseType.EaseInOutQuad)
			           );
		}

	}
	
	/// <summary>
	/// Puts the face of card ranNum on the open slot at the current cardDeckZ, then hides the deck
	/// sprite and face-down stack if the deck is empty.
	/// </summary>
	public static void CardDeck(int ranNum){
		if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(4,"christmas_card_"+C_shuffleCard.m_cardColor+ranNum);
		} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(5,"patrick_"+C_shuffleCard.m_cardColor+ranNum);
		} else {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(0,"Obj_card_"+C_shuffleCard.m_cardColor+ranNum);
		}
		DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;
		DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(spCardDeck.transform.localPosition.x,spCardDeck.transform.localPosition.y,cardDeckZ);
		
		if (C_gameData.m_cardDeck.Count == 0){
			spFlbackCard.SetActive(false);
		}
		
		FlbackCardDeck();
	}
	
	/// <summary>
	/// Moves the open card into the hold slot chosen by m_holdClick. removeCardDeck first puts the
	/// previous history value back on the open slot. A new face sprite then starts at the open slot
	/// and tweens to the hold slot, and is tinted 40% grey while parked.
	/// </summary>
	public static void HoldDeck(int _num){
		removeCardDeck();
		if (m_holdClick == 0){
			if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
				spHold = c_util.LoadSprite(4,"christmas_card_"+m_holdCard.m_cardColor+m_holdCard.m_value);
			} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
				spHold = c_util.LoadSprite(5,"patrick_"+m_holdCard.m_cardColor+m_holdCard.m_value);
			} else {
				spHold = c_util.LoadSprite(0,"Obj_card_"+m_holdCard.m_cardColor+m_holdCard.m_value);
			}
			spHold.transform.parent = GameObject.Find("cardsetting").transform;
			
			if (game.define.CONST_VALUE.UI_UX_CHANGE) {
				spHold.transform.localPosition = new Vector3(Screen.width/2+88f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ);
				HOTween.To(spHold.transform ,moveSpeed,"position",new Vector3(Screen.width/2-164f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -15) );
			} else {
				spHold.transform.localPosition = new Vector3(Screen.width/2+168f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ);
				HOTween.To(spHold.transform ,moveSpeed,"position",new Vector3(Screen.width/2-84f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -15) );
			}
			
			m_holdnum = _num;
			spHold.GetComponent<tk2dSprite>().color = new Color(0.4f,0.4f,0.4f,1f);
		}else if (m_holdClick == 1){
			if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
				spHold2 = c_util.LoadSprite(4,"christmas_card_"+m_holdCard.m_cardColor+m_holdCard.m_value);
			} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
				spHold2 = c_util.LoadSprite(5,"patrick_"+m_holdCard.m_cardColor+m_holdCard.m_value);
			} else {
				spHold2 = c_util.LoadSprite(0,"Obj_card_"+m_holdCard.m_cardColor+m_holdCard.m_value);
			}
			spHold2.transform.parent = GameObject.Find("cardsetting").transform;
			if (game.define.CONST_VALUE.UI_UX_CHANGE) {
				spHold2.transform.localPosition = new Vector3(Screen.width/2+88f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ);
				HOTween.To(spHold2.transform ,moveSpeed,"position",new Vector3(Screen.width/2-87f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -15) );
			} else {
				spHold2.transform.localPosition = new Vector3(Screen.width/2+168f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, cardDeckZ);
				HOTween.To(spHold2.transform ,moveSpeed,"position",new Vector3(Screen.width/2-7f*game.define.CONST_VALUE.SCALE_X, 50f*game.define.CONST_VALUE.SCALE_Y, -15)  );
			}

			m_holdnum2 = _num;
			spHold2.GetComponent<tk2dSprite>().color = new Color(0.4f,0.4f,0.4f,1f);
		}
		
	}
	
	/// <summary>
	/// Shows the last value in the shuffle history on the open slot as a new sprite, one z step
	/// lower than the last, after a card leaves that slot.
	/// </summary>
	public static void removeCardDeck(){
		c_util.G_LOG("removeCardDeck "+C_gameMannager.getShuffleCardLastHistory(false));
		cardDeckZ --;
		if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(4,"christmas_card_"+C_shuffleCard.m_cardColor+C_gameMannager.getShuffleCardLastHistory(false));
		} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(5,"patrick_"+C_shuffleCard.m_cardColor+C_gameMannager.getShuffleCardLastHistory(false));
		} else {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(0,"Obj_card_"+C_shuffleCard.m_cardColor+C_gameMannager.getShuffleCardLastHistory(false));
		}
		DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;
		DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(spCardDeck.transform.localPosition.x,spCardDeck.transform.localPosition.y,cardDeckZ);
	}
	
	/// <summary>
	/// Removes the held card's sprite from whichever slot m_holdClick names.
	/// </summary>
	public static void removeHoldDeck(){
		if (m_holdClick == 0){
			c_util.RemoveSprite(spHold);
		}else if (m_holdClick == 1){
			c_util.RemoveSprite(spHold2);
		}
	}
	
	/// <summary>
	/// Single place where a draw writes the open card's value, color and n_deckNum.
	/// </summary>
	public static void shuffCardDataChange(int _num, string _color = null){
		n_deckNum = _num;
		C_shuffleCard.m_value = _num;
		C_shuffleCard.setCardColor(_color);
	}
	
	/// <summary>
	/// Sets the open card back to the last value in the shuffle history and refreshes its display.
	/// </summary>
	public static void beforSuffleCardSetting(bool _isJokerAble = false){
		if (!_isJokerAble) {
			if (C_gameMannager.getShuffleCardLastHistory (false) == CardCommon.CARD_NUMBER_JOKER) {
				C_shuffleCard.m_value = C_gameMannager.getShuffleCardLastHistory (true);
			}	
		}
		C_shuffleCard.m_value = C_gameMannager.getShuffleCardLastHistory(false);
		C_shuffleCard.refreshCardState(-1);
	}
	
	/// <summary>
	/// Refreshes every count the player sees: score, remaining-card label, face-down stack, deck
	/// button state and item counts. For guests it also applies the item tutorial grants.
	/// </summary>
	public static void txtSetting(){
		scoreSetting(C_gameData.getscore());
		if(spCardremain !=null){
			spCardremain.GetComponentInChildren<UILabel>().text = C_gameData.m_cardDeck.Count.ToString();
		}
		if (C_gameData.m_cardDeck.Count == 0){
			spFlbackCard.SetActive(false);
		}
		FlbackCardDeck();
		shuffleCardVisibleSetting();
		
		InGameItemCountSetting();
		if(!game.define.GLOBAL_SM.bLogin){
			bLoginTutorial();
		}
		
	}
	
	/// <summary>
	/// Skips the update when the score label was not found.
	/// </summary>
	private static void scoreSetting(int _score){
		if(spScore !=null){
			spScore.GetComponentInChildren<UILabel>().text = c_util.c_tostring(_score);
		}
	}
	/// <summary>
	/// Shows the jewel count after decoding it from the stored encrypted value.
	/// </summary>
	public static void topJewelSetting(){
		if(spJewel !=null){
			spJewel.GetComponentInChildren<UILabel>().text = c_util.c_tostring(EncryptedPlayerPrefs.decodingInt(game.define.GLOBAL_SM.jewelCnt));
		}
		
	}
	
	/// <summary>
	/// Lets the deck button change its look according to how many cards remain.
	/// </summary>
	private static void shuffleCardVisibleSetting(){
		C_shuffleChangeBtn.stateSetting(C_gameData.m_cardDeck.Count);
	}

	/// <summary>
	/// Creates a held card with the open card's current color, so the held card matches what was on
	/// the open slot.
	/// </summary>
	public static HoldCard addHoldCard(int _m_value,HoldArea _holdArea){
		HoldCard _holdCard = new HoldCard(_m_value,_holdArea);
		_holdCard.m_cardColor = C_shuffleCard.m_cardColor;
		_holdCard.refreshCardState(-1);
		_holdCard.setCardColor(_holdCard.m_cardColor);
		return _holdCard;
	}

	
	/// <summary>
	/// Puts a joker face on the open slot at the current z. The buy button shows until a joker has
	/// been bought, and the hint arrow is removed because the joker is now available.
	/// </summary>
	public static void buyJokerSetting(){
		
		if (game.define.GLOBAL_SM.Christmas_Card_Skin) {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(4,"christmas_card_red_14");
		} else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(5,"patrick_red_14");
		} else {
			DeckCard.goDeckCardEffect = c_util.LoadSprite(0,"Obj_card_red_14");
		}
		DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;
		DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(spCardDeck.transform.localPosition.x,spCardDeck.transform.localPosition.y,cardDeckZ);
		
		if(!b_buyJoker){
			C_jokerWindow.JokerBuyBtnSetting(true);
		}else{
			C_jokerWindow.JokerBuyBtnSetting(false);
		}
		
		if(C_pointerArrow != null){
			c_util.RemoveSprite(C_pointerArrow);
		}
		
	}

	/// <summary>
	/// Plays the start-of-level item effects. The shuffle item adds 5 deck cards and the social
	/// item 2, so both give 7, flying in from the deck area at y 150. Separate effects and sounds
	/// mark an added joker and a score bonus.
	/// </summary>
	public static void itemUseEffect(){
		bool _isJokerAdd = false;
		int _addCard = 0;
		if(C_gameData.m_IsShuffleCardAdd){
			_addCard += 5;
		}
		if(C_gameData.m_IsSocialCardItem){
			_addCard += 2;
		}
		if(_addCard > 0){
			if (game.define.CONST_VALUE.UI_UX_CHANGE) {
				addCardEffect(_addCard,new Vector2(Screen.width/2,150*game.define.CONST_VALUE.SCALE_Y),-1);
			} else {
				addCardEffect(_addCard,new Vector2(Screen.width/2+80*game.define.CONST_VALUE.SCALE_X,150*game.define.CONST_VALUE.SCALE_Y),-1);
			}
		}
		C_itemApplyEffect.init();
		if(C_gameData.m_IsJokerCardAdd){
			C_itemApplyEffect.effectPlay(ItemApplyEffect.ADD_JOKER_EFFECT);
			if (game.define.GLOBAL_SM.EFF_ON) {
				AudioController.Play (SOUND_TYPE.INGAME_EFF20);
			}
			_isJokerAdd = true;
		}
		if(C_gameData.m_IsMultiply||C_gameData.m_IsScoreUp){
			C_itemApplyEffect.effectPlay(ItemApplyEffect.SCORE_PLUS_EFFECT);
			if (game.define.GLOBAL_SM.EFF_ON) {
				AudioController.Play (SOUND_TYPE.INGAME_EFF20);
			}
		}
		
		
	}
	
	/// <summary>
	/// Shows the hint arrow over the joker only when the deck is empty, no board card can be
	/// removed, mission cards remain and a joker can be used. In every other case it removes the
	/// arrow and, unless the level has finished, runs the mission-clear check. Any exception from
	/// these checks is caught and dropped.
	/// </summary>
	public static void pointerExposeSetting(){
		try{
			if(C_gameData.m_cardDeck.Count == 0 && !SolitaireUtil.CheckRemoveAbleCard() && s_util.CheckMissionCard() > 0){
				if(SolitaireUtil.CheckUseAbleJokerCard()){
					pointerExpose(true,new Vector2(JokerCard.POSX,JokerCard.POSY-50));
				}else{
					pointerExpose(false,new Vector2(0,0));
				}
			}else{
				
				pointerExpose(false,new Vector2(0,0));
				if (!b_finish) {
					s_util.CheckMissonClear();
				}
			}
		}catch(Exception){
			
		}
	}
	
	/// <summary>
	/// Creates the arrow once above the joker slot (x 165 or 245, y 120) and bobs it to y 140 and
	/// back forever, each leg taking moveSpeed, so one cycle is 0.6 s. Passing false removes it.
	/// </summary>
	public static void pointerExpose(bool _isExpose,Vector2 _point){
		if(_isExpose){
			if(C_pointerArrow == null){
				C_pointerArrow = c_util.LoadSprite(0,"img_final_arrow");
				C_pointerArrow.transform.parent = GameObject.Find("cardsetting").transform;
				C_pointerArrow.name = " C_pointerArrow ";
				if (game.define.CONST_VALUE.UI_UX_CHANGE) {
					C_pointerArrow.transform.position = new Vector3(Screen.width/2+165f*game.define.CONST_VALUE.SCALE_X, 120f*game.define.CONST_VALUE.SCALE_Y, -10f);
					Sequence mySequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
					mySequence.Append(HOTween.To(C_pointerArrow.transform, moveSpeed, new TweenParms().Prop("position", new Vector3(Screen.width/2+165f*game.define.CONST_VALUE.SCALE_X, 140f*game.define.CONST_VALUE.SCALE_Y, -10f))));
					mySequence.Append(HOTween.To(C_pointerArrow.transform, moveSpeed, new TweenParms().Prop("position", new Vector3(Screen.width/2+165f*game.define.CONST_VALUE.SCALE_X, 120f*game.define.CONST_VALUE.SCALE_Y, -10f))));
					mySequence.Play();
				} else {
					C_pointerArrow.transform.position = new Vector3(Screen.width/2+245f*game.define.CONST_VALUE.SCALE_X, 120f*game.define.CONST_VALUE.SCALE_Y, -10f);
					Sequence mySequence = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
					mySequence.Append(HOTween.To(C_pointerArrow.transform, moveSpeed, new TweenParms().Prop("position", new Vector3(Screen.width/2+245f*game.define.CONST_VALUE.SCALE_X, 140f*game.define.CONST_VALUE.SCALE_Y, -10f))));
					mySequence.Append(HOTween.To(C_pointerArrow.transform, moveSpeed, new TweenParms().Prop("position", new Vector3(Screen.width/2+245f*game.define.CONST_VALUE.SCALE_X, 120f*game.define.CONST_VALUE.SCALE_Y, -10f))));
					mySequence.Play();
				}

			}
		}else{
			if(C_pointerArrow != null){
				c_util.RemoveSprite(C_pointerArrow);
			}
		}
	}
	/// <summary>
	/// Starts the special-card effect with the given count.
	/// </summary>
	public void specialCardEffectPlay(int _specialCardEffectCount){

		C_specialCardEffect.init(_specialCardEffectCount);
	}
	/// <summary>
	/// Adds one deck entry per card before the fly-in effect plays, so the deck count is already
	/// correct while the effect runs.
	/// </summary>
	public static void addCardEffect(int _addcardCount,Vector2 _startpos,float _movetime = -1){
		c_util.G_LOG(" addCardEffect  "+_addcardCount);
		for(int i = 0 ; i < _addcardCount ; i++){
			C_gameData.pushCardDeck(-1,false);	
		}
		C_addCardEffect.play(_addcardCount,_startpos,_movetime);
	}
	
	/// <summary>
	/// These wrappers start other objects' coroutines on this component, because StartCoroutine
	/// belongs to MonoBehaviour and those objects are created with new.
	/// </summary>
	public void WaitRemainShuffleEffect(float _sec){
		StartCoroutine(m_cardData.WaitRemainEffect(_sec));
	}

	public void WaitRemainShuffleDelayEffect(float _sec){
		StartCoroutine(s_util.WaitRemainDelayEffect(_sec));
	}

	public void WaitRemainShufflePlayEffect(float _sec){
		StartCoroutine(C_remainShuffleEffect.WaitRemainShufflePlayEffect(_sec));
	}

	public void WaitRemainShuffleTextMoveEffect(float _sec){
		StartCoroutine(C_remainShuffleEffect.WaitRemainShuffleTextMoveEffect(_sec));
	}

	public void WaitRemainJokerPlayEffect(float _sec){
		StartCoroutine(C_remainJokerEffect.WaitRemainJokerPlayEffect(_sec));
	}

	public void WaitRemainJokerTextMoveEffect(float _sec){
		StartCoroutine(C_remainJokerEffect.WaitRemainJokerTextMoveEffect(_sec));
	}

	public void WaitPaticleEffect(float _sec){
		StartCoroutine(C_messageWindow.WaitPaticleEffect(_sec));
	}

	public void WaitAddCardEffect(float _sec,int _cnt,Vector2 _startpos,float _movetime){
		StartCoroutine(C_addCardEffect.WaitAddCardEffect(_sec,_cnt,_startpos,_movetime));
	}

	public void WaitRemainJokerPlayTestEffect(float _sec){
		StartCoroutine(C_remainJokerEffect.WaitRemainJokerPlayTestEffect(_sec));
	}
	
	/// <summary>
	/// Fills the mission board for the three goals. A time goal takes the second row and is shown
	/// as minutes and seconds; otherwise a combo goal takes it; otherwise only the card-count row
	/// shows. The new layout puts the card count and goal both on board 02 and hides board 01. The
	/// old layout keeps the count on board 01 and stretches the background 1.8 times in height to
	/// fit the second row.
	/// </summary>
	private void displayMission() {
		if(game.define.CONST_VALUE.UI_UX_CHANGE){
			spMainMission = GameObject.Find("board_mission/01");
			spSubMission = GameObject.Find("board_mission/02");

			if(game.define.GLOBAL_SM.n_missionTime != 0){
				spMainMission.SetActive(false);
				
				spMainMCount = GameObject.Find("board_mission/02/label_mission_cnt");
				spMainMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_missionCardCount.ToString();
				
				spMainMCheck = GameObject.Find("board_mission/02/check_1");
				if(spMainMCheck!=null){
					spMainMCheck.SetActive(false);
				}
				
				// The row holds both a card and a time icon; with a time goal the card icon is
				// hidden, and with a combo goal the time icon.
				spSubIcon = GameObject.Find("board_mission/02/icon_cards");
				if(spSubIcon!=null){
					spSubIcon.SetActive(false);
				}
				spSubMCount = GameObject.Find("board_mission/02/label_time");
				spSubMCheck = GameObject.Find("board_mission/02/check_2");
				spSubMCount.GetComponentInChildren<UILabel>().text = c_util.parseMinSec(game.define.GLOBAL_SM.n_missionTime, true);
				if(spSubMCheck!=null){
					spSubMCheck.SetActive(false);
				}
			} else if (game.define.GLOBAL_SM.n_missionCombo != 0) {
				spMainMission.SetActive(false);
				
				spMainMCount = GameObject.Find("board_mission/02/label_mission_cnt");
				spMainMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_missionCardCount.ToString();
				
				spMainMCheck = GameObject.Find("board_mission/02/check_1");
				if(spMainMCheck!=null){
					spMainMCheck.SetActive(false);
				}
				
				spSubIcon = GameObject.Find("board_mission/02/icon_time");
				if(spSubIcon!=null){
					spSubIcon.SetActive(false);
				}
				spSubMCount = GameObject.Find("board_mission/02/label_time");
				spSubMCheck = GameObject.Find("board_mission/02/check_2");
				spSubMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_missionCombo.ToString();
				if(spSubMCheck!=null){
					spSubMCheck.SetActive(false);
				}
			}else{
				spSubMission.SetActive(false);
				
				spMainMCount = GameObject.Find("board_mission/01/label_mission_cnt");
				spMainMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_missionCardCount.ToString();
				
				spMainMCheck = GameObject.Find("board_mission/01/check_1");
				if(spMainMCheck!=null){
					spMainMCheck.SetActive(false);
				}
			}
		} else {
			spMainMCount = GameObject.Find("board_mission/01/label_mission_cnt");
			spMainMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_missionCardCount.ToString();
			c_util.G_LOG(" spMainMCount "+spMainMCount);
			
			spMainMCheck = GameObject.Find("board_mission/01/check_1");
			if(spMainMCheck!=null){
				spMainMCheck.SetActive(false);
			}
			
			spSubMissionBack = GameObject.Find("board_mission/bg_fullsize_h_94");
			spSubMission = GameObject.Find("board_mission/02");
			spSubMCount = GameObject.Find("board_mission/02/label_time");
			spSubMCheck = GameObject.Find("board_mission/02/check_2");
			if(game.define.GLOBAL_SM.n_missionTime != 0){
				spSubMissionBack.transform.localScale = new Vector3(spSubMissionBack.transform.localScale.x , spSubMissionBack.transform.localScale.y *1.8f,spSubMissionBack.transform.localScale.z);
				
				spSubIcon = GameObject.Find("board_mission/02/icon_cards");
				if(spSubIcon!=null){
					spSubIcon.SetActive(false);
				}
				spSubMCount.GetComponentInChildren<UILabel>().text = c_util.parseMinSec(game.define.GLOBAL_SM.n_missionTime, true);
				if(spSubMCheck!=null){
					spSubMCheck.SetActive(false);
				}
			}else if(game.define.GLOBAL_SM.n_missionCombo != 0){
				spSubMissionBack.transform.localScale = new Vector3(spSubMissionBack.transform.localScale.x , spSubMissionBack.transform.localScale.y *1.8f,spSubMissionBack.transform.localScale.z);

				spSubIcon = GameObject.Find("board_mission/02/icon_time");
				if(spSubIcon!=null){
					spSubIcon.SetActive(false);
				}
				spSubMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_missionCombo.ToString();
				if(spSubMCheck!=null){
					spSubMCheck.SetActive(false);
				}
			}else{
				if(spSubMission != null){
					spSubMission.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Fills the Christmas board for logged-in players during the event. Entry 0 of
	/// ChristmasSubMission is the star goal and entry 1 the combo goal. With both goals the
	/// background doubles in height for two rows; with only one goal it shows on the first row;
	/// with neither, a null list or the event off, the whole board is hidden.
	/// </summary>
	private void displaySubMission() {
		if(game.define.GLOBAL_SM.Christmas_Event && game.define.GLOBAL_SM.bLogin){
			if(game.define.GLOBAL_SM.ChristmasSubMission != null){
				if(game.define.GLOBAL_SM.ChristmasSubMission[ 0 ] > 0){
					spChristmasMainMCount = GameObject.Find("board_mission_christmas/01/label_mission_cnt");
					spChristmasMainMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_Christmas_Sub_Star.ToString();
					
					spChristmasMainIcon = GameObject.Find("board_mission_christmas/01/icon_crown");
					spChristmasMainIcon.GetComponent<UISprite>().spriteName = "icon_star_yellow";
					
					spChristmasMainMCheck = GameObject.Find("board_mission_christmas/01/check_1");
					if(spChristmasMainMCheck!=null){
						spChristmasMainMCheck.SetActive(false);
					}
					
					spChristmasSubMissionBack = GameObject.Find("board_mission_christmas/bg_fullsize_h_94");
					spChristmasSubMission = GameObject.Find("board_mission_christmas/02");
					if(game.define.GLOBAL_SM.ChristmasSubMission[ 1 ] > 0){
						spChristmasSubMissionBack.transform.localScale = new Vector3(spChristmasSubMissionBack.transform.localScale.x , spChristmasSubMissionBack.transform.localScale.y *2f,spChristmasSubMissionBack.transform.localScale.z);
						spChristmasSubMCount = GameObject.Find("board_mission_christmas/02/label_mission_cnt");
						spChristmasSubMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_Christmas_Sub_Combo.ToString();
						
						spChristmasSubIcon = GameObject.Find("board_mission_christmas/02/icon_crown");
						spChristmasSubIcon.GetComponent<UISprite>().spriteName = "icon_card";
						
						spChristmasSubMCheck = GameObject.Find("board_mission_christmas/02/check_1");
						if(spChristmasSubMCheck!=null){
							spChristmasSubMCheck.SetActive(false);
						}
					}else if(spChristmasSubMission != null){
						spChristmasSubMission.SetActive(false);
					}
					
				}else if(game.define.GLOBAL_SM.ChristmasSubMission[ 1 ] > 0){
					spChristmasMainMCount = GameObject.Find("board_mission_christmas/01/label_mission_cnt");
					spChristmasMainMCount.GetComponentInChildren<UILabel>().text = game.define.GLOBAL_SM.n_Christmas_Sub_Combo.ToString();
					
					spChristmasMainIcon = GameObject.Find("board_mission_christmas/01/icon_crown");
					spChristmasMainIcon.GetComponent<UISprite>().spriteName = "icon_card";
					
					spChristmasMainMCheck = GameObject.Find("board_mission_christmas/01/check_1");
					if(spChristmasMainMCheck!=null){
						spChristmasMainMCheck.SetActive(false);
					}
					
					spChristmasSubMissionBack = GameObject.Find("board_mission_christmas/bg_fullsize_h_94");
					spChristmasSubMission = GameObject.Find("board_mission_christmas/02");
					if(spChristmasSubMission != null){
						spChristmasSubMission.SetActive(false);
					}
				}else{
					spChristmasMainMission = GameObject.Find("board_mission_christmas");
					if(spChristmasMainMission != null){
						spChristmasMainMission.SetActive(false);
					}
				}
			}else{
				spChristmasMainMission = GameObject.Find("board_mission_christmas");
				if(spChristmasMainMission != null){
					spChristmasMainMission.SetActive(false);
				}
			}
		}else{
			spChristmasMainMission = GameObject.Find("board_mission_christmas");
			if(spChristmasMainMission != null){
				spChristmasMainMission.SetActive(false);
			}
		}
		
	}
	
	/// <summary>
	/// Returns the first layout index at grid (x, y) whatever its z, or -1 when none is there.
	/// </summary>
	public static int getremaincard(int _x,int _y){
		for(int i = 0 ; i < m_cardDataArr.Count; i ++)
		{
			if (m_cardDataArr[i]!=null){
				if(_x == m_cardDataArr[i].x && _y == m_cardDataArr[i].y){
					return i;
				}
			}
		}
		return -1;
	}
	
	
	/// <summary>
	/// Like getremaincard, but matches x, y and z against the second parsed list, so stacked cards
	/// at one position are told apart.
	/// </summary>
	public static int getcard(int _x,int _y,int _z){
		for(int i = 0 ; i < m_cardDataArrdefult.Count; i ++)
		{
			if (m_cardDataArrdefult[i]!=null){
				if(_x == m_cardDataArrdefult[i].x && _y == m_cardDataArrdefult[i].y && _z == m_cardDataArrdefult[i].z){
					return i;
				}
			}
		}
		return -1;
	}

	
	/// <summary>
	/// Counts down each timer card by the frame time while the clock is not paused, and removes the
	/// timer object once the time goes below 0. Non-timer cards are kept at no less than 20
	/// seconds.
	/// </summary>
	public void TimerCardTime(){
		if(!b_ClockState){
			if(m_card!=null){
				if(m_card.Count >0){
					for(int i = 0 ; i < m_card.Count ; i ++){ 
						if(m_card[i].m_isTimerCard){
							if(m_card[i].m_TimerTime <0){
								m_card[i].removeTimerObj2();
							}else{
								m_card[i].m_TimerTime -= 1.0f * UnityEngine.Time.deltaTime;
								m_card[i].TimerCardvalue(m_card[i].m_TimerTime);
							}
						}else{
							if(m_card[i].m_TimerTime < 20f){
								m_card[i].m_TimerTime =  20F;
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Moves the combo clock along a path from the right side of the bottom row (x +395, y 50) to
	/// the combo-rabbit card's sprite. When the point returned by gettrianglePoint equals the card
	/// position exactly, the clock is made transparent, removed, and testComplete is called.
	/// </summary>
	public void TimerCardThrow(){
		if(m_card!=null){
			if( m_card.Count >0){
				for(int i = 0 ; i < m_card.Count ; i ++){ 
					if(m_card[i].m_isComboRabit){
						Vector2 spP1 = new Vector2(Screen.width/2+395f*game.define.CONST_VALUE.SCALE_X,50f*game.define.CONST_VALUE.SCALE_Y);
						Vector2 spEndPoint =  new Vector2(spMapCards[i].transform.localPosition.x,spMapCards[i].transform.localPosition.y);
						Vector2 bezierPoint = (Vector2)c_util.gettrianglePoint(spP1,spEndPoint,m_card[i]);
						
						
						c_util.G_LOG("TimerCardThrow i"+i+"    bezierPoint  "+bezierPoint.x+"   y "+bezierPoint.y);
						C_ComboRabitWindow._comboClock.transform.localPosition = new Vector3(bezierPoint.x,bezierPoint.y,-350);
						if(bezierPoint.x == spEndPoint.x && bezierPoint.y == spEndPoint.y){
							c_util.G_LOG(" FINSH WOW! ");
							C_ComboRabitWindow._comboClock.GetComponentInChildren<tk2dSprite>().color = new Color(1,1,1,0f);
							c_util.RemoveSprite(C_ComboRabitWindow._comboClock);
							
							C_ComboRabitWindow.testComplete();								
						}
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Finds the three item buttons and their parts and sets each from its unlock level and owned
	/// count. Below the unlock level the lock shows the level, and count and plus are hidden. At
	/// count 0 only the plus shows; otherwise only the count label shows. The tutorial arrow is
	/// looked up once and hidden unless a tutorial is running.
	/// </summary>
	public static void IngameItemSetting(){
		if(IngameTutoItemArrow == null){
			IngameTutoItemArrow = GameObject.Find("item_tuto_arrow");
			if(IngameTutoItemArrow.activeSelf && !bIngameTuto){
				IngameTutoItemArrow.SetActive(false);
			}
		}
		
		spitem_hammer = GameObject.Find("item_hammer");
		spitem_hammerCount = GameObject.Find("item_hammer/hammer_count");
		spitem_hammerPlus = GameObject.Find("item_hammer/btn_plus");
		spitem_hammerLock = GameObject.Find("item_hammer/hammer_lock");
		spitem_hammerLabel = GameObject.Find("item_hammer/hammer_count/label_count");
		spitem_hammerLockLevel = GameObject.Find("item_hammer/hammer_lock/label_level");
		spitem_hammerLockIcon = GameObject.Find("item_hammer/hammer_lock/icon_lock");
		spitem_hammerLockBg = GameObject.Find("item_hammer/hammer_lock/bg_black");
		
		spitem_mag = GameObject.Find("item_mag");
		spitem_magCount = GameObject.Find("item_mag/mag_count");
		spitem_magPlus = GameObject.Find("item_mag/btn_plus");
		spitem_magLock = GameObject.Find("item_mag/mag_lock");
		spitem_magLabel = GameObject.Find("item_mag/mag_count/label_count");
		spitem_magLockLevel = GameObject.Find("item_mag/mag_lock/label_count");
		spitem_magLockIcon = GameObject.Find("item_mag/mag_lock/icon_lock");
		spitem_magLockBg = GameObject.Find("item_mag/mag_lock/bg_black");
		
		spitem_wand = GameObject.Find("item_wand");
		spitem_wandCount = GameObject.Find("item_wand/wand_count");
		spitem_wandPlus = GameObject.Find("item_wand/btn_plus");
		spitem_wandLock = GameObject.Find("item_wand/wand_lock");
		spitem_wandLabel = GameObject.Find("item_wand/wand_count/label_count");
		spitem_wandLockLevel = GameObject.Find("item_wand/wand_lock/label_level");
		spitem_wandLockIcon = GameObject.Find("item_wand/wand_lock/icon_lock");
		spitem_wandLockBg = GameObject.Find("item_wand/wand_lock/bg_black");
		
		if(game.define.GLOBAL_SM.max_level < game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[0]){
			spitem_hammerPlus.SetActive(false);
			spitem_hammerCount.SetActive(false);
			spitem_hammerLockLevel.GetComponentInChildren<UILabel>().text = "level."+game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[0];
		}else if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER] == 0){
			spitem_hammerLock.SetActive(false);
			spitem_hammerCount.SetActive(false);
		}else{
			spitem_hammerLock.SetActive(false);
			spitem_hammerPlus.SetActive(false);
			spitem_hammerLabel.GetComponentInChildren<UILabel>().text = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER]+"";
		}
		if(game.define.GLOBAL_SM.max_level < game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[1]){
			spitem_wandPlus.SetActive(false);
			spitem_wandCount.SetActive(false);
			spitem_wandLockLevel.GetComponentInChildren<UILabel>().text = "level."+game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[1];
		}else if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND] == 0){
			spitem_wandLock.SetActive(false);
			spitem_wandCount.SetActive(false);
		}else{
			spitem_wandLock.SetActive(false);
			spitem_wandPlus.SetActive(false);
			spitem_wandLabel.GetComponentInChildren<UILabel>().text = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND]+"";
		}
		if(game.define.GLOBAL_SM.max_level < game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[2]){
			spitem_magPlus.SetActive(false);
			spitem_magCount.SetActive(false);
			spitem_magLockLevel.GetComponentInChildren<UILabel>().text = "level."+game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[2];
		}else if(game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET] == 0){
			spitem_magLock.SetActive(false);
			spitem_magCount.SetActive(false);
		}else{
			spitem_magLock.SetActive(false);
			spitem_magPlus.SetActive(false);
			spitem_magLabel.GetComponentInChildren<UILabel>().text = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET]+"";
		}
	}
	
	/// <summary>
	/// Reads the owned counts into GameData each refresh. Unlocked items show their count while
	/// above 0; when a count reaches 0, the count is hidden and the plus button shown.
	/// </summary>
	public static void InGameItemCountSetting(){
		C_gameData.m_hammerItemNum = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER];
		C_gameData.m_numberChangeItemNum = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND];
		C_gameData.m_magnetItemNum = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET];
		
		if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[0]){
			if(C_gameData.m_hammerItemNum > 0){
				if(!spitem_hammerCount.activeSelf){
					spitem_hammerCount.SetActive(true);
				}
				spitem_hammerLabel.GetComponentInChildren<UILabel>().text = C_gameData.m_hammerItemNum+"" ;
			}else{
				if(spitem_hammerCount.activeSelf){
					spitem_hammerCount.SetActive(false);
					spitem_hammerPlus.SetActive(true);
				}
			}
		}
		
		if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[1]){
			if(C_gameData.m_numberChangeItemNum > 0 ){
				if(!spitem_wandCount.activeSelf){
					spitem_wandCount.SetActive(true);
				}
				spitem_wandLabel.GetComponentInChildren<UILabel>().text = C_gameData.m_numberChangeItemNum+"";
			}else{
				if(spitem_wandCount.activeSelf){
					spitem_wandCount.SetActive(false);
					spitem_wandPlus.SetActive(true);
				}
			}
		}
		
		if(game.define.GLOBAL_SM.max_level >= game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[2]){
			if(C_gameData.m_magnetItemNum > 0 ){
				if(!spitem_magCount.activeSelf){
					spitem_magCount.SetActive(true);
				}
				spitem_magLabel.GetComponentInChildren<UILabel>().text = C_gameData.m_magnetItemNum+"";
			}else{
				if(spitem_magCount.activeSelf){
					spitem_magCount.SetActive(false);
					spitem_magPlus.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Loads the helping friend's picture into the friend alarm's texture material on this
	/// component.
	/// </summary>
	public void IngameFriendUserImg(){
		StartCoroutine(c_util.drawUserPicture(C_alarmWindow.C_flFriendHelpAlarm.spTexture.GetComponentInChildren<UITexture>().material,C_alarmWindow.C_flFriendHelpAlarm.m_currentImage,0));
	}
	
	//튜토리얼 item 개수
	public static void bLoginTutorial(){
		// For guests, gives 3 of an item when playing at that item's unlock level, holding none of
		// it, and at the matching tutorial step (0 hammer, 1 wand, 2 magnet). The step is saved
		// after each grant.
		C_gameData.m_hammerItemNum = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.HAMMER];
		C_gameData.m_numberChangeItemNum = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.WAND];
		C_gameData.m_magnetItemNum = game.define.SHOP.INGAME_ITEM_COUNT[game.define.SHOP.MAGNET];
		
		if(game.define.GLOBAL_SM.max_level == game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[0] && C_gameData.m_hammerItemNum == 0 && game.define.GLOBAL_SM.n_tutorialStep == 0){
			C_gameData.m_hammerItemNum = 3;
			
			c_data.TutorialStepSave();
		}
		if(game.define.GLOBAL_SM.max_level == game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[1] && C_gameData.m_numberChangeItemNum == 0 && game.define.GLOBAL_SM.n_tutorialStep == 1){
			C_gameData.m_numberChangeItemNum = 3;
			c_data.TutorialStepSave();
		}
		if(game.define.GLOBAL_SM.max_level == game.define.SHOP.INGAME_ITEM_UNLOCK_LEVEL[2] && C_gameData.m_magnetItemNum == 0  && game.define.GLOBAL_SM.n_tutorialStep == 2){
			C_gameData.m_magnetItemNum = 3;
			c_data.TutorialStepSave();
		}
	}
	
	
	//튜토리얼 인게임 시작
	public void DrawIngameTutorial(){
		// Queues the tutorial help popup on tutorial levels other than 4, 13 and 24, and blocks
		// board clicks with b_PopupClick. At max levels 6, 16 and 27 a logged-in player's item
		// name is also looked up.
		if(game.define.GLOBAL_SM.tuto_level.ContainsKey(game.define.GLOBAL_SM.select_level) &&
		   game.define.GLOBAL_SM.select_level != 4 &&
		   game.define.GLOBAL_SM.select_level != 13 &&
		   game.define.GLOBAL_SM.select_level != 24 ){
			b_PopupClick = true;
			game.define.GLOBAL_SM.popupSequence.Add(game.define.GAME_STATE.POPUP_TUTORIAL_HELP);
			if(game.define.GLOBAL_SM.max_level == 6 ||
			   game.define.GLOBAL_SM.max_level == 16 ||
			   game.define.GLOBAL_SM.max_level == 27 ){
				if(game.define.GLOBAL_SM.bLogin){
					string _itemMessage = null;
					int _itemIID = 0;
					if(game.define.GLOBAL_SM.max_level == 6){
						_itemIID = game.define.SHOP.INGAME_ITEM_IID[0];
					}else if(game.define.GLOBAL_SM.max_level == 16){
						_itemIID = game.define.SHOP.INGAME_ITEM_IID[1];
					}else if(game.define.GLOBAL_SM.max_level == 27){
						_itemIID = game.define.SHOP.INGAME_ITEM_IID[2];
					}
					_itemMessage = c_xmlLoad.itemInfoObj[_itemIID-1]["item_name"];
					
					if(!game.define.GLOBAL_SM.bShow_Tutorial[game.define.GLOBAL_SM.select_level]){
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Tutorial timer state: Update ticks IngameTutoTime while bIngameTuto is set, counting ticks
	/// in IngameTutoCnt.
	/// </summary>
	public static bool bIngameTuto = false;
	public static int IngameTutoCnt = 0;
	public static UnityEngine.GameObject IngameTutoItemArrow = null;
	
	public static float IngameTutoTime = 0f;
	
	
	/// <summary>
	/// One tutorial tick at max level 6 (hammer), 16 (wand) or 27 (magnet). It shows that item's
	/// lock overlay with the level and icon hidden, toggles its black background so it blinks once
	/// a second, and on the first tick attaches the arrow with a looping 20-unit bounce. On the
	/// fifth tick DrawTutoItemArrow ends the tutorial.
	/// </summary>
	public static void DrawIngameTutorialEffect(){
		if(game.define.GLOBAL_SM.max_level == 6 ||
		   game.define.GLOBAL_SM.max_level == 16 ||
		   game.define.GLOBAL_SM.max_level == 27 ){
			bIngameTuto = true;
			
			if(game.define.GLOBAL_SM.max_level == 6){
				//hammer
				if(!spitem_hammerLock.activeSelf){
					spitem_hammerLock.SetActive(true);
					spitem_hammerLockLevel.SetActive(false);
					spitem_hammerLockIcon.SetActive(false);
				}
				
				if(spitem_hammerLockBg.activeSelf){
					spitem_hammerLockBg.SetActive(false);
				}else{
					spitem_hammerLockBg.SetActive(true);
				}
				
				if(IngameTutoItemArrow != null){
					if(!IngameTutoItemArrow.activeSelf){
						IngameTutoItemArrow.SetActive(true);
						IngameTutoItemArrow.transform.parent = spitem_hammerLock.transform;
						if (game.define.CONST_VALUE.UI_UX_CHANGE) {
							IngameTutoItemArrow.transform.localPosition = new Vector3(-65f,-65f,0);
						} else {
							IngameTutoItemArrow.transform.localPosition = new Vector3(130f,-20f,0);
						}
						
						IngameTutoItemArrow.transform.localRotation = Quaternion.Euler( new Vector3 (0f , 0f, 90f));
						IngameTutoItemArrow.name = " tutoArrow ";
						
						Sequence mySequence1 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
						if (game.define.CONST_VALUE.UI_UX_CHANGE) {
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(-85f,-65f,0) )));
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(-65f,-65f,0) )));
						} else {
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(150f,-20f,0) )));
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(130f,-20f,0) )));
						}
						
						mySequence1.Play();
					}
				}
				
			}else if(game.define.GLOBAL_SM.max_level == 16){
				if(!spitem_wandLock.activeSelf){
					spitem_wandLock.SetActive(true);
					spitem_wandLockLevel.SetActive(false);
					spitem_wandLockIcon.SetActive(false);
				}
				
				if(spitem_wandLockBg.activeSelf){
					spitem_wandLockBg.SetActive(false);
				}else{
					spitem_wandLockBg.SetActive(true);
				}
				
				if(IngameTutoItemArrow != null){
					if(!IngameTutoItemArrow.activeSelf){
						IngameTutoItemArrow.SetActive(true);
						IngameTutoItemArrow.transform.parent = spitem_wandLock.transform;
						if (game.define.CONST_VALUE.UI_UX_CHANGE) {
							IngameTutoItemArrow.transform.localPosition = new Vector3(-65f,-65f,0);
						} else {
							IngameTutoItemArrow.transform.localPosition = new Vector3(130f,-20f,0);
						}
						IngameTutoItemArrow.transform.localRotation = Quaternion.Euler( new Vector3 (0f , 0f, 90f));
						IngameTutoItemArrow.name = " tutoArrow ";
						
						Sequence mySequence1 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
						if (game.define.CONST_VALUE.UI_UX_CHANGE) {
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(-85f,-65f,0) )));
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(-65f,-65f,0) )));
						} else {
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(150f,-20f,0) )));
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(130f,-20f,0) )));
						}
						mySequence1.Play();
					}
				}

			}else if(game.define.GLOBAL_SM.max_level == 27){
				if(!spitem_magLock.activeSelf){
					spitem_magLock.SetActive(true);
					spitem_magLockLevel.SetActive(false);
					spitem_magLockIcon.SetActive(false);
				}
				
				if(spitem_magLockBg.activeSelf){
					spitem_magLockBg.SetActive(false);
				}else{
					spitem_magLockBg.SetActive(true);
				}
				
				if(IngameTutoItemArrow != null){
					if(!IngameTutoItemArrow.activeSelf){
						IngameTutoItemArrow.SetActive(true);
						IngameTutoItemArrow.transform.parent = spitem_magLock.transform;
						if (game.define.CONST_VALUE.UI_UX_CHANGE) {
							IngameTutoItemArrow.transform.localPosition = new Vector3(-65f,-65f,0);
						} else {
							IngameTutoItemArrow.transform.localPosition = new Vector3(130f,-20f,0);
						}
						IngameTutoItemArrow.transform.localRotation = Quaternion.Euler( new Vector3 (0f , 0f, 90f));
						IngameTutoItemArrow.name = " tutoArrow ";
						
						Sequence mySequence1 = new Sequence(new SequenceParms().Loops(-1, LoopType.Restart));
						if (game.define.CONST_VALUE.UI_UX_CHANGE) {
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(-85f,-65f,0) )));
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(-65f,-65f,0) )));
						} else {
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(150f,-20f,0) )));
							mySequence1.Append(HOTween.To(IngameTutoItemArrow.transform, moveSpeed, new TweenParms().Prop("localPosition", new Vector3(130f,-20f,0) )));
						}
						mySequence1.Play();
					}
					
				}
			}
			
			if(IngameTutoCnt > 4){
				DrawTutoItemArrow();
			}
		}
	}
	
	/// <summary>
	/// Ends the item tutorial: it removes the arrow, hides the item's lock overlay and resets the
	/// counters, so Update stops ticking.
	/// </summary>
	public static void DrawTutoItemArrow(){
		if(IngameTutoItemArrow!= null){
			c_util.RemoveSprite(IngameTutoItemArrow);
		}
		
		if(game.define.GLOBAL_SM.max_level == 6){
			spitem_hammerLock.SetActive(false);
		}else if(game.define.GLOBAL_SM.max_level == 16){
			spitem_wandLock.SetActive(false);
		}else if(game.define.GLOBAL_SM.max_level == 27){
			spitem_magLock.SetActive(false);
		}
		
		IngameTutoCnt = 0;
		IngameTutoTime = 0;
		bIngameTuto = false;
	}
	
	/// <summary>
	/// Set with b_buybomb when a bomb purchase starts; clickIngamePopup ignores input while it is
	/// set.
	/// </summary>
	public static bool bBombBuy = false;
	
}
