/*
 * Counts the combo, raises a rabbit gauge one step per combo and, each time the combo hits a
 * multiple of the goal, throws clocks from a fixed point onto picked board cards.
 * comboStateSetting is the per-move entry: it updates the combo, moves the gauge through
 * rabitFrameSetting and rabitTween, and on a goal runs comboeffect, which starts one HOTween
 * sequence per picked card. Each sequence ends in testComplete, which calls addTimerCard.
 * jumpRabit later removes the rabbit and resets the gauge. init must run first, since every combo
 * check divides by the goal of 5 it sets.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

using System;

using System.Timers;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using game.define;

//콤보를 토끼 프레임 조절및 목표 콤보달성시 보상 카드 선택 및 타임카드 연출
public class ComboRabitWindow:tk2dSprite
{
	int	_goalCombo;

	int 	_combo;

	public GameObject _gaugeDisObj;
	public GameObject _comboRabit;
	public GameObject _comboClock;
	
	List<CardData> _tiemrCardList = new List<CardData>();
	int _rewardCount;
	
	tk2dSpriteAnimator _rabitAni;
	public HOTween _rabitTween;
	
	/// <summary>
	/// Start of every throw, worked out once from screen width and scale when the object is made;
	/// it equals the clock's start position under UI_UX_CHANGE.
	/// </summary>
	Vector2 THROW_POINT = new Vector2(Screen.width / 2 - 395 * CONST_VALUE.SCALE_X, 50 * CONST_VALUE.SCALE_Y);
	/// <summary>
	/// Zero makes throwTween skip the flight and mark the cards at once.
	/// </summary>
	float _throwTime;
	public void init()
	{
		_combo = 0;
		_rewardCount = 1;		
		_goalCombo = 5;
		_throwTime = 0.3f;
		imgSetting();
		rabitFrameSetting();
		txtSetting();
	}
	
	void imgSetting()
	{
		_gaugeDisObj = GameObject.Find("Rabit");
	}
	
	
	/// <summary>
	/// True adds one to the combo, false resets it. With goal 5, combo 10 is a goal: _rewardCount
	/// becomes 2 and two clocks are thrown. Combo 7 sets it to 2 as the reward for the next goal.
	/// </summary>
	public void comboStateSetting(bool _isaddcombo)
	{		
		if(_isaddcombo)
		{
			_combo++;
			
		}else{
			_combo = 0;
		} 
		
		
		if(_combo % _goalCombo == 0 && _combo != 0)
		{
			rabitFrameSetting(true);	

			//보상획득 이펙트 연출
			_rewardCount = (_combo / _goalCombo);
			goal();	
		}
		else {
			
			rabitFrameSetting();	
			_rewardCount = (_combo / _goalCombo) +1;	
		}
		
		txtSetting();
	}
	
	
	void txtSetting()
	{
		// Always shows the next goal's reward: at combo 5 _rewardCount is 1, so 2 is shown; at
		// combo 7 it is already 2.
		if(_combo % _goalCombo == 0 && _combo != 0)
		{
			Game.C_comboGaugeWindow.rewardCountTxtSetting(_rewardCount+1);
		}
		else
		{
			Game.C_comboGaugeWindow.rewardCountTxtSetting(_rewardCount);
		}
	}
	
	void goal()
	{
		comboeffect();
		
	}
	
	
	
	
	
	void comboeffect()
	{
	
		// No clocks are thrown and no rabbit appears when CheckMissionCard returns 0.
		if(Game.s_util.CheckMissionCard()==0)
			return;
	
		_tiemrCardList = getTimerCard(_rewardCount);
		
		//던지는 이펙트 연출 
		if(_tiemrCardList.Count >0 )
		{
			throwEffect();
		}
		
		// Created once and kept until jumpRabit removes it and clears the field.
		if(_comboRabit==null)
		{
			_comboRabit = new GameObject();
			_comboRabit = c_util.LoadCardAniPrefab("tk2dCamera", "InGame/tk2d/combo_rabit","tk2dCamera");
			_comboRabit.SetActive(true);
			if(CONST_VALUE.UI_UX_CHANGE)
			{
				_comboRabit.transform.localPosition = new Vector3(100, 113, 10);
			}else{
				_comboRabit.transform.localPosition = new Vector3(923, 113, 10);
			}
			
			_comboRabit.name = "comboRabit";
		}
		
	}
	
	
	Sequence sequence;
	
	/// <summary>
	/// The sound plays once per batch, and each card gets its own pooled ThrowObject and tween.
	/// </summary>
	void throwEffect()
	{		
		c_util.G_LOG(" throwEffect ");
		if(_tiemrCardList.Count >0 && GLOBAL_SM.EFF_ON)
		{
			AudioController.Play(SOUND_TYPE.INGAME_EFF29);
		}
	
		for(int i =0; i < _tiemrCardList.Count; i++)
		{
			ThrowObject _throwObj =	Game.C_poolManager.getThrowObj();			
			
			throwTween(_throwObj, _tiemrCardList[i]);	
		}
	}
	
	
	void throwTween(ThrowObject _throwObj, CardData _target)
	{
		// Index into both spMapCards and m_card, used for the target position and the flag set at
		// the end.
		int i = Game.getcard(_target.m_posX, _target.m_posY, _target.m_posZ);
		
		Vector2 _targetPos = new Vector2(Game.spMapCards[i].transform.localPosition.x, Game.spMapCards[i].transform.localPosition.y);
		
		_throwObj.setUseAble(true);
		_throwObj.setUseAble(false);
		
		//연출이 비활성화 경우
		if(_throwTime ==0)
		{
			throwaddfun(_throwObj);
			return;
		}
		float totalm = Vector2.Distance(THROW_POINT, _targetPos);
		float time = totalm /1000f+_throwTime;
		
		float x = Mathf.Abs(_targetPos.x - THROW_POINT.x);
		float y = Mathf.Abs(_targetPos.y - THROW_POINT.y);

		_target.m_isComboRabit = true;
		Vector2 _middleNode;
		
		// Start and target go to gettrianglePoint in opposite order under UI_UX_CHANGE, where the
		// clock starts on the other side.
		if(CONST_VALUE.UI_UX_CHANGE)
		{ 
			_middleNode = c_util.gettrianglePoint(_targetPos, THROW_POINT, _target);
		}else{
			_middleNode = c_util.gettrianglePoint(THROW_POINT, _targetPos, _target);
		}
		
		_comboClock = c_util.LoadCardAniPrefab("tk2dCamera", "InGame/tk2d/clock_rabit","tk2dCamera");
		_comboClock.SetActive(true);
		if(CONST_VALUE.UI_UX_CHANGE)
		{
			_comboClock.transform.localPosition = new Vector3(Screen.width / 2 - 395 * CONST_VALUE.SCALE_X, 50 * CONST_VALUE.SCALE_Y, -550 * CONST_VALUE.SCALE_X);
		}else{
			_comboClock.transform.localPosition = new Vector3(Screen.width / 2 + 395 * CONST_VALUE.SCALE_X, 50 * CONST_VALUE.SCALE_Y, -550 * CONST_VALUE.SCALE_X);
		}
		
		_comboClock.name = Game.spMapCards[i].name +"comboRabitClock";

		c_util.G_LOG(" xxx  "+ Game.spMapCards[i].transform.localPosition.x +"  yyy  "+Game.spMapCards[i].transform.localPosition.y +"  zzz  "+Game.spMapCards[i].transform.localPosition.z);
		
		float _middleHeight = _middleNode.y;
		
		// Keeps the arc's top inside the screen.
		if(_middleHeight > CONST_VALUE.Screen_height)
		{
			_middleHeight = CONST_VALUE.Screen_height - _comboClock.transform.localScale.y*38;
		}
		
		
		// Runs once: to the middle point, then to the card, each leg taking 0.7 of Game.moveSpeed.
		// The second leg passes the clock to removeClock.
		SequenceParms _parms = new SequenceParms();
		   _parms.Loops(1);
		    	_parms.OnComplete(new TweenDelegate.TweenCallback(testComplete));
					   
		sequence = new Sequence(_parms);

		sequence.Append(HOTween.To(_comboClock.transform, Game.moveSpeed*0.7f, new TweenParms()
			.Prop("position", new Vector3(_middleNode.x, _middleHeight, _comboClock.transform.localPosition.z - 50))
			
		));	
		
		
		sequence.Append(HOTween.To(_comboClock.transform, Game.moveSpeed*0.7f, new TweenParms()
			.Prop("position", new Vector3(Game.spMapCards[i].transform.localPosition.x, Game.spMapCards[i].transform.localPosition.y, -550 * CONST_VALUE.SCALE_X))
			.OnComplete(removeClock, _comboClock)
			
		));	
		

		sequence.Play(); 

		Game.m_card[i].m_isTimerCardData = true;
		
	}
	
	
	public float mathtest(Vector3 _atest, Vector3 _btest)
	{		
		float x = _btest.x - _atest.x;
		
		float y = _btest.y - _atest.y;		
				
		float time = Mathf.Sqrt(Mathf.Pow(x,2) + Mathf.Pow(y,2)) *0.7f;
		
		return time;		
	}
	
		
	public void testComplete()
	{				
		addTimerCard();

	}
	
	
	
	public void throwaddfun(ThrowObject _throwObj)
	{
		_throwObj.setUseAble(true);
		addTimerCard();		
	}
		
	
	/// <summary>
	/// Only t/d and s are read. With s 2, t/d of 0.25 gives -0.125, 0.5 gives 0 and 1 gives 1.
	/// </summary>
	public float easeThrow(float t, float b, float c, float d, float s = 2.0f) {
        float tr = (t / d);
        return (s * tr - s + 1) * tr;
    }
	
	
	
	/// <summary>
	/// Marks every card in the list, so each finished sequence sets all of them again.
	/// </summary>
	void addTimerCard()
	{
		c_util.G_LOG(" addTimerCard ");	
		
		for(int i=0; i< _tiemrCardList.Count;i++)
		{
			_tiemrCardList[i].TimerCardSetting(true);
			
		}
	}
	
	
	void rabitFrameSetting(bool _isplay = false)
	{
		if(_isplay)
		{
			float _comboFrame = _combo %_goalCombo;		
			rabitTween(_comboFrame);
		}else{
			float _comboFrame = _combo %_goalCombo;		
			rabitTween(_comboFrame);
		}
	}


	/// <summary>
	/// The parameter is the step within the goal and hides the field. Step 0 parks the gauge at y
	/// -370. Any other step lifts it 46 units (23 under UI_UX_CHANGE) above where it is, so combos
	/// 1 to 4 climb and combo 5 drops it.
	/// </summary>
	void rabitTween(float _combo)
	{
		
		float _atestPos = _gaugeDisObj.transform.localPosition.y +46;
		
		if(CONST_VALUE.UI_UX_CHANGE)
		{
			_atestPos = _gaugeDisObj.transform.localPosition.y + 23;
		}
		
		if(_rabitTween)
		{
			_gaugeDisObj.SetActive(false);
		}
		
		
		if(_combo ==0)
		{
			_gaugeDisObj.transform.localPosition = new Vector3(_gaugeDisObj.transform.localPosition.x,  - 370 ,_gaugeDisObj.transform.localPosition.z);
		}
		else{
			_gaugeDisObj.transform.localPosition = new Vector3(_gaugeDisObj.transform.localPosition.x, _atestPos,_gaugeDisObj.transform.localPosition.z);
		}
		
	}



	/// <summary>
	/// Retries with the flag true only when false gives no cards; the result may still be empty.
	/// </summary>
	List<CardData> getTimerCard(int _count)
	{
		c_util.G_LOG("   ComboRabitWindow  getTimerCard  "+_count);
		
		List<CardData> _resultList = SolitaireUtil.getTimerAbleCardList(_count, false);
		
		if(_resultList.Count ==0)
		{
			_resultList = SolitaireUtil.getTimerAbleCardList(_count, true);
			
		}	
		
		c_util.G_LOG (" resultlist  "+_resultList);
		
		for(int i =0; i < _resultList.Count; i++)
		{
			c_util.G_LOG ("  resultlist  "+_resultList[i].m_posX +"   y  "+_resultList[i].m_posY +"  zz  "+_resultList[i].m_posZ +" value   "+_resultList[i].m_value);
			
		}
		return _resultList; 
	}

	
	public void jumpRabit()
	{
		c_util.RemoveSprite(_comboRabit);
		_comboRabit = null;
		
		if(_gaugeDisObj!=null)
		{
			_gaugeDisObj.SetActive(true);
			_gaugeDisObj.transform.localPosition = new Vector3(_gaugeDisObj.transform.localPosition.x, - 370 ,_gaugeDisObj.transform.localPosition.z);
		}
		
		Game.b_comboRabit = false;
	}
	
	
	/// <summary>
	/// The clock arrives as the first parms entry given to OnComplete, so each throw removes its
	/// own clock even after the field is overwritten.
	/// </summary>
	public void removeClock(TweenEvent data)
	{
		GameObject _comboClock = (GameObject)((object[])data.parms)[0];			
		
		c_util.G_LOG (" _comboClock  "+_comboClock);
		if(_comboClock !=null)
		{	
			c_util.G_LOG(" _comboClock.name "+_comboClock.name);
			_comboClock.GetComponentInChildren<tk2dSprite>().color = new Color(1f,1f,1f,0f);
		
			c_util.RemoveSprite(_comboClock);
		}
		
	}
}
