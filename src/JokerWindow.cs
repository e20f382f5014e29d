/*
 * Controls the buy-joker button and puts a bought joker on the board, one purchase per init.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

using System;

using System.Timers;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using game.define;
 
//조커카드 도움말 버튼에서 처리 

public class JokerWindow:tk2dSprite
{
	public GameObject btn_buyjoker;
	public int		m_buyLimit;
	int			m_price;
	
	
	public JokerWindow()
	{
	}
	
	
	public void init()
	{
		if(btn_buyjoker == null)
		{
			// The button is looked up by name only when it was not assigned.
			btn_buyjoker = GameObject.Find("help_jokerplus");
		}
		btn_buyjoker.SetActive(false);
		
		m_buyLimit = 1;
	}



	public void JokerBuyBtnSetting(bool _btnvisible)
	{
		
		if(m_buyLimit > 0 && _btnvisible)
		{
		   // spJoker2 may be null; otherwise both jokers must be inactive before the button shows.
		   if(Game.spJoker2 ==null)
		   {
		   		if(!Game.spJoker.activeSelf)
		   		{
					btn_buyjoker.SetActive(true);	   	
		   		}
		   }else{
		   		if(!Game.spJoker.activeSelf&& !Game.spJoker2.activeSelf)
		   		{
					btn_buyjoker.SetActive(true);					
		   		}
		   }
			
		}else{
			btn_buyjoker.SetActive(false);
		}
	}
	
	
	
	
	/// <summary>
	/// Uses up the purchase, hides the button and puts the joker at its UI-dependent spot with
	/// rotation reset.
	/// </summary>
	public void ClickBuy()
	{
		
		Game.C_jokerCard.reinit();
		
		m_buyLimit--;
		
		JokerBuyBtnSetting(false);
		
		Game.spJoker.SetActive(true);
		if(CONST_VALUE.UI_UX_CHANGE)
		{
			Game.spJoker.transform.position = new Vector3(Screen.width /2 + 165 * CONST_VALUE.SCALE_X, 50 * CONST_VALUE.SCALE_Y , -10);
		}else{
			Game.spJoker.transform.position = new Vector3(Screen.width /2 + 245 * CONST_VALUE.SCALE_X, 50 * CONST_VALUE.SCALE_Y , -10);
		}
		Game.spJoker.transform.rotation = Quaternion.Euler(0, 0, 0);

	}

	/// <summary>
	/// Same bookkeeping as ClickBuy with a sound, but the joker is not moved.
	/// </summary>
	void exchangeComplete()
	{
		Game.C_jokerCard.reinit();
		
		m_buyLimit--;
		
		JokerBuyBtnSetting(false);
		
		if(GLOBAL_SM.EFF_ON)
		{
			AudioController.Play(SOUND_TYPE.INGAME_EFF25);
		}
		
	}
	
	

}
