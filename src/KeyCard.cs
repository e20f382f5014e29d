/*
 * Implements a key obstacle card that can be cleared by a normal match or by the hammer or magnet
 * item. Either way it calls SolitaireUtil.CheckUnLockCard so lock cards can react to the key
 * leaving the board.
 */
using UnityEngine;

public class KeyCard :  CardData
{
    //constructors
    public KeyCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, string _keyName)
    {
        
        m_type = CardCommon.OBSTACLE_KEY_CARD;
        m_keyName = _keyName;
        // A key name of "0" is treated as key 1, so geteffectKey never works from zero.
        if (m_keyName == "0")
            m_keyName = "1";

        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    //instance varibles
    private string m_keyName;

    public override void ClickOn()
    {
        if (SolitaireUtil.CheckCardActivation(this.m_posX, this.m_posY, this.m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {               
                Game.b_itemPlay = true;
               
                SolitaireUtil.ItemEffectRun(this);

                // Unlike the other obstacle cards, the item path here also clears m_isremoveable
                // before the lock check.
                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                    m_isremoveable = false;
                    SolitaireUtil.CheckUnLockCard();
                }
                return;
            }
            else
            {
                if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
                {
                    C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.KeyC, this);
                    SolitaireUtil.CheckUnLockCard();
                    RemoveAni();
                    this.m_isbRemove = true;

                }
                else
                {
                    
                    C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                    C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.KeyC, this);
                }
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.KeyC, this);
        }

		base.ClickOn();
    }

    public string getkeyName()
    {
        return m_keyName;
    }

    public string geteffectKey()
    {
        // Maps the key number onto 1 to 5 in a repeating cycle: key 7 gives ((7 - 1) % 5) + 1 = 2,
        // and key 5 gives 5. The name must parse as an integer.
        return (((int.Parse(m_keyName) - 1) % 5 + 1).ToString());
    }
}
