/*
 * Animates cards flying from a start point onto the deck, one card back per call. play loads the
 * card-back sprite for the active skin, appends it to the shared Game.spAddCard list and tweens it
 * to the deck position. It then passes the remaining count and CARD_MOVE_DELAY to the Game
 * component's WaitAddCardEffect; the coroutine of the same name here waits that many seconds and
 * then calls play. A count of 0 or less ends the chain. Each finished tween runs addcardPlay,
 * which shows the deck back and removes the oldest sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using SmoothMoves;

public class AddCardEffect : tk2dSprite
{
	const float CARD_MOVE_TIME = 0.2f;
	const float CARD_MOVE_DELAY = 0.1f;
		 
	private int m_count;
	private int m_index = 0;
	private int m_cnt = 0;
	public double cardmovetime;
	private GameObject spaddCard;
	
	public AddCardEffect()
	{
	}
	
	/// <summary>
	/// 먹이 나타나는 연출 ( 카드에서 날라와서 내려앉는 효과.. )
	/// 한장씩 연출 중첩안됨
	/// </summary>
	public void play(int _count,Vector2 _startpos,float _movetime = -1f)
	{
		if(_count <= 0)
			return;
		// A _movetime of -1 selects CARD_MOVE_TIME, and the chosen value is passed on to every
		// later call in the chain.
		if(_movetime== -1f){
			cardmovetime = CARD_MOVE_TIME;
		}else{
			cardmovetime = _movetime;
		}
		float movettime;
		if(_movetime!=-1){
			movettime = _movetime;
		}else{
			movettime = CARD_MOVE_TIME;
		}
		CardBackObject temp = Game.C_poolManager.getCardbackObj();
		temp.setUseAble(false);
		if(game.define.GLOBAL_SM.Christmas_Card_Skin){
			Game.spAddCard.Add(c_util.LoadSprite(0, "christmas_card_back"));
		}else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			Game.spAddCard.Add (c_util.LoadSprite (5, "patrick_skin_back"));
		} else {
			Game.spAddCard.Add(c_util.LoadSprite(0, "Obj_card_flbackcard"));
		}
		
		// m_index has to point at the sprite just added to Game.spAddCard, so it advances once per
		// launched card.
		Game.spAddCard[m_index].transform.position = new Vector3(_startpos.x, _startpos.y, -550.0f*game.define.CONST_VALUE.SCALE_X);
		if(game.define.CONST_VALUE.UI_UX_CHANGE){
			HOTween.To(Game.spAddCard[m_index].transform, movettime, new TweenParms()
			.Prop("position", new Vector3(Screen.width/2, 79 * game.define.CONST_VALUE.SCALE_Y, -1.0f*game.define.CONST_VALUE.SCALE_X))
			.Loops(1)
			.OnStepComplete(addcardPlay));
		}else{
			HOTween.To(Game.spAddCard[m_index].transform, movettime, new TweenParms()
				.Prop("position", new Vector3(Screen.width/2 + 80 * game.define.CONST_VALUE.SCALE_X, 79 * game.define.CONST_VALUE.SCALE_Y, -1.0f*game.define.CONST_VALUE.SCALE_X))
				.Loops(1)
				.OnStepComplete(addcardPlay));
		}
		m_index++;
		GameObject camera_inGame = GameObject.Find("tk2dCamera");
		camera_inGame.GetComponentInChildren<Game>().WaitAddCardEffect(CARD_MOVE_DELAY, _count-1, _startpos, movettime);
		if (game.define.GLOBAL_SM.EFF_ON)
		{
			AudioController.Play(SOUND_TYPE.INGAME_EFF19);	
		}
	}
	
	private void addcardPlay()
	{
		Game.spFlbackCard.SetActive(true);
		Game.FlbackCardDeck();
		// Calls in one chain pass the same move time on, so their tweens finish in launch order
		// and m_cnt removes the sprites first-in, first-out.
		c_util.RemoveSprite(Game.spAddCard[m_cnt]);
		m_cnt++;

	}
	
	public IEnumerator WaitAddCardEffect(float _sec, int _cnt,Vector2 _startpos,float _movetime)
	{
		yield return new WaitForSeconds(_sec);
		play(_cnt, _startpos,_movetime);
	}
}
