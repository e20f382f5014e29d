/*
 * Defines two more CardData cards. HoldCard is clicked to release the held card: unless an item is
 * in use, it sends HOLD_OUT, removes the hold deck and counts the hold use. HoldLockCard uses the
 * shared active/match/miss click flow with the HoldL tag and keeps a static count.
 */
using UnityEngine;

public class HoldCard : CardData
{
    public HoldArea m_holdArea;

    /// <summary>
    /// Built without init or a board position: it takes only a value and hold area, then runs
    /// mcInit, evertCardSetting(false) and blindSetting(true).
    /// </summary>
    public HoldCard(int _value, HoldArea _holdArea)
    {
        m_type = CardCommon.TYPE_HOLD_CARD;

        m_holdArea = _holdArea;
        m_value = _value;

        mcInit();
        evertCardSetting(false);
        blindSetting(true);
    }

    public override void ClickOn()
    {
        c_util.G_LOG(" HoldCard  ClickOn " + m_value);
        if (SolitaireUtil.CheckItemUseing())
        {
            return;
        }

        // Steps run in order: undo count, HOLD_OUT event, hold deck removal, then effects.
        // Use_Hold is copied to the log state after base.ClickOn.
        Game.C_undoWindow.undoAfterAddCount();

        C_CardEventManager.sendEvent(CardEvent.HOLD_OUT, null, CardEventManager.HoldC, this);

        Game.removeHoldDeck();

        if (game.define.GLOBAL_SM.EFF_ON)
        {
            AudioController.Play(SOUND_TYPE.INGAME_EFF9);
        }
        SolitaireUtil.highlightCardCheck(false);
        base.ClickOn();

        Game.C_gameData.Use_Hold++;
        game.define.GAME_STATE.CURRENT_LOG_HOLD = Game.C_gameData.Use_Hold;
    }
}

public class HoldLockCard : CardData
{
    /// <summary>
    /// Static, so each constructor overwrites it for every HoldLockCard, and getmummyCount returns
    /// the last value passed.
    /// </summary>
    private static int _thiefCount;

    public HoldLockCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int __thiefCount)
    {
        _thiefCount = __thiefCount;

        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    /// <summary>
    /// A matching click only sends CARD_MOVE; the item branch runs ItemEffectRun without setting
    /// Game.b_itemPlay.
    /// </summary>
    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                SolitaireUtil.ItemEffectRun(this);
                return;
            }

            if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) == true)
            {
                C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.HoldL, this);
            }
            else
            {
                C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.HoldL, this);
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.HoldL, this);
        }

        base.ClickOn();
    }

    private void SoldierEffect(int _type)
    {
        GameObject _soldier = getSoldier();
    }

    public static int getmummyCount()
    {
        return _thiefCount;
    }
}
