/*
 * Checks the event sub-missions, a star target and a best-combo target, against the current game,
 * turning on their check icons and playing a sound when an icon first turns on. When the star
 * target is set it uses the main icon and the combo target uses the sub icon; when only the combo
 * target is set, it uses the main icon. checkGameEnd then flags the event as cleared once every
 * set target's icon is on.
 */
using UnityEngine;
using game.define;

/// <summary>
/// 보조미션 창의 내역과 성공실패에 대한 값을 저장하고 있는 클래스.
/// </summary>
public class SubMissionInfoWindow : tk2dSprite
{
	public SubMissionInfoWindow()
	{
		
	}
	public void init()
	{
		

		checkSubMissionSuccess();
	}

	
	/// <summary>
	/// 보조 미션의 성공을 체크하는 함수.
	/// </summary>
	public void checkSubMissionSuccess()
	{
		if (isStarSubMission())
		{
			if (GLOBAL_SM.n_Christmas_Sub_Star <= Game.C_scoreGaugeWindow.m_currStarPoint && Game.spChristmasMainMCheck.activeSelf == false)
			{
				if( GLOBAL_SM.EFF_ON) 
				{
					AudioController.Play(SOUND_TYPE.XMAS_EVENT_BALL);
				}

				if(Game.spChristmasMainMCheck) 
				{
					Game.spChristmasMainMCheck.SetActive(true);
				}
			}

			// Icons are only ever switched on here, so a target met once stays met.
			if (isComboSubMission() && GLOBAL_SM.n_Christmas_Sub_Combo <= Game.C_gameData.m_bestCombo && Game.spChristmasSubMCheck.activeSelf == false)
			{
				if( GLOBAL_SM.EFF_ON) 
				{
					AudioController.Play(SOUND_TYPE.XMAS_EVENT_BALL);
				}
				
				if(Game.spChristmasSubMCheck )
					Game.spChristmasSubMCheck.SetActive(true);
			}
		}
		else if (isComboSubMission() && GLOBAL_SM.n_Christmas_Sub_Combo <= Game.C_gameData.m_bestCombo && Game.spChristmasMainMCheck.activeSelf == false)
		{
			if( GLOBAL_SM.EFF_ON) 
			{
				AudioController.Play(SOUND_TYPE.XMAS_EVENT_BALL);
			}

			if(Game.spChristmasMainMCheck) 
			{
				Game.spChristmasMainMCheck.SetActive(true);
			}
		}

		checkGameEnd ();
	}
	public void checkGameEnd()
	{
		if(isStarSubMission())
		{
			if(isComboSubMission())
			{
				
				if(Game.spChristmasMainMCheck.activeSelf && Game.spChristmasSubMCheck.activeSelf)
					GLOBAL_SM.bChristmas_InGame = true;
			}
			else
			{
				if(Game.spChristmasMainMCheck.activeSelf)
					GLOBAL_SM.bChristmas_InGame = true;
			}
		}
		else if(isComboSubMission())
		{
			if(Game.spChristmasMainMCheck.activeSelf)
				GLOBAL_SM.bChristmas_InGame = true;
		}
	}

	public bool isComboSubMission()
	{
		// A target counts as set only when it is greater than zero.
		return ((GLOBAL_SM.n_Christmas_Sub_Combo > 0) && (GLOBAL_SM.n_Christmas_Sub_Combo != 0));
	}
	public bool isStarSubMission()
	{
		return ((GLOBAL_SM.n_Christmas_Sub_Star > 0) && (GLOBAL_SM.n_Christmas_Sub_Star != 0));
	}
}
