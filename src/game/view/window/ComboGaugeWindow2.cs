/*
 * Counts consecutive combos and keeps a reward count derived from _goalCombo. At each nonzero
 * multiple of _goalCombo, it fetches that many timer-eligible cards from SolitaireUtil. _goalCombo
 * is public and must be positive before comboStateSetting runs, since the modulo divides by it.
 */
using UnityEngine;
using System.Collections.Generic;
using game;

namespace game.view.window
{
	public class ComboGaugeWindow2 : tk2dSprite 
	{
		public int			_goalCombo;
		private int			_combo;
		
		private tk2dSprite		_gaugeDisObj;
		
		private int				_reawrdCount;
	    
	    private double	_throwTime;
		
		private List<CardData>	_tiemrCardList = new List<CardData>();

	    // コンストラクタ
	    public ComboGaugeWindow2()
		{
	    }
	    
	    //계산하여 이펙트 호출까지만 처리
		public void comboStateSetting( bool _isaddcombo )
		{
			if( _isaddcombo == true )
			{
				_combo++;
			}
			else
			{
				_combo = 0;
			}
			
			// With a goal of 5, combo 10 gives a reward of 2 and fetches cards. Combo 7 gives
			// 7/5+1 = 2, the next reward level.
			if( _combo%_goalCombo == 0 && _combo != 0 )
			{
				_reawrdCount = _combo/_goalCombo;
				
				goal();
			}
			else
			{
				_reawrdCount = _combo/_goalCombo+1;
			}
		}

		private void goal()
		{
			comboeffect();
		}
		
		private void comboeffect()
		{
			_tiemrCardList = getTimerCard(_reawrdCount);
		}
		
		//시간 부여
		private void addTimerCard()
		{
			for( int i=0; i<_tiemrCardList.Count; i++ )
			{
				// Applies TimerCardSetting(true) to each card in the list fetched at the last
				// goal.
				_tiemrCardList[i].TimerCardSetting(true);
			}
		}
		
		//시간부여 카드 대상을 호출
		private List<CardData> getTimerCard(int _count)
		{
			
			return SolitaireUtil.getTimerAbleCardList(_count, false);
		}
	    
	}//class end
}
