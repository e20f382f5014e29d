using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using JsonFx.Json;

namespace game.define
{
    /// <summary>
    /// Every shown member is static, so values are read through the type and need no instance in a
    /// scene. Static fields are set in the order they are written, on first use of the type, so a
    /// field may only depend on fields declared above it.
    /// </summary>
    public class CONST_VALUE : MonoBehaviour
    {
        /// <summary>
        /// 기기 종류 (결제 시스템은 구글 스토어 사용시 반드시 개발툴 지정을 해줘야함)
        /// </summary>
        public enum PlatformType
        {
            /// <summary>
            /// Enum values follow declaration order: Android = 0, Amazon = 1, iOS = 2. Reordering
            /// the members changes any stored or compared number.
            /// </summary>
            Android,
            Amazon,
            iOS,
            /// <summary>The Google Play store is the Android default.</summary>
            Google = Android,
            GooglePlay = Android
        };
        /// <summary>
        /// As a static readonly field this is fixed once the type is initialised. Targeting another
        /// store means changing this line and rebuilding.
        /// </summary>
        public static readonly PlatformType GamePlatformType = PlatformType.Android;

        public static string SAVE_DATA = "sm_localsavedata";
        public static string TEST_TOKEN = "FACEBOOK_TEST_TOKEN_PLACEHOLDER";

        /// <summary>
        /// 비로그인 컨텐츠 오픈 여부 (bool)
        /// </summary>
        public static bool GUEST_NETWORK = false;                                   //네트워크 비로그인 허용

        /// <summary>
        ///  LIVE TEST 전용 (bool)
        /// </summary>
        public static bool TEST_MODE = false;

        public static bool TEST_LOBBY = false;


        /// <summary>
        /// 디버그 모드 여부 디버그 창 등 각종 테스트 요소 노출 (bool)
        /// </summary>
        public static bool N_DEBUG_MODE = false;
        public static bool F_DEBUG_MODE = false;
        public static bool L_DEBUG_MODE = false;
        public static bool G_DEBUG_MODE = false;
        public static bool S_DEBUG_MODE = false;

        /// <summary>
        ///  이벤트 UI 버전 업데이트
        /// </summary>
        public static bool EVENT_UPDATE_MODE = true;

        /// <summary>
        /// 버전 업데이트 팝업 허용 및 바로가기 허용 (bool)
        /// </summary>
        public static bool UPDATE_MODE = false;

        /// <summary>
        /// 모바일 이벤트 (bool)
        /// </summary>
        public static bool MOBIL_EVENT_MODE = false;

        /// <summary>
        /// 감사절 이벤트 (bool)
        /// </summary>
        public static bool THANKS_EVENT_MODE = true;        

        /// <summary>
        /// 크리스마스 이벤트 (bool)
        /// </summary>
        public static bool CHRISTMAS_EVENT_MODE = true;

        /// <summary>
        /// 금강석 이벤트 (bool)
        /// </summary>
        public static bool JEWEL_EVENT_MODE = true;

        /// <summary>
        /// 발렌타인 이벤트 (bool)
        /// </summary>
        public static bool VALENTINEDAY_EVENT_MODE = true;

        /// <summary>
        /// 방해물 모자 (bool)
        /// </summary>
        public static bool HAT_OBSTACLE = true;

        /// <summary>
        /// 데일리 코인 동전 우편 (bool)
        /// </summary>
        public static bool DAILY_COIN_CARD = true;

        /// <summary>
        /// 100%달성 이벤트 (99스테이지) (bool)
        /// </summary>
        public static bool SYNC_EVENT_MODE = true;
                
        /// <summary>
        /// 맵 업데이트(bool)
        /// </summary>
        public static bool MAP_UPDATE = true;
        
        /// <summary>
        /// 크로스프로모션 UI, 보상 등 (bool)
        /// </summary>
        public static bool CROSSPROMTION_MODE = true;

        /// <summary>
        /// 성 패트릭 이벤트 (bool)
        /// </summary>
        public static bool STPATRICK_EVENT_MODE = true;

        /// <summary>
        /// 차기 다음 카드 스킬 (bool)
        /// </summary>
        public static bool NEXT_CARD_SKILL = true;

        /// <summary>
        /// COMBO SYSTEM 텍스트
        /// </summary>
        public static bool COMBO_TEXT_SYSTEM = true;

        /// <summary>
        /// UI UX 변경
        /// </summary>
        public static bool UI_UX_CHANGE = true;

        /// <summary>
        /// 팝업 리뉴얼
        /// </summary>
        public static bool POPUP_SIMPLIFY = true;

        /// <summary>
        /// 새 생명 상점 UI 적용
        /// </summary>
        public static bool LIFE_STORE_UPDATE = true;

        /// <summary>
        /// HTTPS 통신 사용 (bool)
        /// </summary>
        public static bool BEST_HTTP_HTTPS = true;


        /// <summary>
        /// 맵 스테이지 상수 (int)
        /// </summary>
        public static int MAX_LEVEL_ZONE = 79;                                          //스테이지 최고 갯수       

        /// <summary>
        /// 유니티 - 디자인 해상도 기준(960x640)
        /// </summary>
        public static float defaultWidth = 960f;
        /// <summary>
        /// Changing either design size changes default_scale and every scale and offset computed
        /// from it below.
        /// </summary>
        public static float defaultHeight = 640f;

        /// <summary>
        /// 유니티 - 실 게임 해상도
        /// </summary>
        public static float Screen_width = Screen.width;
        /// <summary>
        /// Screen.width and Screen.height are read once, when the type is first used. A later
        /// change of resolution or orientation does not update these or any scale derived from
        /// them. A height of 0 makes the float divisions below give Infinity or NaN rather than
        /// throw.
        /// </summary>
        public static float Screen_height = Screen.height;

        /// <summary>
        /// 게임 카메라 리사이징 & 주변 UI 리포지션에 사용
        /// </summary>
        public static float default_scale = defaultWidth / defaultHeight;
        /// <summary>
        /// default_scale is 960 / 640 = 1.5. This ratio is compared against it to choose whether
        /// width or height limits the fit.
        /// </summary>
        public static float screen_scale = Screen_width / Screen_height;
        /// <summary>
        /// When the screen is wider than the 1.5 design ratio, the height decides the scale,
        /// otherwise the width does. Example: 1280x720 gives 720 / 640 = 1.125, and 1024x768 gives
        /// 1024 / 960 ≈ 1.0667.
        /// </summary>
        public static float SCALE_Y = screen_scale > default_scale ?
                Screen_height / defaultHeight : Screen_width / defaultWidth;
        /// <summary>
        /// This uses the same expression as SCALE_Y, so the two always hold the same value.
        /// </summary>
        public static float SCALE_X = screen_scale > default_scale ?
                Screen_height / defaultHeight : Screen_width / defaultWidth;

        /// <summary>
        /// NGUI UI 리포지션에 사용
        /// </summary>
        public static float SCALE_X2 = Screen_width / defaultWidth;

        /// <summary>
        /// 맵 모드에서 사용
        /// </summary>
        public static int MAX_STAGE = 800;                                          //스테이지 최고 갯수

        /// <summary>
        /// 프레임 제한 (int)
        /// </summary>
        public static int targetFrameRate = 60;

        /// <summary>
        /// 런 스코어 틱 (int)
        /// </summary>
        public static int CONNECTION_TICK = 15;

        /// <summary>
        /// NGUI BLUR 관련 (float)
        /// </summary>
        public static float NGUI_SCALE = 3.125f / 1000f;

        /// <summary>
        /// 추가 해상도 조정 (유니티 해상도와 유니티 디자인 해상도의 차 산출)
        /// </summary>
        public static float FIX_X = SCALE_X2 != SCALE_Y ? ((Screen_width - defaultWidth) > (0) ?
            (Screen_width - (defaultWidth * SCALE_X)) / 2 : (Screen_width - (defaultWidth * SCALE_X)) / 2) : (0);
        /// <summary>
        /// FIX_X and FIX_Y are the offsets that centre the 960x640 layout on the real screen.
        /// Example for 1280x720: SCALE_X2 is 1.333 and SCALE_Y is 1.125, so FIX_X = (1280 - 960 *
        /// 1.125) / 2 = 100 and FIX_Y = 0. Example for 1024x768: all three scales are about 1.0667,
        /// so FIX_X = 0 and FIX_Y = (768 - 640 * 1.0667) / 2 ≈ 42.7.
        /// </summary>
        public static float FIX_Y = SCALE_X2 == SCALE_Y ? ((Screen_height - defaultHeight) > (0) ?
            (Screen_height - (defaultHeight) * SCALE_X) / 2 : (Screen_height - (defaultHeight * SCALE_Y)) / 2) : (0);

        /// <summary>
        /// 네트워크 연결 무시 시간 (레거시 코드 동일, 통일 필요) (int)
        /// </summary>
        public static int WAIT_TIME = 15; // x 10ml

        /// <summary>
        /// 맵 모드 스크롤 (float, int)
        /// </summary>
        public static float MAP_SCROLL_Y = 160.0f;
        /// <summary>
        /// This value is twice MAP_SCROLL_Y (2 × 160 = 320).
        /// </summary>
        public static int MAP_SCROLL_SPEED = 320;
       


        /// <summary>
    /// 시스템상 필요한 사항들 - 수정
    /// </summary>
        public static int SUGGESTION_TICK1 = 3;										//정규 소셜 인벤 텀 (int)
        public static int SUGGESTION_TICK2 = 5;										//재시도 소셜 인벤 텀 (int)

        /// <summary>
        /// 생명 관련 (int)
        /// </summary>
        public static int life_time_tick = 20 * 60;									//생명 1개 회복 시간 (분)
        /// <summary>
        /// This field is separate from GAME_STATE.LIFE_MAX, which also holds 5. Changing one leaves
        /// the other as it is.
        /// </summary>
        public static int HEART_MAX = 5;								               //생명 최대 갯수

        public static float popupAniTime = 0.2f;								        //팝업 에니메이션

        /// <summary>
        /// 게임에서 사용하는 키값들 (int, string)
        /// </summary>
        public static int FreeStageUnlock = 51;
        public static string ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER";
        /// <summary>
        /// 34 is also the number of entries in landmark_position and the number of rows in
        /// tbox_position, whose valid indexes are 0 to 33.
        /// </summary>
        public static int MapStageRepeat = 34;										//맵 갑자기 바뀌는 구간 (40이후 적용)

        /// <summary>
        /// 맵 포지션 (Vector3)
        /// </summary>
        public static Vector3[] landmark_position = new Vector3[] {
    		new Vector3(152f, 92f, -5f), 	new Vector3(-240f, 88f, -5f),
			new Vector3(147f, 91f, -5f), 	new Vector3(-228f, 85f, -5f),
			new Vector3(147f, 96f, -5f), 	new Vector3(-265f, 95f, -5f),
			new Vector3(147f, 96f, -5f), 	new Vector3(-229f, 92f, -5f),
			new Vector3(152f, 100f, -5f),	new Vector3(-235f, 109f, -5f),
			new Vector3(152f, 120f, -5f),	new Vector3(-234f, 113f, -5f),
			new Vector3(140f, 114f, -5f),	new Vector3(-240f, 127f, -5f),
			new Vector3(182f, 102f, -5f),	new Vector3(-234f, 113f, -5f),
			new Vector3(166f, 114f, -5f),	new Vector3(-228f, 109f, -5f),
			new Vector3(166f, 114f, -5f),	new Vector3(-228f, 109f, -5f),
			new Vector3(166f, 114f, -5f),	new Vector3(-228f, 109f, -5f),
			new Vector3(166f, 114f, -5f),	new Vector3(-228f, 109f, -5f),
			new Vector3(166f, 114f, -5f),	new Vector3(-228f, 109f, -5f),
			new Vector3(166f, 114f, -5f),	new Vector3(-228f, 109f, -5f),
			new Vector3(166f, 114f, -5f),	new Vector3(-228f, 109f, -5f),
			new Vector3(166f, 114f, -5f),	new Vector3(-262f, 143f, -5f),
            new Vector3(176f, 149f, -5f),   new Vector3(-272f, 139f, -5f),
            new Vector3(190f, 165f, -5f),    new Vector3(-256f, 156f, -5f)};


        /// <summary>
        /// 코드 툴팁 UI 포지션
        /// </summary>
        public static Vector2[,] tbox_position = new Vector2[,] {
{new Vector2(-20f, 0f),   new Vector2(190f, 40f),    new Vector2(210f, 240f)},
{new Vector2(324f, -43f), new Vector2(84f, 72f),     new Vector2(248f, 258f)}, 	

{new Vector2(-24f, -15f), new Vector2(216f, 46f),    new Vector2(78f, 243f)},
{new Vector2(318f, -34f), new Vector2(102f, 30f),    new Vector2(127f, 220f)},

{new Vector2(-6f, -13f),  new Vector2(212, 47),      new Vector2(69, 240)},
{new Vector2(323f, -40f), new Vector2(103f, 48f),    new Vector2(259f, 265f)},

{new Vector2(-25f, 20f),  new Vector2(224, 91),      new Vector2(275f, 217f)},
{new Vector2(328, -42),   new Vector2(86f, 35f),     new Vector2(259f, 239f)},

{new Vector2(-19f, -14f), new Vector2(222f, 46f),    new Vector2(185, 208f)},
{new Vector2(328, -40),   new Vector2(95, 90),       new Vector2(207f, 220f)},

{new Vector2(-19f, -17f), new Vector2(210f, 50f),    new Vector2(69, 236f)},
{new Vector2(331, -50),   new Vector2(139, 10),      new Vector2(261, 260f)},

{new Vector2(-28f, -2f),  new Vector2(218f, 147f),   new Vector2(65f, 232f)},
{new Vector2(325, -30),   new Vector2(96, 160),      new Vector2(265f, 254f)},

{new Vector2(-28f, -11f), new Vector2(217f, 149f),   new Vector2(66f, 244f)},
{new Vector2(317, -48),   new Vector2(302, 147),     new Vector2(88f, 213f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},

{new Vector2(-22f, -36f), new Vector2(314f, 5f),     new Vector2(214f, 195f)},
{new Vector2(323f, -35f), new Vector2(98, 145),      new Vector2(269f, 261f)},};

        /// <summary>
        /// 맵 모드 랜드마크 포지션 2번째 - Vector3
        /// </summary>
        public static Vector3[] lobby_item_position = new Vector3[] {
    		new Vector3(200f, -80f, 0f),
			new Vector3(-350f, -240f, 0f),
            new Vector3(200f, -80f, 0f), };


        public static string[] dummyFriendsName = new string[]
        {
            "Pete",
            "Andrew",
            "Doug",
            "Alice"
        };
        /// <summary>
        /// This array runs parallel to dummyFriendsName: index i here is the image for name i, so
        /// both must keep the same length, now 4.
        /// </summary>
        public static string[] dummyFriendsImg = new string[]
        {
            "Prefabs/Popup/material/dummy_friend01",
            "Prefabs/Popup/material/dummy_friend02",
            "Prefabs/Popup/material/dummy_friend03",
            "Prefabs/Popup/material/dummy_friend04"
        };

        /// <summary>
        /// The values run from Good = 0 to Unbelievable = 4 in declaration order. Adding a member
        /// in the middle shifts the values of every member after it.
        /// </summary>
        public enum ComboSystemText
        {
            Good,
            Great,
            Wonderful,
            Marvelous,
            Unbelievable,
        };

        /// <summary>
        /// Twenty positions, indexes 0 to 19. The array order is the path the drawn line follows,
        /// so inserting an entry shifts every later point.
        /// </summary>
        public static Vector2[] LevelballPosition = new Vector2[]
        {
            new Vector2(-25, -15),
            /*           */
            new Vector2(150, 30),
            /*│┌───┐*/
            new Vector2(329, 10),
            /*││    │*/
            new Vector2(484, 55),
            /*│└──┐ │*/
            new Vector2(402, 196),
            /*│  │ ││*/
            new Vector2(190, 210),
            /*│┌─┘ ││*/
            new Vector2(-20, 256),
            /*│└─┘  │*/
            new Vector2(58, 388),
            /*│┌────┘*/
            new Vector2(230, 406),
            /*│└─ ┐  │*/
            new Vector2(470, 356),
            /*│┌──┘ │*/
            new Vector2(500, -10),
            /*││    │*/
            new Vector2(295, 10),
            /*│└──── │*/
            new Vector2(100, 10),
            /*│  ┌─── │*/
            new Vector2(0, 115),
            /*│ ┌┘   │*/
            new Vector2(65, 220),
            /*│┌┘  ┌─┘*/
            new Vector2(285, 205),
            /*├┘   │*/
            new Vector2(502, 230),
            /*│┌───┘*/
            new Vector2(465, 386),
            /*││*/
            new Vector2(245, 420),
            /*│└── ┐*/
            new Vector2(149, 410)
            /* └────┘ */
        };
    }

    /// <summary>
    /// All state here is static, so it lasts for the whole run and is not reset by loading a scene.
    /// </summary>
    public class GAME_STATE : MonoBehaviour
    {
        /// <summary>
        /// 이벤트 타입
        /// </summary>
		public static int LAST_STATE, LAST_LEVEL, LAST_SCORE;

        /// <summary>
        /// These ids are plain ints and are compared by value, so each must stay unique.
        /// CURRENT_STATE starts at 0, which is GAME_LOAD.
        /// </summary>
        public static int GAME_LOAD = 0,
                          GAME_START = 1,
                          GAME_CLEAR = 2,
                          GAME_FAIL_SCORE = 3,
                          GAME_QUIT = 4,
                          GAME_FAIL_COMBO = 5,
                          GAME_FAIL_CARD_EMPTY = 6,
                          GAME_FAIL_BOMB = 7,
                          GAME_LOBBY = 8,
                          GAME_LOGIN = 9,
                          GAME_LOGOUT = 10;

        /// <summary>
        /// 게임 정보
        /// </summary>
		public static int CURRENT_LEVEL = 1,
		                  CURRENT_ZONE = 1,
						  CURRENT_STATE = 0;

        /// <summary>
        /// One list instance is created when the type is initialised. Code holding a reference sees
        /// later Add and Clear calls but not a reassignment of this field.
        /// </summary>
        public static List<int> CURRENT_MISSION = new List<int>();
        public static int CURRENT_SCORE = 0,
						  CURRENT_MOVE = 0,
						  CURRENT_TIME = 0,
                          CURRENT_WORLD = 1;

        public static bool GAME_DESTORYED = true;                                   //게임 초기화		
        /// <summary>
        /// The arrays differ in length: MAGIC_TOOL_IID and MAGIC_TOOL_SHOW accept indexes 0 to 3,
        /// MAGIC_TOOL_USE only 0 to 2. Index 3 on MAGIC_TOOL_USE throws IndexOutOfRangeException.
        /// </summary>
        public static int[] MAGIC_TOOL_IID = new int[4];									//마법도구 IID
        public static bool[] MAGIC_TOOL_USE = new bool[3];
        public static bool[] MAGIC_TOOL_SHOW = new bool[4];								//마법도구 보임 여부
        public static bool MAGIC_TOOL_ON;
        public static int MAGIC_TOOL_COST = 0;												//마법도구 유료화 사용시 반드시 n로 바꿔줘야 결제창 정상 작동
        /// <summary>
        /// This field is separate from CONST_VALUE.HEART_MAX, which also holds 5.
        /// </summary>
        public static int LIFE_MAX = 5;														//생명 최대

        /// <summary>
        /// 결제 시점
        /// </summary>
		public static int POST_START = 0, POST_CLEAR = 1;

        /// <summary>
        /// 상점 정보
        /// </summary>
        public static int SHOP_COIN = 1, SHOP_LIFE = 2, SHOP_JEWEL = 3, SHOP_MAGIC = 4;

        /// <summary>
        /// 팝업 UI 정보
        /// </summary>
        public static int POPUP_SUGGESTION01 = 0, POPUP_SUGGESTION02 = 1, POPUP_CONGRATULATION = 2, POPUP_SCOREPASSED = 3, POPUP_KEYRECELVED = 4,
                          POPUP_NEEDMORECOINS = 5, POPUP_UNLOCKNEXTSTAGE = 6, POPUP_COMMINGSOON = 7, POPUP_MESSAGECENTER = 8, POPUP_HELPFRIEND = 9, POPUP_COINSHOP = 10,
                          POPUP_JEWELSHOP = 11, POPUP_MAGICSHOP = 12, POPUP_HEARTSHOP = 13, POPUP_CONNECTIONLOST = 14, POPUP_GAMEUPDATE = 15, POPUP_TUTORIAL_MAGICSHOP = 16,
                          POPUP_TUTORIAL_HELP = 17, POPUP_CLEARPOPUP = 18, POPUP_ITEMBUYPOPUP = 19, POPUP_PLAYPOPUP = 20, POPUP_SETTINGPOPUP = 21, POPUP_WORK_CONTENTSPOPUP = 22,
                          POPUP_NEEDMOREJEWELS = 23, POPUP_NEEDMORELIVES = 24, POPUP_FAIL = 25, POPUP_NEWITEMUNLOCKED = 26, POPUP_EXIT = 27, POPUP_ASK_CARD = 28, POPUP_ASK_LIVES = 29,
                          POPUP_MOBILE_EVENT = 30, POPUP_MOBILE_REWARD = 31, POPUP_HALLOWEEN_INFO = 32, POPUP_HALLOWEEN_REWARD = 33, POPUP_HALLOWEEN_PUMPKIN = 34, POPUP_THANKS_INFO = 35,
                          POPUP_THANKS_CARD = 36, POPUP_THANKS_REWARD = 37, POPUP_THANKS_EVENTCLOSE = 38, POPUP_ALARM_NOTICE = 39, POPUP_CHRISTMAS_INFO = 40, POPUP_CHRISTMAS_CARD_SKIN = 41,
                          POPUP_CHRISTMAS_JEWEL = 42, POPUP_CHRISTMAS_INGAME = 43, POPUP_CHRISTMAS_REWARD = 44, POPUP_RELOAD = 45, POPUP_VALENTINE_INFO = 46, POPUP_COIN_CARD = 47,
                          POPUP_COIN_CARD_TOTAL = 48, POPUP_SYNC_EVENT_INFO = 49, POPUP_SYNC_EVENT_RESULT = 50, POPUP_VERSION_CHECK = 51, POPUP_PATRICK_INFO = 52, POPUP_PATRICK_EVENT_CARD = 53,
                          POPUP_PATRICK_EVENT_REWARD = 54, POPUP_PATRICK_EVENT_SKIN = 55, POPUP_COMBO_SYSTEM = 56, POPUP_TUTO_HELP = 57, POPUP_RATING = 58, POPUP_NEW_STAGE_OPEN = 59,
                          POPUP_NULL = 100;

        /// <summary>
        /// 네트워크 정보
        /// </summary>
		public const int NETWORK_MAIN = 0, 
						  NETWORK_LOGIN = 1, 
						  NETWORK_CLEAR = 2, 
						  NETWORK_FAIL = 3, 
						  NETWORK_SEND_KEY = 4, 
						  NETWORK_SEND_LIFE = 5, 
						  NETWORK_REQ_LIFE = 6, 
						  NETWORK_REQ_KEY = 7, 
						  NETWORK_SEND_BOOSTER = 8, 
						  NETWORK_REQ_BOOSTER = 9, 
						  NETWORK_INVITE = 10, 
						  NETWORK_HELP = 11, 
						  NETWORK_TBOX = 12, 
						  NETWORK_RANKCOIN = 13, 
						  NETWORK_PURCHASE = 14, 
						  NETWORK_TBOX2 = 15, 
						  NETWORK_START = 16,
						  NETWORK_BUYSHOP = 17,
                          NETWORK_RANKCOIN2 = 18,
                          NETWORK_USEITEM = 19,
                          NETWORK_USEBUYITEM = 20,
						  NETWORK_USEITEM_ID = 21,
                          NETWORK_VERSION_CHECK  = 22;

        /// <summary>
        /// 23 carries on directly after NETWORK_VERSION_CHECK = 22, so it does not clash with the
        /// network ids.
        /// </summary>
        public static int LEVEL_UPDATE_CHECK = 23;
        /// <summary>
        /// 로그 정보
        /// </summary>
        public static int CURRENT_LOG_TARGET_CARD = 0,
                          CURRENT_LOG_INGAME_CARD = 0,
                          CURRENT_LOG_CARD_DECK = 0,
                          CURRENT_LOG_ADD_CARD = 0,
                          CURRENT_LOG_ADD_TIME = 0,
                          CURRENT_LOG_JOKER = 0,
                          CURRENT_LOG_HOLD = 0,
                          CURRENT_LOG_UNDO = 0,
                          CURRENT_LOG_INGAMEITEM1 = 0,
                          CURRENT_LOG_INGAMEITEM2 = 0,
                          CURRENT_LOG_INGAMEITEM3 = 0,
                          CURRENT_LOG_MAXCOMBO = 0,
                          CURRENT_LOG_TURNCOUNT = 0;
    }
}
