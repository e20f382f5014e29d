/*
 * Builds the game-over result popup by looking up its mission rows, check and fail icons, count
 * labels and reason texts by name in the scene, then filling them from the current level's mission
 * data and the recorded mission state. At most one sub-mission row is shown, time before combo.
 * The main mission goes in the second row when a sub-mission is shown and in the first row
 * otherwise. A fail code then picks which single reason text stays visible. init must run while
 * the popup prefab is active, because GameObject.Find only returns active objects.
 */
using UnityEngine;

public class MessageGameover : MonoBehaviour {
    public GameObject flMainMission_1 ;
    public GameObject flMainMission_2 ;
    public GameObject flSubMission  ;

    public GameObject flMainMissionCount_1 ;
    public GameObject flMainMissionCount_2 ;
    public GameObject flSubMissionCount  ;

    public GameObject flSubMissionIconTime  ;
    public GameObject flSubMissionIconCards  ;

    public GameObject flMainMissionCheck_1 ;
    public GameObject flMainMissionCheck_2 ;
    public GameObject flMainMissionFail_1 ;
    public GameObject flMainMissionFail_2 ;
    public GameObject flSubMissionCheck ;
    public GameObject flSubMissionFail  ;

    public GameObject reasonText ;
    public GameObject reasonText_1 ;
    public GameObject reasonText_2 ;
    public GameObject reasonText_3 ;
    public GameObject reasonText_4 ;

    /// <summary>
    /// Every lookup uses a path under the loaded popup (for example "mission_02/icon_time"), so any
    /// field whose object is missing or inactive stays null, and the SetActive calls below depend
    /// on these lookups.
    /// </summary>
    public void init()
    {   
        flMainMission_1   = GameObject.Find("mission_00") ;    
        flMainMission_2   = GameObject.Find("mission_01") ;        
        flSubMission    = GameObject.Find("mission_02") ;        

        flMainMissionCount_1   = GameObject.Find("mission_00/label_count") ;        
        flMainMissionCount_2   = GameObject.Find("mission_01/label_count") ;        
        flSubMissionCount     = GameObject.Find("mission_02/label_count") ;        

        flSubMissionIconTime  = GameObject.Find("mission_02/icon_time") ;      
        flSubMissionIconCards = GameObject.Find("mission_02/icon_cards") ;       

        flMainMissionCheck_1   = GameObject.Find("mission_00/icon_check") ;        
        flMainMissionCheck_2   = GameObject.Find("mission_01/icon_check") ;        
        flMainMissionFail_1   = GameObject.Find("mission_00/icon_fail") ;        
        flMainMissionFail_2   = GameObject.Find("mission_01/icon_fail") ;        
        flSubMissionCheck    = GameObject.Find("mission_02/icon_check") ;        
        flSubMissionFail     = GameObject.Find("mission_02/icon_fail") ;        

        reasonText_1 = GameObject.Find("txt_01");
        reasonText_2 = GameObject.Find("txt_02");
        reasonText_3 = GameObject.Find("txt_03");
        reasonText_4 = GameObject.Find("txt_04");
        
        //set popup
        System.Collections.Generic.List<bool> missionInfo = Game.C_missionInfoWindow.getMissionState();
        // The state list is read before missionStateUpdate runs, so both the popup and
        // Mission_Result show the state from before that update.
        game.define.GLOBAL_SM.Mission_Result = Game.C_missionInfoWindow.getMissionState();
        Game.C_missionInfoWindow.missionStateUpdate();
        
        // The level data is indexed by mission type; a nonzero time or combo entry means the level
        // has that sub-mission, and its value is the target to show.
        System.Collections.Generic.List<int> level_info = SolitaireStorage.getMissionData(Game.C_gameData.m_currLevel);
        int missionResult = 0;
        
        //if time attack
        if( level_info[ GameCommon.MISSION_TYPE_TIME ] != 0 ){
            
            // Time is tested first, so a level with both a time and a combo target shows only the
            // time sub-mission.
            flSubMission.SetActive( true );
            flSubMissionIconTime.SetActive(true);
            flSubMissionIconCards.SetActive(false);

            //mission result fill
            missionResult = (missionInfo[GameCommon.MISSION_TYPE_TIME])? 1 : 2;
            flSubMissionCheck.SetActive(missionInfo[GameCommon.MISSION_TYPE_TIME]);
            flSubMissionFail.SetActive(!missionInfo[GameCommon.MISSION_TYPE_TIME]);                  
            // The time target goes through parseMinSec instead of being shown as a raw number like
            // the combo count.
            flSubMissionCount.GetComponentInChildren<UILabel>().text = c_util.parseMinSec( level_info[ GameCommon.MISSION_TYPE_TIME ], true ) ;
        }
        //if combo
        else if( level_info[ GameCommon.MISSION_TYPE_COMBO ] != 0 ){
            // Reached only when the time target is zero, so the card icon replaces the clock icon
            // in the same row.
            flSubMission.SetActive( true );
            flSubMissionIconTime.SetActive(false);
            flSubMissionIconCards.SetActive(true);

            //mission result fill
            missionResult = (missionInfo[GameCommon.MISSION_TYPE_COMBO])? 1 : 2;
            flSubMissionCheck.SetActive(missionInfo[GameCommon.MISSION_TYPE_COMBO]);
            flSubMissionFail.SetActive(!missionInfo[GameCommon.MISSION_TYPE_COMBO]);            
            flSubMissionCount.GetComponentInChildren<UILabel>().text = level_info[ GameCommon.MISSION_TYPE_COMBO ].ToString() ;
        }
        //sub none
        else if (flSubMission != null)
        {
            // With neither sub-mission, the row is hidden; the layout choice below reads this
            // row's activeSelf.
            flSubMission.SetActive( false );
        }
        
        //main mission result
        missionResult = (missionInfo[GameCommon.MISSION_TYPE_MAIN])? 1 : 2;
        // Two-row layout: if the sub-mission row is active, the main result uses the mission_01
        // slot and mission_00 is hidden; otherwise mission_00 holds it and mission_01 is hidden.
        if(flSubMission.activeSelf)
        {

            flMainMissionCheck_2.SetActive(missionInfo[GameCommon.MISSION_TYPE_MAIN]);
            flMainMissionFail_2.SetActive(!missionInfo[GameCommon.MISSION_TYPE_MAIN]);

            flMainMission_1.SetActive(false);   
            flMainMissionCount_2.GetComponentInChildren<UILabel>().text = level_info[ GameCommon.MISSION_TYPE_MAIN ].ToString() ;
        }
        else
        {
            flMainMissionCheck_1.SetActive(missionInfo[GameCommon.MISSION_TYPE_MAIN]);
            flMainMissionFail_1.SetActive(!missionInfo[GameCommon.MISSION_TYPE_MAIN]);

            flMainMission_2.SetActive(false);
            flMainMissionCount_1.GetComponentInChildren<UILabel>().text = level_info[ GameCommon.MISSION_TYPE_MAIN ].ToString() ;

        }

        // Each known fail code leaves exactly one reason text active: 0 shows txt_03, 1 shows
        // txt_04, 2 shows txt_02 and 3 shows txt_01.
        switch(Game.C_gameData.m_FailCode){
            case 0:
                reasonText_3.SetActive(true);
                reasonText_1.SetActive(false);
                reasonText_2.SetActive(false);
                reasonText_4.SetActive(false);
            break;
            case 1:
                reasonText_4.SetActive(true);
                reasonText_1.SetActive(false);
                reasonText_2.SetActive(false);
                reasonText_3.SetActive(false);
            break;
            case 2 :
                reasonText_2.SetActive(true);
                reasonText_1.SetActive(false);
                reasonText_3.SetActive(false);
                reasonText_4.SetActive(false);
            break;
            case 3 :
                reasonText_1.SetActive(true);
                reasonText_2.SetActive(false);
                reasonText_3.SetActive(false);
                reasonText_4.SetActive(false);
            break;
            // Any other code leaves the reason texts in whatever state the prefab loaded them.
            default :   break;
        }
    }
}
