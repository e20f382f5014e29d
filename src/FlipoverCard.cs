/*
 * Plays a two-stage flip of the current card face back onto the deck. playflipoverback loads the
 * face sprite, named from the skin, Game.C_shuffleCard.m_cardColor and Game.m_undoNum, and tweens
 * it for half of Game.moveSpeed until it is edge-on. playflipoverback2 then swaps in the card-back
 * image and tweens the second half until the card lies flat at the deck. playflipoverbackend
 * removes the sprite. m_isplaying stays true from the first call until that end step, and
 * spFlipover holds the sprite between the steps.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class FlipoverCard : tk2dSprite
{
	private object container;
	public object beforDisObj;
	public object afterDisObj;
	public tk2dSprite targetDisObj = new tk2dSprite();
	public Vector2 m_startPos = new Vector2();
	public Vector2 m_desPos = new Vector2();

	public double m_flipovertime;
	private List<int> m_callbackFucParam;

	public object m_container;
	public GameObject spFlipover;
	public bool m_isplaying;
	public FlipoverCard(object _container, object _befordisObj, object _afterdisObj)
	{
		m_container = _container;
	}
	
	public void init(Vector2 _startPos, Vector2 _desPos, double _flipovertime, List<int> _callbackFucParam = null)
	{
		m_startPos = _startPos;
		m_desPos = _desPos;
		m_flipovertime = _flipovertime;
	}
	
		
	public void  playflipoverback()
	{
		m_isplaying = true;
		if(game.define.GLOBAL_SM.Christmas_Card_Skin){
			spFlipover = c_util.LoadSprite(4 ,"christmas_card_" + Game.C_shuffleCard.m_cardColor+Game.m_undoNum);
		}else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			spFlipover = c_util.LoadSprite (5, "patrick_" + Game.C_shuffleCard.m_cardColor + Game.m_undoNum);
		} else {
			spFlipover = c_util.LoadSprite (0, "Obj_card_" + Game.C_shuffleCard.m_cardColor + Game.m_undoNum);
		}

		// The sprite is parented under the "cardsetting" object, so the localPosition set below is
		// relative to it, while the tween targets are world positions.
		spFlipover.transform.parent = GameObject.Find("cardsetting").transform;
		if(game.define.CONST_VALUE.UI_UX_CHANGE){
			spFlipover.transform.localPosition = new Vector3(Screen.width/2 + 88 * game.define.CONST_VALUE.SCALE_X, 50 * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ -1.0f);
			// Each flip lowers the shared Game.cardDeckZ by 10, which gives this sprite a depth
			// separate from earlier ones.
			Game.cardDeckZ -=10f;
			HOTween.To(spFlipover.transform, Game.moveSpeed/2f, new TweenParms()
				.Prop("position", new Vector3(Screen.width/2 + 44 * game.define.CONST_VALUE.SCALE_X, 65 * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ - 50f))
				.Prop("rotation",Quaternion.Inverse(Quaternion.Euler(0f,90f,0f)))
				.Loops(1)
				.OnStepComplete(playflipoverback2));
		}else{
			spFlipover.transform.localPosition = new Vector3(Screen.width/2 + 168 * game.define.CONST_VALUE.SCALE_X, 50 * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ -1.0f);
			Game.cardDeckZ -=10f;
			HOTween.To(spFlipover.transform, Game.moveSpeed/2f, new TweenParms()
				.Prop("position", new Vector3(Screen.width/2 + 124 * game.define.CONST_VALUE.SCALE_X, 65 * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ - 50f))
				.Prop("rotation",Quaternion.Inverse(Quaternion.Euler(0f,90f,0f)))
				.Loops(1)
				.OnStepComplete(playflipoverback2));
		}

	}
	
	private void playflipoverback2()
	{
		if(game.define.GLOBAL_SM.Christmas_Card_Skin){
			spFlipover.GetComponentInChildren<tk2dSprite>().SetSprite("christmas_card_back");
		}else if (game.define.GLOBAL_SM.bPatrick_Skin_Card) {
			spFlipover.GetComponentInChildren<tk2dSprite>().SetSprite("patrick_skin_back");
		} else {
			spFlipover.GetComponentInChildren<tk2dSprite>().SetSprite("Obj_card_flbackcard");
		}
		if(game.define.CONST_VALUE.UI_UX_CHANGE){
			// The second half starts from the first half's end point and finishes flat at the same
			// x and y that AddCardEffect uses as its deck target.
			spFlipover.transform.localPosition = new Vector3(Screen.width/2 + 44 * game.define.CONST_VALUE.SCALE_X, 65 * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ -1);
			HOTween.To(spFlipover.transform, Game.moveSpeed/2f, new TweenParms()
				.Prop("position", new Vector3(Screen.width/2, 79 * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ -1))
				.Prop("rotation",Quaternion.Euler(0f,0f,0f))
				.Loops(1)
				.Ease(EaseType.EaseInOutQuad)
				.OnStepComplete(playflipoverbackend));
		}else{
			spFlipover.transform.localPosition = new Vector3(Screen.width/2 + 124 * game.define.CONST_VALUE.SCALE_X, 65 * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ -1);
			HOTween.To(spFlipover.transform, Game.moveSpeed/2f, new TweenParms()
				.Prop("position", new Vector3(Screen.width/2 + 80 * game.define.CONST_VALUE.SCALE_X, 79 * game.define.CONST_VALUE.SCALE_Y, Game.cardDeckZ -1))
				.Prop("rotation",Quaternion.Euler(0f,0f,0f))
				.Loops(1)
				.Ease(EaseType.EaseInOutQuad)
				.OnStepComplete(playflipoverbackend));
		}

	}
	
	private void playflipoverbackend()
	{
		c_util.RemoveSprite(spFlipover);
		spFlipover = null;
		m_isplaying = false;
		Game.FlbackCardDeck();
		// The back image is shown only while cards remain in Game.C_gameData.m_cardDeck.
		if(Game.C_gameData.m_cardDeck.Count != 0){
			Game.spFlbackCard.SetActive(true);
		}
	}
}
