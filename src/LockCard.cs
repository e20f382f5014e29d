/*
 * Implements a lock obstacle card that needs keys collected before it can be matched. The
 * constructor sets how many keys are needed, ClickOn accepts a match only when the key count
 * equals that number, and unLockEffect plays the opening animations. A partial animation plays for
 * the first key on a two-key lock, and a final one turns the card into a normal card. _effectCount
 * and isDoubleEffect keep each animation from replaying.
 */
using UnityEngine;

public class LockCard :  CardData
{
    //constructors
    public LockCard(int _x, int _y, int _z, int _value, bool _isMissionCard, bool _isEvertCard, string _keyName,int _type = 1)
    {
        m_type = _type;
        // The plain lock type needs one key; any other type is treated as a two-key lock.
        if (_type == CardCommon.OBSTACLE_LOCK_CARD)
        {
            _unlockCount = 1;
        }
        else
        {
            _unlockCount = 2;
        }
        
        m_keyName = _keyName;
        // Key name "0" is read as key 1, the same rule KeyCard uses.
        if (m_keyName == "0")
            m_keyName = "1";
        init(_x, _y, _z, m_type, _value, _isMissionCard, _isEvertCard);
    }

    //instance varibles
    private string m_keyName;
    /// <summary>
    /// Set once unLockEffect has turned this card into a normal card, which stops that method from
    /// unlocking it again.
    /// </summary>
    public bool isUnlock;
    public bool isEffect;	// effect play 
    /// <summary>
    /// Set after either opening animation starts. Nothing shown clears it, so the partial animation
    /// cannot play again after it or after the unlock.
    /// </summary>
    public bool isDoubleEffect;
    public int _unlockCount;
    /// <summary>
    /// Starts at 0 and is raised to 1 by soldierSetting; unLockEffect compares it with the key
    /// count and then sets it past that count.
    /// </summary>
    public int _effectCount;

    public int getunlockCount()
    {
        return _unlockCount;
    }

    /// <summary>
    /// Raises _effectCount from 0 to 1 on the first call, so one collected key satisfies the
    /// partial-animation check; later calls leave it alone.
    /// </summary>
    public override void soldierSetting(bool _isExpose)
    {
        base.soldierSetting(_isExpose);
        GameObject SL = getSoldier();
        if (_effectCount == 0)
            _effectCount++;
    }

    public override void ClickOn()
    {
        c_util.G_LOG("LockCard Click On" + m_type  + " count " + _unlockCount);
        // An inactive card is a miss, and base.ClickOn still runs before the early return.
        if (!SolitaireUtil.CheckCardActivation(this.m_posX, this.m_posY, this.m_posZ))
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.LockC, this);
            base.ClickOn();
            return;
        }
		if (SolitaireUtil.CheckItemUseing())
		{
            Game.b_itemPlay = true;

            SolitaireUtil.ItemEffectRun(this);

            if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
            {
                m_isbRemove = true;
            }
            // As in the other obstacles, the item branch returns without base.ClickOn.
            return;
		}
		else
        {
            if (SolitaireUtil.CheckHaveKey(this))
            {
                int keycount = SolitaireUtil.getKeyCount(this);
                // The key count must equal _unlockCount exactly, and the card must still pass
                // CheckOneDifference against the shuffle card; e.g. a two-key lock with one key
                // counted is a miss even on a valid match.
                if (_unlockCount == keycount)
                {
                    if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard))
                    {
                        C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.LockC, this);
                        RemoveAni();
                        this.m_isbRemove = true;
                    }
                    else
                    {
                        C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                        C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.LockC, this);
                    }
                }
                else
                {
                    C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                    C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.LockC, this);
                }

            }
            else
            {
                C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.LockC, this);
            }
        }
		base.ClickOn();
    }

    public string getkeyName()
    {
        return m_keyName;
    }

    /// <summary>
    /// Refreshes the lock's look after keys change. Example for a two-key lock after soldierSetting
    /// (_effectCount 1): one key skips the unlock, passes 1 &lt;= 1, sets _effectCount to 2 and
    /// plays the lock2 animation. With two keys the card then unlocks and plays the final knight
    /// animation.
    /// </summary>
    public void unLockEffect()
    {
        LockCard lockCard = this;
        if (SolitaireUtil.CheckCardActivation(this.m_posX, this.m_posY, this.m_posZ))
        {
            // The map index comes from the board coordinates and is reused to parent the
            // animation.
            int idx = Game.getcard(m_posX, m_posY, m_posZ);
            if (Game.spMapCards[idx] != null)
            {
                c_util.G_LOG("SolitaireUtil.CheckHaveKey(this)" + SolitaireUtil.CheckHaveKey(this) + "   isUnlock " + isUnlock + " value  " + m_value + " remove " + m_isremoveable);
                if (!isUnlock && SolitaireUtil.CheckHaveKey(this))
                {
                    int keycount = SolitaireUtil.getKeyCount(this);

					if (_unlockCount == keycount )
                    {
                        isUnlock = true;
                        // The type is changed both here and on the Game.m_card entry at the same
                        // position, so code reading either one sees a normal card.
                        m_type = CardCommon.TYPE_NORMAL_CARD;
                        Game.m_card[Game.getcard(m_posX, m_posY, m_posZ)].m_type = CardCommon.TYPE_NORMAL_CARD;
                        c_util.RemoveSprite(this.flcard);

                        if (SoldierAniPrefab != null)
                        {
                            RemoveAni();
                        }

						string tag = null;
						// Key numbers 1 to 5 pick a colour-specific animation tag; any other
						// number leaves tag null.
						if (int.Parse(lockCard.getkeyName ()) == 1) {
							tag = "knight_lcok_bagic_out";
						} else if (int.Parse(lockCard.getkeyName ()) == 2) {
								tag = "knight_lock_pink_out";
						} else if (int.Parse(lockCard.getkeyName ()) == 3) {
									tag = "knight_lock_green_out";
						} else if (int.Parse(lockCard.getkeyName ()) == 4) {
							tag = "knight_lock_sky_out";
						} else if (int.Parse(lockCard.getkeyName ()) == 5) {
							tag = "knight_lock_orange_out";
						}
                        SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle_knight_lock");

                        _SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() as SmoothMoves.BoneAnimation;

						_SoldierAni.CrossFade(tag);

                        _SoldierAni.transform.parent = Game.spMapCards[idx].transform;

                        _SoldierAni.transform.localPosition = new Vector3(0, 3, -0.3f);
                        _SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
                        
						c_util.G_LOG("SoldierAniPrefab" + tag + "  value " + m_value);
                        _SoldierAni.RegisterUserTriggerDelegate(LiveUserTrigger1);
                        _SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);

                        this.isDoubleEffect = true;
                      }
                   
					// Partial step for keys short of the full count. isDoubleEffect, set just
					// above when unlocking, keeps this from also playing in the same call.
					if (  (_effectCount <= keycount ) && !isDoubleEffect )
                    {
                        _effectCount = keycount + 1;
                        c_util.RemoveSprite(this.flcard);

                        if (SoldierAniPrefab != null)
                        {
                            RemoveAni();
                        }

                        string tag = null;
						if (int.Parse(lockCard.getkeyName ()) == 1) {
							tag = "obstacle_lock2_out";
						} else if (int.Parse(lockCard.getkeyName ()) == 2) {
							tag = "obstacle_lock2_pink_out";
						} else if (int.Parse(lockCard.getkeyName ()) == 3) {
							tag = "obstacle_lock2_green_out";
						} else if (int.Parse(lockCard.getkeyName ()) == 4) {
							tag = "obstacle_lock2_blue_out";
						} else if (int.Parse(lockCard.getkeyName ()) == 5) {
							tag = "obstacle_lock2_orange_out";
						}

						SoldierAniPrefab = c_util.LoadSmoothMoves("obstacle_knight_lock_2");

                        _SoldierAni = SoldierAniPrefab.GetComponent<SmoothMoves.BoneAnimation>() as SmoothMoves.BoneAnimation;

						_SoldierAni.CrossFade(tag);

                        _SoldierAni.transform.parent = Game.spMapCards[idx].transform;
                        _SoldierAni.transform.localPosition = new Vector3(0, 3, -0.3f);
                        _SoldierAni.transform.rotation = Quaternion.Euler(0, 0, 0);
                        
						c_util.G_LOG("SoldierAniPrefab" + tag + "  value " + m_value);
                        _SoldierAni.RegisterUserTriggerDelegate(LiveUserTrigger1);
                        _SoldierAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
                        this.isDoubleEffect = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same 1 to 5 cycle as KeyCard.geteffectKey: key 6 gives ((6 - 1) % 5) + 1 = 1.
    /// </summary>
    public string geteffectKey()
    {
        return (((int.Parse(m_keyName) - 1) % 5 + 1).ToString());
    }
}
