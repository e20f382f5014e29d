/*
 * Plays the combo UI and milestone text animations from the current combo, with sounds, and
 * records the highest combo seen. setComboText runs the steps in order. Animation user events
 * update the count label and remove each effect when it ends.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

using System;

using System.Timers;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using SmoothMoves;

using game.define;

//콤보 텍스트 컨드롤
public class ComboTextSystem :MonoBehaviour
{
	int		_comboCount;
	
	public List<GameObject> UIComboAniPrefab;	
	public List<BoneAnimation> _UIComboAni;
	
	public GameObject		TextComboAniPrefab;
	public BoneAnimation	_TextComboAni;
	
	int n_comboEffectKind = 2;

	
	public ComboTextSystem()
	{
		_comboCount = 0;
		
		UIComboAniPrefab = new List<GameObject>();
		_UIComboAni = new List<BoneAnimation>();
		
		TextComboAniPrefab = null;
		_TextComboAni = null;		
	}
	
	
	public void init(int _combo)
	{
		// UITextEffect overwrites this from Game.C_gameData before it is used.
		_comboCount = _combo;
	}
	

	
	public void setComboText()
	{
		
		UITextEffect();
		PlayTextEffect();
		
		TextEffectSound();
		
		ComboCountMax();
		
	}
	
	
	
	public void UITextEffect() 
	{
		_comboCount = Game.C_gameData.getcombo();
		
		if (_comboCount > 0)
		{
			// Both lists must be empty here, because the loop below reads back each new entry at
			// index i.
			RemoveUIEffect();
			
			for (int i = 0; i < n_comboEffectKind; i++)
			{
				UIComboAniPrefab.Add(c_util.LoadSmoothMoves("e_combo_ui"));
				if(CONST_VALUE.UI_UX_CHANGE)
				{
					UIComboAniPrefab[i].transform.parent = Game.spComboText.transform;
				
				}
				UIComboAniPrefab[i].transform.localScale = new Vector3(1,1,1);
				
				
				
				_UIComboAni.Add(UIComboAniPrefab[i].GetComponent<BoneAnimation>());

				_UIComboAni[i].name = "e_combo_txt___"+i;
				
				
				// Entry 0 plays the text animation. Entry 1 plays the light animation and carries
				// the event handlers.
				switch(i)
				{
					case 0:
					if(CONST_VALUE.UI_UX_CHANGE)
					{
						UIComboAniPrefab[i].transform.localPosition = new Vector3(417, 270, -7);
					}else{
						UIComboAniPrefab[i].transform.localPosition = new Vector3(CONST_VALUE.Screen_width - 69 - CONST_VALUE.FIX_X /2, CONST_VALUE.Screen_height - CONST_VALUE.SCALE_Y * 70, -7);
					}
					_UIComboAni[i].CrossFade("combo_txt_ani");
					break;
					case 1:
						if(CONST_VALUE.UI_UX_CHANGE)
						{
							UIComboAniPrefab[i].transform.localPosition = new Vector3(417, 230, -7);
						}else{
							UIComboAniPrefab[i].transform.localPosition = new Vector3(CONST_VALUE.Screen_width - 69 - CONST_VALUE.FIX_X /2, CONST_VALUE.Screen_height - CONST_VALUE.SCALE_Y * 70, -70);
						}
					_UIComboAni[i].CrossFade("combo_light_ani");
					_UIComboAni[i].RegisterUserTriggerDelegate(LiveUserTrigger1);
					_UIComboAni[i].RegisterColliderTriggerDelegate(LiveColliderTrigger);
					break;
				}
				
			}	
		}
	}
	
	public void RemoveUIEffect()
	{
		for(int i=0; i<UIComboAniPrefab.Count; i++)
		{
			if(UIComboAniPrefab[i]!=null)
			{
				GameObject.DestroyObject(_UIComboAni[i]);
				c_util.RemoveSprite(UIComboAniPrefab[i]);
			}
		}
		_UIComboAni.Clear();
		UIComboAniPrefab.Clear();	
	}
	
	
	public void PlayTextEffect()	
	{
		
		RemoveTextEffect();
		

		string _effecttxt = "combo_good";

		switch(_comboCount)
		{
			// Combo 0 writes the label at once, since no animation is played to send the
			// "combo_count" event.
			case 0:		//텍스트 없이 숫자만 표시하는 이펙트
				Game.spComboCountText.GetComponentInChildren<UILabel>().text = _comboCount.ToString();

				break;
			case 5:
				_effecttxt = "combo_good";
				break;
			case 10:
				_effecttxt = "combo_great";
				break;
			case 15:
				_effecttxt = "combo_wonderful";
				break;
			case 20:
				_effecttxt = "combo_marvelous";
				break;
			case 25:
				_effecttxt = "combo_unbelievable";
				break;
		}

		// Only combos 5, 10, 15, 20 and 25 pass, and each has its own name above.
		if(_comboCount %5 ==0 && _comboCount<30 && _comboCount>0)
		{
			TextComboAniPrefab = c_util.LoadSmoothMoves("e_combo");
			_TextComboAni = TextComboAniPrefab.GetComponent<BoneAnimation>();
			_TextComboAni.CrossFade(_effecttxt);
			_TextComboAni.transform.localPosition = new Vector3(CONST_VALUE.Screen_width/2, CONST_VALUE.Screen_height/2, -800.5f);
				
			_TextComboAni.RegisterUserTriggerDelegate(LiveUserTrigger1);
			_TextComboAni.RegisterColliderTriggerDelegate(LiveColliderTrigger);
		}
	}
	
	public void RemoveTextEffect()
	{
		if(TextComboAniPrefab!=null)
		{
			GameObject.DestroyObject(_TextComboAni);
			c_util.RemoveSprite(TextComboAniPrefab);
		}
		TextComboAniPrefab = null;
		_TextComboAni = null;
	}
	
	public void LiveColliderTrigger(ColliderTriggerEvent ctEvent)
	{
		c_util.G_LOG("  ctEvent.tag  "+ctEvent.tag);
		if (ctEvent.tag == "Attack")
		{
			c_util.G_LOG(" Attack ");
			if (ctEvent.triggerType == ColliderTriggerEvent.TRIGGER_TYPE.Enter)
			{
				
			}
		}
	}
	
	
	
	/// <summary>
	/// "combo_count" sets the label from the animation's timing; the two end tags free their
	/// effects.
	/// </summary>
	public void LiveUserTrigger1(UserTriggerEvent utEvent)
	{
		c_util.G_LOG(" utEvent.tag  LiveUserTrigger3  "+utEvent.tag);
		if(utEvent.tag == "combo_count")
		{
			Game.spComboCountText.GetComponentInChildren<UILabel>().text = _comboCount.ToString();
		}
		if(utEvent.tag== "combo_count_end")
		{
			RemoveUIEffect();
		}
		if(utEvent.tag== "text_end")
		{
			RemoveTextEffect();
		}
	}
	
	
	public void TextEffectSound()//콤보 이펙트 사운드 연출데이터
	{
		// Each milestone from 5 to 25 has its own sound, played only when effects are on.
		switch(_comboCount)
		{
			case 5:
				if(GLOBAL_SM.EFF_ON)
				{
					AudioController.Play(SOUND_TYPE.COMBO_EFF1);
				}			
				break;
			case 10:
				if(GLOBAL_SM.EFF_ON)
				{
					AudioController.Play(SOUND_TYPE.COMBO_EFF2);
				}	
				break;
			case 15:
				if(GLOBAL_SM.EFF_ON)
				{
					AudioController.Play(SOUND_TYPE.COMBO_EFF3);
				}	
				break;
			case 20:
				if(GLOBAL_SM.EFF_ON)
				{
					AudioController.Play(SOUND_TYPE.COMBO_EFF4);
				}
				break;
			case 25:
				if(GLOBAL_SM.EFF_ON)
				{
					AudioController.Play(SOUND_TYPE.COMBO_EFF5);
				}	
				break;			
		}
	}
	 
	
	public void ComboCountMax()
	{
		if(GLOBAL_SM.TextComboMaxCount < _comboCount)
		GLOBAL_SM.TextComboMaxCount = _comboCount;
	
	}
}
