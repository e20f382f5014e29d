/*
 * Implements the joker card, fixed at board position (0, 0, 1). On click it becomes the new
 * shuffle card unless an item is in use, and each use is counted.
 */
using UnityEngine;

public class JokerCard :  CardData
{
    //static variables
    public static int POSX = 510;
    public static int POSY = 570;

    //constructors
    public JokerCard(){
		m_type = CardCommon.TYPE_JOKER_CARD;
        init(0, 0, 1, m_type, 0, false, false);
    }

	/// <summary>
	/// Restores the initial position and re-registers event handlers so the same instance can be
	/// reused.
	/// </summary>
	public void reinit(){
		init(0, 0, 1, m_type, 0, false, false);
		addEventHandlers ();
	}

    public override void ClickOn(){
        if (SolitaireUtil.CheckItemUseing())
        {
            return;
        }


        Game.ShuffleCardChange(1, this, false, 0);
        Game.C_flipoverUtil.jokercardFlipOver();
        saveremoveable(false);
        if (game.define.GLOBAL_SM.EFF_ON)
        {
            AudioController.Play(SOUND_TYPE.INGAME_EFF8);
        }
        base.ClickOn();

        // The running use count is copied into the game state log after each click.
        Game.C_gameData.Use_Joker++;
        game.define.GAME_STATE.CURRENT_LOG_JOKER =  Game.C_gameData.Use_Joker ;
    }
}
