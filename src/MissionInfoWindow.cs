using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

using System;

using System.Timers;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using game.define;

//미션 카드데이터 연출

public class  MissionInfoWindow:tk2dSprite
{
	GameObject 	C_timeMission;
	public GameObject	C_comboMission;
	public GameObject	C_cardMission;

	
	List<int> m_missionData;
	
	public System.Timers.Timer	m_timer;
	
	int	m_time;
	
	
	public delegate void 	missionFaildeleget();
	public event 		missionFaildeleget missionFailEvent;
	
	/// <summary>
	/// These paths are resolved once, at construction, and the scene objects must already exist.
	/// </summary>
	public MissionInfoWindow()
	{			
		C_cardMission = GameObject.Find("board_mission/01/icon_crown");
		C_timeMission = GameObject.Find("board_mission/02/icon_time");	
		C_comboMission = GameObject.Find("board_mission/02/icon_cards");	
	}
	
	
	public void init (List<int> _missionData)
	{
		m_missionData = _missionData;
	
		remainMissionCardDisPlay();
		startTimer();
	}
	
	
	/// <summary>
	/// A time goal counts down once a second from its seconds; a later init (a continue) goes on
	/// from what is left. The timer's thread only hands each tick to the frame loop.
	/// </summary>
	void startTimer()
	{
		if(!isTimeMission())
			return;
		if(m_time <= 0)
			m_time = m_missionData[GameCommon.MISSION_TYPE_TIME];
		if(m_timer == null)
		{
			System.Threading.SynchronizationContext frameLoop = System.Threading.SynchronizationContext.Current;
			m_timer = new System.Timers.Timer(1000);
			m_timer.Elapsed += (sender, e) => frameLoop.Post(_ => tick(), null);
		}
		m_timer.Start();
	}
	
	
	/// <summary>
	/// Only the level's current window counts (a new one is made with new, so it is compared by
	/// reference), and only while the level is played: a cleared level stops it. At zero the timer
	/// stops and the fail is raised once.
	/// </summary>
	void tick()
	{
		if(!ReferenceEquals(Game.C_missionInfoWindow, this) || Game.b_finish)
		{
			pauseTimer();
			return;
		}
		if(!m_timer.Enabled || GAME_STATE.CURRENT_STATE != GAME_STATE.GAME_START)
			return;
		
		m_time--;
		Game.spSubMCount.GetComponentInChildren<UILabel>().text = c_util.parseMinSec(m_time, true);
		if(m_time <= 0)
		{
			pauseTimer();
			if(missionFailEvent != null)
				missionFailEvent();
		}
	}
	
	
	/// <summary>
	/// When CheckMissionCard returns 0, the main check turns on, and the time icon too if a time
	/// goal is set. The label always shows the current count.
	/// </summary>
	void remainMissionCardDisPlay()
	{
		if(Game.s_util.CheckMissionCard()==0)
		{
			if(m_missionData[GameCommon.MISSION_TYPE_TIME] != 0)
			{
				C_timeMission.SetActive(true);
			}
		}
		
		if(Game.s_util.CheckMissionCard()==0)
			Game.spMainMCheck.SetActive(true);
	
		if(Game.spMainMCount != null)
			Game.spMainMCount.GetComponentInChildren<UILabel>().text = Game.s_util.CheckMissionCard().ToString();

	}
	
	
	/// <summary>
	/// Safe before any timer exists. It stops only a running timer.
	/// </summary>
	public void pauseTimer()
	{
		if(m_timer == null)
			return;
		if (m_timer.Enabled)
		{
			m_timer.Stop();
		}
		
	}
	
	
	
	/// <summary>
	/// True when there is no combo goal or when the best combo meets it. The sound plays only the
	/// first time the sub check is shown.
	/// </summary>
	public bool checkMissionSuccess()
	{
		
		remainMissionCardDisPlay();
		
		Game.C_SubMissionInfoWindow.checkSubMissionSuccess();
		
		if(isComboMission())
		{
			if(m_missionData[GameCommon.MISSION_TYPE_COMBO] <= Game.C_gameData.m_bestCombo)
			{
				if(!Game.spSubMCheck.activeSelf)
				{
					if(GLOBAL_SM.EFF_ON)
					{
						AudioController.Play(SOUND_TYPE.INGAME_EFF5);
					}
					Game.spSubMCheck.SetActive(true);
				}
				
				return true;
				
			}
			
		}else{
			
			return true;
		}
		
		return false;
		
	}
	
	
	
	/// <summary>
	/// Order is time, combo, main. Both sub entries read the same spSubMCheck, and a goal of 0
	/// reports false.
	/// </summary>
	public List<bool> getMissionState()
	{
		List<bool>  _state = new List<bool>();
		
		
		if(GLOBAL_SM.n_missionTime != 0)
		{
			_state.Add(Game.spSubMCheck.activeSelf);
		}else{
			_state.Add(false);
		}
		
		if(GLOBAL_SM.n_missionCombo != 0)
		{
			_state.Add(Game.spSubMCheck.activeSelf);
		}else{
			_state.Add(false);
		}
		
		_state.Add(Game.spMainMCheck.activeSelf);
		
		return _state;
	}
	
	
	public void missionStateUpdate()
	{
		List<bool>  _state = getMissionState();
	}
	
	
	public bool isTimeMission()
	{
		if(m_missionData!=null && m_missionData.Count > GameCommon.MISSION_TYPE_TIME)
		{
			return (m_missionData[GameCommon.MISSION_TYPE_TIME] != 0);
		}
		
		return false;
	}
	
	
	public bool isComboMission()
	{
		if(m_missionData!=null && m_missionData.Count > GameCommon.MISSION_TYPE_COMBO)
		{
			return m_missionData[GameCommon.MISSION_TYPE_COMBO] != 0;
		}
		
		return false;
	}
	
}
