/*
 * Models a brush obstacle card that cycles through a countdown and can be cleared only on the step
 * where the countdown is at zero. Each active call of turncountSetting picks an animation action
 * from _currChangeCount, decrements the count, wraps it back to the starting count and refreshes
 * the board highlights. otherObjectSetting attaches the brush animation and runs the first
 * countdown step once. ClickOn clears the card through an item, or through a CheckOneDifference
 * match only while _cardRemoveAble is set.
 */
using UnityEngine;
using SmoothMoves;

public class BrushCard : CardData {
    /// <summary>
    /// Starting count, kept so that _currChangeCount can wrap back to it after passing zero.
    /// </summary>
    int changeCount;
    public int _currChangeCount;
    /// <summary>
    /// Set only by the zero step and cleared at the start of the next active call. The card can
    /// therefore be cleared by a match only between those two calls in each cycle.
    /// </summary>
    public bool _cardRemoveAble;
    public bool _isEffect;

    public BrushCard (int _x, int _y,int _z, int _value, bool _isMissionCard, bool _isEvertCard ,int __changeCount) 
    {
        m_type = CardCommon.OBSTACLE_BRUSH_CARD;
        _currChangeCount = __changeCount;
        changeCount = __changeCount;
        init (_x, _y ,_z, m_type, _value, _isMissionCard,_isEvertCard);
    }
    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation (m_posX, m_posY, m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                Game.b_itemPlay = true;
                SolitaireUtil.ItemEffectRun(this);
                // Item and match removals both destroy the secondary animation pair before the
                // card is flagged as removed.
                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                    UnityEngine.Object.DestroyObject(this._SoldierAni1);
                    c_util.RemoveSprite(this.SoldierAniPrefab1);
                }
                return;
            }
            else
            {
                // Needs both the match and _cardRemoveAble. A match on any other countdown step is
                // handled as a miss.
                if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) && _cardRemoveAble == true)
                {
                    C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.BrushC, this);
                    UnityEngine.Object.DestroyObject(this._SoldierAni1);
                    c_util.RemoveSprite(this.SoldierAniPrefab1);
                    m_isbRemove = true;
                }
                else
                {
                    C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                    C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.BrushC, this);
                }
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.BrushC, this);
        }
        base.ClickOn ();

    }

    public void turncountSetting() {
        if (SolitaireUtil.CheckCardActivation (m_posX, m_posY, m_posZ)) {
            // Cleared first, so only the case 0 branch below leaves the card removable.
            _cardRemoveAble = false;
            int x = Game.getcard(m_posX, m_posY, m_posZ);
            // Example with changeCount 3: successive calls see 3, 2, 1, 0, then 3 again. Step 3
            // rebuilds the animation, steps 2 and 1 resume it, and step 0 also makes the card
            // removable. Counts above 3 match no case and only decrement.
            switch (_currChangeCount) {
                case 3:
                    if(SoldierAniPrefab != null)
                    {
                        RemoveAni();
                    }
                    if(SoldierAniPrefab == null)
                    {
                        SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle_brush");
                        _SoldierAni = SoldierAniPrefab.GetComponent<BoneAnimation>();
                        _SoldierAni.CrossFade("obstacle_brush_all");
                        _SoldierAni.transform.parent = Game.spMapCards [x].transform;
                        _SoldierAni.transform.localPosition = new Vector3(0f, 3f, -0.5f);
                    
                        _SoldierAni.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                        _SoldierAni.RegisterUserTriggerDelegate(this.LiveUserTriggerbrush);
                        _SoldierAni.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
                    }
                    // Also set here, so a later otherObjectSetting call starts no extra countdown
                    // step.
                    _isEffect=true;
                    break;
                case 2:
                    if(SoldierAniPrefab != null)
                    {
                        _SoldierAni["obstacle_brush_all"].speed = 1f;
                        _SoldierAni.RegisterUserTriggerDelegate(this.LiveUserTriggerbrush);
                        _SoldierAni.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
                    }
                    break;
                case 1:
                    if(SoldierAniPrefab != null)
                    {
                        _SoldierAni["obstacle_brush_all"].speed = 1f;
                        _SoldierAni.RegisterUserTriggerDelegate(this.LiveUserTriggerbrush);
                        _SoldierAni.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
                    }
                    break;
                case 0:
                    if(SoldierAniPrefab != null)
                    {
                        _SoldierAni["obstacle_brush_all"].speed = 1f;
                        _SoldierAni.RegisterUserTriggerDelegate(this.LiveUserTriggerbrush);
                        _SoldierAni.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
                    }
                    _cardRemoveAble = true;
                    break;
            }
            _currChangeCount--;

            // Wraps after the zero step, so the next call sees changeCount again. With a starting
            // count of 0, every call is the removable step.
            if (_currChangeCount < 0) {
                _currChangeCount = changeCount;
            }
            // Removability may have changed above, so highlights are cleared and then rechecked
            // with highlightCardCheck(false).
            SolitaireUtil.removeHighlight();
            SolitaireUtil.highlightCardCheck (false);
        }
    }
    public void otherObjectSetting()
    {
        int x = Game.getcard(m_posX, m_posY, m_posZ);
        if (SolitaireUtil.CheckCardActivation (m_posX, m_posY, m_posZ))
        {

            if (SoldierAniPrefab == null)
            {
                SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle_brush");
                _SoldierAni = SoldierAniPrefab.GetComponent<BoneAnimation>();
                _SoldierAni.CrossFade("obstacle_brush_all");
                _SoldierAni.transform.parent = Game.spMapCards [x].transform;
                _SoldierAni.transform.localPosition = new Vector3(0f, 3f, -0.5f);
            
                _SoldierAni.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
                _SoldierAni.RegisterUserTriggerDelegate(this.LiveUserTriggerbrush);
                _SoldierAni.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
            }
            // The flag is set before the call, so this first countdown step runs at most once
            // while _isEffect stays true, however often otherObjectSetting is called.
            if (!_isEffect)
            {
                _isEffect = true;
                this.turncountSetting();
            }
        }
    }
}
