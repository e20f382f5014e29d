/*
 * Moves the game's global state between the static fields of GLOBAL_SM, SHOP, GAME_STATE and
 * CONST_VALUE and persistent storage through EncryptedPlayerPrefs, with one static load/save pair
 * per area: options, login flag, progress and shop items, lives and their refill clock, the
 * one-day energy pass, zone keys, item display, events, rating and the stage count. Life and pass
 * data are kept as two parallel key sets, a guest set and a set with a "_login" suffix, and
 * GLOBAL_SM.bLogin picks the set at the moment of each call, so loadbLogin has to run before the
 * life-time loads and saves. Booleans are stored as 1 or 0, and times as six separate integer
 * fields. The jewel count stays encoded in memory and is decoded only to be written.
 * LocalGameClear records level results in GLOBAL_SM.localGameInfo and then persists everything
 * through saveLocalGameData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using game;
using game.define;

using Facebook.Unity;

/// <summary>
/// Every method is static and the constructor sets nothing, so no instance carries state.
/// </summary>
public class c_data {
    public c_data(){
    }
    
    public static void loadbLogin()
    {
        // Any stored value other than 1 reads as false; the previous login flag is kept beside the
        // current one under its own key.
        GLOBAL_SM.bLogin = ( EncryptedPlayerPrefs.GetInt("facebooklogin") == 1 ) ? true : false;
        GLOBAL_SM.bLogin_pre = ( EncryptedPlayerPrefs.GetInt("facebookloginPre") == 1 ) ? true : false;
    }

    public static void savebLogin()
    {
        // The life-time methods choose their key set from bLogin, so a change of login state has
        // to be made in GLOBAL_SM before they run for the new set to be used.
        EncryptedPlayerPrefs.SetInt("facebooklogin", (GLOBAL_SM.bLogin==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("facebookloginPre", (GLOBAL_SM.bLogin_pre==true) ?1:0 );
    }

    public static void saveVersionData()
    {
        // Only logs; nothing is persisted here.
        c_util.N_LOG("saveVersionData");
    }

    // Option 데이터 저장
    public static void saveOptionData() {
        EncryptedPlayerPrefs.SetInt("BG_ON", (GLOBAL_SM.BG_ON==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("EFF_ON", (GLOBAL_SM.EFF_ON==true) ?1:0 );
        // The notification setting is written inverted under NOTI_OFF, so "on" is stored as 0.
        EncryptedPlayerPrefs.SetInt("NOTI_OFF", (GLOBAL_SM.NOTI_ON==true) ?0:1 );
    }

    // Option 데이터 로드
    public static void loadOptionData() {
        // b_optionsaved works as a first-run marker: until it reads 1, the stored flags are not
        // used, background and effects are written and set on, and the marker is set so later
        // calls take the stored values.
        if( EncryptedPlayerPrefs.GetInt("b_optionsaved")!=1 ){
            
            EncryptedPlayerPrefs.SetInt("BG_ON", 1);
            EncryptedPlayerPrefs.SetInt("EFF_ON", 1);

            EncryptedPlayerPrefs.SetInt("b_optionsaved", 1);
            GLOBAL_SM.BG_ON = true;
            GLOBAL_SM.EFF_ON = true;

        }else{
            GLOBAL_SM.BG_ON =  (EncryptedPlayerPrefs.GetInt("BG_ON")==1) ?true:false ; // 배경 꺼짐 켜짐
            GLOBAL_SM.EFF_ON =  (EncryptedPlayerPrefs.GetInt("EFF_ON")==1) ?true:false ; // 이팩트 꺼짐 켜짐
        }
        // The notification switch is kept as "off", so a save made before it was kept reads as on.
        GLOBAL_SM.NOTI_ON = (EncryptedPlayerPrefs.GetInt("NOTI_OFF")==1) ?false:true ;

    }
    
    // 버전 데이터 로드
    public static void loadVersionData() {

    }

    // 게임 데이터 저장
    public static void LocalGameClear(int level, int star, int score) {
        c_util.N_LOG("LocalGameClear");
        c_util.N_LOG("level=" + level);

        // The map is created on demand so a clear that happens before any load still has somewhere
        // to be recorded.
        if (GLOBAL_SM.localGameInfo == null)
        {
            GLOBAL_SM.localGameInfo = new Dictionary<int, Dictionary<string, int>>();
        }
        // Callers pass 1-based levels and the map is keyed from 0, so level 3 is entry 2; a
        // present key means the level was cleared before.
        if (GLOBAL_SM.localGameInfo.ContainsKey(level-1))
        {
            //기존에 깬게임
            GLOBAL_SM.rewardCnt = 50;
            // A replay pays a flat 50 coins whatever the star count.
            GLOBAL_SM.coinCnt += GLOBAL_SM.rewardCnt;
            //별, 스코어 갱신
            if (GLOBAL_SM.localGameInfo[level-1]["score"] < score)
            {
                // Stars and score are replaced together and only when the new score is strictly
                // higher, so stored 3 stars/5000 followed by 1 star/6000 leaves 1 star/6000, while
                // 3 stars/5000 followed by 3 stars/5000 changes nothing.
                GLOBAL_SM.localGameInfo[level-1]["star"] = star;
                GLOBAL_SM.localGameInfo[level-1]["score"] = score;
            }
        }
        else
        {
            //신규별 획득
            if (star == 1)
            {
                // A first clear pays by stars: 1 gives 100, 2 gives 150, 3 gives 200; for any
                // other star value rewardCnt keeps whatever it held before and that amount is
                // still added below.
                GLOBAL_SM.rewardCnt = 100;
            }
            else if (star == 2)
            {
                GLOBAL_SM.rewardCnt = 150;
            }
            else if (star == 3)
            {
                GLOBAL_SM.rewardCnt = 200;
            }
            GLOBAL_SM.coinCnt += GLOBAL_SM.rewardCnt;
            // Each entry is created with both "star" and "score", which saveLocalGameData reads
            // for every index.
            GLOBAL_SM.localGameInfo[level-1] = new Dictionary<string, int>();
            GLOBAL_SM.localGameInfo[level-1].Add("star", star);
            GLOBAL_SM.localGameInfo[level-1].Add("score", score);
            // starCnt is set to this level's stars rather than added to a running total.
            GLOBAL_SM.starCnt = star;
        }
        // max_level is not changed here; loadLocalGameData reads back only entries 0 through
        // max_level - 2, so an entry at a higher index is written but not restored.
        saveLocalGameData();
    }
    
    public static void gameStartLife() {
        // 생명 보내기. 무한 아이템 있으면 무시 계산은 게임 끝날떄 
        if ( !SHOP.ONEDAY_ENERGY_ON && !SHOP.INFINITE_ENERGY_ON ) {
            // The count is not checked here; loadLifeTime and loadLocalGameData raise a negative
            // stored count to 0.
            GLOBAL_SM.lifeCnt--;
        }
        
        // Only the count is written, to the key set of the current login state; the refill clock
        // is left for saveLifeTime.
        if (GLOBAL_SM.bLogin == false) {
            EncryptedPlayerPrefs.SetInt("lifeCnt", GLOBAL_SM.lifeCnt);
        } else { 
            EncryptedPlayerPrefs.SetInt("lifeCnt_login", GLOBAL_SM.lifeCnt); 
        }
    }
    
    public static void saveLifeTime() {
        
        // Records the moment of saving together with the seconds still left on the refill timer,
        // so loadLifeTime can rebuild the time the next refill is due.
        GLOBAL_SM.life_year = DateTime.Now.Year;
        GLOBAL_SM.life_month = DateTime.Now.Month;
        GLOBAL_SM.life_day = DateTime.Now.Day;
        GLOBAL_SM.life_hour = DateTime.Now.Hour;
        GLOBAL_SM.life_min = DateTime.Now.Minute;
        GLOBAL_SM.life_sec = DateTime.Now.Second;
        // The cast drops fractional seconds: 299.8 becomes 299.
        GLOBAL_SM.life_remain = (int)GLOBAL_SM.remaintime.TotalSeconds;

        
        if (GLOBAL_SM.bLogin == false) {
            // save_life marks the guest set as filled; without it loadLifeTime falls back to 5
            // lives and a clock at the current time.
            EncryptedPlayerPrefs.SetInt("save_life", 1);
            EncryptedPlayerPrefs.SetInt("life_year", GLOBAL_SM.life_year);
            EncryptedPlayerPrefs.SetInt("life_month", GLOBAL_SM.life_month);
            EncryptedPlayerPrefs.SetInt("life_day", GLOBAL_SM.life_day);
            EncryptedPlayerPrefs.SetInt("life_hour", GLOBAL_SM.life_hour);
            EncryptedPlayerPrefs.SetInt("life_min", GLOBAL_SM.life_min);
            EncryptedPlayerPrefs.SetInt("life_sec", GLOBAL_SM.life_sec);
            EncryptedPlayerPrefs.SetInt("life_remain", GLOBAL_SM.life_remain);
            
            EncryptedPlayerPrefs.SetInt("lifeCnt", GLOBAL_SM.lifeCnt);

            // Only the guest branch also writes coins, under s_numOfCoin, and the decoded jewel
            // count; loadLocalGameData reads coins from the coinCnt key instead.
            EncryptedPlayerPrefs.SetInt("s_numOfCoin", GLOBAL_SM.coinCnt);
            EncryptedPlayerPrefs.SetInt("jewelCnt", EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));  // 다이아몬드 개수
        } else {
            // The login set mirrors the guest keys with a "_login" suffix and holds no coin or
            // jewel values.
            EncryptedPlayerPrefs.SetInt("save_life_login", 1);
            EncryptedPlayerPrefs.SetInt("life_year_login", GLOBAL_SM.life_year);
            EncryptedPlayerPrefs.SetInt("life_month_login", GLOBAL_SM.life_month);
            EncryptedPlayerPrefs.SetInt("life_day_login", GLOBAL_SM.life_day);
            EncryptedPlayerPrefs.SetInt("life_hour_login", GLOBAL_SM.life_hour);
            EncryptedPlayerPrefs.SetInt("life_min_login", GLOBAL_SM.life_min);
            EncryptedPlayerPrefs.SetInt("life_sec_login", GLOBAL_SM.life_sec);
            EncryptedPlayerPrefs.SetInt("life_remain_login", GLOBAL_SM.life_remain);

            EncryptedPlayerPrefs.SetInt("lifeCnt_login", GLOBAL_SM.lifeCnt);
        }
        
        // The pass expiry is written alongside so both clocks are saved by the same call.
        if(SHOP.ONEDAY_ENERGY_ON) {
            saveonedayLifeTime(); // 하루하트 시간 저장
        }

    }
    
    /// <summary>
    /// Restores the life count and refill clock from the current login set, clamps the count,
    /// checks the pass, and only then calls c_lifeController.initLifeController so it runs on the
    /// values set here.
    /// </summary>
    public static void loadLifeTime() {
        
        // Once blifeTimeChk is true the call returns at once and the in-memory life state is kept
        // as it is.
        if ( GLOBAL_SM.blifeTimeChk == true) {
            return;
        }

        if (GLOBAL_SM.bLogin == false) {
            if ( EncryptedPlayerPrefs.GetInt("save_life") == 1 )
            {
                GLOBAL_SM.life_year = EncryptedPlayerPrefs.GetInt("life_year");
                GLOBAL_SM.life_month = EncryptedPlayerPrefs.GetInt("life_month");
                GLOBAL_SM.life_day = EncryptedPlayerPrefs.GetInt("life_day");
                GLOBAL_SM.life_hour = EncryptedPlayerPrefs.GetInt("life_hour");
                GLOBAL_SM.life_min = EncryptedPlayerPrefs.GetInt("life_min");
                GLOBAL_SM.life_sec = EncryptedPlayerPrefs.GetInt("life_sec");
                GLOBAL_SM.lifeCnt = EncryptedPlayerPrefs.GetInt("lifeCnt");
                GLOBAL_SM.life_remain = EncryptedPlayerPrefs.GetInt("life_remain");
                
                // savetime becomes the saved moment plus the remaining seconds: saved at 10:00:00
                // with 300 seconds left gives 10:05:00.
                GLOBAL_SM.savetime = new DateTime(GLOBAL_SM.life_year, GLOBAL_SM.life_month, GLOBAL_SM.life_day, GLOBAL_SM.life_hour, GLOBAL_SM.life_min, GLOBAL_SM.life_sec);
                GLOBAL_SM.savetime = GLOBAL_SM.savetime.AddSeconds(GLOBAL_SM.life_remain);
                
            } else {
                
                GLOBAL_SM.lifeCnt = 5;
                // With no saved guest set the player starts with 5 lives and a refill clock at the
                // current time.
                GLOBAL_SM.savetime = DateTime.Now;
            }
            
        } else {

            // The same rebuild from the "_login" keys, guarded by their own save_life_login
            // marker.
            if ( EncryptedPlayerPrefs.GetInt("save_life_login") == 1 )
            {
                GLOBAL_SM.life_year = EncryptedPlayerPrefs.GetInt("life_year_login");
                GLOBAL_SM.life_month = EncryptedPlayerPrefs.GetInt("life_month_login");
                GLOBAL_SM.life_day = EncryptedPlayerPrefs.GetInt("life_day_login");
                GLOBAL_SM.life_hour = EncryptedPlayerPrefs.GetInt("life_hour_login");
                GLOBAL_SM.life_min = EncryptedPlayerPrefs.GetInt("life_min_login");
                GLOBAL_SM.life_sec = EncryptedPlayerPrefs.GetInt("life_sec_login");
                GLOBAL_SM.lifeCnt = EncryptedPlayerPrefs.GetInt("lifeCnt_login");
                GLOBAL_SM.life_remain = EncryptedPlayerPrefs.GetInt("life_remain_login");
                
                GLOBAL_SM.savetime = new DateTime(GLOBAL_SM.life_year, GLOBAL_SM.life_month, GLOBAL_SM.life_day, GLOBAL_SM.life_hour, GLOBAL_SM.life_min, GLOBAL_SM.life_sec);
                GLOBAL_SM.savetime = GLOBAL_SM.savetime.AddSeconds(GLOBAL_SM.life_remain);
                
            } else {
                GLOBAL_SM.lifeCnt = 5;
                GLOBAL_SM.savetime = DateTime.Now;

            }
        }

        // Any negative stored count is raised to 0.
        if (GLOBAL_SM.lifeCnt < 0) {
            GLOBAL_SM.lifeCnt = 0;
        }
        

        c_util.N_LOG("GLOBAL_SM.savetime 1=" + GLOBAL_SM.savetime);

        // The pass expiry is checked before the controller starts, so an expired pass is already
        // switched off when it runs.
        if ( SHOP.ONEDAY_ENERGY_ON == true) {
            loadonedayLifeTime();
        }

        c_lifeController.initLifeController();

    }

    // 게임 데이터 저장
    public static void saveLocalGameData()
    {
        c_util.N_LOG("saveLocalGameData");
        // b_saved makes the next loadLocalGameData read these keys instead of writing fresh
        // defaults.
        EncryptedPlayerPrefs.SetInt("b_saved", 1);
        EncryptedPlayerPrefs.SetInt("max_level", GLOBAL_SM.max_level);
        EncryptedPlayerPrefs.SetInt("max_levelzone", GLOBAL_SM.max_levelzone);
        // The in-memory jewel count is encoded; it is decoded to a plain number for storage and
        // encoded again on load.
        EncryptedPlayerPrefs.SetInt("jewelCnt", EncryptedPlayerPrefs.decodingInt(GLOBAL_SM.jewelCnt));
        EncryptedPlayerPrefs.SetInt("coinCnt", GLOBAL_SM.coinCnt);
        EncryptedPlayerPrefs.SetInt("starCnt", GLOBAL_SM.starCnt);

        // Each purchase flag is written under its own name as 1 or 0, read from SHOP_PURCHASED at
        // the index given by the matching SHOP constant.
        EncryptedPlayerPrefs.SetInt("HOLD_PLUS",    (SHOP.SHOP_PURCHASED[SHOP.HOLD_PLUS]==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("HIGHLIGHT",    (SHOP.SHOP_PURCHASED[SHOP.HIGHLIGHT]==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("LIFEUP",       (SHOP.SHOP_PURCHASED[SHOP.LIFEUP]==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("COINUP",       (SHOP.SHOP_PURCHASED[SHOP.COINUP]==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("FLIP",         (SHOP.SHOP_PURCHASED[SHOP.FLIP]==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("SCOREUP",      (SHOP.SHOP_PURCHASED[SHOP.SCOREUP]==true) ?1:0 );

        EncryptedPlayerPrefs.SetInt("ONEDAY_ENERGY_ON", (SHOP.ONEDAY_ENERGY_ON==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("INFINITE_ENERGY_ON", (SHOP.INFINITE_ENERGY_ON==true) ?1:0 );
        EncryptedPlayerPrefs.SetInt("MORE_ENERGY_ON", (SHOP.MORE_ENERGY_ON==true) ?1:0 );

        // The loop indexes the map directly for 0 through Count - 1, so its keys must run from 0
        // without gaps or the lookup throws KeyNotFoundException.
        for (int i = 0; i < GLOBAL_SM.localGameInfo.Count; i++)
        {
            // i + 1 is added as integers before the string is joined, so entry 0 is stored under
            // "1score" and "1star", matching the 1-based level number.
            EncryptedPlayerPrefs.SetInt(i + 1 + "score", GLOBAL_SM.localGameInfo[i]["score"]); 
            EncryptedPlayerPrefs.SetInt(i + 1 + "star", GLOBAL_SM.localGameInfo[i]["star"]);
        }

        // 인게임 상품
        EncryptedPlayerPrefs.SetInt("HAMMER", SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER]);
        EncryptedPlayerPrefs.SetInt("WAND", SHOP.INGAME_ITEM_COUNT[SHOP.WAND]);
        EncryptedPlayerPrefs.SetInt("MAGNET", SHOP.INGAME_ITEM_COUNT[SHOP.MAGNET]);

        // The tutorial step is also written on its own by TutorialStepSave.
        EncryptedPlayerPrefs.SetInt("TutorialStep", GLOBAL_SM.n_tutorialStep);

        // 키 데이터
        for(int i = 0;i < CONST_VALUE.MAX_LEVEL_ZONE + 1;i++)
        {
            // One key pair per zone, "iKeyCnt0" and "bGateOpened0" upward; both arrays need at
            // least MAX_LEVEL_ZONE + 1 slots.
            EncryptedPlayerPrefs.SetInt("iKeyCnt"+i, GLOBAL_SM.iKeyCnt[i]);
            EncryptedPlayerPrefs.SetInt("bGateOpened"+i, (GLOBAL_SM.bGateOpened[i]==true) ?1:0 );
        }
        
        if(SHOP.ONEDAY_ENERGY_ON) {
            // Repeated here so a progress save also stores the pass expiry.
            saveonedayLifeTime(); // 하루하트 시간 저장
        }
    }
    
    // 게임 데이터 로드
    public static void loadLocalGameData()
    {
        c_util.N_LOG("loadLocalGameData");
        // Starts from an empty level map and clears every purchase and energy flag, so nothing
        // from earlier in the session survives when no save exists.
        GLOBAL_SM.localGameInfo = new Dictionary<int, Dictionary<string, int>>();
        
        // Assumes SHOP_PURCHASED has at least 6 slots.
        for (int i = 0; i < 6; i++)
        {
            SHOP.SHOP_PURCHASED[i] = false;
        }

        SHOP.MORE_ENERGY_ON = false;
        SHOP.ONEDAY_ENERGY_ON = false;
        SHOP.INFINITE_ENERGY_ON = false;
        

        // Without b_saved the defaults below are set and written at once, which also sets b_saved.
        if (EncryptedPlayerPrefs.GetInt("b_saved") != 1)
        {
            c_util.N_LOG("loadLocalGameData 1");
            GLOBAL_SM.max_level = 1;
            GLOBAL_SM.max_levelzone = 0;
            // The starting 10 jewels go through encryptionInt because the in-memory count is kept
            // encoded.
            GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(10);

            GLOBAL_SM.lifeCnt = 5;

            // A new player starts with 10000 coins and 5 lives.
            GLOBAL_SM.coinCnt = 10000;
            GLOBAL_SM.starCnt = 0;
            
            SHOP.SHOP_PURCHASED[SHOP.HOLD_PLUS] = false;
            SHOP.SHOP_PURCHASED[SHOP.HIGHLIGHT] = false;
            SHOP.SHOP_PURCHASED[SHOP.LIFEUP] = false;
            SHOP.SHOP_PURCHASED[SHOP.COINUP] = false;
            SHOP.SHOP_PURCHASED[SHOP.FLIP] = false;
            SHOP.SHOP_PURCHASED[SHOP.SCOREUP] = false;

            // Store prices are reset to the sale prices in both branches.
            for (int i = 0; i < 6; i++)
            {
                SHOP.PETESSTORE_PRICE[i] = SHOP.PETESSTORE_SALE_PRICE[i];
            }

            SHOP.ONEDAY_ENERGY_ON = false;
            SHOP.INFINITE_ENERGY_ON = false;
            SHOP.MORE_ENERGY_ON = false;

            // 망치
            SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER] = 3;
            // 완드
            SHOP.INGAME_ITEM_COUNT[SHOP.WAND] = 3;
            // 자석
            SHOP.INGAME_ITEM_COUNT[SHOP.MAGNET] = 3;

            GLOBAL_SM.n_tutorialStep = 0;
            
            GLOBAL_SM.iKeyCnt = null;
            // Fresh key and gate arrays hold MAX_LEVEL_ZONE + 1 zeros and falses.
            GLOBAL_SM.iKeyCnt = new int[CONST_VALUE.MAX_LEVEL_ZONE + 1];
            GLOBAL_SM.bGateOpened = null;
            GLOBAL_SM.bGateOpened = new bool[CONST_VALUE.MAX_LEVEL_ZONE + 1];

            // The level map is still empty here, so no per-level score keys are written.
            saveLocalGameData();
        }
        else
        {
            c_util.N_LOG("loadLocalGameData 2");
            GLOBAL_SM.max_level = EncryptedPlayerPrefs.GetInt("max_level");
            GLOBAL_SM.max_levelzone = EncryptedPlayerPrefs.GetInt("max_levelzone");
            // The stored jewel count is plain and is encoded as it comes back into memory.
            GLOBAL_SM.jewelCnt = EncryptedPlayerPrefs.encryptionInt(EncryptedPlayerPrefs.GetInt("jewelCnt"));
            // This reads the guest life key, which gameStartLife and saveLifeTime write when
            // bLogin is false.
            GLOBAL_SM.lifeCnt = EncryptedPlayerPrefs.GetInt("lifeCnt");
            GLOBAL_SM.coinCnt = EncryptedPlayerPrefs.GetInt("coinCnt");
            GLOBAL_SM.starCnt = EncryptedPlayerPrefs.GetInt("starCnt");

            SHOP.SHOP_PURCHASED[SHOP.HOLD_PLUS] =   ( EncryptedPlayerPrefs.GetInt("HOLD_PLUS") == 1 ) ? true : false;
            SHOP.SHOP_PURCHASED[SHOP.HIGHLIGHT] =   ( EncryptedPlayerPrefs.GetInt("HIGHLIGHT") == 1 ) ? true : false;
            SHOP.SHOP_PURCHASED[SHOP.LIFEUP] =      ( EncryptedPlayerPrefs.GetInt("LIFEUP") == 1 ) ? true : false;
            SHOP.SHOP_PURCHASED[SHOP.COINUP] =      ( EncryptedPlayerPrefs.GetInt("COINUP") == 1 ) ? true : false;
            SHOP.SHOP_PURCHASED[SHOP.FLIP] =        ( EncryptedPlayerPrefs.GetInt("FLIP") == 1 ) ? true : false;
            SHOP.SHOP_PURCHASED[SHOP.SCOREUP] =     ( EncryptedPlayerPrefs.GetInt("SCOREUP") == 1 ) ? true : false;

            for (int i = 0; i < 6; i++)
            {
                SHOP.PETESSTORE_PRICE[i] = SHOP.PETESSTORE_SALE_PRICE[i];
            }
            SHOP.ONEDAY_ENERGY_ON = ( EncryptedPlayerPrefs.GetInt("ONEDAY_ENERGY_ON") == 1 ) ? true : false;
            SHOP.INFINITE_ENERGY_ON = ( EncryptedPlayerPrefs.GetInt("INFINITE_ENERGY_ON") == 1 ) ? true : false;
            SHOP.MORE_ENERGY_ON = (EncryptedPlayerPrefs.GetInt("MORE_ENERGY_ON") == 1) ? true : false;

            if (SHOP.MORE_ENERGY_ON)
            {
                // LIFE_MAX is raised to 8 only when this flag is on; otherwise it keeps whatever
                // value GAME_STATE already holds.
                GAME_STATE.LIFE_MAX = 8;
            }

            SHOP.INGAME_ITEM_COUNT[SHOP.HAMMER] = ( EncryptedPlayerPrefs.GetInt("HAMMER") );
            SHOP.INGAME_ITEM_COUNT[SHOP.WAND] = ( EncryptedPlayerPrefs.GetInt("WAND") );
            SHOP.INGAME_ITEM_COUNT[SHOP.MAGNET] = ( EncryptedPlayerPrefs.GetInt("MAGNET") );

            GLOBAL_SM.n_tutorialStep = EncryptedPlayerPrefs.GetInt("TutorialStep");

            if (SHOP.ONEDAY_ENERGY_ON == true) {
                // An expired pass is switched off in memory by this call.
                loadonedayLifeTime();
            }
            
            // 키 데이터
            GLOBAL_SM.iKeyCnt = null;
            // iKeyCnt gets one slot more than the loop below fills, so index MAX_LEVEL_ZONE + 1,
            // reached when the last gate is open, is still in range for the currentKeyCnt lookup;
            // that slot stays 0.
            GLOBAL_SM.iKeyCnt = new int[CONST_VALUE.MAX_LEVEL_ZONE + 2];
            GLOBAL_SM.bGateOpened = null;
            GLOBAL_SM.bGateOpened = new bool[CONST_VALUE.MAX_LEVEL_ZONE + 1];

            for(int i = 0;i < CONST_VALUE.MAX_LEVEL_ZONE + 1;i++)
            {
                GLOBAL_SM.iKeyCnt[i]= EncryptedPlayerPrefs.GetInt("iKeyCnt"+i);
                GLOBAL_SM.bGateOpened[i] = ( EncryptedPlayerPrefs.GetInt("bGateOpened"+i) == 1 ) ? true : false;
            }

            // Rebuilds one entry per cleared level: max_level 4 restores entries 0, 1 and 2 from
            // "1score"/"1star" through "3score"/"3star".
            for(int i = 0;i < GLOBAL_SM.max_level - 1;i++)
            {
                GLOBAL_SM.localGameInfo[i]=new Dictionary<string, int>();
                GLOBAL_SM.localGameInfo[i].Add("score", EncryptedPlayerPrefs.GetInt(i + 1 + "score"));
                GLOBAL_SM.localGameInfo[i].Add("star", EncryptedPlayerPrefs.GetInt(i + 1 + "star")); 
            }
            
            // 오픈된 게이트 레벨을 찾자.
            for(int i = 0;i < CONST_VALUE.MAX_LEVEL_ZONE + 1;i++)
            {
                if(GLOBAL_SM.bGateOpened[i])
                {
                    // The stored max_levelzone is replaced by one past the highest open gate, so
                    // gates 0 and 1 open give 2; with no gate open the stored value stands.
                    GLOBAL_SM.max_levelzone = i+1;
                }
            }
            
            // The working key count is taken from the slot of the zone just found.
            GLOBAL_SM.currentKeyCnt = GLOBAL_SM.iKeyCnt[GLOBAL_SM.max_levelzone];
            
            if (GLOBAL_SM.lifeCnt < 0) {
                // Any negative stored life count is raised to 0.
                GLOBAL_SM.lifeCnt = 0;
            }
        }
    }


    public static void keySave(){
        // The working key count is folded back into the current zone's slot before all zones are
        // written, so max_levelzone must index inside iKeyCnt.
        GLOBAL_SM.iKeyCnt[GLOBAL_SM.max_levelzone] = GLOBAL_SM.currentKeyCnt;
        for(int i = 0;i < CONST_VALUE.MAX_LEVEL_ZONE + 1;i++){
            EncryptedPlayerPrefs.SetInt("iKeyCnt"+i, GLOBAL_SM.iKeyCnt[i]);
            EncryptedPlayerPrefs.SetInt("bGateOpened"+i, (GLOBAL_SM.bGateOpened[i]==true) ?1:0 );
        }
    }


    // 체력 소모 시간 저장 하루하트 아이템
    public static void saveonedayLifeTime() {

        if (GLOBAL_SM.bLogin == false) {
            // Splits the pass expiry time onedaytime into six fields under the key set of the
            // current login state.
            EncryptedPlayerPrefs.SetInt("life_year2", GLOBAL_SM.onedaytime.Year);
            EncryptedPlayerPrefs.SetInt("life_month2", GLOBAL_SM.onedaytime.Month);
            EncryptedPlayerPrefs.SetInt("life_day2", GLOBAL_SM.onedaytime.Day);
            EncryptedPlayerPrefs.SetInt("life_hour2", GLOBAL_SM.onedaytime.Hour);
            EncryptedPlayerPrefs.SetInt("life_min2", GLOBAL_SM.onedaytime.Minute);
            EncryptedPlayerPrefs.SetInt("life_sec2", GLOBAL_SM.onedaytime.Second);
        } else {
            EncryptedPlayerPrefs.SetInt("life_year2_login", GLOBAL_SM.onedaytime.Year);
            EncryptedPlayerPrefs.SetInt("life_month2_login", GLOBAL_SM.onedaytime.Month);
            EncryptedPlayerPrefs.SetInt("life_day2_login", GLOBAL_SM.onedaytime.Day);
            EncryptedPlayerPrefs.SetInt("life_hour2_login", GLOBAL_SM.onedaytime.Hour);
            EncryptedPlayerPrefs.SetInt("life_min2_login", GLOBAL_SM.onedaytime.Minute);
            EncryptedPlayerPrefs.SetInt("life_sec2_login", GLOBAL_SM.onedaytime.Second);
        }
    }
    
    // 체력 소모 시간 로드
    public static void loadonedayLifeTime() {
        
        if (GLOBAL_SM.bLogin == false) {
            // Reads the pass expiry fields from the set chosen by bLogin.
            GLOBAL_SM.life_year2 = EncryptedPlayerPrefs.GetInt("life_year2");
            GLOBAL_SM.life_month2 = EncryptedPlayerPrefs.GetInt("life_month2");
            GLOBAL_SM.life_day2 = EncryptedPlayerPrefs.GetInt("life_day2");
            GLOBAL_SM.life_hour2 = EncryptedPlayerPrefs.GetInt("life_hour2");
            GLOBAL_SM.life_min2 = EncryptedPlayerPrefs.GetInt("life_min2");
            GLOBAL_SM.life_sec2 = EncryptedPlayerPrefs.GetInt("life_sec2");
        } else {
            GLOBAL_SM.life_year2 = EncryptedPlayerPrefs.GetInt("life_year2_login");
            GLOBAL_SM.life_month2 = EncryptedPlayerPrefs.GetInt("life_month2_login");
            GLOBAL_SM.life_day2 = EncryptedPlayerPrefs.GetInt("life_day2_login");
            GLOBAL_SM.life_hour2 = EncryptedPlayerPrefs.GetInt("life_hour2_login");
            GLOBAL_SM.life_min2 = EncryptedPlayerPrefs.GetInt("life_min2_login");
            GLOBAL_SM.life_sec2 = EncryptedPlayerPrefs.GetInt("life_sec2_login");
        }
        
        // A year of 0 is taken as no saved expiry; DateTime has no year 0, so the fields are set
        // to 0001-01-01 01:01:01, a valid date earlier than any current time, which switches the
        // pass off below.
        if (GLOBAL_SM.life_year2 == 0) {
            GLOBAL_SM.life_year2 = 1;
            GLOBAL_SM.life_month2 = 1;
            GLOBAL_SM.life_day2 = 1;
            GLOBAL_SM.life_hour2 = 1;
            GLOBAL_SM.life_min2 = 1;
            GLOBAL_SM.life_sec2 = 1;
        }
        
        GLOBAL_SM.onedaytime = new DateTime(GLOBAL_SM.life_year2, GLOBAL_SM.life_month2, GLOBAL_SM.life_day2, GLOBAL_SM.life_hour2, GLOBAL_SM.life_min2, GLOBAL_SM.life_sec2);
        DateTime cur_time = DateTime.Now;
        
        // 시간 차이 구하기
        TimeSpan remaintime = GLOBAL_SM.onedaytime - cur_time;
        
        // A negative remaining time means the pass has expired and the flag is cleared with
        // onedaytimeSpan left as it was; an expiry 2 hours ahead gives a 2-hour span.
        if (remaintime.TotalMinutes < 0) {
            SHOP.ONEDAY_ENERGY_ON = false;
        } else {
            GLOBAL_SM.onedaytimeSpan = remaintime;  // 현재 남은 시간 계산
        }
    }

    // 게임 아이템 표시 로드
    public static void loadItemShow()
    {
        // Four display flags stored as MAGIC_TOOL_SHOW_0 to MAGIC_TOOL_SHOW_3; any value other
        // than 1 reads as false.
        GAME_STATE.MAGIC_TOOL_SHOW[0] = (EncryptedPlayerPrefs.GetInt("MAGIC_TOOL_SHOW_0") == 1) ? true : false;
        GAME_STATE.MAGIC_TOOL_SHOW[1] = (EncryptedPlayerPrefs.GetInt("MAGIC_TOOL_SHOW_1") == 1) ? true : false;
        GAME_STATE.MAGIC_TOOL_SHOW[2] = (EncryptedPlayerPrefs.GetInt("MAGIC_TOOL_SHOW_2") == 1) ? true : false;
        GAME_STATE.MAGIC_TOOL_SHOW[3] = (EncryptedPlayerPrefs.GetInt("MAGIC_TOOL_SHOW_3") == 1) ? true : false;
    }

    // 게임 아이템 표시 저장
    public static void saveItemShow()
    {
        EncryptedPlayerPrefs.SetInt("MAGIC_TOOL_SHOW_0", (GAME_STATE.MAGIC_TOOL_SHOW[0] == true) ? 1 : 0);
        EncryptedPlayerPrefs.SetInt("MAGIC_TOOL_SHOW_1", (GAME_STATE.MAGIC_TOOL_SHOW[1] == true) ? 1 : 0);
        EncryptedPlayerPrefs.SetInt("MAGIC_TOOL_SHOW_2", (GAME_STATE.MAGIC_TOOL_SHOW[2] == true) ? 1 : 0);
        EncryptedPlayerPrefs.SetInt("MAGIC_TOOL_SHOW_3", (GAME_STATE.MAGIC_TOOL_SHOW[3] == true) ? 1 : 0);
    }

    // 튜토리얼 저장
    public static void TutorialStepSave() {
        // Advances the step by one and persists only this key.
        GLOBAL_SM.n_tutorialStep++;
        EncryptedPlayerPrefs.SetInt("TutorialStep", GLOBAL_SM.n_tutorialStep);
    }

    // 모바일 환영 이벤트 저장
    public static void saveMobileEvent() {
        // Saves the reward flag and the event time, the time split into six fields.
        EncryptedPlayerPrefs.SetInt("M_EVENT_REWARD",       (GLOBAL_SM.m_event_reward == true) ? 1 : 0);
        EncryptedPlayerPrefs.SetInt("event_Time_year",      GLOBAL_SM.m_eventTime.Year);
        EncryptedPlayerPrefs.SetInt("event_Time_month",     GLOBAL_SM.m_eventTime.Month);
        EncryptedPlayerPrefs.SetInt("event_Time_day",       GLOBAL_SM.m_eventTime.Day);
        EncryptedPlayerPrefs.SetInt("event_Time_hour",      GLOBAL_SM.m_eventTime.Hour);
        EncryptedPlayerPrefs.SetInt("event_Time_min",       GLOBAL_SM.m_eventTime.Minute);
        EncryptedPlayerPrefs.SetInt("event_Time_sec",       GLOBAL_SM.m_eventTime.Second);
    }

    // 모바일 환영 이벤트 로드
    public static void loadMobileEvent() {
        GLOBAL_SM.m_event_reward = (EncryptedPlayerPrefs.GetInt("M_EVENT_REWARD") == 1) ? true : false;

        GLOBAL_SM.event_Time_year = EncryptedPlayerPrefs.GetInt("event_Time_year");
        GLOBAL_SM.event_Time_month = EncryptedPlayerPrefs.GetInt("event_Time_month");
        GLOBAL_SM.event_Time_day = EncryptedPlayerPrefs.GetInt("event_Time_day");
        GLOBAL_SM.event_Time_hour = EncryptedPlayerPrefs.GetInt("event_Time_hour");
        GLOBAL_SM.event_Time_min = EncryptedPlayerPrefs.GetInt("event_Time_min");
        GLOBAL_SM.event_Time_sec = EncryptedPlayerPrefs.GetInt("event_Time_sec");

        // A year of 0 is taken as no saved time, and the event time starts at the current time.
        if(GLOBAL_SM.event_Time_year == 0) {
            GLOBAL_SM.m_eventTime = System.DateTime.Now;
        }
        else {
            GLOBAL_SM.m_eventTime = new DateTime(GLOBAL_SM.event_Time_year, GLOBAL_SM.event_Time_month, GLOBAL_SM.event_Time_day, GLOBAL_SM.event_Time_hour, GLOBAL_SM.event_Time_min, GLOBAL_SM.event_Time_sec);
        }
    }

    // 발렌타인 이벤트 저장
    public static void saveValentineEvent() {
        // The time is split into six fields, matching loadValentineEvent.
        EncryptedPlayerPrefs.SetInt("valentine_Time_year", GLOBAL_SM.m_valentineTime.Year);
        EncryptedPlayerPrefs.SetInt("valentine_Time_month", GLOBAL_SM.m_valentineTime.Month);
        EncryptedPlayerPrefs.SetInt("valentine_Time_day", GLOBAL_SM.m_valentineTime.Day);
        EncryptedPlayerPrefs.SetInt("valentine_Time_hour", GLOBAL_SM.m_valentineTime.Hour);
        EncryptedPlayerPrefs.SetInt("valentine_Time_min", GLOBAL_SM.m_valentineTime.Minute);
        EncryptedPlayerPrefs.SetInt("valentine_Time_sec", GLOBAL_SM.m_valentineTime.Second);
    }

    // 발렌타인 이벤트 로드
    public static void loadValentineEvent() {
        GLOBAL_SM.valentine_Time_year = EncryptedPlayerPrefs.GetInt("valentine_Time_year");
        GLOBAL_SM.valentine_Time_month = EncryptedPlayerPrefs.GetInt("valentine_Time_month");
        GLOBAL_SM.valentine_Time_day = EncryptedPlayerPrefs.GetInt("valentine_Time_day");
        GLOBAL_SM.valentine_Time_hour = EncryptedPlayerPrefs.GetInt("valentine_Time_hour");
        GLOBAL_SM.valentine_Time_min = EncryptedPlayerPrefs.GetInt("valentine_Time_min");
        GLOBAL_SM.valentine_Time_sec = EncryptedPlayerPrefs.GetInt("valentine_Time_sec");

        // A year of 0 is taken as no saved time, and the valentine time starts at the current
        // time.
        if (GLOBAL_SM.valentine_Time_year == 0)
        {
            GLOBAL_SM.m_valentineTime = System.DateTime.Now;
        }
        else
        {
            GLOBAL_SM.m_valentineTime = new DateTime(GLOBAL_SM.valentine_Time_year, GLOBAL_SM.valentine_Time_month, 
                                        GLOBAL_SM.valentine_Time_day, GLOBAL_SM.valentine_Time_hour, GLOBAL_SM.valentine_Time_min, GLOBAL_SM.valentine_Time_sec);
        }
    }

    // 별점 평가 로드
    public static void loadRating() {
        // Both rating flags are stored as 1 or 0; any other value reads as false.
        GLOBAL_SM.bFirstRating = (EncryptedPlayerPrefs.GetInt("bFirstRating") == 1) ? true : false;
        GLOBAL_SM.bSetRating = (EncryptedPlayerPrefs.GetInt("bSetRating") == 1) ? true : false;
    }

    // 별점 평가 저장
    public static void saveRating() {
        EncryptedPlayerPrefs.SetInt("bFirstRating", (GLOBAL_SM.bFirstRating) ? 1 : 0);
        EncryptedPlayerPrefs.SetInt("bSetRating", (GLOBAL_SM.bSetRating) ? 1 : 0);
    }

    public static void loadMaxLevel(){
        // Until a level update has been saved, CONST_VALUE's own counts stand (0 stages would
        // leave the lobby map with no level to point at).
        if (EncryptedPlayerPrefs.GetInt("MAX_STAGE") == 0) return;
        CONST_VALUE.MAX_STAGE = EncryptedPlayerPrefs.GetInt("MAX_STAGE");
        CONST_VALUE.MAX_LEVEL_ZONE = EncryptedPlayerPrefs.GetInt("MAX_LEVEL_ZONE");
    }
    public static void saveMaxLevel(){
        // MAX_LEVEL_ZONE is derived from the stage count with integer division: 120 stages give
        // 120 / 10 - 1 = 11, and 125 also give 11; the value is set in memory and stored, and the
        // key arrays sized in loadLocalGameData follow it.
        EncryptedPlayerPrefs.SetInt("MAX_STAGE", CONST_VALUE.MAX_STAGE);
        CONST_VALUE.MAX_LEVEL_ZONE = (CONST_VALUE.MAX_STAGE / 10) - 1;
        EncryptedPlayerPrefs.SetInt("MAX_LEVEL_ZONE", CONST_VALUE.MAX_LEVEL_ZONE);
    }
}
