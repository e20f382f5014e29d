/*
 * Models a bomb obstacle card that counts down and ends the mission when the count runs out. A
 * click either runs an active item, clears the card when it passes CheckOneDifference against
 * Game.C_shuffleCard, or plays a miss. otherObjectSetting hangs a paused fuse animation on the
 * card's sprite. turncountSetting later resumes the fuse and, once m_bombCount falls to zero,
 * stops the game, plays the explosion and asks Game to fail the mission. LiveUserTriggerBomb tears
 * the explosion down when its animation reaches its end tag.
 */
using UnityEngine;
using SmoothMoves;

public class BombCard : CardData {
    /// <summary>
    /// Starting countdown, which bombInit copies into m_bombCount. From 5, the fifth counted call
    /// of turncountSetting sets off the bomb.
    /// </summary>
    static int BOMB_MAX_COUNT = 5;
    public int m_bombCount;
    /// <summary>
    /// Explosion instance. It stays null until the countdown first reaches zero, and once set it
    /// stops the explosion and mission-fail setup from running a second time.
    /// </summary>
    GameObject bombEffect;
    BoneAnimation _bombEffect;

    public BombCard (int _x, int _y,int _z, int _value, bool _isMissionCard, bool _isEvertCard ,int _bombCount)
    {
        m_type = CardCommon.OBSTACLE_BOMB_CARD;
        m_bombCount = _bombCount;
        init (_x, _y, _z ,m_type, _value, _isMissionCard, _isEvertCard);

        bombInit ();
    }
    public override void ClickOn()
    {
        // The item branch returns early, so base.ClickOn runs only for the match and miss
        // branches.
        if (SolitaireUtil.CheckCardActivation (m_posX, m_posY, m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                Game.b_itemPlay = true;
                SolitaireUtil.ItemEffectRun(this);
                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                }
                return;
            }
            else {
                if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
                {
                    C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.BombC, this);
                    RemoveAni();
                    m_isbRemove = true;
                }
                else
                {
                    C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                    C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.BombC, this);
                }
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.BombC, this);
        }
        base.ClickOn ();
    }
    public void otherObjectSetting()
    {
        if (SolitaireUtil.CheckCardActivation (m_posX, m_posY, m_posZ))
        {
            // Loads the fuse once and never for a card already marked removed. Speed 0 leaves it
            // paused until turncountSetting sets speed 1.
            if (SoldierAniPrefab == null && !m_isbRemove)
            {
                SoldierAniPrefab = c_util.LoadSmoothMoves("e_bomm_line");
                _SoldierAni = SoldierAniPrefab.GetComponent<BoneAnimation>();
                _SoldierAni.CrossFade("e_bomm_line");
                _SoldierAni.transform.parent = Game.spMapCards [Game.getcard (m_posX, m_posY, m_posZ)].transform;
                this._SoldierAni.transform.localPosition = new Vector3(-0.5f, 3f, -0.35f);
                this._SoldierAni.transform.rotation = Quaternion.Euler( 0f,  0f,  0f);
                this._SoldierAni["e_bomm_line"].speed = 0f;
            }
        }

    }
    public void bombInit()
    {
        m_bombCount = BOMB_MAX_COUNT;
    }
    public void turncountSetting() {
        // Counts only while no magnet item is active, CheckMissionCard returns non-zero and the
        // card is active.
        if (!Game.C_gameData.m_IsMagnetItem && Game.s_util.CheckMissionCard () != 0) {
            if(m_isActivation)
            {
                m_bombCount--;
                // Uses <= so the branch still runs if later calls push the count below zero. The
                // bombEffect null check keeps the fail setup to the first time.
                if (m_bombCount <= 0) {
                    if (game.define.GLOBAL_SM.EFF_ON) {
                        AudioController.Play (SOUND_TYPE.INGAME_EFF30);
                    }
                    if (bombEffect == null) {
                        Game.b_GameStop = true;
                        bombEffect = c_util.LoadSmoothMoves("e_bomm");
                        _bombEffect = bombEffect.GetComponent<BoneAnimation>();
                        _bombEffect.CrossFade("e_bomm");
                        _bombEffect.transform.parent = Game.spMapCards [Game.getcard (m_posX, m_posY, m_posZ)].transform;
                        this._bombEffect.transform.localPosition = new Vector3(0f, 0f, -0.5f);
                        _bombEffect.RegisterUserTriggerDelegate(this.LiveUserTriggerBomb);
                        _bombEffect.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
                        Debug.Log (" Game.C_gameData.m_cardDeck.Count " + Game.C_gameData.m_cardDeck.Count);
                        // Game is found under the tk2dCamera object, so that object must exist in
                        // the scene. The GAME_FAIL_BOMB state is set before WaitMissionFail is
                        // called.
                        GameObject obj = GameObject.Find("tk2dCamera");
                        game.define.GAME_STATE.CURRENT_STATE = game.define.GAME_STATE.GAME_FAIL_BOMB;
                        obj.GetComponentInChildren<Game>().WaitMissionFail(2,GameCommon.MISSION_FAIL_BOMB);
                        Debug.Log (" Game.C_gameData.m_cardDeck.Count000 " + Game.C_gameData.m_cardDeck.Count);
                    }
                    RemoveAni ();

                }
                // Resumes the fuse on every counted call, including the call on which the bomb
                // goes off.
                if (_SoldierAni != null)
                {
                    _SoldierAni["e_bomm_line"].speed = 1f;
                    _SoldierAni.RegisterUserTriggerDelegate(this.LiveUserTriggerAdd);
                    _SoldierAni.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
                }
            }
        }
                
    }

    public void LiveUserTriggerBomb(UserTriggerEvent utEvent)
    {
        // Only the bomm_end tag triggers teardown; other tags from this animation are ignored.
        if (utEvent.tag == "bomm_end") 
        {
            UnityEngine.Object.DestroyObject(_bombEffect);
            c_util.RemoveSprite(bombEffect);
            this.RemoveAni();
        }
        
    }

}
