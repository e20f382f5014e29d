using System;
using System.Security;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Net.Security;
using UnityEngine;
using JsonFx.Json;

#if UNITY_IOS
#elif UNITY_ANDROID
#endif

using Facebook.Unity;

using game.define;

public partial class scPopup : MonoBehaviour
{
	private GameObject PopupObject;
	private bool bItemBuyClick = false;

	private List<string> normalList = new List<string>();
	private List<string> key_requestList = new List<string>();
	private List<string> responseList = new List<string>();
	private List<string> coinList = new List<string>();
	private List<string> requestList = new List<string>();
	private List<string> boosterList = new List<string>();
	private List<string> inviteList = new List<string>();
	private List<string> inviteList2 = new List<string>();

	private List<string> normalPictureList = new List<string>();
	private List<string> key_requestPictureList = new List<string>();
	private List<string> responsePictureList = new List<string>();
	private List<string> coinPictureList = new List<string>();
	private List<string> requestPictureList = new List<string>();
	private List<string> boosterPictureList = new List<string>();
	private List<string> invitePictureList = new List<string>();
	private List<string> invitePictureList2 = new List<string>();

	private List<string> normalUidList = new List<string>();
	private List<string> key_requestUidList = new List<string>();
	private List<string> responseUidList = new List<string>();
	private List<string> coinUidList = new List<string>();
	private List<string> requestUidList = new List<string>();
	private List<string> boosterUidList = new List<string>();
	private List<string> inviteUidList = new List<string>();
	private List<string> inviteUidList2 = new List<string>();

	private GameObject[] item_black;
	private GameObject[] item_icon_check;
	private GameObject[] item_icon_lock;
	private GameObject[] item_btn_lock;
	private GameObject[] item_btn_buy;


	Dictionary<int,int>     minishop_price = null;
	Dictionary<int,string>  minishop_name = null;
	Dictionary<int,int>     minishop_selcet = null;
	Dictionary<int,string>  minishop_explanation = null;
	Dictionary<int,string>  minishop_text = null;
	Dictionary<int,string>  minishop_bg = null;
	
	Dictionary<int,int>     shop_price = null;
	Dictionary<int,string>  shop_icon = null;
	Dictionary<int,string>  shop_name = null;
	Dictionary<int,string>  shop_explanation = null;
	Dictionary<int,string>  shop_subtitle = null;
	Dictionary<int,string>  shop_bg = null;
	Dictionary<int,Vector2> shop_name_size = null;
	Dictionary<int,Vector2> shop_subtitle_size = null;

	private int tempCoinCnt = 0;
	
	private GameObject loading_ani;

	private GameObject[] life_buy_btn;
	
	private int magicshopPage = 0;
	private GameObject[] magic_buy_btn;	
	private GameObject[] magic_item;
	private GameObject[] magic_item_pic;
	private int item_idx = 0;
	private int item_idx2 = 0;
	
	// message center
	private Data.Storage.GameInfo.MessageCenterData[] mcModel = null;
	private List<GameObject> mc_item = null;
	private int maxPerLine;
	
	private string keyStrNormal;
	private string keyStrKey;
	private string keyStrResponse;
	private string keyStrCoin;
	private string keyStrRequest;
	private string keyStrBooster;
	private string keyStrBoosterRequest;
	private string keyStrInvite;
	private string keyStrInvite2;
	
	private int IdxNormal = 0;
	private int IdxKey = 0;
	private int IdxResponse = 0;
	private int IdxCoin = 0;
	private int IdxRequest = 0;
	private int IdxBooster = 0;
	private int IdxInvite = 0;
	private int IdxInvite2 = 0;
	
	private int cntNormal = 0;
	private int cntKey_request = 0;
	private int cntResponse = 0;
	private int cntCoin = 0;
	private int cntRequest = 0;
	private int cntBooster = 0;
	private int cntInvite = 0;
	private int cntInvite2 = 0;

	private List<GameObject> help_Friend_slot = null;
	private List<bool> Firend_help_select = null;
	private GameObject help_txt_send;
	
	private GameObject SideRankBoard = null;
	private bool bshowSiderank = false;

	GameObject[] Friend_slot;
	private bool bshowSuggestion = false;
	private bool bBuyItem = false;
	
	private GameObject[] bgBtn;
	private GameObject[] effBtn;
	private GameObject[] notiBtn;
	
	private bool bRestartBuyLife = false;
	
	private GameObject[] Tutorial_help;
	private GameObject lobby_tutoable = null;
	private GameObject[] ingame_tutoable4;
	private GameObject[] ingame_tutoable5;
	private GameObject Tutorial_Arrow = null;
	private GameObject Tutorial_Arrow_L = null;
	private GameObject Tutorial_Arrow_R = null;
	private GameObject Tutorial_Count = null;
	private int tuto_cnt = 0;
	private int tuto_idx = 0;
	
	private int nTutorial_TotalCount = 5;
	private int nTutorial_Count = 1;
	
	private bool bShow_tutoable = true;
	
	private CardData _IngameItemBuyCardData = null;
	
	private GameObject c_sync = null;
	private GameObject mobile_reward_check = null;
	
	public NotificationCheck m_notificationCheck = null;

	public GameObject free_key_time_text;
	public bool bfreekeyPost = false;
	
	private GameObject halloween_reward_check = null;
	
	private GameObject thanks_reward_check = null;
	private GameObject thanks_normal_txt = null;
	private GameObject thanks_normal_btn = null;
	private GameObject thanks_normal_tip = null;
	private GameObject thanks_special_txt = null;
	private GameObject thanks_special_btn = null;
	private GameObject thanks_special_tip = null;
	
	private GameObject christmas_reward_check = null;
	private GameObject christmas_Jewel_reward_check = null;
	private GameObject christmas_Skin_reward_check = null;

	private GameObject lobbytutoAniPrefab = null;
	private SmoothMoves.BoneAnimation _lobbytutoAni = null;
	private GameObject lobbytutoPointerArrow = null;
	private bool blobbytuto = false;
	
	private GameObject valentine_reward_check = null;
	private DailyBonusCard m_dailyBonusCard = null;
	
	private GameObject sync_reward_check = null;
	
	private GameObject patrick_check = null;
	private RatingCheck m_RatingCheck = null;

	// 인앱	>
	
	private string[] productIdentifiers_ios = {
		"solitaire_jewel_01",
		"solitaire_jewel_02",
		"solitaire_jewel_03",
		"solitaire_jewel_04",
		"solitaire_jewel_05",
	};
	
	private PurchasableItem [] items;
	private InAppManager mInAppManager;	
	
	private int suggestion_item_sel = 0;
	private bool bAni;
	private int iap_item;
	private bool bSetCoin;

	private string and_purchaseData1 = string.Empty;
	private string and_purchaseData2 = string.Empty;

	private string ios_purchaseData1 = string.Empty;
	private string ios_purchaseData2 = string.Empty;
	
	// <
	
	
	
	// Use this for initialization
	void Start ()
	{
		if (mInAppManager == null) {
			mInAppManager = GameObject.Find ("InAppManager").GetComponent<InAppManager> ();
		}

		c_util.L_LOG("scPopup Start");
		loading_ani = GameObject.Find ("loading_ani");
		if (game.define.GAME_STATE.CURRENT_STATE != game.define.GAME_STATE.GAME_LOAD) 
		{
			loading_ani.SetActive(false);
			game.define.GLOBAL_SM.bLoading = false;
		} 
		else 
		{
			game.define.GLOBAL_SM.bLoading = true;
		}
		
		bshowSuggestion = false;
		
		game.define.GLOBAL_SM.popupSequence = null;
		game.define.GLOBAL_SM.popupSequence = new List<int>();
		
		if(black_bg == null)
		{
			black_bg = GameObject.Find ("black_bg_popup");
			setBlBg(false);
		}
		
		//판매 미니상점
		minishop_price = new Dictionary<int, int>{{1, 2000},{2,3000},{3,3500},{4,0}};
		minishop_name = new Dictionary<int,string>{{1,"icon_extra_card"},
												   {2, "icon_extra_joker"},
												   {3, "icon_multiplier"},
												   {4, "icon_check"}};
		minishop_selcet = new Dictionary<int,int>{{1,0},{2,1},{3,2},{4,3}};
		minishop_explanation = new Dictionary<int,string>{{1, "Add 5 Extra cards to \nthe deck."},
														  {2, "Add 1 Extra joker card."},
														  {3, "Increases the points of \neach card by 20 percent."},
														  {4, "Add 2 Extra cards to \nthe deck."}};
		minishop_text = new Dictionary<int, string>{{1, "txt_extracard"},
													{2, "txt_extrajoker"},
													{3, "txt_multiplier"},
													{4, "txt_extracard"}};
		minishop_bg = new Dictionary<int,string>{{1,"cilp_shop_life_bg"},
												 {2,"clip_shop_coin_bg"},
												 {3,"cilp_shop_lifeup_bg"},
												 {4,"clip_shop_jewel_bg"}};
		
		// 일반 상점
		shop_price = new Dictionary<int,int>{{1,game.define.SHOP.PETESSTORE_PRICE[1]}, 
											 {2,game.define.SHOP.PETESSTORE_PRICE[2]},
											 {3,game.define.SHOP.PETESSTORE_PRICE[3]},
											 {4,game.define.SHOP.PETESSTORE_PRICE[4]},
											 {5,game.define.SHOP.PETESSTORE_PRICE[5]},
											 {0,game.define.SHOP.PETESSTORE_PRICE[0]}};
		shop_icon = new Dictionary<int,string>{{1,"bg_magicshop_hightlight_sel"}, 
											   {2,"bg_magicshop_lifeup_Sel"}, 
											   {3,"bg_magicshop_coinup_sel"}, 
											   {4,"bg_magicshop_flip_sel"}, 
											   {5,"bg_magicshop_scoreup_sel"}, 
											   {0,"bg_magicshop_holdplus_Sel"}};
		shop_name = new Dictionary<int,string>{{0, "txt_holdplus"},
											   {1, "txt_highlight"}, 
											   {2, "txt_lifeup"}, 
											   {3, "txt_coinup"}, 
											   {4, "txt_flip"}, 
											   {5, "txt_scoreup"}};
		shop_explanation = new Dictionary<int, string>{{1, "Highlights the card\nthat you can click."},
													   {2,"Increases your maximum\nlives by 3."},
													   {3,"Doubles the amount of\nthe reward coins."},
													   {4,"Flips all the cards that are\nfacing down."},
													   {5,"Increases the points of each card\nby 30 percent."},
													   {0,"Unlocks the extra hold slot."}};
		shop_subtitle = new Dictionary<int, string>{{1, "txt_needanextra"},
													{2, "txt_doyouneedmore"},
													{3, "txt_doyouwantmorecoins"},
													{4, "txt_wanttoreveal"},
													{5, "txt_doyouneedmorepoints"},
													{0, "txt_wouldyoulike"}};
		shop_bg = new Dictionary<int,string>{{1, "clip_shop_coin_bg"},
											 {2, "clip_shop_coin_bg"},
											 {3, "cilp_shop_life_bg"},
											 {4, "clip_shop_jewel_bg"},
											 {5, "cilp_shop_scoreup_bg"},
											 {0, "clip_shop_coin_bg"}};
		
			
		shop_name_size = new Dictionary<int,Vector2>{{1,new Vector2(148, 39)},
													 {2,new Vector2(110, 38)},
													 {3,new Vector2(123, 38)},
													 {4,new Vector2(60, 38)},
													 {5,new Vector2(138, 37)},
													 {0,new Vector2(147, 32)}};
		shop_subtitle_size = new Dictionary<int,Vector2>{{1,new Vector2(344, 75)},
														 {2,new Vector2(411, 41)},
														 {3,new Vector2(423, 40)},
														 {4,new Vector2(314, 68)},
														 {5,new Vector2(443, 47)},
														 {0,new Vector2(399, 73)}};
		
		
		game.define.GLOBAL_SM.bLoadingScene = false;
		
		c_sync = GameObject.Find("c_net");
		
		GameObject notiGo = new GameObject("NotificationCheck");
        m_notificationCheck = notiGo.AddComponent<NotificationCheck>();
		m_notificationCheck.mNotificationManager = notiGo.AddComponent<c_NotificationManager>();
		m_notificationCheck.mNotificationManager.setStart();

		m_dailyBonusCard = gameObject.AddComponent<DailyBonusCard>();
		m_RatingCheck = new RatingCheck();
	}
	
	void OnEnable()
	{
		if (!game.define.GLOBAL_SM.bPurchaseInit) {
		}
		game.define.GLOBAL_SM.bPurchaseInit = true;
	}

	void OnDisable()
	{
		game.define.GLOBAL_SM.bPause = true;
		if (game.define.GLOBAL_SM.bPurchaseInit) {

		}
		game.define.GLOBAL_SM.bPurchaseInit = false;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////////////////////

	bool retryNet()
	{
		switch (game.define.GLOBAL_SM.retry_type)
		{
		case (int)game.define.RETRY_TYPE.CHECK_UPDATE:          // 앱 버전 체크
			return false;               
		case (int)game.define.RETRY_TYPE.BUY_HONEY:             // 과일 구매 버리피
			Dictionary<string, string> param = new Dictionary<string, string>();
			
			if(GLOBAL_SM.NETWORK_KEY_OR != null)
				param.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);  // signed_key

			if(Application.platform == RuntimePlatform.Android) {
                if(game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Google) {	//안드로이드 마켓
					if (GLOBAL_SM.bLogin == true)
						param.Add ("access_token", c_FaceBook.s_userAccessToken);        // access_token

					param.Add ("device", "android");                          // device
					param.Add ("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());       // userversion
					param.Add ("signed_data", and_purchaseData1);      // signed_data
					param.Add ("signature", and_purchaseData2);        // signature
					param.Add ("lid", iap_item.ToString ());        // lid
				} 
				else if (game.define.CONST_VALUE.GamePlatformType == game.define.CONST_VALUE.PlatformType.Amazon) {	//아마존 마켓
					param.Add ("device", "aws");                          // device
					param.Add ("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString ());       // userversion
					param.Add ("receipt", ios_purchaseData1);      // receipt
					param.Add ("iap_item", ios_purchaseData2);        // iap_item
					param.Add ("lid", iap_item.ToString ());        // lid
					if(GLOBAL_SM.bLogin == true)
						param.Add("access_token", c_FaceBook.s_userAccessToken);        // access_token
				}
			}
			
			if(GLOBAL_SM.bLogin == true)
			{
				if(CONST_VALUE.BEST_HTTP_HTTPS)
					StartCoroutine(IAPresultPOST_Http(URL.BUY_HONEY, param));
				else
					StartCoroutine(IAPresultPOST(URL.BUY_HONEY, param));
			}
			else
			{
				if(CONST_VALUE.BEST_HTTP_HTTPS)
					StartCoroutine(IAPresultPOST_Http(URL.BUY_HONEY_NF, param));
				else
					StartCoroutine(IAPresultPOST(URL.BUY_HONEY_NF, param));
			}
			
			break;
		case (int)game.define.RETRY_TYPE.OPEN_GATE:
			Dictionary<string, string> param_door = new Dictionary<string, string>();
			param_door.Add("access_token", c_FaceBook.s_userAccessToken);
			if(GLOBAL_SM.NETWORK_KEY_OR != null)
				param_door.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			param_door.Add("device", "android");
			param_door.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			param_door.Add("tid", (GLOBAL_SM.max_level / 10).ToString());

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine( tBoxPOST_Http(URL.OPEN_GATE, param_door));
			else
				tBoxPOST(URL.OPEN_GATE, param_door);
			
			GLOBAL_SM.bGateOpened[GLOBAL_SM.max_level / 10 - 1] = true;
			break;
		case (int)game.define.RETRY_TYPE.GAME_START                                            :
			Dictionary<string, string> param_play = new Dictionary<string, string>();
			
			if(GLOBAL_SM.NETWORK_KEY_OR != null) {
				Dictionary<string, string> jParams = new Dictionary<string, string>();
				jParams.Add("special_ball_1", GAME_STATE.MAGIC_TOOL_IID[0].ToString());
				jParams.Add("special_ball_2", GAME_STATE.MAGIC_TOOL_IID[1].ToString());
				jParams.Add("special_ball_3", GAME_STATE.MAGIC_TOOL_IID[2].ToString());
				jParams.Add("special_ball_4", GAME_STATE.MAGIC_TOOL_IID[3].ToString());
				jParams.Add("gid", GLOBAL_SM.select_level.ToString());
				
				string str = c_sync.GetComponent<c_synchronize>().MakeJson(jParams);
				param_play.Add("decrypt_param",WWW.UnEscapeURL(str));
			}
			
			param_play.Add("access_token", c_FaceBook.s_userAccessToken);
			param_play.Add("special_ball_1", GAME_STATE.MAGIC_TOOL_IID[0].ToString());
			param_play.Add("special_ball_2", GAME_STATE.MAGIC_TOOL_IID[1].ToString());
			param_play.Add("special_ball_3", GAME_STATE.MAGIC_TOOL_IID[2].ToString());
			param_play.Add("special_ball_4", GAME_STATE.MAGIC_TOOL_IID[3].ToString());
			param_play.Add("gid", GLOBAL_SM.select_level.ToString());
			
			if(GLOBAL_SM.NETWORK_KEY_OR != null)
				param_play.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			
			param_play.Add("device", "android");
			param_play.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine( startPOST_Http(URL.GAME_START, param_play));
			else
				startPOST(URL.GAME_START, param_play);
			
			break;
		case (int)game.define.RETRY_TYPE.EXCHANGE:
			Dictionary<string, string> param_exchange = new Dictionary<string, string>();
			param_exchange.Add("access_token", c_FaceBook.s_userAccessToken);
			if(GLOBAL_SM.NETWORK_KEY_OR != null)
				param_exchange.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			param_exchange.Add("device", "android");
			param_exchange.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			param_exchange.Add("target_item", GLOBAL_SM.buyshop_target_item);
			param_exchange.Add("target_id", GLOBAL_SM.buyshop_target_id);
			
			if (GLOBAL_SM.buyshop_target_item.Equals ("boxkey")) {
				param_exchange.Add ("target_count", (3 - GLOBAL_SM.currentKeyCnt).ToString ());
			}

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(exchangePOST_Http(URL.EXCHANGE, param_exchange));
			else
				exchangePOST(URL.EXCHANGE, param_exchange);
			
			break;
		case (int)game.define.RETRY_TYPE.SEND_FRIEND_BONUS:
			Dictionary<string, string> param_sendfriend = new Dictionary<string, string>();
			param_sendfriend.Add("access_token", c_FaceBook.s_userAccessToken);
			if(GLOBAL_SM.NETWORK_KEY_OR != null)
				param_sendfriend.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			param_sendfriend.Add("device", "android");
			param_sendfriend.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			param_sendfriend.Add("target_uid", GLOBAL_SM.friendsModel[GLOBAL_SM.sendFriendIdx].uid);

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(POST_Http(URL.COLLECT_FRIEND_BONUS, param_sendfriend));
			else
				POST(URL.COLLECT_FRIEND_BONUS, param_sendfriend, false);
			
			break;
		case (int)game.define.RETRY_TYPE.ITEM_BUYBUCKS:
			Dictionary<string, string> param_item0 = new Dictionary<string, string>();
			param_item0.Add("access_token", c_FaceBook.s_userAccessToken);
			if(GLOBAL_SM.NETWORK_KEY_OR != null)
				param_item0.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			param_item0.Add("device", "android");
			param_item0.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			param_item0.Add("target_id", GLOBAL_SM.buyitemIdx.ToString());

			item_idx = 4;
			item_idx2 = GLOBAL_SM.buyitemIdx - 5;

			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(useItemPOST_Http(URL.USE_ITEM, param_item0));
			else
				useItemPOST(URL.USE_ITEM, param_item0);
			break;

		case (int)game.define.RETRY_TYPE.ITEM_UNDO:
			Dictionary<string, string> param_item1 = new Dictionary<string, string>();
			param_item1.Add("access_token", c_FaceBook.s_userAccessToken);
			if(GLOBAL_SM.NETWORK_KEY_OR != null)
				param_item1.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			param_item1.Add("device", "android");
			param_item1.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			param_item1.Add("target_item", "bomb_recover");
			param_item1.Add("target_id", "0");
			
			item_idx = 4;
			item_idx2 = 5;
			
			if(CONST_VALUE.BEST_HTTP_HTTPS) 
				StartCoroutine(useBuyItemPOST_Http(URL.EXCHANGE,param_item1));
			else
				useBuyItemPOST(URL.EXCHANGE, param_item1);
			break;
		case (int)game.define.RETRY_TYPE.ITEM_RAINBOW:
			Dictionary<string, string> param_item = new Dictionary<string, string>();
			param_item.Add("access_token", c_FaceBook.s_userAccessToken);
			if(GLOBAL_SM.NETWORK_KEY_OR != null)
				param_item.Add("signed_key", GLOBAL_SM.NETWORK_KEY_OR);
			param_item.Add("device", "android");
			param_item.Add("userversion", VERSION_CONTROL.APP_VERSION_ANDROID.ToString());
			param_item.Add("target_item", "useitem");
			param_item.Add("target_id", GLOBAL_SM.buyitemIdx.ToString());
			
			item_idx = 4;
			item_idx2 = GLOBAL_SM.buyitemIdx - 5;
			
			if(CONST_VALUE.BEST_HTTP_HTTPS)
				StartCoroutine(useBuyItemPOST_Http(URL.EXCHANGE,param_item));
			else
				useBuyItemPOST(URL.EXCHANGE, param_item);
			break;

		default:
			return true;
		}
		
		return false;
	}
	
	
	
	
	
}
