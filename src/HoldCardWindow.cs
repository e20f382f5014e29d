/*
 * Holds one HoldArea per slot and answers whether any slot can take a card and where it is.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

using System;

using System.Timers;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HoldCardWindow:tk2dSprite
{
	public  List<HoldArea> m_holdAreaArr = new List<HoldArea>();
	

	public HoldCardWindow()
	{
		for(int i = 0; i < GameCommon.HOLD_AREA_TOTAL_NUM; i++)
		{
			// Area ids start at 1.
			int _areaid = i+ 1;
			HoldArea _holdArea = new HoldArea(_areaid);
			m_holdAreaArr.Add(_holdArea);
		}
	}
	
	
	
	public void init()
	{
		for(int i = 0; i < GameCommon.HOLD_AREA_TOTAL_NUM; i++)
		{
			if(!ReferenceEquals(m_holdAreaArr[i], null))
			{
				m_holdAreaArr[i].init();
			}
		} 
		
	}
	
	
	
	/// <summary>
	/// A slot counts if it is free or holds a card marked removeable.
	/// </summary>
	public bool isUseableHoldCard()
	{
		for(int i= 0; i < m_holdAreaArr.Count; i++)
		{
		
			if(m_holdAreaArr[i].m_isUseAble)
			{	
				return true;
			}else{
				if(m_holdAreaArr[i].m_holdCard!=null)
				{
					if(m_holdAreaArr[i].m_holdCard.m_isremoveable)
						return true;
				}
			}		
		}
		
		return false;
	}

	
	
	public Vector2 getUseableHoldcardPos()
	{
		// Uses the same test as isUseableHoldCard but searches from the last slot back. It returns
		// the slot's position plus this window's, 50 units lower, or (0,0) if none qualifies.
		for(int i= m_holdAreaArr.Count-1; i >=0;i--)
		{
			
			if(m_holdAreaArr[i].m_isUseAble)
			{	
				return new Vector2(m_holdAreaArr[i].transform.position.x+ this.transform.position.x, m_holdAreaArr[i].transform.position.y+ this.transform.position.y -50);
			}else{
				if(m_holdAreaArr[i].m_holdCard!=null)
				{
					if(m_holdAreaArr[i].m_holdCard.m_isremoveable)
						return new Vector2(m_holdAreaArr[i].transform.position.x+ this.transform.position.x, m_holdAreaArr[i].transform.position.y+ this.transform.position.y -50);
				}
			}
		}
		return new Vector2(0,0);
	}
}
