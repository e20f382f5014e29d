/*
 * Counts consecutive combos against a goal of 5 and shows the count as a gauge sprite's fill
 * amount. init must run first, because it finds the gauge and reward text objects by name.
 */
using UnityEngine;

namespace game.view.window
{
	public class ComboGaugeWindow : tk2dSprite 
	{
		private int 			_goalCombo;
		private int				_combo;
		
		private GameObject		_gauge;
		private GameObject		_rewardtext;

	    // コンストラクタ
	    public ComboGaugeWindow()
		{
	    }
	    
	    public void init()
		{
			_combo		= 0;
			_goalCombo	= 5;
			
			imgSetting();
			gageSetting();
	    }
		
		private void imgSetting()
		{
			_gauge			= GameObject.Find("clip_combogauge");
			_gauge.GetComponentInChildren<UISprite>().fillAmount = 0.1f;
			_rewardtext		= GameObject.Find("txt_count");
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
			
			gageSetting(true);
			
			// gageSetting runs before this check, so at combo 5 the fill wraps to 0.1 and the
			// counter then resets to 0.
			if( _combo == _goalCombo )
			{
				goal();
			}
		}
		//카드 보상에 따른 표시기 이미지 변경처리
		public void rewardCountTxtSetting( int _rewardCount )
		{
			_rewardtext.GetComponent<UISprite>().spriteName = "txt_number_" + _rewardCount.ToString();
		}
		
		private void goal()
		{
			_combo = 0;
		}
		
		private void gageSetting( bool _istween=false )
		{
			
			// The fill is combo/goal plus 0.1, so 3 of 5 gives 0.7 and 4 of 5 gives 0.9. Any value
			// above 1 wraps back to 0.1.
			float _per		= (float)_combo/(float)_goalCombo;
			_per += 0.1f;
			
			if( _per > 1 )	_per = 0.1f;
			
			_gauge.GetComponentInChildren<UISprite>().fillAmount = _per;
		}
		
		
	    
	}//class end
}
