/*
 * Awards the bonus for leftover jokers one card at a time. effectSetting resets the score and
 * calls play. For count 2, play takes the second joker first and adds 500 points. It tweens the
 * joker to the board centre, then asks the Game component under "tk2dCamera" to call back later.
 * After 0.5 s cardEffect shows the label and a finish animation. Then either play repeats, or
 * textmoveEffect flies the label to the score, after which the sprites are removed and the total
 * is added. setScoreText must run before textmoveEffect, because it creates the label that
 * textmoveEffect moves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using SmoothMoves;

public class RemainJokerEffect : tk2dSprite {

	public GameObject m_spJoker;
	public JokerCard m_fljokerCard;		//조커 플레이 애니
	private GameObject m_flnumbereffect;	//남은 조커 추가 점수 계산 숫자
	/// <summary>
	/// Accumulates 500 per joker in one run and is reset only by effectSetting.
	/// </summary>
	private int m_score;
	/// <summary>
	/// Counts down as each joker is handled. play selects a joker by the value it had before the
	/// decrement.
	/// </summary>
	private int m_count;		//남은 조커 갯수
	
	public GameObject RemainJokerAniPrefab = null;
	public BoneAnimation _RemainJokerAni;
	
	
	public void effectSetting(int _count)
	{
		m_score = 0;
		m_count = _count;
		
		play();
	}
	
	public void play()
	{
		// A count other than 1 or 2 keeps the previously chosen joker and sprite.
		if(m_count == 1)
		{
			m_fljokerCard = Game.C_jokerCard;
			m_spJoker = Game.spJoker;
		}
		else if(m_count == 2)
		{
			m_fljokerCard = Game.C_jokerCard2;
			m_spJoker = Game.spJoker2;																				
		}
		
		float fTime = 0.5f;
		
		//rotation 초기화
		
		if(m_spJoker != null)
		{
			m_spJoker.transform.rotation = Quaternion.Euler (new Vector3 (0f, 0f, 0f));
		}
		
		// 남은 갯수 체크
		m_count = m_count -1;
												
		GameObject CameraObj = GameObject.Find("tk2dCamera");
		if(m_count > 0)
		{
					
			CameraObj.GetComponentInChildren<Game>().WaitRemainJokerPlayEffect(fTime + 0.7f);
		}
		else
		{
			CameraObj.GetComponentInChildren<Game>().WaitRemainJokerTextMoveEffect(1.8f);
		}
		// 스코어 계산
		m_score += 500;
		
												
		//스코어 처리
		if(null !=  m_spJoker)
		{
			// Target y is two card heights plus START_POS_Y plus four vertical gaps, at z -50. The
			// old layout shifts x by 80 scaled units. The rotation is relative, adding nearly a
			// full turn.
			if (game.define.CONST_VALUE.UI_UX_CHANGE)
			{
				HOTween.To(m_spJoker.transform, fTime, new TweenParms().Prop("position", new Vector3(Screen.width / 2 , CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y * 2 + CardCommon.START_POS_Y * game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_SPACE_HEIGHT  * game.define.CONST_VALUE.SCALE_Y *4, -50))
				.Prop ("rotation", Quaternion.Euler (new Vector3 (0f, 0f, 359f)), true));
			}
			else
			{
				HOTween.To(m_spJoker.transform, fTime, new TweenParms().Prop("position", new Vector3(Screen.width / 2 + 80f * game.define.CONST_VALUE.SCALE_X , CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y * 2 + CardCommon.START_POS_Y * game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_SPACE_HEIGHT  * game.define.CONST_VALUE.SCALE_Y *4, -50))
				.Prop ("rotation", Quaternion.Euler (new Vector3 (0f, 0f, 359f)), true));
			}
		}
		// The 0.5 s wait matches the tween time, so cardEffect runs as the joker lands.
		CameraObj.GetComponentInChildren<Game>().WaitRemainJokerPlayTestEffect(fTime);
		if (game.define.GLOBAL_SM.EFF_ON) 
		{
			AudioController.Play(SOUND_TYPE.INGAME_EFF27);
		}
	}
	
	public IEnumerator WaitRemainJokerPlayEffect(float _sec)
	{
		yield return new WaitForSeconds(_sec);
		play();
	}
	
	//스코어 계산이 끝나고 다음 카드 계산이 시작되기 전에 실행
	public IEnumerator WaitRemainJokerPlayTestEffect(float _sec)
	{
		yield return new WaitForSeconds(_sec);
		cardEffect();
		
	}
	
	public IEnumerator WaitRemainJokerTextMoveEffect(float _sec)
	{
		yield return new WaitForSeconds(_sec);
		textmoveEffect();
		
	}
	
	//이펙트 추가
	private void cardEffect()
	{
		setScoreText();
		
		// When a second joker was added, the second sprite is hidden while active, otherwise the
		// first. This follows play's order of taking the second joker first.
		if(Game.C_gameData.m_IsJokerCardAdd)
		{
			if(Game.spJoker2.activeSelf)
			{
				Game.spJoker2.SetActive(false);
			}
			else
			{
				if(Game.spJoker.activeSelf)
				{
					Game.spJoker.SetActive(false);
				}
			}		
		}
		else
		{
			if(Game.spJoker.activeSelf)
			{
				Game.spJoker.SetActive(false);
			}		
		}
		
		// Each call loads a new finish-animation object into the same field. Only the clip name
		// depends on the Patrick skin.
		RemainJokerAniPrefab = c_util.LoadSmoothMoves ("e_fnish_joker");
		string str = "e_fnish_joker";
		if(game.define.GLOBAL_SM.bPatrick_Skin_Card)
		{
			str = "e_fnish_greenjoker";
		}
		_RemainJokerAni = RemainJokerAniPrefab.GetComponent<BoneAnimation>();
		_RemainJokerAni.CrossFade(str);
		// Placed at the joker tween's target so the finish animation plays where the card landed.
		if (game.define.CONST_VALUE.UI_UX_CHANGE)
		{
		_RemainJokerAni.transform.localPosition = new Vector3(Screen.width / 2, CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y * 2 + CardCommon.START_POS_Y * game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_SPACE_HEIGHT  * game.define.CONST_VALUE.SCALE_Y *4, -50);
		}
		else{
		
		_RemainJokerAni.transform.localPosition = new Vector3(Screen.width / 2 + 80f * game.define.CONST_VALUE.SCALE_X , CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y * 2 + CardCommon.START_POS_Y * game.define.CONST_VALUE.SCALE_Y + CardCommon.CARD_SPACE_HEIGHT  * game.define.CONST_VALUE.SCALE_Y *4, -50);
		}
		_RemainJokerAni.RegisterUserTriggerDelegate(this.LiveUserTrigger);
		_RemainJokerAni.RegisterColliderTriggerDelegate(this.LiveColliderTrigger);
	}
	
	// 스코어 숫자 할당
	private void setScoreText()
	{
		// The label is created once per component and reused; only its text changes on later
		// calls.
		if(m_flnumbereffect == null)
		{
			m_flnumbereffect = new GameObject();
			m_flnumbereffect = c_util.LoadPopupPrefab("remain_score", "InGame/ngui/card_label_score", "remain_score");
			m_flnumbereffect.SetActive(true);
			if (game.define.CONST_VALUE.UI_UX_CHANGE)
			{
				m_flnumbereffect.transform.localPosition = new Vector3(0, -100, -50);
			}
			else
			{
				m_flnumbereffect.transform.localPosition = new Vector3(90, -100, -50);
			}
			m_flnumbereffect.transform.localScale = new Vector3(60, 60, 1);
			m_flnumbereffect.name = " remainSc ";
		}
		
		int nScore = m_score;
		// Example for 1000: both flags give 1500, multiply alone 1200, score-up alone 1300. The
		// cast truncates. Only the label is scaled; addScore later receives the raw m_score.
		if(Game.C_gameData.m_IsMultiply && Game.C_gameData.m_IsScoreUp)
		{
			nScore = (int)(nScore * 1.5);
		}
		else if(Game.C_gameData.m_IsMultiply)
		{
			nScore = (int)(nScore * 1.2);
		}
		else if(Game.C_gameData.m_IsScoreUp)
		{
			nScore = (int)(nScore * 1.3);
		}
		
		m_flnumbereffect.GetComponent<UILabel>().text = nScore.ToString();
	}
	
	//텍스트 무브하기
	private void textmoveEffect()
	{
		if (game.define.CONST_VALUE.UI_UX_CHANGE)
		{
			// The new layout tweens to a fixed world point. The old one divides spScore's local
			// position by 320 to get the target.
			HOTween.To(m_flnumbereffect.transform, 0.5f, new TweenParms().Prop("position", new Vector3(-1f , 0.9f, -1f ))
				.Loops(1).OnComplete(new TweenDelegate.TweenCallback(textmovecomplete))
				);
		}
		else
		{
		HOTween.To(m_flnumbereffect.transform, 0.5f, new TweenParms().Prop("position", new Vector3((Game.spScore.transform.localPosition.x ) / 320f , ( Game.spScore.transform.localPosition.y ) / 320f , -1))
				.Loops(1).OnComplete(new TweenDelegate.TweenCallback(textmovecomplete))
				);
		}				
	}
	
	private void textmovecomplete()
	{
		// Both joker sprites are removed if a second joker was added, otherwise only the first.
		if(Game.C_gameData.m_IsJokerCardAdd)
		{
			c_util.RemoveSprite(Game.spJoker2);
			c_util.RemoveSprite(Game.spJoker);
		}
		else{
			c_util.RemoveSprite(Game.spJoker);
		}
		c_util.RemoveSprite(m_flnumbereffect);
		textremovecompelte();
	}
	
	private void textremovecompelte()
	{
		// The score is added before remainJokerCardEffectEnd is notified.
		Game.C_gameData.addScore(m_score , false);
		Game.s_util.remainJokerCardEffectEnd();
	}
	
	public void LiveColliderTrigger(ColliderTriggerEvent ctEvent)
    {
    	if(ctEvent.tag=="Attack")
    	{
    		if(ctEvent.triggerType==ColliderTriggerEvent.TRIGGER_TYPE.ENTER)
    		{
    			
    		}
    	}
    }
    
    public void LiveUserTrigger( UserTriggerEvent utEvent ) {
        // Each cardEffect call registers this delegate, so each finish animation removes itself on
        // this tag.
        if( utEvent.tag == "finish_joker_end" )
        {
        	 UnityEngine.Object.DestroyObject(_RemainJokerAni);
        	c_util.RemoveSprite(RemainJokerAniPrefab);
        }
    }
}
