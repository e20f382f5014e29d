/*
 * Plays the bonus sequence for cards left in the deck, one card per step. effectSetting resets the
 * counters and starts play. Each play adds 100 points, removes the deck's last card, and flies a
 * card-back sprite to a random point, where a finish animation then plays. While cards remain,
 * play passes a 0.1 s delay to the Game component's WaitRemainShufflePlayEffect, and after the
 * last card it passes a 1.2 s delay to WaitRemainShuffleTextMoveEffect. Sprites and animations
 * live in shared lists on Game and are tracked here by two running indexes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using game.define;

public class RemainShuffleEffect : tk2dSprite
{
    public List<CardBackObject> _cardbackObjList;
    
    public RemainShuffleEffect()
    {
        _cardbackObjList = new List<CardBackObject>();
        _remove = 0;
        _removeBon = 0;
    }
    
    /// <summary>
    /// _count is the number of play steps, one per leftover card. Each step removes a card from
    /// m_cardDeck, so the count must not exceed the deck size.
    /// </summary>
    public void effectSetting(int _count)
    {
        m_score = 0;
        m_remaincount = _count;
        _remove = 0;
        _removeBon = 0;
    
        play();
    }
    
    public void play()
    {
        CardBackObject cardObj = Game.C_poolManager.getCardbackObj();

        posSetting();
        
        float _waittime5 = 1.2f;
        
        cardObj.setUseAble(false);
        float _waittime = 0.1f;
        
        GameObject cam = GameObject.Find("tk2dCamera");
            
            // The count drops before the branch below. With _count = 3 the steps see 2, 1 and 0,
            // and only the third schedules the text move instead of another play.
            m_remaincount--;
            // scoreup also removes a deck card, so the remaining-count label set below already
            // reflects this step.
            scoreup();
            Game.C_SubMissionInfoWindow.checkSubMissionSuccess();
            
            if(m_remaincount>0){
                cam.GetComponentInChildren<Game>().WaitRemainShufflePlayEffect(_waittime);
            }else{
                cam.GetComponentInChildren<Game>().WaitRemainShuffleTextMoveEffect(_waittime5);
            }
            
            if (Game.spCardremain != null) {
                Game.spCardremain.GetComponentInChildren<UILabel> ().text = Game.C_gameData.m_cardDeck.Count.ToString();
            }
            
            // The face-down deck sprite is hidden once the last leftover card has been taken.
            if(m_remaincount<=0){
                Game.spFlbackCard.SetActive(false);
            }else{
                 Game.spFlbackCard.SetActive(true);
            }
            
            Game.FlbackCardDeck();
            
            // The Christmas skin takes precedence over the Patrick skin when both flags are set;
            // otherwise the default back is loaded.
            if(GLOBAL_SM.Christmas_Card_Skin){
                Game.spremainshuffle.Add(c_util.LoadSprite(4,"christmas_card_back"));  
            }
           
            else if (GLOBAL_SM.bPatrick_Skin_Card) {
                Game.spremainshuffle.Add(c_util.LoadSprite(5,"patrick_skin_back"));
            }else{
                Game.spremainshuffle.Add(c_util.LoadSprite(0,"Obj_card_flbackcard"));
            }
            c_util.G_LOG("  spRemainCard Count   "+Game.spremainshuffle.Count);
            if(CONST_VALUE.UI_UX_CHANGE) {
                // The newest sprite, at the end of the shared list, starts at the deck position
                // for the current layout.
                Game.spremainshuffle [Game.spremainshuffle.Count - 1].transform.localPosition = new Vector3(Screen.width / 2, 79 * CONST_VALUE.SCALE_Y, -10);
            } else {
                Game.spremainshuffle [Game.spremainshuffle.Count - 1].transform.localPosition = new Vector3(Screen.width / 2 + 80 * CONST_VALUE.SCALE_X, 79 * CONST_VALUE.SCALE_Y, -10);
            }

            // Every flight lasts 0.7 s and flights start 0.1 s apart, so they finish in start
            // order; that ordering lets cardEffect pair each finished flight with index _remove.
            HOTween.To ( Game.spremainshuffle [Game.spremainshuffle.Count - 1].transform, 0.7f, new TweenParms()
                      .Prop("position", new Vector3 (DES_POS.x, DES_POS.y, -10))
                      .Prop("rotation", Quaternion.Euler ( 0, 0, 180 ))
                      .OnComplete(cardEffect));
            
            
            if(GLOBAL_SM.EFF_ON){
                AudioController.Play(SOUND_TYPE.INGAME_EFF27);
            }                
    }
    
    public IEnumerator WaitRemainShufflePlayEffect( float _sec )
    {
        yield return new WaitForSeconds( _sec );
        play();
    }
    
    public IEnumerator WaitRemainShuffleTextMoveEffect( float _sec )
    {
        yield return new WaitForSeconds( _sec );

        textmoveEffect();
    }
    
    /// <summary>
    /// Spawns a finish animation at the landed sprite's position and registers this object's
    /// trigger handlers. It then removes the sprite and nulls its list slot instead of deleting it,
    /// so later indexes stay aligned with _remove.
    /// </summary>
    private void cardEffect()
    {
        Game.RemainShuffleAniPrefab.Add(c_util.LoadSmoothMoves("e_card_finish"));
                Game._RemainShuffleAni.Add( Game.RemainShuffleAniPrefab[Game.RemainShuffleAniPrefab.Count-1].GetComponent<SmoothMoves.BoneAnimation>());
                
        Game._RemainShuffleAni[_remove].CrossFade( "e_card_finish" );
        
        Game._RemainShuffleAni[_remove].transform.localPosition = new Vector3( Game.spremainshuffle[_remove].transform.localPosition.x ,
                                                          Game.spremainshuffle[_remove].transform.localPosition.y ,
                                                          -10 );
        Game._RemainShuffleAni[_remove].RegisterUserTriggerDelegate( LiveUserTrigger );
        Game._RemainShuffleAni[_remove].RegisterColliderTriggerDelegate( LiveColliderTrigger );
        
        c_util.RemoveSprite( Game.spremainshuffle[_remove] );
        //remain에서 삭제
       Game.spremainshuffle[_remove] = null;
        _remove++;
    }
    
    
    private void scoreup()
    {   
        // Each card is worth a flat 100 before bonuses; e.g. after three cards m_score is 300.
        m_score += 100;            
        setScoreText();
    }
    
    private void posSetting()
    {
        START_POS = Game.C_shuffleChangeBtn.getPos();
        
        // Before scaling, x is drawn from 120 up to 570 and y from 200 up to 400; e.g. a
        // Random.value of 0.5 gives 345 and 300.
        int _xpos = ( int ) ( Random.value * 450 + 120 );
        int _ypos = ( int ) ( Random.value * 200 + 200 );

        // The target is offset from half the button's x and from its full y, with each offset
        // scaled on its own axis.
        DES_POS = new Vector2( START_POS.x / 2 + _xpos * CONST_VALUE.SCALE_X, START_POS.y + _ypos * CONST_VALUE.SCALE_Y );
    }
    
    private void setScoreText()
    {
        // The label is loaded once and reused for every later step of the run.
        if( m_flnumbereffect == null )
        {
            m_flnumbereffect = new GameObject();
            m_flnumbereffect = c_util.LoadPopupPrefab( "remain_score", "InGame/ngui/card_label_score", "remain_score" );

            m_flnumbereffect.SetActive( true );
            
            
            if(CONST_VALUE.UI_UX_CHANGE) {
                m_flnumbereffect.transform.localPosition = new Vector3( 0, -100, -50 );
            } else {
                m_flnumbereffect.transform.localPosition = new Vector3( 90, -100, -50 );
            }
            m_flnumbereffect.transform.localScale = new Vector3( 60, 60, 1 );
            m_flnumbereffect.name = " remainSc ";
        }

        // Bonuses change only the displayed value. With m_score at 300, both flags show 450,
        // multiply alone shows 360 and score-up alone shows 390.
        int score = m_score;
        // 멀티플라이보너스
        if( Game.C_gameData.m_IsMultiply && Game.C_gameData.m_IsScoreUp )
        {
            score = (int)(score * 1.5 );
        } else if( Game.C_gameData.m_IsMultiply ) {
            score = (int)(score * 1.2);
        }
        else if( Game.C_gameData.m_IsScoreUp)
        {
            score = (int)(score*1.3);
        }

        m_flnumbereffect.GetComponent<UILabel>().text = score.ToString();

        // Each step removes the deck's last card; on an empty deck, RemoveAt(-1) throws
        // ArgumentOutOfRangeException.
        Game.C_gameData.m_cardDeck.RemoveAt(Game.C_gameData.m_cardDeck.Count-1);
        Game.txtSetting();
    }
    
    public void textmoveEffect()
    {
        
        c_util.G_LOG(" textmoveEffect   shuffle ");

        // The label is first reset to its start position and then tweened in world space toward
        // the score area.
        if(CONST_VALUE.UI_UX_CHANGE) {
            m_flnumbereffect.transform.localPosition = new Vector3( 0, -100, -50 );
            HOTween.To( m_flnumbereffect.transform, 0.5f, new TweenParms()
                       .Prop( "position", new Vector3( -1f, 0.9f, -1 ) )
                       .Loops( 1 ).OnComplete( textmovecomplete ) );
        } else {
            m_flnumbereffect.transform.localPosition = new Vector3( 90, -100, -50 );
            HOTween.To( m_flnumbereffect.transform, 0.5f, new TweenParms()
                       .Prop( "position", new Vector3( Game.spScore.transform.localPosition.x / 320, Game.spScore.transform.localPosition.y / 320, -1 ) )
                       .Loops( 1 ).OnComplete( textmovecomplete ) );
        }
    }
    
    private void textmovecomplete()
    {
        
        c_util.RemoveSprite( m_flnumbereffect );
        textremovecompelte();

    }
    
    private void textremovecompelte()
    {
            // The raw m_score is added, not the bonus-scaled figure shown on the label. The
            // indexes reset so the next run starts again from slot 0.
            Game.C_gameData.addScore( m_score, false );
            Game.s_util.remainShuffelcCardeffectEnd();
            _remove = 0;
            _removeBon =0;
    }
    
    public void LiveColliderTrigger( SmoothMoves.ColliderTriggerEvent ctEvent )
    {
        if( ctEvent.tag == "Attack" )
        {
            c_util.G_LOG( " Attack " );
        }
    }
    
    public void LiveUserTrigger( SmoothMoves.UserTriggerEvent utEvent )
    {
        // Finish animations end in start order, so _removeBon walks the shared lists the same way
        // _remove does. Slots are nulled rather than removed so that later indexes stay valid.
        if( utEvent.tag == "finish_end" )
        {
            Object.DestroyObject( Game._RemainShuffleAni[_removeBon]  );
            Game._RemainShuffleAni[_removeBon] = null;
            
            c_util.RemoveSprite( Game.RemainShuffleAniPrefab[_removeBon] );
            Game.RemainShuffleAniPrefab[_removeBon] = null;
            _removeBon++;
        }
    }
    
    public void RemoveRemainAni()
    {
        // Clears every animation and prefab slot regardless of the running indexes, but leaves the
        // list lengths unchanged.
        for( int dd = 0; dd < Game._RemainShuffleAni.Count; dd++ )
        {
            Object.DestroyObject( Game._RemainShuffleAni[dd] );
            Game._RemainShuffleAni[dd] = null;
            
            c_util.RemoveSprite( Game.RemainShuffleAniPrefab[dd] );
            Game.RemainShuffleAniPrefab[dd] = null;
        }
    }
    
    /// <summary>
    /// Read from the shuffle button at each step, as the base for the flight target.
    /// </summary>
    private Vector2 START_POS;
    /// <summary>
    /// Flight target chosen by posSetting for the current step's sprite.
    /// </summary>
    private Vector2 DES_POS;
    private GameObject m_flnumbereffect;
    
    private int m_score;
    private int m_remaincount;
    /// <summary>
    /// Index of the next flown sprite to be turned into a finish animation.
    /// </summary>
    private int _remove; 
    /// <summary>
    /// Index of the next finish animation to destroy when its finish_end trigger arrives.
    /// </summary>
    private int _removeBon;
}
