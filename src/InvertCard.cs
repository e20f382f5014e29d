/*
 * Implements an obstacle card that alternates between removable and blocked states as turns pass,
 * and flips its on-screen card to show which state it is in. The turn hook turncountSetting (also
 * reached through otherObjectSetting) advances a small state value and starts a rotation tween
 * through action. The tween's completion callback InvertEnd swaps the card sprite and overlays to
 * match the new state. ClickOn lets the card leave the board only while _cardRemoveAble is set,
 * and evertCardSetting can mark the card so the next turn tick clears that mark instead of
 * flipping.
 */
using UnityEngine;
using Holoville.HOTween;


public class InvertCard :  CardData
{
    /// <summary>
    /// Cycle position: 0 before the first turn tick, then 1 (face up, removable) and 2 (face down,
    /// blocked) alternating. InvertEnd reads it to pick sprites, so it must already hold the new
    /// value when the tween ends.
    /// </summary>
    private int state;
    //instance varibles
    private bool _visible;
    /// <summary>
    /// Gates removal in ClickOn; only turncountSetting changes it, true in state 1 and false in
    /// state 2.
    /// </summary>
    public bool _cardRemoveAble;

    public bool isEffect;
    //constructors
    public InvertCard(int _x, int _y, int _z, int _value,  bool _isMissionCard, bool _isEvertCard)
    {
        // The type is set before init because init receives it as an argument.
        m_type = CardCommon.OBSTACLE_INVERT_CARD;
        init(_x, _y, _z, m_type, _value,_isMissionCard, _isEvertCard);
        state = 0;
    }

    public override void ClickOn()
    {
        // Both the item path and the normal match need the card activated at its board position;
        // otherwise the click counts as a miss and the card swings.
        if (SolitaireUtil.CheckCardActivation(this.m_posX, this.m_posY, this.m_posZ))
        {
            if (SolitaireUtil.CheckItemUseing())
            {
                Game.b_itemPlay = true;

                // Item branch: the item effect runs and the soldier animation is torn down. Only
                // the hammer and magnet items mark the card removed, and the early return skips
                // base.ClickOn.
                SolitaireUtil.ItemEffectRun(this);
                Object.DestroyObject(this._SoldierAni1);
                c_util.RemoveSprite(this.SoldierAniPrefab1);

                if (Game.C_gameData.m_IsHammerItem || Game.C_gameData.m_IsMagnetItem)
                {
                    m_isbRemove = true;
                }
                return;
            }
            else
            {
                // A normal match needs CheckOneDifference against the current shuffle card and the
                // card being in its removable phase; e.g. a valid match while state is 2 still
                // falls through to the miss branch.
                if (SolitaireUtil.CheckOneDifference(this, Game.C_shuffleCard) && _cardRemoveAble)
                {
                   
                    C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.ChangeC, this);
                    Object.DestroyObject(this._SoldierAni1);
                    c_util.RemoveSprite(this.SoldierAniPrefab1);
                    this.m_isbRemove = true;

                }
                else
                {
                    
                    C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                    C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.ChangeC, this);
                }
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
    /// Advances the flip cycle once per call while the card is activated: 0 goes to 1 without an
    /// animation, and afterwards 1 and 2 swap, each swap starting the flip tween. If _visible was
    /// set by evertCardSetting, the call only clears it, so that tick leaves the state unchanged.
    /// </summary>
    public void turncountSetting()
    {
        if (SolitaireUtil.CheckCardActivation(m_posX, m_posY, m_posZ))
        {
            if (_visible == false)
            {
                GameObject SL = getSoldier();

                switch (state)
                {
                    case 0:
					state = 1;
                    this._cardRemoveAble = true;
					m_isEvertCard = true;
                    break;
                 case 1:
					state = 2;
                    action();
                    this._cardRemoveAble = false;
                    m_isEvertCard = false;
                    break;
                 case 2:
					state = 1;
                    action();
                    this._cardRemoveAble = true;
                    m_isEvertCard = true;
                    break;
                }
            }
            else
            {
                _visible = false;
            }
        }
    }

    /// <summary>
    /// Once the cycle has started it sets _visible, which makes the next turncountSetting skip its
    /// toggle; InvertEnd clears the flag again.
    /// </summary>
    protected override void evertCardSetting(bool _isEvertCard)
    {
        if (state == 1 || state == 2)
        {
            _visible = true;
        }
    }

    /// <summary>
    /// Runs the same turn step as turncountSetting; the activation check is repeated inside it.
    /// </summary>
    public void otherObjectSetting()
    {
        if (SolitaireUtil.CheckCardActivation( m_posX,  m_posY,  m_posZ))
        {
            turncountSetting();
        }
    }

    /// <summary>
    /// Finds this card's index by matching board coordinates in Game.m_cardDataArr and uses that
    /// same index into Game.spMapCards. The rotation is relative, adding 180 degrees around Y, and
    /// the index is handed to InvertEnd as the callback parameter.
    /// </summary>
    private void action()
    {
        for (int i = 0; i < Game.m_cardDataArr.Count; i++)
        {
            if (Game.m_cardDataArr[i] != null &&
                Game.m_cardDataArr[i].x == m_posX &&
                Game.m_cardDataArr[i].y == m_posY &&
                Game.m_cardDataArr[i].z == m_posZ)
            {
                HOTween.To(Game.spMapCards[i].transform, Game.moveSpeed, new TweenParms().Prop("rotation", Quaternion.Euler(0, 180, 0.5f),true).Loops(1).OnComplete(InvertEnd, i));
            }
        }
    }

    public void InvertEnd(TweenEvent data)
    {
        // Recovers the map-card index passed through OnComplete.
        int i = (int)((object[])(data.parms))[0];
        
        // Overlays from the previous flip are removed first, so only one set stays attached to the
        // card.
        if(flcard != null)
        c_util.RemoveSprite(flcard);
       
        if (flcard2 != null)
        c_util.RemoveSprite(flcard2);

        // The tween left the card turned 180 degrees; it is reset to face front before the new
        // sprite is applied.
        Game.spMapCards[i].transform.rotation  =  Quaternion.Euler(0, 0, 0);
      
       
        // State 1 shows the face. The sprite name is a skin prefix plus Game.spCardColor[i] and
        // Game.spCardNum[i], with the Christmas skin checked before the Patrick skin and Obj_card_
        // used when neither is on.
        if (state == 1)
        {
            string CARD_IMG = null;
            if (game.define.GLOBAL_SM.Christmas_Card_Skin)
            {
                CARD_IMG = "christmas_card_" + Game.spCardColor[i] + Game.spCardNum[i];
            }else if (game.define.GLOBAL_SM.bPatrick_Skin_Card ){
		CARD_IMG = "patrick_" +  Game.spCardColor[i] + Game.spCardNum[i];
		} else {
                CARD_IMG = "Obj_card_" + Game.spCardColor[i] + Game.spCardNum[i];
            }

            Game.spMapCards[i].GetComponentInChildren<tk2dSprite>().SetSprite(CARD_IMG);

            // The colour overlay follows m_cardColor: red cards get the red image, every other
            // colour the black one.
            string spriteName = "img_card_b";
            if (m_cardColor == RED_CARD)
            {
                spriteName = "img_card_r";
            }

            flcard = c_util.LoadSprite(0, spriteName);
            flcard.transform.parent = Game.spMapCards[i].transform;
            flcard.transform.localPosition = new Vector3(3, 1, -0.3f);
            flcard.transform.rotation = Quaternion.Euler(0, 0, 0);

            //  윗쪽에 그려지는 이미지
            flcard2 = c_util.LoadSprite(0, "obstacle_flip");

            // flcard2 shares flcard's parent, so both sit on the same map card and are removed
            // together at the start of the next InvertEnd.
            flcard2.transform.parent = flcard.transform.parent;
            flcard2.transform.localPosition = new Vector3(15, 31, -0.55f);
            flcard2.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (state == 2)
        {
            // State 2 shows the back, chosen by skin, with a blue or red flip overlay in place of
            // the face decorations; flcard2 is not recreated here.
            string CARD_IMG = "Obj_card_flbackcard";
            if (game.define.GLOBAL_SM.Christmas_Card_Skin)
            {
                CARD_IMG = "christmas_card_back";
            }
            else if( game.define.GLOBAL_SM.bPatrick_Skin_Card ){
                CARD_IMG = "patrick_skin_back";
            }
            Game.spMapCards[i].GetComponentInChildren<tk2dSprite>().SetSprite(CARD_IMG);
			string sprLpName =  "obstacle_flip_blue";
            if (m_cardColor == RED_CARD)
            {
                sprLpName = "obstacle_flip_red";
            }

            flcard = c_util.LoadSprite(0, sprLpName);
            flcard.transform.parent = Game.spMapCards[i].transform;
            flcard.transform.localPosition = new Vector3(-6, 2, -0.3f);
            flcard.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        // Clears the skip flag so the next turn tick can flip again.
        _visible = false;
    }
}
