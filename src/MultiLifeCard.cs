/*
 * Implements a two-life obstacle card. A match with more than one life left spends a life and
 * counts as played without removing the card, and a match at one life removes the card as the
 * other obstacles do.
 */
using UnityEngine;

public class MultiLifeCard :  CardData
{
    public int m_lifeNum;
    /// <summary>
    /// Map-card index looked up once at construction from the board position and used for the
    /// one-life animation.
    /// </summary>
    public int m_idx;
    //constructors
    public MultiLifeCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, int _lifeNum)
    {
        m_type = CardCommon.OBSTACLE_LIFE_CARD;
        init(_x, _y, _z, m_type , _value, _isMissionCard, _isEvertCard);
        m_lifeNum = _lifeNum;

        m_idx = Game.getcard(_x, _y, _z);
    }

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
                }
                return;
            }
            else
            {
                if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
                {
                    // Example: starting at 2, the first match sets 1 and keeps the card, and the
                    // second match sets 0 and removes it. Any value other than 1 goes to the keep
                    // branch.
                    if (m_lifeNum == 1)
                    {
                        m_lifeNum = 0;
                        C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.MultiC, this);
                        RemoveAni();
                        this.m_isbRemove = true;
                    }
                    else
                    {
                        m_lifeNum = 1;

                        // The card stays on the board, but the shuffle card is changed with it as
                        // the source. Then the score text, the one-life animation, the activation
                        // effects and the mission check run.
                        Game.ShuffleCardChange(0, this ,false,0 );
                        if (game.define.CONST_VALUE.NEXT_CARD_SKILL)
                            Game.m_NextCard.RemoveNextCard();
                        scoreTextEffect(null, false);
                        if (m_lifeNum == 1)
                        {
                            twin_one_Play( m_idx);
                        } 

                        SolitaireUtil.CardActivationEfffect();

                        Game.s_util.CheckMissonClear();
                        
                    }
                }
                else
                {
                    
                    C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                    C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.MultiC, this);
                }
            }
        }
        else
        {
            // Unlike a wrong match on an active card, an inactive click sends only CLICK_MISS,
            // with no swing.
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
        }

		base.ClickOn();
    }
}
