/*
 * Runs the board rules for a tower-style card game in which cards are removed by matching the open
 * shuffle card one step up or down. Every scan walks Game.m_cardDataArr in order and uses each
 * entry as a key into Game.m_cardMapData to reach the card's data. A card counts as uncovered only
 * when no removable card on a higher layer sits within one grid step of it, and it is playable
 * when it is uncovered, one value away from the shuffle card (13 wraps to 1) and passes the rule
 * for its obstacle type. After a removal, CardActivationEfffect refreshes sprites and highlights,
 * and the in-game items are applied directly by ItemEffectRun2. CheckMissonClear then decides
 * between clear, combo fail and empty-deck fail, and a clear starts a timed chain of end effects
 * ending in the success popup or a score fail. All shared state is static on Game, GAME_STATUS and
 * game.define.GLOBAL_SM, so the methods must run on the game's single update path.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using GAME_STATUS = game.define.GAME_STATE;

/// <summary>
/// Mostly static helpers; the instance members hold the item handler, the mission-clear check and
/// the end-of-game effect chain, and they are used through an instance.
/// </summary>
public class SolitaireUtil
{
    /// <summary>
    /// Sprite name for the card that flies to the deck when the magnet item is applied; it is
    /// written only in that branch of ItemEffectRun2.
    /// </summary>
    string _strSpriteName;
    /// <summary>
    /// Returns true when the card at (_x, _y, _z) is uncovered. It returns false as soon as any
    /// removable card with a strictly larger z lies within one step on both x and y, including
    /// directly on top. Example: a card at (4,2,0) is covered by a removable card at (5,3,1) but
    /// not by one at (6,2,1), since x differs by 2. Cards on the same or a lower layer never cover,
    /// so a card never covers itself.
    /// </summary>
    public static bool CheckCardActivation(int _x, int _y, int _z)
    {
        c_util.G_LOG("CheckCardActivation");
        // Each call rescans the whole board, so callers that test every card do work that grows
        // with the square of the card count.
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            // The lookup pattern repeated in every scan below: a null slot leaves this freshly
            // built CardData in place, and the checks then see that object's initial field values.
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            // Cards already taken off the board (m_isremoveable false) no longer cover anything.
            if (carddata.m_isremoveable == false)
            {
                continue;
            }
            if (carddata.m_posZ > _z)
            {
                // The nine position tests together cover the 3x3 block of grid cells around (_x,
                // _y).
                if (_x - 1 == carddata.m_posX && _y - 1 == carddata.m_posY)
                {
                    return false;
                }
                else if (_x - 1 == carddata.m_posX && _y == carddata.m_posY)
                {
                    return false;
                }
                else if (_x - 1 == carddata.m_posX && _y + 1 == carddata.m_posY)
                {
                    return false;
                }
                else if (_x + 1 == carddata.m_posX && _y - 1 == carddata.m_posY)
                {
                    return false;
                }
                else if (_x + 1 == carddata.m_posX && _y == carddata.m_posY)
                {
                    return false;
                }
                else if (_x + 1 == carddata.m_posX && _y + 1 == carddata.m_posY)
                {
                    return false;
                }
                else if (_x == carddata.m_posX && _y + 1 == carddata.m_posY)
                {
                    return false;
                }
                else if (_x == carddata.m_posX && _y - 1 == carddata.m_posY)
                {
                    return false;
                }
                else if (_x == carddata.m_posX && _y == carddata.m_posY)
                {
                    return false;
                }
            }

        }

        // No removable higher card overlaps, so the card is open to play.
        return true;
    }

    /// <summary>
    /// Returns true when _card may be played onto _maincard: their values differ by one, with 1 and
    /// 13 treated as neighbours, or the main card is a joker. A hat card is never playable.
    /// </summary>
    public static bool CheckOneDifference(CardData _card, CardData _maincard)
    {
        // Debug log of the main card and Game.clicknum before any value is filled in.
        c_util.G_LOG(" _maincard.m_value     " + _maincard.m_value + " ddd " + _maincard.m_type + " game.click " + Game.clicknum);

        // A main card with value 0 has its m_value overwritten here, first with Game.clicknum and,
        // if that is also 0, with the shuffle card's value. This writes to the object passed in,
        // so a call can change Game.C_shuffleCard itself.
        if (_maincard.m_value == 0)
        {
            _maincard.m_value = Game.clicknum;
            if (Game.clicknum == 0)
            {
                _maincard.m_value = Game.C_shuffleCard.m_value;
            }
        }

        // This test comes after the value fill above, so even a hat card triggers that write.
        if (_card.isHat == true)
            return false;

        // Worked cases for the branches: card 5 against main 4 or 6 matches through the first two;
        // card 1 against main 13 and card 13 against main 1 match only through the wrap branches;
        // card 1 against main 12 matches nothing and falls through to false.
        if (_maincard.m_value == CardCommon.CARD_NUMBER_JOKER)
        {
            return true;
        }
        else if (_card.m_value != 1 && _card.m_value - 1 == _maincard.m_value)
        {
            return true;
        }
        else if (_card.m_value != 13 && _card.m_value + 1 == _maincard.m_value)
        {
            return true;
        }
        else if (_card.m_value == 1 && _maincard.m_value == 13)
        {
            return true;
        }
        else if (_card.m_value == 13 && _maincard.m_value == 1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts the cards still on the board (m_isremoveable true), whether covered or not.
    /// </summary>
    public static int CheckRemainCard()
    {
        int count = 0;
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            if (carddata.m_isremoveable == true)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Returns true if at least one card on the board can be played onto the shuffle card right
    /// now. It stops at the first card that passes the shared tests and the rule for its type.
    /// </summary>
    public static bool CheckRemoveAbleCard()
    {

        // The bound is Game.m_cardDataArrdefult.Count, while the same i indexes Game.m_cardDataArr
        // and Game.spMapCards.
        for (int i = 0; i < Game.m_cardDataArrdefult.Count; i++)
        {

            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            // Slots whose map sprite is gone are skipped.
            if (Game.spMapCards[i] == null)
            {
                continue;
            }

            // Because && short-circuits, CheckOneDifference, and its possible write to the shuffle
            // card's value, runs only for removable, non-zero, uncovered cards.
            if (carddata.m_isremoveable == true && carddata.m_value != 0
                 && CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ) == true
                 && CheckOneDifference(carddata, Game.C_shuffleCard) == true)
            {

                // A lock card counts only when its key condition holds and its _unlockCount equals
                // the number of matching key cards already removed (getKeyCount).
                if (carddata is LockCard)
                {
                    if (CheckHaveKey(carddata as LockCard) &&
                            (carddata as LockCard)._unlockCount == getKeyCount(carddata as LockCard))
                    {
                        return true;
                    }
                }

                else if (carddata is MultiComboCard)
                {
                    // A multi-combo card opens once the current combo reaches its m_combo. For
                    // example, m_combo 3 with combo 3 gives 0 and qualifies, while combo 2 gives 1
                    // and does not.
                    if ((carddata as MultiComboCard).m_combo - Game.C_gameData.getcombo() <= 0 && carddata is MultiComboCard)
                    {
                        return true;
                    }
                }
                else if (carddata is TurnCard)
                {
                    // A turn card opens once its countdown has reached zero or below.
                    if ((carddata as TurnCard)._turnCount <= 0)
                    {

                        return true;
                    }
                }
                else if (carddata is BrushCard)
                {
                    // The first brush card that passes the shared tests decides the result with
                    // its own flag, so cards after it are not examined.
                    return (carddata as BrushCard)._cardRemoveAble;
                }
                else if (carddata is CarpetCard)
                {
                    // A carpet card with its flag set returns true. Otherwise, if the shuffle card
                    // is a joker, the whole check returns false; if not, the scan moves on.
                    if ((carddata as CarpetCard)._cardRemoveAble == true)
                    {
                        return (carddata as CarpetCard)._cardRemoveAble;
                    }
                    else
                    {
                        if (Game.C_shuffleCard.m_value == CardCommon.CARD_NUMBER_JOKER)
                            return false;
                    }
                }
                else if (carddata is InvertCard)
                {

                    // An invert card counts only when its own removable flag is set; otherwise the
                    // scan continues.
                    if ((carddata as InvertCard)._cardRemoveAble)
                        return (carddata as InvertCard)._cardRemoveAble;
                }
                else
                {

                    // Plain cards also push the game state back to GAME_START unless the game has
                    // finished, so this check changes state as well as reporting it.
                    if (!Game.b_finish)
                        GAME_STATUS.CURRENT_STATE = GAME_STATUS.GAME_START;
                    return true;
                }
            }
        }

        // No playable card was found among the scanned slots.
        return false;
    }

    /// <summary>
    /// Plays the CARD_SWING animation on every uncovered card that could be played onto _carddata,
    /// passing each type's handler id to the card's event manager. Lock and multi-combo cards swing
    /// only when they are unlocked or their combo is met.
    /// </summary>
    public static void removeAbleCardEffect(CardData _carddata)
    {
        c_util.G_LOG("removeAbleCardEffect");

        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            // The same shared tests as CheckRemoveAbleCard, but checked against the given card
            // instead of the shuffle card.
            if (carddata.m_isremoveable == true
                && carddata.m_value != 0 &&
                 CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ) == true &&
                 CheckOneDifference(carddata, _carddata) == true)
            {
                if (carddata is LockCard)
                {
                    if (CheckHaveKey(carddata as LockCard))
                        carddata.C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.LockC, carddata);
                }
                else if (carddata is MultiComboCard)
                {
                    if ((carddata as MultiComboCard).m_combo - Game.C_gameData.getcombo() <= 0 && carddata is MultiComboCard)
                    {
                        carddata.C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.MultiComb, carddata);
                    }
                }
                else if (!(carddata is ChangeCard) && !(carddata is MummyCard) &&
                    !(carddata is RandomCard) && !(carddata is ChangeReverseCard))
                {
                    // Game.nextswingindex is overwritten for each matching plain card, so after
                    // the loop it holds the last one in array order.
                    Game.nextswingindex = Game.getcard(carddata.m_posX, carddata.m_posY, carddata.m_posZ);
                    carddata.C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.NormalC, carddata);
                }
                else if (carddata is TurnCard && (carddata as TurnCard)._turnCount <= 0)
                {
                    carddata.C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.TurnC, carddata);
                }
            }
        }
    }

    /// <summary>
    /// Recomputes which cards are uncovered after the board changes and updates their state and
    /// visuals. Uncovered cards get belts and soldiers on, m_isActivation set, their face sprite
    /// and a name; covered cards get them turned off. Every removable card then has its sprite
    /// layer reset. Highlights, combo cards and hats are refreshed at the end, so call this after
    /// every removal.
    /// </summary>
    public static void CardActivationEfffect()
    {
        c_util.G_LOG("CardActivationEfffect");
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            // Removed cards keep their last state and sprite.
            if (carddata.m_isremoveable == true)
            {
                // Written on every removable card, so it ends as the index of the last removable
                // card in the array.
                Game.m_obstacleIdx = i;

                if (CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ) == true)
                {
                    carddata.beltsetting(true);
                    carddata.soldierSetting(true);
                    // The previous flag is kept so that brush and carpet counters are set up only
                    // the first time a card becomes uncovered, not on every refresh.
                    bool wasActivation = carddata.m_isActivation;
                    carddata.m_isActivation = true;
                    //Lock카드는 자물쇠표시
                    if (carddata is LockCard)
                    {
                        (carddata as LockCard).unLockEffect();
                    }
                    //인비지블카드는 표시
                    if (carddata is BrushCard && !wasActivation)
                    {
                        (carddata as BrushCard).turncountSetting();
                    }

                    // Carpet cards start counting from 0 at the moment they are first uncovered.
                    if (carddata is CarpetCard && !wasActivation)
                    {
                        (carddata as CarpetCard).turncountSetting(0);
                    }

                    // Hats are set up only when the hat obstacle is enabled in CONST_VALUE.
                    if (game.define.CONST_VALUE.HAT_OBSTACLE && carddata is HatCard)
                    {
                        (carddata as HatCard).settingHat();
                    }


                    // The sprite is reset to the face stored in Game.spCardName[i], and the object
                    // is renamed "card_<index>_num_<value>", e.g. "card_7_num_12". An invert card
                    // keeps its current sprite here and is handled by the next branch.
                    if (Game.spMapCards[i] != null && !(carddata is InvertCard))
                    {
                        Game.spMapCards[i].GetComponent<tk2dSprite>().SetSprite(Game.spCardName[i]);
                        Game.spMapCards[i].name = "card_" + i.ToString() + "_num_" + carddata.m_value;
                    }
                    else if (carddata is InvertCard && (carddata as InvertCard).m_isEvertCard == true && (carddata as InvertCard)._cardRemoveAble == true)
                    {
                        Game.spMapCards[i].GetComponent<tk2dSprite>().SetSprite(Game.spCardName[i]);
                        Game.spMapCards[i].name = "card_" + i.ToString() + "_num_" + carddata.m_value;
                    }

                    // A Patrick obstacle card gets a leaf icon attached to its sprite.
                    if (carddata is PatrickCard && carddata.m_type == CardCommon.OBSTACLE_PATRICK_CARD)
                    {
                        var _strStarsShell = "icon_3leave";

                        // The four-leaf icon is used only when GLOBAL_SM.Patrick_InGame_Card is
                        // exactly 4; any other value keeps the three-leaf one.
                        if (game.define.GLOBAL_SM.Patrick_InGame_Card == 4)
                            _strStarsShell = "icon_4leave";

                        // The icon is stored per slot in Game.spMapCardIcon so the layer refresh
                        // below and later calls can reach it.
                        Game.spMapCardIcon[i] = c_util.LoadSprite(5, _strStarsShell);
                        Game.spMapCardIcon[i].transform.parent = Game.spMapCards[i].transform;
                        // Position is local to the parent card, so the icon moves with it.
                        Game.spMapCardIcon[i].transform.localPosition = new Vector3(-15, 34, -0.2F);
                    }
                }
                else
                {
                    // A card that is covered again, for example after an undo, loses its
                    // activation and belt or soldier visuals.
                    carddata.beltsetting(false);
                    carddata.soldierSetting(false);
                    carddata.m_isActivation = false;

                    if (carddata is LockCard)
                    {
                        (carddata as LockCard).unLockEffect();
                    }
                }

                // The covered/uncovered look is applied to the card and its icon with a fresh
                // CheckCardActivation call, and the returned objects replace the stored ones.
                if (Game.spMapCards[i] != null)
                {
                    Game.spMapCards[i] = c_util.CardLayerSprite(Game.spMapCards[i], CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ));
                }

                if (Game.spMapCardIcon[i] != null)
                {
                    Game.spMapCardIcon[i] = c_util.CardLayerSprite(Game.spMapCardIcon[i], CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ));
                }
            }
        }

        // Highlights are cleared before recomputing because highlightCardCheck only sets state on
        // uncovered cards; covered cards would otherwise keep an old highlight.
        removeHighlight();
        highlightCardCheck();

        // Combo cards show their remaining count against the current combo.
        CheckComboCard();

        // Hat state is refreshed last, after all activation flags are final.
        if (game.define.CONST_VALUE.HAT_OBSTACLE)
            Game.hatEffect.activationHat();

    }

    /// <summary>
    /// Marks which cards are highlighted as playable. In the default mode, highlighting must be
    /// enabled (isHighlight) and each uncovered card is switched on or off by the same type rules
    /// as CheckRemoveAbleCard, plus a mummy count of 0. With _isIngameItemUse true, every uncovered
    /// removable card is highlighted whatever its value, since an item can target any open card.
    /// </summary>
    public static void highlightCardCheck(bool _isIngameItemUse = false)
    {
        if (_isIngameItemUse == false)
        {
            // When highlighting is off, nothing is touched, so existing highlights stay as they
            // are unless removeHighlight ran first.
            if (isHighlight() == false)
                return;

            // Counts highlighted cards; the count is not returned.
            int cardcount = 0;

            for (int i = 0; i < Game.m_cardDataArr.Count; i++)
            {

                object key;
                CardData carddata = new CardData();
                if (Game.m_cardDataArr[i] != null)
                {
                    key = Game.m_cardDataArr[i];
                    carddata = Game.m_cardMapData[key] as CardData;
                }

                // Only uncovered cards on the board take part; others keep whatever
                // removeHighlight left them.
                if (carddata.m_isremoveable == true && CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ) == true)
                {
                    bool ishighlight = false;

                    // Cards whose value does not match keep ishighlight false and are switched off
                    // explicitly below.
                    if (CheckOneDifference(carddata, Game.C_shuffleCard) == true)
                    {
                        if (carddata is LockCard)
                        {
                            if (CheckHaveKey((LockCard)carddata) == true)
                            {
                                ishighlight = true;
                            }
                        }
                        else if (carddata is MultiComboCard)
                        {
                            if ((carddata as MultiComboCard).m_combo - Game.C_gameData.getcombo() <= 0)
                            {
                                ishighlight = true;
                            }
                        }
                        else if (carddata is MummyCard)
                        {
                            // A mummy card is highlighted only when its _mummyCount is exactly 0.
                            if ((carddata as MummyCard)._mummyCount == 0)
                            {
                                ishighlight = true;
                            }
                        }
                        else if (carddata is TurnCard)
                        {
                            if ((carddata as TurnCard)._turnCount <= 0)
                            {
                                ishighlight = true;
                            }
                        }
                        else if (carddata is BrushCard)
                        {
                            if ((carddata as BrushCard)._cardRemoveAble == true)
                            {
                                ishighlight = true;
                            }
                        }
                        else if (carddata is CarpetCard)
                        {
                            if ((carddata as CarpetCard)._cardRemoveAble == true)
                            {
                                ishighlight = true;
                            }
                        }
                        else if (carddata is InvertCard)
                        {
                            if ((carddata as InvertCard)._cardRemoveAble == true)
                            {
                                ishighlight = true;
                            }
                        }
                        else
                        {
                            ishighlight = true;
                        }

                        // Hat cards are never highlighted; the same test is repeated after the
                        // match block, so it also applies to cards that failed the value check.
                        if (carddata.isHat == true)
                            ishighlight = false;
                    }

                    if (carddata.isHat == true)
                        ishighlight = false;

                    // Sends on or off for every uncovered card, not just matches.
                    carddata.highLightEffect(ishighlight);

                    if (ishighlight == true)
                    {
                        cardcount++;
                    }
                }
            }
        }
        else
        {
            // Item mode checks neither isHighlight nor card values, and it never switches a
            // highlight off; callers clear highlights first when needed.
            for (int i = 0; i < Game.m_cardDataArr.Count; i++)
            {
                object key;
                CardData carddata = new CardData();

                if (Game.m_cardDataArr[i] != null)
                {
                    key = Game.m_cardDataArr[i];
                    carddata = Game.m_cardMapData[key] as CardData;
                }


                //하이라이트 체크시작
                if (carddata.m_isremoveable == true)
                {
                    bool ishighlight = false;

                    // Any uncovered removable card qualifies as an item target.
                    if (CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ) == true)
                    {
                        ishighlight = true;
                        carddata.highLightEffect(ishighlight);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Highlighting is on when the game data flag is set or when GLOBAL_SM.max_level is 5 or less.
    /// For example, max_level 5 turns it on even with the flag off.
    /// </summary>
    public static bool isHighlight()
    {
        if (Game.C_gameData.m_IsHighlight || game.define.GLOBAL_SM.max_level <= 5)
            return true;
        return false;
    }

    /// <summary>
    /// Switches off the highlight on every slot, including the placeholder data used for null
    /// slots.
    /// </summary>
    public static void removeHighlight()
    {
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            // Called on covered and removed cards too, so nothing stays highlighted.
            carddata.highLightEffect(false);
        }
    }


    //키카드
    public static bool CheckHaveKey(LockCard _card)
    {
        // Decides whether a lock card's key condition holds by walking key cards with the same key
        // name in array order. An undone key returns true at once. A key still on the board
        // returns true only if the lock is uncovered and the number-change item is off, and false
        // otherwise, so later keys are not looked at. Removed keys are counted, and the result is
        // true once the count reaches getunlockCount().
        string keyname = _card.getkeyName();
        int lockcount = 0;

        // Order matters: with an unlock count of 2 and keys in order removed, removed, the first
        // gives 0+1≠2 and the second gives 1+1=2, so the result is true; with keys in order
        // on-board, removed, the first key alone decides.
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            if (carddata is KeyCard)
            {
                if (keyname == (carddata as KeyCard).getkeyName())
                {
                    // m_isUndo on a matching key short-circuits to true before any other test.
                    if (carddata.m_isUndo)
                    {
                        return true;
                    }
                    if (carddata.m_isremoveable == true)
                    {

                        // While the number-change item is active, a lock whose key is still on the
                        // board is treated as locked.
                        if (CheckCardActivation(_card.m_posX, _card.m_posY, _card.m_posZ) == true &&
                            !Game.C_gameData.m_IsNumberChangeItem)
                        {

                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        // The count is compared before it is incremented, so reaching the unlock
                        // count returns on that key.
                        if (lockcount + 1 == _card.getunlockCount())
                        {
                            return true;
                        }
                        lockcount++;
                    }
                }
            }
        }

        // No matching key satisfied the rule, including when the board has no key with this name.
        return false;
    }

    //키카드 짝있는지 
    public static int getKeyCount(LockCard _card)
    {
        // Counts matching key cards that are already off the board; CheckRemoveAbleCard compares
        // this with the lock's _unlockCount.
        string keyname = _card.getkeyName();
        int lockcount = 0;

        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            if (carddata is KeyCard)
            {
                if (keyname == (carddata as KeyCard).getkeyName())
                {

                    if (carddata.m_isremoveable == false)
                    {

                        lockcount++;
                    }
                }
            }
        }

        return lockcount;
    }

    //키카드가 새로나타낫으면 확인
    public static void CheckUnLockCard()
    {
        // Plays the unlock effect on locks that have become openable and sets isEffect on them. A
        // lock or double lock whose key condition holds opens when it is not yet unlocked. A
        // double lock without its key also opens once it is uncovered. While an item is active,
        // only the hammer or magnet allows the effect; the number-change item blocks it.
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            if (carddata.m_type == CardCommon.OBSTACLE_LOCK_CARD || carddata.m_type == CardCommon.OBSTACLE_DOUBLE_LOCK_CARD)
            {
                // The cast assumes both lock types are LockCard instances.
                if (CheckHaveKey(carddata as LockCard) && !(carddata as LockCard).isUnlock)
                {
                    // With no item active, the effect always plays.
                    if (CheckItemUseing())
                    {
                        if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                        {
                            (carddata as LockCard).unLockEffect();
                            (carddata as LockCard).isEffect = true;
                        }
                    }
                    else
                    {
                        (carddata as LockCard).unLockEffect();
                        (carddata as LockCard).isEffect = true;
                    }

                }
                else if (carddata.m_type == CardCommon.OBSTACLE_DOUBLE_LOCK_CARD && !(carddata as LockCard).isUnlock)
                {
                    // This second branch is reached only when CheckHaveKey failed, so a double
                    // lock also reacts to simply being uncovered.
                    if (CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ))
                    {
                        if (CheckItemUseing())
                        {
                            if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                            {
                                (carddata as LockCard).unLockEffect();
                                (carddata as LockCard).isEffect = true;
                            }
                        }
                        else
                        {
                            (carddata as LockCard).unLockEffect();
                            (carddata as LockCard).isEffect = true;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Updates the display of each combo card still on the board with how many combos are still
    /// needed.
    /// </summary>
    public static void CheckComboCard()
    {
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            if (carddata.m_type == CardCommon.OBSTACLE_COMBO_CARD && carddata.m_isremoveable == true)
            {

                // Remaining combos needed: for example, a card needing 5 with the current combo at
                // 3 gives v = 2.
                int v = (carddata as MultiComboCard).getcombo() - Game.C_gameData.getcombo();

                // When the current combo exceeds the requirement, v is negative and the card is
                // left as it is. The second argument is false only when the combo is 0.
                if (v >= 0)
                {
                    (carddata as MultiComboCard).comboFuc(v, Game.C_gameData.getcombo() == 0 ? false : true);

                }

            }
        }
    }

    /// <summary>
    /// True while any of the hammer, number-change or magnet item is active.
    /// </summary>
    public static bool CheckItemUseing()
    {
        if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsNumberChangeItem || Game.C_gameData.m_IsMagnetItem)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when an item can be started: some uncovered card is on the board, no card
    /// motion is playing and no item is already active.
    /// </summary>
    public static bool IsItemUsable()
    {
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            // While a card motion is playing this condition fails for every card, so the method
            // falls through to false.
            if (CheckCardActivation(carddata.m_posX, carddata.m_posY, carddata.m_posZ) == true && carddata.m_isremoveable == true
                && !CardMotion.IS_PLAYING_MOTION)
            {
                // The decision is made at the first uncovered removable card; later cards do not
                // matter.
                return !CheckItemUseing();
            }
        }

        // Also reached when the board has no uncovered removable card.
        return false;

    }

    //아이템사용시
    public static void ItemEffectRun(CardData _carddata)
    {
        // Opens the in-game item purchase popup for the tapped card, picking the item id by the
        // active flag. Hammer is checked first, then number change, then magnet, and
        // INGAME_ITEM_IID is indexed 0, 1 and 2 accordingly.
        c_util.G_LOG("ItemEffectRun");

        // Game.b_PopupClick is set before the popup opens; if no item flag is set, nothing
        // happens.
        if (Game.C_gameData.m_IsHammerItem)
        {
            Game.b_PopupClick = true;
            game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[0];
            Game.c_pop.GetComponent<scPopup>().clickInGameItemBuy(_carddata);
        }
        else if (Game.C_gameData.m_IsNumberChangeItem)
        {
            Game.b_PopupClick = true;
            game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[1];
            Game.c_pop.GetComponent<scPopup>().clickInGameItemBuy(_carddata);
        }
        else if (Game.C_gameData.m_IsMagnetItem)
        {
            Game.b_PopupClick = true;
            game.define.GLOBAL_SM.buyitemIdx = game.define.SHOP.INGAME_ITEM_IID[2];
            Game.c_pop.GetComponent<scPopup>().clickInGameItemBuy(_carddata);
        }
    }

    //아이템 팝업을 사용하지 않을경우
    public void ItemEffectRun2(CardData _carddata)
    {

        // Applies the active item to the tapped card without a popup, using Game.clickindex as
        // that card's slot. Hammer removes the card in place, number change rewrites its value to
        // match the shuffle card, and magnet moves it to the deck as the new shuffle card. Each
        // branch clears its own item flag, records usage and clears the item-play flags;
        // Game.itemActive runs last in every case.
        if (Game.C_gameData.m_IsHammerItem)
        {
            int plusCount = 0;

            // A timer card adds 2 bonus cards, and its timer flag is cleared so the bonus is not
            // given again.
            if (_carddata.m_isTimerCard)
            {
                plusCount += 2;
                _carddata.m_isTimerCard = false;
            }

            // An O-joker card is sent its CARD_MOVE event through Game.m_cardData's event manager.
            if (_carddata is OjokerCard)
            {
                Game.m_cardData.C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.OjokerC, _carddata);
            }

            // A plus card adds its own _plusCount to the bonus.
            if (_carddata is PlusCard)
            {
                plusCount += (_carddata as PlusCard)._plusCount;
            }

            //추가횟수있으면 이펙트
            if (plusCount > 0)
            {
                // The bonus effect starts at the tapped card's local position.
                Game.addCardEffect(plusCount, new Vector2(Game.spMapCards[Game.clickindex].transform.localPosition.x, Game.spMapCards[Game.clickindex].transform.localPosition.y), 0.8f);
            }

            // Any hat on the card is removed with it.
            if (game.define.CONST_VALUE.HAT_OBSTACLE)
                Game.hatEffect.remove(_carddata);

            // The card leaves the board before CardActivationEfffect runs, so cards it covered
            // become uncovered in that refresh.
            _carddata.saveremoveable(false);
            Game.removespriteData(Game.clickindex);
            _carddata.m_isbRemove = true;

            CardActivationEfffect();

            // A gold card scores 1000 plus CARD_COMBO_MULTI_SCORE per combo (exactly 1000 at combo
            // 0). O-joker cards show no score text, and other cards show the default.
            if (_carddata.m_type == CardCommon.OBSTACLE_GOLD_CARD)
            {
                int addscore = 1000 + GameCommon.CARD_COMBO_MULTI_SCORE * Game.C_gameData.getcombo();
                _carddata.scoreTextEffect(addscore.ToString());
            }
            else if (!(_carddata is OjokerCard))
                _carddata.scoreTextEffect();

            //이벤트 스킨용
            if (game.define.GLOBAL_SM.Halloween_Event)
            {
                // Hammering an event card counts as collecting it for the running event.
                if (_carddata.m_type == CardCommon.OBSTACLE_HALLOWEEN_CARD)
                {
                    game.define.GLOBAL_SM.Halloween_In_Count = 1;
                    game.define.GLOBAL_SM.bHalloween_InGame = true;

                    if (game.define.GLOBAL_SM.EFF_ON)
                        AudioController.Play(SOUND_TYPE.HALLOWEEN_EVENT_END);
                }
            }

            if (game.define.GLOBAL_SM.Patrick_Event)
            {
                if (_carddata.m_type == CardCommon.OBSTACLE_PATRICK_CARD)
                {
                    game.define.GLOBAL_SM.Get_Patrick_Card = true;
                }
            }

            if (game.define.GLOBAL_SM.Thanks_Event)
            {
                if (_carddata.m_type == CardCommon.OBSTACLE_THANKS_CARD)
                {
                    game.define.GLOBAL_SM.Thanks_Count++;
                    game.define.GLOBAL_SM.bThanks_InGame = true;
                }
            }

            // Highlights are rebuilt after the removal while the hammer flag is still set; the
            // flag is cleared right after.
            removeHighlight();
            highlightCardCheck();
            Game.C_gameData.m_IsHammerItem = false;

            // Detaches the removed card's event handlers so it no longer reacts to board events.
            _carddata.removeEventHandlers();
            // -1 clears the fail code, which also lets turnCountAction run again.
            Game.C_gameData.m_FailCode = -1;

            // Mission success is read before the bonus decision below.
            bool b_misson_clear = Game.C_missionInfoWindow.checkMissionSuccess();

            // Without bonus cards the full clear/fail check runs. With bonus cards it runs only if
            // the level is already won, so an empty-deck fail is not declared while bonus cards
            // are still being added.
            if (plusCount == 0)
            {
                CheckMissonClear();
            }
            else
            {
                if (CheckMissionCard() == 0 && b_misson_clear == true)
                {
                    Game.b_finish = true;
                    CheckMissonClear();
                }
            }

            // The usage count is copied to the GAME_STATE log field at once, not only when
            // LogDataSave runs.
            Game.C_gameData.Use_Ingameitem1++;

            game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM1 = Game.C_gameData.Use_Ingameitem1;

            Game.b_itemPlay = false;
            Game.b_ItemPlaying = false;
        }
        else if (Game.C_gameData.m_IsNumberChangeItem)
        {
            // Random.Range with ints excludes the upper bound, so isup is 0 or 1 with equal
            // chance.
            int isup = Random.Range(0, 2);
            int _num;

            if (isup == 0)
            {
                // One above the shuffle card, wrapping past 13: shuffle 5 gives 6, shuffle 13
                // gives 1.
                _num = (Game.C_shuffleCard.m_value + 1) >= 14 ? 1 : Game.C_shuffleCard.m_value + 1;
                _carddata.m_value = _num;
            }
            else
            {
                // One below the shuffle card, wrapping under 1: shuffle 5 gives 4, shuffle 1 gives
                // 13. Either way the card becomes playable on the current shuffle card.
                _num = (Game.C_shuffleCard.m_value - 1) == 0 ? 13 : (Game.C_shuffleCard.m_value - 1);
                _carddata.m_value = _num;
            }

            // The flag is cleared before the refresh and highlight pass because CheckHaveKey reads
            // it; leaving it set would keep locks whose keys are on the board looking locked.
            Game.C_gameData.m_IsNumberChangeItem = false;
            // The card recomputes its state from the new value before highlights are rebuilt.
            _carddata.refreshCardState();

            removeHighlight();
            highlightCardCheck();

            // The sprite chosen follows the card type first (event cards have their own prefixes),
            // then the active skin, then the default Obj_card_ set. Names join the prefix,
            // Game.clickcolor and the value.
            if (_carddata.m_type == CardCommon.OBSTACLE_HALLOWEEN_CARD)
            {
                Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("Obj_card_Halloween_" + _num);
            }
            else if (_carddata.m_type == CardCommon.OBSTACLE_PATRICK_CARD)
            {
                Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("green_" + _num);
            }
            else if (_carddata.m_type == CardCommon.OBSTACLE_THANKS_CARD)
            {
                Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("Obj_card_thxgiving_" + _num);
            }
            else if (_carddata.m_type == CardCommon.OBSTACLE_INVERT_CARD)
            {
                // An invert card is redrawn only while m_isEvertCard is set; it shows its face
                // only when it is also removable-flagged, and the back sprite otherwise.
                if (_carddata.m_isEvertCard == true)
                {
                    if (game.define.GLOBAL_SM.Christmas_Card_Skin)
                    {
                        Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("christmas_card_" + Game.clickcolor + _num);
                    }

                    else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
                    {
                        Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("patrick_" + Game.clickcolor + _num);
                    }

                    else if ((_carddata as InvertCard).m_isEvertCard && (_carddata as InvertCard)._cardRemoveAble)
                    {
                        Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("Obj_card_" + Game.clickcolor + _num);
                    }
                    else
                    {
                        Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("Obj_card_flbackcard");
                    }
                }
            }
            else if (game.define.GLOBAL_SM.Christmas_Card_Skin)
            {
                Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("christmas_card_" + Game.clickcolor + _num);
            }
            else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
            {
                Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("patrick_" + Game.clickcolor + _num);
            }
            else if (_carddata.m_type == CardCommon.OBSTACLE_PATRICK_CARD)
            {
                Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("green_" + Game.clickcolor + _num);
            }
            else
            {
                Game.spMapCards[Game.clickindex].GetComponentInChildren<tk2dSprite>().SetSprite("Obj_card_" + Game.clickcolor + _num);
            }

            //naming    
            Game.spCardNum[Game.clickindex] = _num;

            // The stored name, which CardActivationEfffect later uses to reset the sprite, follows
            // only the skin choice, not the event prefixes.
            if (game.define.GLOBAL_SM.Christmas_Card_Skin)
            {
                Game.spCardName[Game.clickindex] = "christmas_card_" + Game.clickcolor + _num.ToString();
            }
            else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
            {
                Game.spCardName[Game.clickindex] = "patrick_" + Game.clickcolor + _num.ToString();
            }
            else
            {
                Game.spCardName[Game.clickindex] = "Obj_card_" + Game.clickcolor + _num.ToString();
            }


            // -1 clears any recorded failure so play continues.
            Game.C_gameData.m_FailCode = -1;

            // If the game was already in a card-empty or bomb fail state, the mission check runs
            // again, since the changed card may now be playable. Otherwise any pending popup is
            // cleared.
            if (GAME_STATUS.CURRENT_STATE == GAME_STATUS.GAME_FAIL_CARD_EMPTY ||
                    GAME_STATUS.CURRENT_STATE == GAME_STATUS.GAME_FAIL_BOMB)
            {
                CheckMissonClear();
            }
            else
            {
                game.define.GLOBAL_SM.popup_idx = GAME_STATUS.POPUP_NULL;
            }

            Game.C_gameData.Use_Ingameitem2++;
            game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM2 = Game.C_gameData.Use_Ingameitem2;

            Game.b_itemPlay = false;
            Game.b_ItemPlaying = false;
        }
        else if (Game.C_gameData.m_IsMagnetItem)
        {
            // The original type is saved first because the card is turned into a normal card at
            // once; the score and event checks below use the saved type.
            var magnetCardType = _carddata.m_type;
            // Both the slot's entry in Game.m_card and the data passed in are set to normal.
            Game.m_card[Game.clickindex].m_type = CardCommon.TYPE_NORMAL_CARD;
            _carddata.m_type = CardCommon.TYPE_NORMAL_CARD;

            int plusCount = 0;

            // Unlike the hammer path, the timer bonus is shown here at once and is not added to
            // plusCount, so it does not hold back the mission check below.
            if (_carddata.m_isTimerCard)
            {
                Game.addCardEffect(2, new Vector2(Game.spMapCards[Game.clickindex].transform.localPosition.x, Game.spMapCards[Game.clickindex].transform.localPosition.y), 0.8f);
                _carddata.m_isTimerCard = false;
            }

            // Only a plus card's _plusCount feeds plusCount in this branch.
            if (_carddata is PlusCard)
            {
                plusCount += (_carddata as PlusCard)._plusCount;
            }

            //추가횟수있으면 이펙트
            if (plusCount > 0)
            {
                Game.addCardEffect(plusCount, new Vector2(Game.spMapCards[Game.clickindex].transform.localPosition.x, Game.spMapCards[Game.clickindex].transform.localPosition.y), 0.8f);
            }

            if (game.define.CONST_VALUE.HAT_OBSTACLE)
                Game.hatEffect.remove(_carddata);

            // 다음 처리
            if (game.define.GLOBAL_SM.Christmas_Card_Skin)
            {
                // A flying copy of the card is loaded for the current skin from Game.clickcolor
                // and Game.clicknum; each skin uses its own atlas index in c_util.LoadSprite.
                _strSpriteName = "christmas_card_" + Game.clickcolor + (Game.clicknum);
                DeckCard.goDeckCardEffect = c_util.LoadSprite(4, _strSpriteName);
            }
            else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
            {
                _strSpriteName = "patrick_" + Game.clickcolor + (Game.clicknum);
                DeckCard.goDeckCardEffect = c_util.LoadSprite(5, _strSpriteName);
            }
            else
            {
                _strSpriteName = "Obj_card_" + Game.clickcolor + (Game.clicknum);
                DeckCard.goDeckCardEffect = c_util.LoadSprite(0, _strSpriteName);
            }

            // The copy is placed under the "cardsetting" object at the tapped card's position and
            // then tweened to the deck.
            DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;
            // Game.cardDeckZ is lowered by 1 before the tween and by 10 after it. For example,
            // from 0 it becomes -1, the tween targets z -11, and it ends at -11, so each magnet
            // move stacks the new card in front of the previous one.
            DeckCard.goDeckCardEffect.transform.localPosition = Game.spMapCards[Game.clickindex].transform.localPosition;
            //quck ZP       
            Game.cardDeckZ--;

            // The deck's x offset from screen centre is 88 units when the UI_UX_CHANGE layout is
            // on and 168 otherwise, both scaled by SCALE_X; y is 50 scaled by SCALE_Y.
            if (game.define.CONST_VALUE.UI_UX_CHANGE)
            {
                Holoville.HOTween.HOTween.To(DeckCard.goDeckCardEffect.transform, Game.moveSpeed, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(Screen.width / 2 + 88f * game.define.CONST_VALUE.SCALE_X, 50f * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ - 10)));
            }
            else
            {
                Holoville.HOTween.HOTween.To(DeckCard.goDeckCardEffect.transform, Game.moveSpeed, new Holoville.HOTween.TweenParms().Prop("position", new Vector3(Screen.width / 2 + 168f * game.define.CONST_VALUE.SCALE_X, 50f * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ - 10)));
            }

            Game.cardDeckZ -= 10;

            // Moving a card to the deck counts as a turn.
            Game.C_gameData.trunCountAdd(true);

            Game.C_gameData.m_IsMagnetItem = false;

            // The card leaves the board and its sprite data is removed before the shuffle card
            // changes.
            _carddata.saveremoveable(false);
            Game.removespriteData(Game.clickindex);

            _carddata.m_isbRemove = true;

            // The move is added to the shuffle history and recorded as a board-to-shuffle history
            // entry, keeping the data needed to reverse it.
            Game.C_gameMannager.addShuffleCardHistory(Game.clicknum);

            // The tapped card's number and colour become the new shuffle card.
            Game.shuffCardDataChange(Game.clicknum, Game.clickcolor);
            Game.C_gameMannager.C_gameHistory.addHistory(GameHistory.HISTORY_TYPE_BATCH_TO_SHUFFLE_MOVE, Game.m_card[Game.clickindex], Game.clicknum, Game.clickcolor, Game.clickindex);
            // Refreshes covered cards only after the shuffle card has changed, so the highlight
            // pass inside matches against the new card.
            CardActivationEfffect();

            // Score and event rewards use the type saved before the card was made normal.
            if (magnetCardType == CardCommon.OBSTACLE_GOLD_CARD)
            {
                int addscore = 1000 + GameCommon.CARD_COMBO_MULTI_SCORE * Game.C_gameData.getcombo();
                _carddata.scoreTextEffect(addscore.ToString());
            }
            else
            {
                _carddata.scoreTextEffect();
            }

            //이벤트 스킨용
            if (game.define.GLOBAL_SM.Halloween_Event)
            {
                if (magnetCardType == CardCommon.OBSTACLE_HALLOWEEN_CARD)
                {
                    game.define.GLOBAL_SM.Halloween_In_Count = 1;
                    game.define.GLOBAL_SM.bHalloween_InGame = true;

                    if (game.define.GLOBAL_SM.EFF_ON)
                        AudioController.Play(SOUND_TYPE.HALLOWEEN_EVENT_END);
                }
            }

            if (game.define.GLOBAL_SM.Thanks_Event)
            {
                if (magnetCardType == CardCommon.OBSTACLE_THANKS_CARD)
                {
                    game.define.GLOBAL_SM.Thanks_Count++;
                    game.define.GLOBAL_SM.bThanks_InGame = true;
                }
            }

            if (game.define.GLOBAL_SM.Patrick_Event)
            {
                if (magnetCardType == CardCommon.OBSTACLE_PATRICK_CARD)
                {
                    game.define.GLOBAL_SM.Get_Patrick_Card = true;
                    // For a Patrick card, the stored slot name is reset to the plain Obj_card_
                    // face of the clicked number.
                    Game.spCardName[Game.clickindex] = "Obj_card_" + Game.clickcolor + Game.clicknum;
                }
            }

            removeHighlight();
            highlightCardCheck();
            Game.C_gameData.m_FailCode = -1;

            bool b_misson_clear = Game.C_missionInfoWindow.checkMissionSuccess();

            // The same bonus-card rule as the hammer branch decides whether the clear/fail check
            // runs.
            if (plusCount == 0)
            {
                CheckMissonClear();
            }
            else
            {
                if (CheckMissionCard() == 0 && b_misson_clear == true)
                {
                    Game.b_finish = true;
                    CheckMissonClear();
                }
            }
            _carddata.m_type = CardCommon.TYPE_NORMAL_CARD;

            Game.C_gameData.Use_Ingameitem3++;
            game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM3 = Game.C_gameData.Use_Ingameitem3;
            Game.b_itemPlay = false;
            Game.b_ItemPlaying = false;
        }

        // Runs after every branch, including when no item flag was set.
        Game.itemActive();
    }


    /// <summary>
    /// Random.value lies in [0,1], so r is 0–100; r &lt; 10 gives about a 10% chance per call to
    /// show the friend-help alarm, unless that alarm's flag is already set.
    /// </summary>
    public static void CheckAlarmExpose()
    {
        int r = (int)(Random.value * 100);
        int per = 10;

        if (r < per && !Game.b_friendAlarm)
        {
            Game.C_alarmWindow.exposeAlarm(AlarmWindow.FRIEND_HELP_ALARM);
        }

        int cardcount = Game.C_gameData.m_cardDeck.Count;
        // The card-purchase alarm shows once the deck is at or below
        // GameCommon.CARD_PURCHASE_ALARM_CONDITION, unless its flag is already set.
        if (cardcount <= GameCommon.CARD_PURCHASE_ALARM_CONDITION && !Game.b_cardAlarm)
        {
            Game.C_alarmWindow.exposeAlarm(AlarmWindow.CARD_PURCHASE_ALARM);
        }
    }


    /// <summary>
    /// Counts mission cards still on the board that also still have a map sprite; 0 means every
    /// target card is cleared.
    /// </summary>
    public int CheckMissionCard()
    {
        int count = 0;

        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            // A slot whose sprite is gone is not counted even if its data still says removable.
            if (carddata.m_isremoveable && carddata.m_isMissionCard
                && Game.spMapCards[i] != null)
            {
                count++;
            }
        }

        return count;
    }


    // 타이머 카드 뽑음 
    public static List<CardData> getTimerAbleCardList(int _requestcount,
        bool _istimercardContain = false)
    {
        // Picks up to _requestcount removable cards to become timer cards, taking uncovered ones
        // first and then filling from the rest of the board, in board array order.
        int requestTimerCardCount = _requestcount;

        List<CardData> timerCardList = new List<CardData>();

        List<CardData> normalTopCard;

        // Despite the name, the list has every uncovered removable card of any type.
        normalTopCard = getTopLayerNormalCardList();

        // Cards that already carry a timer are dropped unless _istimercardContain is true.
        if (!_istimercardContain)
            normalTopCard = removeTimerCardList(normalTopCard);

        int i;
        // Both clamps give min(available, requested). For example, 2 uncovered candidates against
        // a request of 3 take both and leave 1 to fill from the rest.
        int totalCardCount = normalTopCard.Count;
        if (totalCardCount > 0)
        {
            totalCardCount =
                totalCardCount > requestTimerCardCount ? requestTimerCardCount : totalCardCount;

            totalCardCount =
                totalCardCount < requestTimerCardCount ? totalCardCount : requestTimerCardCount;

            for (i = 0; i < totalCardCount; i++)
            {
                timerCardList.Add(normalTopCard[i]);
            }
        }

        // What is still needed after the top layer is used; if it is 0 or less, the second loop
        // adds nothing.
        requestTimerCardCount -= timerCardList.Count;


        // Clears only the working list; timerCardList keeps its own references to the chosen
        // cards.
        normalTopCard.Clear();
        normalTopCard = getRemainNormalCardList();

        if (!_istimercardContain)
            normalTopCard = removeTimerCardList(normalTopCard);

        // Uncovered cards are removed from the second pool so none is picked twice.
        removeTopLayerNoramlCardList(normalTopCard);

        totalCardCount = normalTopCard.Count;
        if (totalCardCount > 0)
        {
            totalCardCount =
                totalCardCount > requestTimerCardCount ? requestTimerCardCount : totalCardCount;

            totalCardCount =
                totalCardCount < requestTimerCardCount ? totalCardCount : requestTimerCardCount;

            for (i = 0; i < totalCardCount; i++)
            {
                timerCardList.Add(normalTopCard[i]);
            }
        }

        // Can hold fewer cards than requested when the board runs short, and is empty when nothing
        // qualifies.
        return timerCardList;
    }

    /// <summary>
    /// Removes from _list, in place, every card that is currently uncovered and removable, matching
    /// with IndexOf and removing the first occurrence found.
    /// </summary>
    static void removeTopLayerNoramlCardList(List<CardData> _list)
    {
        int index;
        int found;
        int totalCardCount;

        List<CardData> topLayer = getTopLayerNormalCardList();

        totalCardCount = topLayer.Count;

        for (index = 0; index < totalCardCount; index++)
        {
            // A card not present in _list gives -1 and is skipped.
            found = _list.IndexOf(topLayer[index]);
            if (found >= 0)
                _list.RemoveAt(found);
        }
    }

    /// <summary>
    /// Returns a new list without timer cards; the input list is left unchanged.
    /// </summary>
    static List<CardData> removeTimerCardList(List<CardData> _list)
    {
        List<CardData> temp = new List<CardData>();

        int i;
        int totalCardCount;
        totalCardCount = _list.Count;
        for (i = 0; i < totalCardCount; i++)
        {
            if (!_list[i].m_isTimerCard)
                temp.Add(_list[i]);
        }
        return temp;
    }

    /// <summary>
    /// Every removable card that is currently uncovered, in board order.
    /// </summary>
    public static List<CardData> getTopLayerNormalCardList()
    {
        List<CardData> toplayercardlist = new List<CardData>();
        // The copy into totalactivation leaves the source list untouched while filtering.
        List<CardData> remainremovecard = getRemainRemoveableCardList();
        List<CardData> totalactivation = new List<CardData>();

        int i;
        int listcount = remainremovecard.Count;
        if (listcount != 0)
        {
            for (i = 0; i < listcount; i++)
            {
                totalactivation.Add(remainremovecard[i]);
            }
            listcount = totalactivation.Count;
            if (listcount > 0)
            {
                for (i = 0; i < listcount; i++)
                {
                    // Each test rescans the board, so this is quadratic in the card count.
                    if (CheckCardActivation(totalactivation[i].m_posX
                        , totalactivation[i].m_posY, totalactivation[i].m_posZ))
                    {
                        toplayercardlist.Add(totalactivation[i]);
                    }
                }
            }
        }
        return toplayercardlist;
    }

    /// <summary>
    /// A fresh copy of getRemainRemoveableCardList, so callers can change it freely.
    /// </summary>
    public static List<CardData> getRemainNormalCardList()
    {
        List<CardData> remainnormalcard = new List<CardData>();
        List<CardData> remainremovecard = getRemainRemoveableCardList();

        int i;
        int listcount = 0;
        listcount = remainremovecard.Count;
        if (listcount != 0)
        {
            for (i = 0; i < listcount; i++)
            {
                remainnormalcard.Add(remainremovecard[i]);
            }
        }

        return remainnormalcard;
    }

    /// <summary>
    /// Every slot whose data is still marked removable, covered or not, in board order.
    /// </summary>
    public static List<CardData> getRemainRemoveableCardList()
    {
        List<CardData> remainremovecard = new List<CardData>();
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            if (carddata.m_isremoveable == true)
            {
                remainremovecard.Add(carddata);
            }
        }

        return remainremovecard;
    }

    /// <summary>
    /// First step of the end-of-level sequence: removes the cards still on the board in random
    /// order, one every 0.25 s, and then asks the Game component to continue after the last one.
    /// </summary>
    void remainSoldierCardEffect()
    {        
        float frame = 0;
        float delay = 0.25f;

        // Keys of non-null slots only, so the placeholder data used elsewhere never takes part
        // here.
        List<object> itemList = new List<object>();

        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            if (Game.m_cardDataArr[i] != null)
            {
                object key = Game.m_cardDataArr[i];
                itemList.Add(key);
            }
        }

        // Each position is swapped with a random position in the whole list to randomise the
        // removal order.
        for (int i = 0; i < itemList.Count; i++)
        {
            int random = Random.Range(0, itemList.Count);
            object temp = itemList[i];
            itemList[i] = itemList[random];
            itemList[random] = temp;
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            CardData carddata = new CardData();
            carddata = Game.m_cardMapData[itemList[i]] as CardData;

            // Only cards still on the board are animated and counted; frame grows only for them.
            if (carddata.m_isremoveable == true)
            {
                // Card k (counting from 1) starts after k × 0.25 s, so 4 remaining cards start at
                // 0.25, 0.5, 0.75 and 1.0 s.
                frame++;
                carddata.removeEffect(frame * delay);

                if (game.define.CONST_VALUE.HAT_OBSTACLE)
                    Game.hatEffect.remove(carddata);
            }
        }

        // One step past the last card: 4 cards give 1.25 s, and an empty board gives 0.25 s.
        float delaytime = frame * delay + delay;
        GameObject instance = GameObject.Find("tk2dCamera");
        // The delay is handed to the Game component found under the "tk2dCamera" object.
        instance.GetComponentInChildren<Game>().WaitRemainShuffleDelayEffect(delaytime);

    }

    /// <summary>
    /// Coroutine that waits _sec seconds and then starts the leftover-deck effect; it must be run
    /// with StartCoroutine to have any effect.
    /// </summary>
    public IEnumerator WaitRemainDelayEffect(float _sec)
    {
        yield return new WaitForSeconds(_sec);
        remainShuffleCardEffect();
    }

    // 잔류 셔플카드 획득 이펙트
    void remainShuffleCardEffect()
    {
        // With cards left in the deck, the leftover-deck effect plays with that count; with an
        // empty deck the chain skips straight to the joker step.
        if (Game.C_gameData.m_cardDeck.Count > 0)
        {
            Game.C_remainShuffleEffect.effectSetting(Game.C_gameData.m_cardDeck.Count);
        }
        else
        {
            remainShuffelcCardeffectEnd();
        }
    }

    /// <summary>
    /// Removes the deck animation, then plays the leftover-joker effect with remainJokerCardCount()
    /// when a joker can still be used, or otherwise goes straight to the final result.
    /// </summary>
    public void remainShuffelcCardeffectEnd()
    {
        Game.C_remainShuffleEffect.RemoveRemainAni();
        if (CheckUseAbleJokerCard())
        {
            Game.C_remainJokerEffect.effectSetting(remainJokerCardCount());
        }
        else
        {
            remainJokerCardEffectEnd();
        }
    }

    public void remainJokerCardEffectEnd()
    {
        // Final result of the chain: at least one star point shows the success popup; otherwise
        // the state becomes a score fail and Game.missionFail is called.
        if (Game.C_scoreGaugeWindow.m_currStarPoint >= 1)
        {
            Game.C_messageWindow.gamesuccessMessagePopup();
        }
        else
        {
            GAME_STATUS.CURRENT_STATE = GAME_STATUS.GAME_FAIL_SCORE;
            Game.missionFail(GameCommon.MISSION_FAIL_SCORE);
        }
    }

    /// <summary>
    /// Static version of the same star-point result check as remainJokerCardEffectEnd.
    /// </summary>
    public static void bestcomboEffectEnd()
    {
        if (Game.C_scoreGaugeWindow.m_currStarPoint >= 1)
        {
            Game.C_messageWindow.gamesuccessMessagePopup();
        }
        else
        {
            GAME_STATUS.CURRENT_STATE = GAME_STATUS.GAME_FAIL_SCORE;
            Game.missionFail(GameCommon.MISSION_FAIL_SCORE);
        }
    }

    /// <summary>
    /// Copies the remaining-card counts and all item and joker usage counters into the GAME_STATE
    /// log fields.
    /// </summary>
    public void LogDataSave()
    {
        Game.C_gameData.RemainCardDeck = Game.C_gameData.m_cardDeck.Count;
        // Counts every card left on the board, while the target count below counts only mission
        // cards with a sprite.
        Game.C_gameData.RemainIngameCard = CheckRemainCard();
        Game.C_gameData.RemainTargetCard = CheckMissionCard();

        game.define.GAME_STATE.CURRENT_LOG_TARGET_CARD = Game.C_gameData.RemainTargetCard;
        game.define.GAME_STATE.CURRENT_LOG_INGAME_CARD = Game.C_gameData.RemainIngameCard;
        game.define.GAME_STATE.CURRENT_LOG_CARD_DECK = Game.C_gameData.RemainCardDeck;
        game.define.GAME_STATE.CURRENT_LOG_ADD_CARD = Game.C_gameData.Use_AddCard;
        game.define.GAME_STATE.CURRENT_LOG_ADD_TIME = Game.C_gameData.Use_AddTime;
        game.define.GAME_STATE.CURRENT_LOG_JOKER = Game.C_gameData.Use_Joker;
        game.define.GAME_STATE.CURRENT_LOG_HOLD = Game.C_gameData.Use_Hold;
        game.define.GAME_STATE.CURRENT_LOG_UNDO = Game.C_gameData.Use_Undo;
        game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM1 = Game.C_gameData.Use_Ingameitem1;
        game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM2 = Game.C_gameData.Use_Ingameitem2;
        game.define.GAME_STATE.CURRENT_LOG_INGAMEITEM3 = Game.C_gameData.Use_Ingameitem3;
        game.define.GAME_STATE.CURRENT_LOG_MAXCOMBO = Game.C_gameData.m_bestCombo;
        game.define.GAME_STATE.CURRENT_LOG_TURNCOUNT = Game.C_gameData._moveTurnCount;
    }

    /// <summary>
    /// Coroutine: after _sec seconds it clears Game.b_ClearDelayTime and runs the mission check.
    /// </summary>
    public IEnumerator WaitCheckMissonClear(float _sec)
    {
        yield return new WaitForSeconds(_sec);
        // The delay flag is cleared before the check, so anything reading it during
        // CheckMissonClear sees the delay as over.
        Game.b_ClearDelayTime = false;
        CheckMissonClear();
    }

    public void CheckMissonClear()
    {

        // Mission success is read once and the log is saved before any branch, so the log reflects
        // the board at this moment.
        bool b_misson_clear
         = Game.C_missionInfoWindow.checkMissionSuccess();

        LogDataSave();

        // All target cards cleared and mission success: the timer pauses, highlights and pointer
        // are hidden, the game is marked finished and the end sequence starts.
        if (CheckMissionCard() == 0 && b_misson_clear == true)
        {
            if (Game.C_missionInfoWindow)
            {
                Game.C_missionInfoWindow.pauseTimer();
            }
            removeHighlight();
            Game.pointerExpose(false, new Vector2(0, 0));

            // Set before the end sequence so that later checks such as CheckRemoveAbleCard no
            // longer reset the state to GAME_START.
            Game.b_finish = true;

            // Starts the timed chain that ends in remainJokerCardEffectEnd.
            remainSoldierCardEffect();

            Game.C_alarmWindow.init();

            if (Game.spMainMCheck != null)
            {
                Game.spMainMCheck.SetActive(true);
            }
        }
        else if (CheckMissionCard() == 0)
        {
            // All target cards are gone but the mission check failed, which is handled as the
            // combo fail.
            removeHighlight();

            missionFail(GameCommon.MISSION_FAIL_COMBO);
        }
        else if (Game.C_gameData.m_cardDeck.Count == 0 && CheckRemoveAbleCard() == false
                && CheckUseAbleJokerCard() == false && Game.b_plusCard == false)
        {
            // Reached only when the deck is empty, no card can be played, no joker is usable and
            // Game.b_plusCard is false; otherwise the method does nothing and play continues.
            // Because && short-circuits, CheckRemoveAbleCard, which can set GAME_START, runs only
            // when the deck is already empty.
            removeHighlight();
            GAME_STATUS.CURRENT_STATE = GAME_STATUS.GAME_FAIL_CARD_EMPTY;

            missionFail(GameCommon.MISSION_FAIL_CARD_EMPTY);
        }
    }


    /// <summary>
    /// Sets the fail state and asks the Game component under "tk2dCamera" to show the fail after 1
    /// second. The literal case 1 is paired with the combo fail and 2 with the card-empty fail; any
    /// other value sets no state and schedules nothing.
    /// </summary>
    void missionFail(int _type)
    {
        GameObject instance = GameObject.Find("tk2dCamera");

        c_util.G_LOG("missionFail " + _type);
        switch (_type)
        {
            case 1:
                GAME_STATUS.CURRENT_STATE = GAME_STATUS.GAME_FAIL_COMBO;
                instance.GetComponentInChildren<Game>().WaitMissionFail(1f, GameCommon.MISSION_FAIL_COMBO);
                break;

            case 2:
                GAME_STATUS.CURRENT_STATE = GAME_STATUS.GAME_FAIL_CARD_EMPTY;
                instance.GetComponentInChildren<Game>().WaitMissionFail(1f, GameCommon.MISSION_FAIL_CARD_EMPTY);
                break;
        }

    }

    //업이나 다운 홀드기능을하지 않아도 뒤집기가능    
    public static bool CheckUseAbleHold()
    {
        // Delegates to the hold window.
        return Game.C_holdCardWindow.isUseableHoldCard();
    }

    //조커사용가능카드 있는지
    public static bool CheckUseAbleJokerCard()
    {
        // A joker is usable when the joker sprite is active or either joker card is still
        // removable; spJoker2 is not looked at here.
        if (Game.spJoker.activeSelf)
        {
            return true;
        }
        if (Game.C_jokerCard != null && Game.C_jokerCard.m_isremoveable == true)
        {
            return true;
        }
        if (Game.C_jokerCard2 != null && Game.C_jokerCard2.m_isremoveable == true)
        {
            return true;
        }
        return false;
    }

    //조커사용카운트
    public static int remainJokerCardCount()
    {
        // Counts usable jokers, from 0 up to 4: each removable joker card, an active spJoker, and
        // spJoker2 when it is active and a joker card was added.
        int count = 0;
        if (Game.C_jokerCard != null && Game.C_jokerCard.m_isremoveable == true)
        {
            count++;
        }
        if (Game.C_jokerCard2 != null && Game.C_jokerCard2.m_isremoveable == true)
        {
            count++;
        }

        if (Game.spJoker.activeSelf)
        {
            count++;
        }

        if (Game.C_gameData.m_IsJokerCardAdd && Game.spJoker2.activeSelf)
        {
            count++;
        }

        return count;
    }

    //좌표에 따른 실제 게임좌표    
    public static Vector2 getGlobalPosByMapPos(Vector2 _point)
    {
        // Converts grid coordinates to screen position. One grid step in x is half a card width
        // plus CARD_SPACE_WIDTH, both scaled, so cards one step apart overlap by half and cards
        // two steps apart sit side by side, matching the ±1 cover rule in CheckCardActivation.
        Vector2 globalPos;
        // For example, x=0 gives CARD_WIDTH·SCALE_X/2 + START_POS_X·SCALE_X + FIX_X, and each
        // further step adds CARD_WIDTH·SCALE_X/2 + CARD_SPACE_WIDTH·SCALE_X. The +1 offset and
        // FIX_X apply to x only; y starts at START_POS_Y·SCALE_Y.
        globalPos = new Vector2(((_point.x + 1) * (CardCommon.CARD_WIDTH * game.define.CONST_VALUE.SCALE_X / 2))
                                    + CardCommon.START_POS_X * game.define.CONST_VALUE.SCALE_X
                                    + CardCommon.CARD_SPACE_WIDTH * game.define.CONST_VALUE.SCALE_X * _point.x + game.define.CONST_VALUE.FIX_X,
                                (_point.y * (CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y / 2))
                                    + CardCommon.START_POS_Y * game.define.CONST_VALUE.SCALE_Y
                                    + CardCommon.CARD_SPACE_HEIGHT * game.define.CONST_VALUE.SCALE_Y * _point.y);
        return globalPos;
    }

    /// <summary>
    /// Advances the turn-based obstacles by one turn; it does nothing once a fail code is set. bo
    /// makes carpet cards count down by 1 (true: a move) or back up by 1 (false: a draw).
    /// </summary>
    public static void turnCountAction(int _turnCount, bool bo)
    {
        if (Game.C_gameData.m_FailCode != -1)
            return;

        // Data is read from Game.m_card[i] by index rather than through the key map used by the
        // other scans.
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                carddata = Game.m_card[i];
            }

            // Only cards still on the board advance, and the dispatch is by m_type, with each
            // branch casting to the matching class.
            if (carddata.m_isremoveable == true)
            {
                // Change and change-reverse cards receive _turnCount; turn cards always get false;
                // carpet cards get +1 or -1 from bo.
                if (carddata.m_type == CardCommon.OBSTACLE_CHANGE_CARD)
                {
                    (carddata as ChangeCard).turncountSetting(_turnCount);
                }
                else if (carddata.m_type == CardCommon.OBSTACLE_BOMB_CARD)
                {
                    (carddata as BombCard).turncountSetting();
                }
                else if (carddata.m_type == CardCommon.OBSTACLE_TURN_CARD)
                {
                    (carddata as TurnCard).turncountSetting(false);
                }
                else if (carddata.m_type == CardCommon.OBSTACLE_RANDOM_CARD)
                {
                    (carddata as RandomCard).randomCardAction();
                }
                else if (carddata.m_type == CardCommon.OBSTACLE_BRUSH_CARD)
                {
                    (carddata as BrushCard).turncountSetting();
                }
                else if (carddata.m_type == CardCommon.OBSTACLE_CHANGEREVERSE_CARD)
                {
                    (carddata as ChangeReverseCard).turncountSetting(_turnCount);
                }
                else if (carddata.m_type == CardCommon.OBSTACLE_CARPET_CARD)
                {
                    (carddata as CarpetCard).turncountSetting(bo ? 1 : -1);
                }
                else if (carddata.m_type == CardCommon.OBSTACLE_INVERT_CARD)
                {
                    (carddata as InvertCard).turncountSetting();
                }
            }
        }
    }

    /// <summary>
    /// Resets every bomb card, including ones already removed.
    /// </summary>
    public static void bombCardRecover()
    {
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            object key;
            CardData carddata = new CardData();
            if (Game.m_cardDataArr[i] != null)
            {
                key = Game.m_cardDataArr[i];
                carddata = Game.m_cardMapData[key] as CardData;
            }

            // Matching is by m_type, and the cast below assumes that type is a BombCard.
            if (carddata.m_type == CardCommon.OBSTACLE_BOMB_CARD)
            {
                // Only an activated bomb has its animation removed before bombInit and
                // otherObjectSetting run.
                if (carddata.m_isActivation)
                {
                    carddata.RemoveAni();
                }
                (carddata as BombCard).bombInit();
                (carddata as BombCard).otherObjectSetting();
            }
        }
    }

}
