/*
 * Shows a preview of the next deck card and the skin effect that goes with it. The constructor
 * creates a card-back sprite at the deck position, and ClickNextCard draws a card number and shows
 * its face. EffectPlay plays an animation that keeps Game.b_ItemPlaying true until LiveUserTrigger
 * sees its end event. PatrickDay_Skill_Random decides whether the preview appears at all.
 */
using UnityEngine;
using System;
using SmoothMoves;

public class NextCard : MonoBehaviour
{
	GameObject go_NextCard;
	public int n_NextCardNum;
	public GameObject NextCardAniPrefab;
	public BoneAnimation _NextCardAni;
	public int _totalShuffle = 0;
	private int _view = 0;
	private int _count = 2;	
	
	/// <summary>
	/// 다음 카드 뒷면 생성
	/// </summary>
	public NextCard()
	{
		_count = 2;
		_view = 0;
		if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			go_NextCard = c_util.LoadSprite (5, "patrick_skin_back");
		} else {
			go_NextCard = c_util.LoadSprite (0, "Obj_card_flbackcard");
		}
		go_NextCard.transform.parent = GameObject.Find("cardsetting").transform;
		go_NextCard.transform.position = new Vector3(Screen.width/2 + 80 * game.define.CONST_VALUE.SCALE_X, 82 * game.define.CONST_VALUE.SCALE_Y, -20.0f);
		go_NextCard.transform.localScale = new Vector3(go_NextCard.transform.localScale.x*1.1f,go_NextCard.transform.localScale.y*1.1f, go_NextCard.transform.localScale.z);
		go_NextCard.name = "NextCard";		
	}
	
	public void init()
	{
		go_NextCard.SetActive(false);
	}
	public void ClickNextCard()
	{		
		if(Game.C_gameData.m_cardDeck.Count > 0)
		{
			int temp = Game.C_gameData.getCardNum();
			n_NextCardNum = temp;
			Game.C_shuffleCard.setCardColor(null);
			string spname = "Obj_card_"+Game.C_shuffleCard.m_cardColor +temp;
			if(game.define.GLOBAL_SM.bPatrick_Skin_Card)
				spname = "patrick_"+Game.C_shuffleCard.m_cardColor +temp;
			go_NextCard.SetActive(true);
			go_NextCard.GetComponentInChildren<tk2dSprite>().SetSprite(spname);
		}
	}
	
	public void RemoveNextCard()
	{
		go_NextCard.SetActive(false);
		n_NextCardNum = 0;
	}
	
	public void EffectPlay()
	{
		if(Game.C_gameData.m_cardDeck.Count > 0)
		{
			// This flag is set here and cleared only in LiveUserTrigger, when the animation
			// reports "patrick_skin_end".
			Game.b_ItemPlaying = true;
			NextCardAniPrefab = c_util.LoadSmoothMoves("patrick_skin_effect");
			
			_NextCardAni = NextCardAniPrefab.GetComponent<BoneAnimation>();
			
			_NextCardAni.CrossFade("patrick_skin");
			
			_NextCardAni.transform.localPosition = go_NextCard.transform.localPosition;			
			_NextCardAni.transform.localScale = new Vector3(_NextCardAni.transform.localScale.x*1.5f,_NextCardAni.transform.localScale.y*1.5f, _NextCardAni.transform.localScale.z);			
			
			_NextCardAni.RegisterUserTriggerDelegate(LiveUserTrigger);
			_NextCardAni.RegisterColliderTriggerDelegate( LiveColliderTrigger );
		}
	}
	
	public void LiveColliderTrigger( ColliderTriggerEvent ctEvent )
	{
		if(ctEvent.tag =="Attack")
		{	
			if (ctEvent.triggerType == ColliderTriggerEvent.TRIGGER_TYPE.triggerEnter)
			{		

			}	
		}
	}
	
	public void LiveUserTrigger(UserTriggerEvent utEvent)
	{
		if(utEvent.tag == "patrick_skin_end")
		{
			GameObject.DestroyObject(_NextCardAni);			
			c_util.RemoveSprite(NextCardAniPrefab);
			Game.b_ItemPlaying = false;
		}
	}
	
	/// <summary>
	/// - 패트릭데이 스킬로 넥스트 카드 나올 확률 수정
	/// - 패트릭데이 스킬 발생시(ClearScreen.checkPatrickday_skill) 실행
	/// </summary>
	public bool PatrickDay_Skill_Random()
	{
		// border splits _totalShuffle into _count windows, and the preview can fire only while the
		// deck size lies strictly between divide and divide + border. With _totalShuffle 20 and
		// _count 2, the window is 11..19 for _view 0 and 1..9 for _view 1. Each success advances
		// _view to the next window. If _totalShuffle is below 2, border is 0 and the condition
		// never holds.
		int max = Game.C_gameData.m_cardDeck.Count;
		int border = _totalShuffle / _count;
		int divide = (_count-1-_view) * border;
		if (_count != _view && divide < max && max - divide < border)
		{		
			// The chance is border*10 out of (max-divide)*border*7. With max 15 in the first
			// window that is 100 of 350, and when max-divide is 1 the roll always succeeds.
			int check = UnityEngine.Random.Range(0, (max - (divide))*(border*7));
			if (check < border * 10)
			{
				_view++;
				ClickNextCard();
				EffectPlay();
				return true;
			}
		}
		RemoveNextCard();
		return false;
	}
}
