/*
 * Drives the in-game popups for game start, continue, game over and level clear. Each public entry
 * point pauses the mission timer or changes game state, loads an NGUI popup prefab into StartPopup
 * and then hands the message object to messagePopup, which records it as currentMessage with a
 * hold time. onMessageOut later ends the game or starts card effects according to the message's
 * type. The clear popup also starts a chain of five firework animations, each queued 0.3 seconds
 * after the previous one through the Game component on tk2dCamera. TimerWorker is a separate
 * one-second tick counter that can either act on each tick or add up ticks and apply them at once.
 */
using UnityEngine;
using System.Collections;
using System.Timers;
using System.Collections.Generic;

public class MessageWindow : tk2dSprite {
    public MessageGameStart C_messageGameStart;
    public MessageContinue C_messageContinue;
    public MessageGameover C_messageGameover;
    public MessageGameSuccess C_messageGameSuccess;

    public GameObject StartPopup;

    //particle pop up animation 
    public List<GameObject> PaticleAniPrefab = new List<GameObject>() ;
    /// <summary>
    /// Kept in step with PaticleAniPrefab: both lists gain one entry per lastFirePaticle call, and
    /// AniIndex points at the entry just added.
    /// </summary>
    public List<SmoothMoves.BoneAnimation> _PaticleAni = new List<SmoothMoves.BoneAnimation>();
    public int AniIndex ;

    /// <summary>
    /// Holds the message passed to messagePopup until onMessageOut clears it; closePopup reads its
    /// type.
    /// </summary>
    public object currentMessage ;
    /// <summary>
    /// Set from messagePopup's _holdTime: 2000 for start and game over, 4300 for clear, -1 for
    /// continue.
    /// </summary>
    public int messageHoldTime  ;
    public uint messageHoldTimeout  ;
    public tk2dSprite blocker  ;

    /// <summary>
    /// Set to 99 by init; continueMessagePopup refuses a non-bomb continue once this is zero or
    /// less.
    /// </summary>
    public int extraCardBuyLimit ;
    int extraTimeBuyLimit ;
    
    public GameObject flMainCount;
    public GameObject flMainEx;
    
    /// <summary>
    /// Index of the oldest firework not yet removed by LiveUserTrigger.
    /// </summary>
    private int removeAni;
    public MessageWindow() {
        //충돌 에러 (Object reference not not set to an instance of an object)
        C_messageGameStart = new MessageGameStart();
        C_messageContinue = new MessageContinue();
        C_messageGameover = new MessageGameover();
        C_messageGameSuccess = new MessageGameSuccess();
    }
    
    /// <summary>
    /// Called again by closePopup when the continue popup closes, which sets the limit back to 99.
    /// </summary>
    public void init() {
        extraCardBuyLimit = 99 ;
    }
    
    //message test
    public void gamestartMessagePopup(List<int> _missionArr )
    {
        // The black background and slide flag are set before the prefab loads.
        Game.b_SlidePopup = true;
        Game.background_black.SetActive(true);

        StartPopup = c_util.LoadPopupPrefab( "ingame_popup", "InGame/ngui/01_goals", "ingame_popup" );
        StartPopup.SetActive(true);

        if( C_messageGameStart == null )   C_messageGameStart = new MessageGameStart();
        // Singular when the main target is exactly 1, so 1 gives "Get 1 Target Card" and 5 gives
        // "Get 5 Target Cards".
        string sDisplayTarget = " Target Cards";
        if(_missionArr[GameCommon.MISSION_TYPE_MAIN] == 1) sDisplayTarget = " Target Card";


        C_messageGameStart.flMainCount.GetComponentInChildren<UILabel>().text = "X " + c_util.makeTwoDigit(_missionArr[GameCommon.MISSION_TYPE_MAIN]);
        C_messageGameStart.flMainEx.GetComponentInChildren<UILabel>().text = "Get " + _missionArr[GameCommon.MISSION_TYPE_MAIN] + sDisplayTarget;

        // The time target takes precedence; the combo row appears only when the time target is
        // zero.
        if( _missionArr[GameCommon.MISSION_TYPE_TIME] != 0 ){

            C_messageGameStart.flSubMission.SetActive( true );
            C_messageGameStart.flSubIconCards.SetActive( false );
            C_messageGameStart.flSubIconTime.SetActive( true );

            C_messageGameStart.flSubCount.GetComponentInChildren<UILabel>().text = c_util.parseMinSec( _missionArr[GameCommon.MISSION_TYPE_TIME], true );

            C_messageGameStart.flSubEx.GetComponentInChildren<UILabel>().text = "Complete the level " 
                        + c_util.parseMinSec( _missionArr[GameCommon.MISSION_TYPE_TIME], true ) + " Seconds";

        }
        else if( _missionArr[GameCommon.MISSION_TYPE_COMBO] != 0 ){

            C_messageGameStart.flSubMission.SetActive( true );
            C_messageGameStart.flSubIconCards.SetActive( true );
            C_messageGameStart.flSubIconTime.SetActive( false );
            C_messageGameStart.flSubCount.GetComponentInChildren<UILabel>().text = "X " + c_util.makeTwoDigit(_missionArr[GameCommon.MISSION_TYPE_COMBO]);
            C_messageGameStart.flSubEx.GetComponentInChildren<UILabel>().text = "Get " + _missionArr[GameCommon.MISSION_TYPE_COMBO] + " Cards In 1 Streak";
        }
        else{
            C_messageGameStart.flSubMission.SetActive(false);
        }

        //start시 타이머는 멈춰있음. message조작 시 첫포즈 풀어주덕
        if( Game.C_missionInfoWindow ){                                          
            // The timer is paused while the goals popup is up.
            Game.C_missionInfoWindow.pauseTimer();
        }

        //_holdTime :2000 
        messagePopup( C_messageGameStart, 2000 );

        // The prefab is deactivated after its labels are filled, then InGamepopupAniStart below is
        // called on it.
        StartPopup.SetActive(false);
        Game.b_StartPopup = true;

        if(game.define.GLOBAL_SM.EFF_ON){
            AudioController.Play(SOUND_TYPE.INGAME_EFF1);
        }
        
        c_util.InGamepopupAniStart(StartPopup, true);

    }
    


    //message   test
    public bool continueMessagePopup( bool _isBombType = false )
    {        
        // With cards left in the deck and no bomb, no popup opens: the state goes back to
        // GAME_START and true is returned.
        if( Game.C_gameData.m_cardDeck.Count > 0 && !(_isBombType)){
            game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_START;
            return true ;
        }
        
        // The current state is stored in Game.INGAME_STATE before the continue popup.
        Game.INGAME_STATE = game.define.GAME_STATE.CURRENT_STATE;


        c_util.G_LOG("continueMessagePopup " + _isBombType);

        //타이머 멈춰준다.
        if(Game.C_missionInfoWindow.isTimeMission()){
            Game.C_missionInfoWindow.pauseTimer();
        }



        // A bomb continue ignores the purchase limit; a normal one returns false at zero, after
        // the time-mission timer has already been paused.
        if( extraCardBuyLimit <= 0 && !_isBombType ){
            return false ;
        }

        if( Game.C_missionInfoWindow ){
            Game.C_missionInfoWindow.pauseTimer();
        }

        // typeSetting runs only when isPopupOpen reports no open popup, so an open popup keeps its
        // bomb or normal setting.
        if ( !isPopupOpen() ) {
            C_messageContinue.typeSetting(_isBombType);
        }
        messagePopup( C_messageContinue );

        return true ;
    }



    //unuse
    public bool continueTimeMessagePopup()
    {
        // Each allowed call uses one time extension; once extraTimeBuyLimit reaches zero it
        // returns false without decrementing.
        c_util.G_LOG( "continueTimeMessagePopup" );
        
        if( extraTimeBuyLimit <= 0 ){
            return false ; // disable time extend message.
        }
        
        extraTimeBuyLimit -- ;
        return true ;
    }

    //fail
    public void gameoverMessagePopup()
    {
        //fail 메시지 팝업시 타이머 멈추는 부분
        if( Game.C_missionInfoWindow ){
            Game.C_missionInfoWindow.pauseTimer();
        }
        
        // The timer is paused first, then messagePopup loads the game-over prefab and fills it.
        messagePopup( C_messageGameover, 2000 );
    }
    
    //clear
    public void gamesuccessMessagePopup()
    {
        // Sub-mission success is checked before the state becomes GAME_CLEAR and the fail code is
        // set to MISSION_SUCCESS.
        Game.C_SubMissionInfoWindow.checkSubMissionSuccess();
        
        game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_CLEAR;
        Game.C_gameData.m_FailCode  = GameCommon.MISSION_SUCCESS;

        // Any earlier popup is destroyed and the reference cleared before the completed prefab
        // replaces it.
        if( StartPopup != null ){
            GameObject.DestroyObject( StartPopup );
        }
        StartPopup = null;
        
        Game.m_PopupCode = 1;
        Game.b_SlidePopup = true;
        Game.background_black.SetActive(true);
        
        StartPopup = c_util.LoadPopupPrefab( "ingame_popup", "InGame/ngui/00_completed", "ingame_popup" );
        StartPopup.SetActive(true);
        // The score is copied into the global state before the popup reads it again in
        // C_messageGameSuccess.init.
        game.define.GAME_STATE.CURRENT_SCORE = Game.C_gameData.getscore();

        //particle effect 보류
        GameObject target = GameObject.Find("tk2dCamera");
        // The firework chain starts through the Game component under tk2dCamera, 0.3 seconds from
        // now.
        Game cs = target.GetComponentInChildren<Game>();
        cs.WaitPaticleEffect( 0.3f );

        messagePopup( C_messageGameSuccess,4300 );
        // init gets the final score and the star points from the score gauge.
        C_messageGameSuccess.init(
            Game.C_gameData.getscore(),
            Game.C_scoreGaugeWindow.m_currStarPoint
        );
        
        StartPopup.SetActive(false);
        Game.b_FinishPopup = true;
        c_util.InGamepopupAniStart(StartPopup, true);
           
        if(game.define.GLOBAL_SM.EFF_ON){
            AudioController.Play(SOUND_TYPE.INGAME_EFF13); //clear 
        }
    }
    

    //message, fail
    private void messagePopup(object _msg, int _holdTime = -1)
    {

        // An open popup makes this a no-op, so the message is neither stored nor set up.
        if ( isPopupOpen() ) { 
            return ;  
        }

        bool refresh = false;
        
        // Game over loads its own prefab here, unlike start and clear, which load theirs before
        // calling this method.
        if (_msg is MessageGameover)
        {
            if( StartPopup != null ){
                GameObject.DestroyObject( StartPopup );
            }

            Game.b_SlidePopup = true;
            Game.background_black.SetActive(true);

            //게임에서 실패 시 gameover짤 뜨는 부분
            StartPopup = c_util.LoadPopupPrefab( "ingame_popup", "InGame/ngui/02_02_gameover", "ingame_popup" );
            // The prefab must be active while MessageGameover.init runs, since its GameObject.Find
            // lookups return only active objects; it is deactivated again before the show
            // animation.
            StartPopup.SetActive(true);
            (_msg as MessageGameover).init();
            StartPopup.SetActive(false);

            Game.b_Popup = true;
            c_util.InGamepopupAniStart(StartPopup, true);

            if(game.define.GLOBAL_SM.EFF_ON){
                AudioController.Play(SOUND_TYPE.INGAME_EFF17);
            }
        }
        else if (_msg is MessageContinue)
        {
            (_msg as MessageContinue).init();
            (_msg as MessageContinue).timerinit();
            refresh = true;
        }
        
        // The hold time and message are stored for every message type, including ones with no
        // branch above.
        messageHoldTime = _holdTime;
        currentMessage = _msg;
    }
    
    //fail, clear 시 particle 대기
    public IEnumerator WaitPaticleEffect( float _sec )
    {
        // Coroutine that waits _sec seconds before firing one firework.
        yield return new WaitForSeconds(_sec);
        lastFirePaticle();
    }
    
    //fail, clear 시 particle 
    public void lastFirePaticle()
    {
        //파티클 담을 gameobject를 찾아온다
        GameObject target = GameObject.Find("firework");
        // Each call loads one firework, sets layer 8 and parents it under the scene object named
        // "firework".
        PaticleAniPrefab.Add(c_util.LoadSmoothMoves("e_last_firework") );
        PaticleAniPrefab[AniIndex].layer = 8 ;
        PaticleAniPrefab[AniIndex].transform.parent = target.transform;
        
        _PaticleAni.Add(PaticleAniPrefab[AniIndex].GetComponent<SmoothMoves.BoneAnimation>());

        // AniIndex 0 to 4 each pick a fixed color and local position; any other index keeps the
        // prefab's position and animation.
        if( AniIndex == 0 ){
            _PaticleAni[AniIndex].CrossFade("e_last_firework_pink");    
            ((Component)_PaticleAni[AniIndex]).transform.localPosition = new Vector3(-272,33,-100);
        }
        else if( AniIndex == 1 ){
            _PaticleAni[AniIndex].CrossFade("e_last_firework_yellow");    
            ((Component)_PaticleAni[AniIndex]).transform.localPosition = new Vector3(334,-244,-100);
        }
        else if( AniIndex == 2 ){
            _PaticleAni[AniIndex].CrossFade("e_last_firework_pink");      
            ((Component)_PaticleAni[AniIndex]).transform.localPosition = new Vector3(313,36,-100);
        }
        else if( AniIndex == 3 ){
            _PaticleAni[AniIndex].CrossFade("e_last_firework_orange");    
            ((Component)_PaticleAni[AniIndex]).transform.localPosition = new Vector3(-344,-217,-100);
        }
        else if( AniIndex == 4 ){
            _PaticleAni[AniIndex].CrossFade("e_last_firework_orange");    
            ((Component)_PaticleAni[AniIndex]).transform.localPosition = new Vector3(39,-85,-100);
        }

        //scale
        ((Component)_PaticleAni[AniIndex]).transform.localScale = new Vector3(0.75f,0.75f,1.0f);

        //콜백함수를 불러온다.
        _PaticleAni[AniIndex].RegisterUserTriggerDelegate(LiveUserTrigger);
        _PaticleAni[AniIndex].RegisterColliderTriggerDelegate(LiveColliderTrigger);

        // Five calls in sequence give five fireworks about 0.3 seconds apart, because a further
        // wait is requested only while AniIndex is below 5.
        AniIndex ++;

        if( AniIndex < 5 ){
            GameObject target2 = GameObject.Find("tk2dCamera");
            Game cs2 = target2.GetComponentInChildren<Game>();
            cs2.WaitPaticleEffect( 0.3f );
        }
    }

    //particle 콜백 - unuse
    public void LiveColliderTrigger(SmoothMoves.ColliderTriggerEvent ctEvent){

        if(ctEvent.tag == "Attack" && ctEvent.triggerType == SmoothMoves.ColliderTriggerEvent.TRIGGER_TYPE.Enter){
        }
    }

    public void LiveUserTrigger(SmoothMoves.UserTriggerEvent utEvent){
        // Removes fireworks in creation order: each "firework_end" event destroys the entry at
        // removeAni, whichever firework sent it.
        if(utEvent.tag == "firework_end" && PaticleAniPrefab[removeAni] != null){
            GameObject.DestroyObject( _PaticleAni[removeAni]  );
            c_util.RemoveSprite( PaticleAniPrefab[removeAni]  );
            removeAni++;
        }
    }
    
    //_msg : popup
    public void onMessageOut( UnityEngine.Object _msg)
    {
        c_util.G_LOG( " onMessageOut " );
        // Game over and clear both end the game; a start message instead triggers the item-use and
        // card-activation effects.
        if( _msg is MessageGameover ){
            Solitaire.gameControler.gameEnd();
        }
        if( _msg is MessageGameSuccess ){
            Solitaire.gameControler.gameEnd();
        }
        if( _msg is MessageGameStart ){     

            Game.itemUseEffect();     
            SolitaireUtil.CardActivationEfffect();   
        }
        
        // The message object is destroyed and currentMessage cleared for every type.
        GameObject.DestroyObject( _msg );
        currentMessage = null ;
    }
    
    //clear or fail
    public bool isPopupOpen()
    {   
        // Returns true as soon as any of the message objects or StartPopup is non-null.
        if( 
            C_messageGameStart == null
            && C_messageContinue == null
            && C_messageGameover == null
            && C_messageGameSuccess == null
            && StartPopup == null
            && C_messageContinue.ContinuePopup == null
        ){
            return false ;
        }
        return true ;
    }

    public void closePopup()
    {
        // Only closing a continue message resets the buy limit through init.
        if( currentMessage is MessageContinue ){
            init();
        }
    }
}

/// <summary>
/// Counts one-second ticks from a System.Timers.Timer, whose Elapsed event is raised on a
/// thread-pool thread, not on Unity's main thread.
/// </summary>
public class TimerWorker {
    public Timer mainTimer;
    public bool stackMode;
    public int stackTime;
    protected const int TIMER_TICK = 1000;

    public TimerWorker() {
        mainTimer = new Timer(TIMER_TICK);
        // The handler ignores the timer's event arguments and passes null to onTick.
        mainTimer.Elapsed += delegate { onTick(null); };
    }

    void Start() {
    }

    void Update() {
    }

    public void start() {
        mainTimer.Start();
    }

    public void stop() {
        mainTimer.Stop();
    }

    /// <summary>
    /// While stacking, ticks only add to stackTime instead of doing the per-tick work.
    /// </summary>
    public void startStack() {
        stackTime = 0;
        stackMode = true;
    }

    public void stopStack() {
        stackMode = false;
        // Applies all stacked ticks at once: three ticks while stacking give
        // deductFriendBonusTime(3).
        stackedWork();
    }

    /// <summary>
    /// regularWork runs on every tick; in normal mode each tick then deducts 1.
    /// </summary>
    protected void onTick(Event _e) {
        regularWork();
        if( stackMode ){
            stackTime++;
        }
        else{
            nonStackWork();
        }
    }

    protected void regularWork() {
    }

    protected void nonStackWork() {
        deductFriendBonusTime(1);
    }

    protected void stackedWork() {
        deductFriendBonusTime(stackTime);
    }

    private void deductFriendBonusTime(int _amount) {
    }
}
