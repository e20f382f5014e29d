/*
 * Converts the best combo into score: init(n) lowers Game.C_gameData.m_bestCombo by n through
 * recursive play calls, then adds 100 points per step and ends the effect.
 */
using UnityEngine;
using Holoville.HOTween;

public class BestComboEffect : tk2dSprite
{
	private int m_count;

	private int m_score;
	private double m_time;
	
	public BestComboEffect()
	{
	}
	
	public void init(int _count)
	{
		m_score = 0;
		m_count = _count;
		play();
	}
	
	private void play()
	{
		// For init(3) the step runs three times and adds 300 points; init(0) goes straight to the
		// score step and adds 0.
		m_count--;
		if(m_count >= 0)
		{
			Game.C_gameData.m_bestCombo--;
			game.define.GAME_STATE.CURRENT_LOG_MAXCOMBO = Game.C_gameData.m_bestCombo;
			Game.txtSetting();
			m_score += 100;
			if (game.define.GLOBAL_SM.EFF_ON)
			{
				AudioController.Play(SOUND_TYPE.INGAME_EFF27);	
			}
			play();
		}else
		{
			textmoveEffect();
		}
	}
	
	private void textmoveEffect()
	{
		textmovecomplete();
	}
	
	private void textmovecomplete()
	{
		textremovecompelte();
	}
	
	private void textremovecompelte()
	{
		Game.C_gameData.addScore(m_score,false);
		SolitaireUtil.bestcomboEffectEnd();
	}	
}
