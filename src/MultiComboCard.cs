/*
 * Implements a combo obstacle card that can only be matched once the current combo reaches the
 * card's own m_combo. comboFuc recomputes how many combos are still missing and stores that in the
 * static remainCombo. SetMultiComboCard then shows that number as a badge sprite on the card, or
 * hides the badge when nothing is missing.
 */
using UnityEngine;

public class MultiComboCard :  CardData{
    public int m_combo;
    /// <summary>
    /// Static, so every combo card shares one remaining-combo value, and each constructor
    /// overwrites it with its own m_combo.
    /// </summary>
    public static int remainCombo;
    public bool _isStart;

    public MultiComboCard(int _x, int _y, int _z, int _value,  bool _isMissionCard, bool _isEvertCard,int _combo){
        m_type = CardCommon.OBSTACLE_COMBO_CARD;
        init(_x, _y, _z,m_type, _value,_isMissionCard, _isEvertCard);
        m_combo = _combo;
        remainCombo = m_combo;
        // _isStart is still false at this call, so comboFuc changes nothing here; the flag is set
        // just after.
        comboFuc(this.m_combo,false) ;
		_isStart = true;
    }


    public override void ClickOn(){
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
                    // Example: m_combo 3 with a current combo of 2 gives 1, which is a miss; a
                    // combo of 3 or more clears the card.
                    if (m_combo - Game.C_gameData.getcombo() <= 0)
                    {
                        C_CardEventManager.sendEvent(CardEvent.CARD_MOVE, null, CardEventManager.MultiComb, this);
                        RemoveAni();
                        this.m_isbRemove = true;

                    }
                    else
                    {
                        C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                        C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.MultiComb, this);
                    }
                }
                else
                {
                    C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
                    C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.MultiComb, this);
                }
            }
        }
        else
        {
            C_CardEventManager.sendEvent(CardEvent.CLICK_MISS, null, 0, this);
            C_CardEventManager.sendEvent(CardEvent.CARD_SWING, null, CardEventManager.MultiComb, this);
        }

		base.ClickOn();

    }

    public void comboFuc(int _remainCombo, bool _increase){
		// The remaining count is m_combo minus the current combo, and both branches below simply
		// assign it. Nothing changes after the game has finished or before _isStart is set.
		int v = getcombo () - Game.C_gameData.getcombo () ;
        if (!Game.b_finish && _isStart )
        {
			if (  v < remainCombo )
            {
				// sub remain combo
				remainCombo = v;
			}
			else if ( v > remainCombo )
            {
				// add remain combo
				remainCombo = v;
            }
				
			SetMultiComboCard();
        }
    }


    public int getcombo()
    {
        return m_combo;
    }
	/// <summary>
	/// Example: remainCombo 4 selects the sprite obstacle2_backcard_combo04. The badge object is
	/// created and parented to this card's map sprite only once, then reused: it is reactivated,
	/// given the new sprite and passed through CardLayerSprite with the card's activation state.
	/// Zero or below hides it.
	/// </summary>
	public void SetMultiComboCard(){
        if (remainCombo > 0)
        {
            if (GoSoldierCenter == null)
            {
                GoSoldierCenter = new GameObject();

				GoSoldierCenter = c_util.LoadSprite(0 , "obstacle2_backcard_combo0" + remainCombo.ToString());

                GoSoldierCenter.transform.parent = Game.spMapCards[Game.getcard(m_posX, m_posY, m_posZ)].transform;

                GoSoldierCenter.transform.localPosition = new Vector3(0, 3, -0.55f);

            }
            if (GoSoldierCenter.activeSelf == false)
                GoSoldierCenter.SetActive(true);
            if (GoSoldierCenter != null)
            {

				GoSoldierCenter.GetComponent<tk2dSprite>().SetSprite("obstacle2_backcard_combo0" + remainCombo.ToString());

                GoSoldierCenter =  c_util.CardLayerSprite (GoSoldierCenter	 ,SolitaireUtil.CheckCardActivation(this.m_posX, this.m_posY, this.m_posZ));
            }
        }
        else
        {
            if (GoSoldierCenter != null)
            {
                GoSoldierCenter.SetActive(false);
            }
                
        }
    }
}
