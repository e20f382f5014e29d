/*
 * Implements a knife obstacle card that, when matched, plays a knife animation and removes one
 * card from the draw deck. ClickOn follows the shared obstacle click flow. On a valid match,
 * action loads the SmoothMoves effect and updates the deck count, text and mission state, and the
 * effect's user trigger later tears the animation down. KnifeAniPlaying lets callers poll whether
 * the effect is still running.
 */
using UnityEngine;

public class KnifeCard :  CardData
{
    private GameObject knifeEffect;
    private SmoothMoves.BoneAnimation _knifeEffect;
    /// <summary>
    /// Set when the effect starts and cleared by KnifeAniPlaying the first time it reports the
    /// animation finished.
    /// </summary>
    private bool b_knifePlay;

    //constructors
    public KnifeCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
    {
        m_type = CardCommon.OBSTACLE_KNIFE_CARD;
        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    //instance varibles
    public bool _isEffect;	// effect play

    /// <summary>
    /// Deck size minus the card this knife removes, taken when the effect starts.
    /// </summary>
    private int _nRemainCount;

    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(this.m_posX, this.m_posY, this.m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                Game.b_itemPlay = true;
               
                SolitaireUtil.ItemEffectRun(this);
                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                    Object.DestroyObject(this._SoldierAni1);
                    c_util.RemoveSprite(this.SoldierAniPrefab1);
                }
                return;
            }
            else
            {
                if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
                {
                    // action runs before CARD_MOVE is sent, so the deck is already reduced when
                    // the move event is handled.
                    action();
                    C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.KnifeC, this);
                    Object.DestroyObject(this._SoldierAni1);
                    c_util.RemoveSprite(this.SoldierAniPrefab1);
                    this.m_isbRemove = true;

                }
                else
                {
                    C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                    C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.KnifeC, this);
                }
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.KnifeC, this);
        }

        base.ClickOn();
    }

    //knifeCard일때 knife 이펙트를 띄운다.
    private void action()
    {
        c_util.G_LOG(" KnifeCard - action ");
        // Acts only when the card at Game.clickindex is a knife card. It also acts only once per
        // instance, because knifeEffect is never set back to null.
        if (Game.m_card[Game.clickindex].m_type == CardCommon.OBSTACLE_KNIFE_CARD)
        {
            if ( knifeEffect == null )
            {
                // Example: a deck of 3 gives 2, which takes the second branch below. A deck of 1
                // or 0 gives 0 or -1, which takes the first branch, and that branch runs only
                // while m_FailCode is -1.
                _nRemainCount = Game.C_gameData.m_cardDeck.Count;
                _nRemainCount--;
            
                scPopup.setBlBg( true );

                string eff_path = "Knife_Normal";
                if( game.define.GLOBAL_SM.Christmas_Card_Skin ){
                    eff_path = "knife_Christmas";
                }else if( game.define.GLOBAL_SM.bPatrick_Skin_Card ){
                    eff_path = "knife_Patrick";
                }
            GameObject obstacleCard = GameObject.Find("cardObstacle");
            b_knifePlay = true;
            knifeEffect = c_util.LoadSmoothMoves("e_knife");

            knifeEffect.layer = 8;// to give dramatically effect to knife effect
            knifeEffect.transform.parent = obstacleCard.transform;
            _knifeEffect = knifeEffect.GetComponent<SmoothMoves.BoneAnimation>() as SmoothMoves.BoneAnimation;
            _knifeEffect.CrossFade(eff_path);
            // The effect is placed 80 units further right unless the UI_UX_CHANGE layout is on.
            if (game.define.CONST_VALUE.UI_UX_CHANGE)
            {
                _knifeEffect.transform.localPosition = new Vector3(0, -235, -100);
            }
            else
            {
                _knifeEffect.transform.localPosition = new Vector3(80, -235, -100);
            }
            _knifeEffect.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            _knifeEffect.RegisterUserTriggerDelegate(LiveUserTriggerKnife);
            _knifeEffect.RegisterColliderTriggerDelegate(LiveColliderTrigger);

            if (_nRemainCount <= 0 && Game.C_gameData.m_FailCode == -1)
            {
                int check = Game.C_gameData.getCardNum();
                Game.C_gameData.removeCardNum(check);
                Game.txtSetting();
                Game.s_util.CheckMissonClear();
               
            }
            
            scPopup.setBlBg(false);
            if (_nRemainCount > 0)
            {
                // Both branches remove the count reported by getCardNum; this one also drops the
                // next-card preview when that skill is on.
                int check = Game.C_gameData.getCardNum();
                Game.C_gameData.removeCardNum(check);
                Game.txtSetting();
                if (game.define.CONST_VALUE.NEXT_CARD_SKILL)
                    Game.m_NextCard.RemoveNextCard();
            }
            Game.s_util.CheckMissonClear();
        }
           
        RemoveAni();
        }
    }

    public void LiveUserTriggerKnife(SmoothMoves.UserTriggerEvent utEvent)
    {
        c_util.G_LOG(" utEvent.tag   " + utEvent.tag);
        // knife_end is the animation's closing trigger; any other tag is only logged.
        if (utEvent.tag == "knife_end")
        {
            scPopup.setBlBg(false);

            Object.DestroyObject(this._knifeEffect);
            c_util.RemoveSprite(this.knifeEffect);
            RemoveAni(); 
        }
        

    }

    /// <summary>
    /// Returns true while the effect is playing. After one false result the flag is cleared, so
    /// later calls return false without reading _knifeEffect.
    /// </summary>
    public bool KnifeAniPlaying()
    {
        bool b = false;
        if (b_knifePlay)
        {
            b = _knifeEffect.isPlaying;

            if (!b)
            {
                b_knifePlay = false;
            }
        }
        return b;
    }
}
