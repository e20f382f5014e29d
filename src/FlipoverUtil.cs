/*
 * Pools FlipoverCard animators and drives the joker card flying from the deck.
 * getShufflecardFlipObj hands out the first card whose m_isplaying is false. When every card is
 * busy, it wraps a new object from Game.C_poolManager and keeps it, so the list only grows.
 * jokercardFlipOver loads a skin-specific joker sprite, places it beside the deck and hides one
 * joker marker. It then tweens the sprite into place, and Game.buyJokerSetting runs when the tween
 * finishes. isFlipovering lets callers wait until no pooled card is animating.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class FlipoverUtil
{
		/// <summary>
		/// Handed unchanged to each FlipoverCard this pool creates.
		/// </summary>
		private object m_container;
		private List<FlipoverCard> m_shufflecardFlipObjList;
		
		public FlipoverUtil(object _container)
		{
				m_container = _container;
				m_shufflecardFlipObjList = new List<FlipoverCard>();
		}
		
		public void shufflecardFlipOver(int _cardnum)
		{
				FlipoverCard objItem = getShufflecardFlipObj();
		}
		
		public void jokercardFlipOver()
		{
				
				FlipoverCard objItem = getShufflecardFlipObj();
				// Lowering cardDeckZ first stacks each new joker on its own depth: with cardDeckZ
				// 5, it becomes 4, the sprite starts at z -6 and tweens to z 4.
				Game.cardDeckZ--;
				// The first true flag wins: the Christmas skin over the Patrick skin, then the
				// default red card.
				if(game.define.GLOBAL_SM.Christmas_Card_Skin)
				{
					DeckCard.goDeckCardEffect = c_util.LoadSprite(4, "christmas_card_red_14");	
				}
				else if(game.define.GLOBAL_SM.bPatrick_Skin_Card)
				{
					DeckCard.goDeckCardEffect = c_util.LoadSprite(5, "patrick_red_14");
				}				
				else
				{
					DeckCard.goDeckCardEffect = c_util.LoadSprite(0, "Obj_card_red_14");
				}
				DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;
				// The start and end x differ per layout, but both move the same distance: 165 to
				// 88 and 245 to 168 are each 77 scaled units.
				if (game.define.CONST_VALUE.UI_UX_CHANGE)
				{
					DeckCard.goDeckCardEffect.transform.position = new Vector3 (Screen.width / 2 + 165f * game.define.CONST_VALUE.SCALE_X , 50f * game.define.CONST_VALUE.SCALE_Y,  -10 +Game.cardDeckZ);
				}
				else
				{
				
					DeckCard.goDeckCardEffect.transform.position = new Vector3 (Screen.width / 2 + 245f * game.define.CONST_VALUE.SCALE_X , 50f * game.define.CONST_VALUE.SCALE_Y,  -10 +Game.cardDeckZ);
				}
				// With a second joker marker present and visible, that one is hidden first;
				// otherwise the first marker is hidden.
				if(Game.spJoker2 == null)
				{
					Game.spJoker.SetActive(false);
				}
				else
				{
					if(Game.spJoker2.activeSelf)
					{
						Game.spJoker2.SetActive(false);
					}
					else
					{
						Game.spJoker.SetActive(false);
					}
				}
			
				if (game.define.CONST_VALUE.UI_UX_CHANGE)
				{
					// The 359-degree rotation is relative, so it adds an almost full turn. With
					// Loops(1), OnStepComplete fires once, at arrival.
					HOTween.To( DeckCard.goDeckCardEffect.transform, Game.moveSpeed, new TweenParms().Prop ("position", new Vector3 (Screen.width / 2 + 88f * game.define.CONST_VALUE.SCALE_X, 50f * game.define.CONST_VALUE.SCALE_Y,  Game.cardDeckZ))
   				 .Prop ("rotation", Quaternion.Euler (new Vector3 (0f, 0f, 359f)), true)
					.Loops (1)
					.Ease(EaseType.EaseInOutQuad )
					.OnStepComplete(Game.buyJokerSetting)
					);
				}
				else
				{
					HOTween.To( DeckCard.goDeckCardEffect.transform, Game.moveSpeed, new TweenParms().Prop ("position", new Vector3 (Screen.width / 2 + 168f * game.define.CONST_VALUE.SCALE_X, 50f * game.define.CONST_VALUE.SCALE_Y,  Game.cardDeckZ))
   				 .Prop ("rotation", Quaternion.Euler (new Vector3 (0f, 0f, 359f)), true)
					.Loops (1)
					.Ease(EaseType.EaseInOutQuad )
					.OnStepComplete(Game.buyJokerSetting)
					);
				}
			
		}
		
		public void shufflecardFlipOverRollback(int _cardnum)
		{
				FlipoverCard objItem = getShufflecardFlipObj();
				objItem.playflipoverback();
		}
		
		/// <summary>
		/// The list is recreated if null so callers never see a null pool.
		/// </summary>
		private FlipoverCard getShufflecardFlipObj()
		{
				if (m_shufflecardFlipObjList == null) {
			m_shufflecardFlipObjList = new List<FlipoverCard> ();
				}
		
				for (int i = 0; i < m_shufflecardFlipObjList.Count; i++) {
						if (!m_shufflecardFlipObjList [i].m_isplaying) {
								return m_shufflecardFlipObjList [i];
						}
				}
				// Reached only when the list is empty or every card is still playing.
				CardObject cardobjitem = Game.C_poolManager.getShufflecardFlipObj();
				FlipoverCard objitem = new FlipoverCard(m_container, new object(),cardobjitem);
				
				m_shufflecardFlipObjList.Add(objitem);
				
				
				return objitem;
		}
		
		/// <summary>
		/// An empty pool reports false.
		/// </summary>
		public bool isFlipovering()
		{
			for (int i = 0; i < m_shufflecardFlipObjList.Count; i++) {
				if (m_shufflecardFlipObjList [i].m_isplaying) {
					return true;
				}
			}
			return false;
		}
		
}
