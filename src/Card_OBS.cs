/*
 * Defines the obstacle cards of the board. Each CardData subclass here sets its obstacle type in
 * the constructor and passes position, value and flags to init. Clicks follow one shared flow. A
 * card that is inactive, or fails SolitaireUtil.CheckOneDifference against Game.C_shuffleCard,
 * sends CLICK_MISS and CARD_SWING. An active card that passes sends CARD_MOVE and is marked
 * removed. An active card clicked while an item is in use runs the item effect and returns early.
 * Carpet, change and reverse-change cards draw a gauge by scaling GoSoldierMask, which their
 * otherObjectSetting creates, and their turncountSetting redraws that gauge as turns pass.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// A card that can be taken only after its counter _count has fallen from 5 to 0; until then, a
/// click that passes CheckOneDifference is handled as a miss.
/// </summary>
public class CarpetCard : CardData
{
    /// <summary>
    /// Steps left before the card can be taken. It is set to 5 in otherObjectSetting and kept
    /// within 0..5 by turncountSetting.
    /// </summary>
    public int _count;
    /// <summary>
    /// True only while _count is 0. It is recomputed on every turncountSetting call, and ClickOn
    /// requires it for a matching click to move the card.
    /// </summary>
    public bool _cardRemoveAble;
    /// <summary>
    /// Step counter advanced by startEffect, which wraps it at _count*10, and reset to 0 by
    /// turncountSetting when isStartEffect is set.
    /// </summary>
    private int effectCount;
    private bool isStartEffect;
    /// <summary>
    /// Vertical step per count used by gaugeTween to place GoSoldierAfter; otherObjectSetting sets
    /// it to 16.
    /// </summary>
    public float _carpety;

    public CarpetCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
    {
        m_type = CardCommon.OBSTACLE_CARPET_CARD;

        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    /// <summary>
    /// The item branch destroys the animation object for every item but marks the card removed only
    /// for hammer or magnet. It returns before base.ClickOn.
    /// </summary>
    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                Game.b_itemPlay = true;

                SolitaireUtil.ItemEffectRun(this);
                Object.DestroyObject(_SoldierAni1);
                c_util.RemoveSprite(SoldierAniPrefab1);

                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                }

                return;
            }

            // A card that passes CheckOneDifference still falls to the miss branch while
            // _cardRemoveAble is false, that is, while _count is above 0.
            if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) == true && _cardRemoveAble)
            {
                // The move event carries CardEventManager.ChangeC, the same tag that ChangeCard
                // sends.
                C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.ChangeC, this);
                Object.DestroyObject(_SoldierAni1);
                c_util.RemoveSprite(SoldierAniPrefab1);
                m_isbRemove = true;
            }
            else
            {
                C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ChangeC, this);
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ChangeC, this);
        }

        // Reached on both the move branch and the miss branch; the item branch has already
        // returned.
        base.ClickOn();
    }

    /// <summary>
    /// Moves _count one step in the direction given by idx. A positive idx counts down to a floor
    /// of 0, a negative one counts back up to a cap of 5, and 0 leaves it as is and only recomputes
    /// _cardRemoveAble. Example: _count 1 with idx 1 gives 0, so the gauge is redrawn and the card
    /// becomes removable; a later idx -1 gives 1 and makes it unremovable again.
    /// </summary>
    public void turncountSetting(int idx = 0)
    {
        // Cleared first so that removability always reflects the _count this call ends with.
        _cardRemoveAble = false;
        // Only an active card with a nonzero step touches the effect counter.
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ) && idx != 0)
        {
            //만일 보이는 놈이라면 멈추고 시간을 첨부터 다시 흘려준다.
            if (isStartEffect)
                effectCount = 0;
        }

        if (idx != 0)
        {
            if (idx > 0)
            {
                _count = Mathf.Max(0, _count - 1);
            }
            else
            {
                _count = Mathf.Min(5, _count + 1);
            }
            // Redrawn whenever idx is nonzero, even when the clamp left _count unchanged; a call
            // with idx 0 leaves the visuals alone.
            gaugeTween();
        }

        if (_count == 0)
            _cardRemoveAble = true;
    }

    /// <summary>
    /// Places GoSoldierAfter and stretches GoSoldierMask directly from _count, without tweening.
    /// With _carpety 16: _count 4 gives y = 16*(6-5) = 16 and mask height 106*(6-4)*0.2 = 42.4.
    /// _count 1 gives y 64 and height 106. _count 0 takes the first branch, giving y = 16*6 = 96
    /// and height 127.2. At _count 5 the formulas give y 0 and height 21.2, matching what
    /// otherObjectSetting starts with.
    /// </summary>
    private void gaugeTween()
    {
        float distance = 0;

        if (_count == 0)
            distance = (_carpety * (6 - (_count)));
        else
            distance = (_carpety * (6 - ((_count) + 1)));

        float temp = 6 - _count;
        temp *= 0.2f;

        GoSoldierAfter.transform.localPosition = new Vector3(GoSoldierAfter.transform.localPosition.x, distance, GoSoldierAfter.transform.localPosition.z);
        GoSoldierMask.transform.localScale = new Vector3(GoSoldierMask.transform.localScale.x, 106 * temp, GoSoldierMask.transform.localScale.z);
    }

    /// <summary>
    /// Cycles effectCount from 0 up to _count*10-1 and back to 0. With _count 5 the cycle is 50
    /// calls; with _count 0 the check 1 &gt;= 0 resets it on every call.
    /// </summary>
    void startEffect()
    {
        effectCount++;
        if (effectCount >= _count * 10)
            effectCount = 0;
    }

    /// <summary>
    /// Builds the gauge objects only while GoSoldierMask is null, so repeat calls do nothing. Both
    /// objects are parented to the map card that Game.getcard finds at this card's position, so
    /// that card must already be in Game.spMapCards.
    /// </summary>
    public void otherObjectSetting()
    {
        if (GoSoldierMask == null)
        {
            GoSoldierMask = new GameObject();
            GoSoldierMask = c_util.LoadCardAniPrefab("tk2dCamera", "InGame/tk2d/DepthMask_Card", "tk2dCamera");
            GoSoldierMask.SetActive(true);
            GoSoldierMask.transform.parent = Game.spMapCards[Game.getcard(m_posX, m_posY, m_posZ)].transform;
            GoSoldierMask.transform.localPosition = new Vector3(0, 39, -0.1f);
            GoSoldierMask.transform.localScale = new Vector3(84, 106, 1f);

            // 21.2 is 106*0.2, the height gaugeTween produces at _count 5, so the gauge starts in
            // step with the count set below.
            GoSoldierMask.transform.localScale = new Vector3(GoSoldierMask.transform.localScale.x, 21.2f, GoSoldierMask.transform.localScale.z); //초기값

            GoSoldierAfter = new GameObject();
            GoSoldierAfter = c_util.LoadSprite(1, "obstacle_carpet");
            GoSoldierAfter.transform.parent = Game.spMapCards[Game.getcard(m_posX, m_posY, m_posZ)].transform;
            GoSoldierAfter.transform.localPosition = new Vector3(-1, 0, -0.1f);

            // Mathf.Abs of a positive literal leaves 16, the per-count step that gaugeTween
            // multiplies.
            _carpety = Mathf.Abs(16f);
            // Reset to 5 only on this first build; later calls keep whatever count
            // turncountSetting has reached.
            _count = 5;
            
            // With the default idx 0 this only recomputes _cardRemoveAble, which comes out false
            // because _count is 5.
            if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
                turncountSetting();

            // The object returned by CardLayerSprite replaces GoSoldierAfter, given whether the
            // card is currently active.
            if (GoSoldierAfter != null)
                GoSoldierAfter = c_util.CardLayerSprite(GoSoldierAfter, SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ));
        }
    }
}

/// <summary>
/// A card that raises its own number by one every m_changeCount turns, wrapping past
/// CARD_NUMBER_THIRTEEN to CARD_NUMBER_ONE, with a gauge that shrinks between changes.
/// </summary>
public class ChangeCard : CardData
{
    /// <summary>
    /// Held per card, so each change card keeps the interval it was constructed with; a value of 0
    /// makes the modulo in turncountSetting throw.
    /// </summary>
    public int m_changeCount = 0;
    /// <summary>
    /// Static, so it holds the remainder from whichever ChangeCard last ran turncountSetting;
    /// gaugeScaleInit reads it.
    /// </summary>
    public static int _rate;

    public ChangeCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int _changeCount)
    {
        m_type = CardCommon.OBSTACLE_CHANGE_CARD;
        m_changeCount = _changeCount;

        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    /// <summary>
    /// There is no removability flag here, so any active card passing CheckOneDifference moves. The
    /// item branch destroys the animation for every item but marks removal only for hammer or
    /// magnet.
    /// </summary>
    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                Game.b_itemPlay = true;

                SolitaireUtil.ItemEffectRun(this);
                Object.DestroyObject(_SoldierAni1);
                c_util.RemoveSprite(SoldierAniPrefab1);

                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                }

                return;
            }

            if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) == true)
            {
                C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.ChangeC, this);
                Object.DestroyObject(_SoldierAni1);
                c_util.RemoveSprite(SoldierAniPrefab1);
                m_isbRemove = true;
            }
            else
            {
                C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ChangeC, this);
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ChangeC, this);
        }

        base.ClickOn();
    }

    /// <summary>
    /// Derives the gauge fill from the remainder of the turn number. With m_changeCount 3: turn 4
    /// leaves 1, so _rate is 1 and the height is 106*(1-1/3) ≈ 70.7. Turn 5 leaves 2, giving 35.3.
    /// Turn 6 leaves 0, so the gauge is emptied and action steps the number.
    /// </summary>
    public void turncountSetting(int _turnCount)
    {
        bool result = (_turnCount % m_changeCount == 0);

        double temp = _turnCount % m_changeCount;
        _rate = (int)temp;

        temp = (1 - (temp / m_changeCount));
        if (result)
        {
            gaugeTween(0);

            // action then sets the mask back to 106*SCALE_Y, so the emptied gauge is refilled
            // within the same call.
            action();
        }
        else
        {
            gaugeTween(temp);
        }
    }

    /// <summary>
    /// Sets the mask height directly to 106 times the fraction and keeps x and z; 1 gives 106 and 0
    /// gives 0.
    /// </summary>
    private void gaugeTween(double _scaleY)
    {
        GoSoldierMask.transform.localScale = new Vector3(GoSoldierMask.transform.localScale.x, 106 * (float)_scaleY, GoSoldierMask.transform.localScale.z);
    }

    /// <summary>
    /// Restores the full 106 height only when the shared remainder is 0.
    /// </summary>
    private void gaugeScaleInit()
    {
        if (_rate == 0)
            gaugeTween(1);
    }

    /// <summary>
    /// Creates gray and green sprites on the map card, with the mask parented to the green one at y
    /// 54, only while GoSoldierBefore is null. The CardLayerSprite refresh below runs on every
    /// call, so calling again after the card's activation changes reapplies it to both sprites.
    /// </summary>
    public void otherObjectSetting()
    {
        if (GoSoldierBefore == null)
        {
            GoSoldierBefore = new GameObject();
            GoSoldierBefore = c_util.LoadSprite(0, "obstacle_sunflower_gray");
            GoSoldierBefore.transform.parent = Game.spMapCards[Game.getcard(m_posX, m_posY, m_posZ)].transform;
            GoSoldierBefore.transform.localPosition = new Vector3(0, 3, -0.55f);

            GoSoldierAfter = new GameObject();
            GoSoldierAfter = c_util.LoadSprite(0, "obstacle_sunflower_green");
            GoSoldierAfter.transform.parent = Game.spMapCards[Game.getcard(m_posX, m_posY, m_posZ)].transform;
            // The green sprite uses z -0.56 against the gray sprite's -0.55, so the two do not
            // share a depth.
            GoSoldierAfter.transform.localPosition = new Vector3(0, 3, -0.56f);

            GoSoldierMask = new GameObject();
            GoSoldierMask = c_util.LoadCardAniPrefab("tk2dCamera", "InGame/tk2d/DepthMask", "tk2dCamera");
            GoSoldierMask.SetActive(true);
            GoSoldierMask.transform.parent = GoSoldierAfter.transform;
            GoSoldierMask.transform.localPosition = new Vector3(0, 54, 0);
            GoSoldierMask.transform.localScale = new Vector3(84 * game.define.CONST_VALUE.SCALE_X, 106 * game.define.CONST_VALUE.SCALE_Y, 1f);
        }

        if (GoSoldierBefore != null)
        {
            GoSoldierBefore = c_util.CardLayerSprite(GoSoldierBefore, SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ));
            GoSoldierAfter = c_util.CardLayerSprite(GoSoldierAfter, SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ));
        }
    }

    /// <summary>
    /// Raises the card's m_value and the displayed Game.spCardNum separately, each wrapping past
    /// CARD_NUMBER_THIRTEEN to CARD_NUMBER_ONE, so they stay equal only if they were equal before.
    /// The loop finds the board slot at this card's x, y and z. That slot's index i addresses the
    /// parallel Game arrays spCardNum, spMapCards, spCardColor and spCardName.
    /// </summary>
    private void action()
    {
        int newValue = m_value + 1;

        if (newValue > CardCommon.CARD_NUMBER_THIRTEEN)
            newValue = CardCommon.CARD_NUMBER_ONE;

        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            if (Game.m_cardDataArr[i] != null && Game.m_cardDataArr[i].x == m_posX && Game.m_cardDataArr[i].y == m_posY && Game.m_cardDataArr[i].z == m_posZ)
            {
                int number = Game.spCardNum[i] + 1;
                if (number > CardCommon.CARD_NUMBER_THIRTEEN)
                    number = CardCommon.CARD_NUMBER_ONE;

                c_util.G_LOG(" m_change " + i + "     " + number);

                Game.spCardNum[i] = number;

                // Starts a relative rotation tween by (0, 180, 0.5) degrees over Game.moveSpeed.
                // On completion, changeEnd receives the slot index and the new number.
                HOTween.To(Game.spMapCards[i].transform, Game.moveSpeed, new TweenParms().Prop("rotation", Quaternion.Euler(0, 180, 0.5f), true).Loops(1)
                .OnComplete(changeEnd, new object[] { i, number }));

                string temp = null;
                // A face-down card gets the back sprite of the active skin; otherwise the face
                // sprite name is the skin prefix followed by Game.spCardColor[i] and the new
                // number.
                if (m_isEvertCard)
                {
                    if (game.define.GLOBAL_SM.Christmas_Card_Skin)
                        temp = "christmas_card_back";
                    else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
                        temp = "patrick_skin_back";
                    else
                        temp = "Obj_card_flbackcard";
                }
                else
                {
                    if (game.define.GLOBAL_SM.Christmas_Card_Skin)
                        temp = "christmas_card_" + Game.spCardColor[i] + number;
                    else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
                        temp = "patrick_" + Game.spCardColor[i] + number;
                    else
                        temp = "Obj_card_" + Game.spCardColor[i] + number;
                }
                Game.spMapCards[i].GetComponentInChildren<tk2dSprite>().SetSprite(temp);

                // spCardName always receives the face name, even when the back sprite was shown
                // above, so the stored name reflects the new number whether or not the face is
                // visible.
                if (game.define.GLOBAL_SM.Christmas_Card_Skin)
                    temp = "christmas_card_" + Game.spCardColor[i] + number;
                else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
                    temp = "patrick_" + Game.spCardColor[i] + number;
                else
                    temp = "Obj_card_" + Game.spCardColor[i] + number;
                Game.spCardName[i] = temp;
                // The object name embeds the slot and number, for example card_4_num_8.
                Game.spMapCards[i].name = "card_" + i + "_num_" + number;

                // Refills the gauge that turncountSetting emptied just before calling action.
                GoSoldierMask.transform.localScale = new Vector3(GoSoldierMask.transform.localScale.x, 106 * game.define.CONST_VALUE.SCALE_Y, GoSoldierMask.transform.localScale.z);
                Game.spMapCards[i].transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
        }
        // m_value changes only after the loop, and refreshCardState and the highlight recheck run
        // after it, so they see the new number.
        m_value = newValue;

        refreshCardState(-1);

        SolitaireUtil.removeHighlight();
        SolitaireUtil.highlightCardCheck(false);
    }

    /// <summary>
    /// Completion callback for the flip tween. It unpacks the slot index and number from the
    /// object[] given to OnComplete, in that order, and sets the card's rotation back to identity.
    /// </summary>
    public void changeEnd(TweenEvent data)
    {
        int i = (int)((object[])data.parms)[0];
        int number = (int)((object[])data.parms)[1];

        c_util.G_LOG("changeEnd" + i + " m_chang  " + number);

        Game.spMapCards[i].transform.localRotation = Quaternion.Euler(0, 0, 0);

        if (SoldierAniPrefab1 != null)
            _SoldierAni1.transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}

/// <summary>
/// Counterpart of ChangeCard that lowers its number by one every m_changeCount turns, wrapping
/// below CARD_NUMBER_ONE to CARD_NUMBER_THIRTEEN, and tags its events with ChangeRevC.
/// </summary>
public class ChangeReverseCard : CardData
{
    /// <summary>
    /// Static and starting at 0. Nothing in this class writes it, so gaugeScaleInit restores full
    /// height while it stays 0.
    /// </summary>
    public static int _rate = 0;
    public int m_changeCount;

    public ChangeReverseCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int _changeCount)
    {
        m_type = CardCommon.OBSTACLE_CHANGEREVERSE_CARD;
        m_changeCount = _changeCount;

        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    /// <summary>
    /// On the item branch, the animation is destroyed and the card marked removed only for hammer
    /// or magnet.
    /// </summary>
    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                Game.b_itemPlay = true;

                SolitaireUtil.ItemEffectRun(this);
                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                    Object.DestroyObject(_SoldierAni1);
                    c_util.RemoveSprite(SoldierAniPrefab1);
                }
                return;
            }

            if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) == true)
            {
                C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.ChangeRevC, this);
                Object.DestroyObject(_SoldierAni1);
                c_util.RemoveSprite(SoldierAniPrefab1);
                m_isbRemove = true;
            }
            else
            {
                C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ChangeRevC, this);
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ChangeRevC, this);
        }

        base.ClickOn();
    }

    /// <summary>
    /// Follows the same remainder rule as ChangeCard, in float. With m_changeCount 4, turn 5 gives
    /// 1-1/4 = 0.75, a mask height of 79.5; turn 8 empties the gauge and calls action.
    /// </summary>
    public void turncountSetting(int _turnCount)
    {
        bool result = (_turnCount % m_changeCount == 0);

        float temp = _turnCount % m_changeCount;
        temp = (1 - (temp / m_changeCount));
        if (result)
        {
            gaugeTween(0);

            action();
        }
        else          
        {
            gaugeTween(temp);
        }
    }

    private void gaugeTween(float _scaleY)
    {
        GoSoldierMask.transform.localScale = new Vector3(GoSoldierMask.transform.localScale.x, 106 * _scaleY, GoSoldierMask.transform.localScale.z);
    }

    private void gaugeScaleInit()
    {
        if (_rate == 0)
            gaugeTween(1);
    }

    public void otherObjectSetting()
    {
        if (GoSoldierBefore == null)
        {
            GoSoldierBefore = new GameObject();
            GoSoldierBefore = c_util.LoadSprite(0, "obstacle_moonflower_gray");
            GoSoldierBefore.transform.parent = Game.spMapCards[Game.getcard(m_posX, m_posY, m_posZ)].transform;
            GoSoldierBefore.transform.localPosition = new Vector3(0, 3, -0.55f);

            GoSoldierAfter = new GameObject();
            GoSoldierAfter = c_util.LoadSprite(0, "obstacle_moonflower_purple");
            GoSoldierAfter.transform.parent = Game.spMapCards[Game.getcard(m_posX, m_posY, m_posZ)].transform;
            GoSoldierAfter.transform.localPosition = new Vector3(0, 3, -0.56f);

            GoSoldierMask = new GameObject();
            GoSoldierMask = c_util.LoadCardAniPrefab("tk2dCamera", "InGame/tk2d/DepthMask", "tk2dCamera");
            GoSoldierMask.SetActive(true);
            GoSoldierMask.transform.parent = GoSoldierAfter.transform;
            GoSoldierMask.transform.localPosition = new Vector3(0, 54, 0);
            GoSoldierMask.transform.localScale = new Vector3(84 * game.define.CONST_VALUE.SCALE_X, 106 * game.define.CONST_VALUE.SCALE_Y, 1f);
        }

        if (GoSoldierBefore != null)
        {
            GoSoldierBefore = c_util.CardLayerSprite(GoSoldierBefore, SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ));
            GoSoldierAfter = c_util.CardLayerSprite(GoSoldierAfter, SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ));
        }
    }

    /// <summary>
    /// Lowers m_value and Game.spCardNum separately, each wrapping from CARD_NUMBER_ONE to
    /// CARD_NUMBER_THIRTEEN. It then updates the matching slot's sprite, stored name, object name
    /// and flip in the same steps as ChangeCard.action.
    /// </summary>
    private void action()
    {
        int newValue = m_value - 1;

        if (newValue < CardCommon.CARD_NUMBER_ONE)
            newValue = CardCommon.CARD_NUMBER_THIRTEEN;

        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            if (Game.m_cardDataArr[i] != null && Game.m_cardDataArr[i].x == m_posX && Game.m_cardDataArr[i].y == m_posY && Game.m_cardDataArr[i].z == m_posZ)
            {
                int number = Game.spCardNum[i] - 1;
                if (number < CardCommon.CARD_NUMBER_ONE)
                    number = CardCommon.CARD_NUMBER_THIRTEEN;

                c_util.G_LOG(" m_change " + i + "     " + number);

                Game.spCardNum[i] = number;

                HOTween.To(Game.spMapCards[i].transform, Game.moveSpeed, new TweenParms().Prop("rotation", Quaternion.Euler(0, 180, 0.5f), true).Loops(1).OnComplete(changeEnd, new object[] { i, number }));

                string temp = null;
                if (m_isEvertCard)
                {
                    if (game.define.GLOBAL_SM.Christmas_Card_Skin)
                        temp = "christmas_card_back";
                    else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
                        temp = "patrick_skin_back";
                    else
                        temp = "Obj_card_flbackcard";
                }
                else
                {
                    if (game.define.GLOBAL_SM.Christmas_Card_Skin)
                        temp = "christmas_card_" + Game.spCardColor[i] + number;
                    else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
                        temp = "patrick_" + Game.spCardColor[i] + number;
                    else
                        temp = "Obj_card_" + Game.spCardColor[i] + number;
                }
                Game.spMapCards[i].GetComponentInChildren<tk2dSprite>().SetSprite(temp);

                if (game.define.GLOBAL_SM.Christmas_Card_Skin)
                    temp = "christmas_card_" + Game.spCardColor[i] + number;
                else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
                    temp = "patrick_" + Game.spCardColor[i] + number;
                else
                    temp = "Obj_card_" + Game.spCardColor[i] + number;
                Game.spCardName[i] = temp;
                Game.spMapCards[i].name = "card_" + i + "_num_" + number;

                GoSoldierMask.transform.localScale = new Vector3(GoSoldierMask.transform.localScale.x, 106 * game.define.CONST_VALUE.SCALE_Y, GoSoldierMask.transform.localScale.z);
                Game.spMapCards[i].transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
        }
        m_value = newValue;

        refreshCardState(-1);
        SolitaireUtil.removeHighlight();
        SolitaireUtil.highlightCardCheck(false);
    }

    /// <summary>
    /// Only resets the flipped card's rotation; the animation object is not touched here.
    /// </summary>
    public void changeEnd(TweenEvent data)
    {
        int i = (int)((object[])data.parms)[0];
        int number = (int)((object[])data.parms)[1];

        c_util.G_LOG("changeEnd" + i + " m_chang  " + number);

        Game.spMapCards[i].transform.localRotation = Quaternion.Euler(0, 0, 0);
    }
}

public class DeckCard : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; each draw's flight effect loads its sprite here.
    /// </summary>
    public static GameObject goDeckCardEffect;
}

public class GoldCard : CardData
{
    public GoldCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
    {
        m_type = CardCommon.OBSTACLE_GOLD_CARD;

        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    /// <summary>
    /// Runs the shared click flow with the GoldC tag. A matching click calls RemoveAni, and the
    /// item branch leaves the animation in place.
    /// </summary>
    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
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

            if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) == true)
            {
                C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.GoldC, this);
                RemoveAni();
                m_isbRemove = true;
            }
            else
            {
                C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.GoldC, this);
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.GoldC, this);
        }

        base.ClickOn();
    }
}

public class HalloweenCard : CardData
{
    public HalloweenCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard)
    {
        m_type = CardCommon.OBSTACLE_HALLOWEEN_CARD;

        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    /// <summary>
    /// Runs the shared click flow with the HalloweenC tag. The animation is destroyed on an item
    /// click only for hammer or magnet, and on every matching click.
    /// </summary>
    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                Game.b_itemPlay = true;

                SolitaireUtil.ItemEffectRun(this);
                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                    Object.DestroyObject(_SoldierAni1);
                    c_util.RemoveSprite(SoldierAniPrefab1);
                }
                return;
            }

            if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) == true)
            {
                C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.HalloweenC, this);
                Object.DestroyObject(_SoldierAni1);
                c_util.RemoveSprite(SoldierAniPrefab1);
                m_isbRemove = true;
            }
            else
            {
                C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.HalloweenC, this);
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.HalloweenC, this);
        }

        base.ClickOn();
    }
}

public class HatCard : CardData
{
    /// <summary>
    /// Count passed to Game.hatEffect.addHat when the card first becomes active.
    /// </summary>
    public int hatCount;
    /// <summary>
    /// Set once the hats are registered, so settingHat adds them at most once.
    /// </summary>
    public bool isHatCreate;

    public HatCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int count)
    {
        m_type = CardCommon.OBSTACLE_HAT_CARD;
        hatCount = count;

        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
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

            if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) == true)
            {
                C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.HatC, this);
                RemoveAni();
                m_isbRemove = true;
            }
            else
            {
                C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.HatC, this);
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.HatC, this);
        }

        base.ClickOn();
    }

    /// <summary>
    /// Registers this card's hats with Game.hatEffect only once the card is active. Calls before
    /// activation do nothing, and calls after the first registration are ignored.
    /// </summary>
    public void settingHat()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ) && !isHatCreate)
        {
            Game.hatEffect.addHat(this, hatCount);
            isHatCreate = true;
        }
    }
}
