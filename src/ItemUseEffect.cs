/*
 * Plays the effect for an item: id 0 "e_hammer", 1 "e_magicstick" or 2 "e_magnetic". It sets
 * Game.b_ItemPlaying, places the bone animation and passes the card data to
 * Game.s_util.ItemEffectRun2. A sound plays when effects are enabled. The hammer and magic stick
 * are placed over the target card's grid cell, and the magnet beside the deck. When the animation
 * raises "item_end", LiveUserTrigger destroys the component and removes the object. Nothing here
 * clears b_ItemPlaying.
 */
using UnityEngine;
using SmoothMoves;

public class ItemUseEffect : MonoBehaviour
{
	
		/// <summary>
		/// Holds the id from the last play call, or -1 before any call. It is stored even for ids
		/// that match no case.
		/// </summary>
		public int ItemID = -1;
		 
		public GameObject ItemAniPrefab = null;
		public BoneAnimation _ItemAni;
		/// <summary>
		/// Kept so ItemEffectRun2 receives the same card the animation targets.
		/// </summary>
		private CardData _carddata = null;
		
		public void play(int _itemid, CardData _callbackParam )
		{
				ItemID = _itemid;
				_carddata = _callbackParam;
 
				// Ids other than 0, 1 and 2 only record ItemID and the card data.
				switch (_itemid) {
				case 0:
						// While an animation object is held, repeat calls spawn nothing. The field
						// is not reset here, so a component is usable for one item.
						if (ItemAniPrefab == null) {
								Game.b_ItemPlaying = true;
								ItemAniPrefab = c_util.LoadSmoothMoves ("e_hammer");
								_ItemAni = ItemAniPrefab.GetComponent<BoneAnimation> ();
								_ItemAni.CrossFade ("e_hamer");
								
							
										// Columns count from the left: posX 2 gives three half
										// card widths plus two CARD_SPACE_WIDTH gaps past
										// START_POS_X, then FIX_X. Rows count down from
										// CARD_Y_MAX, so posY equal to CARD_Y_MAX adds no half
										// heights or gaps. y is nudged up by 3 scaled units. Each
										// posZ step moves z by 45.5 scaled units, plus a fixed
										// -45.
										_ItemAni.transform.localPosition = new Vector3 (
										((_callbackParam.m_posX + 1) * (((CardCommon.CARD_WIDTH * game.define.CONST_VALUE.SCALE_X) /2)))
										+ (CardCommon.START_POS_X * game.define.CONST_VALUE.SCALE_X)
										+ (CardCommon.CARD_SPACE_WIDTH  * game.define.CONST_VALUE.SCALE_X * _callbackParam.m_posX) + (game.define.CONST_VALUE.FIX_X),
										((CardCommon.CARD_Y_MAX - _callbackParam.m_posY) * (((CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y) / 2)))
										+ (CardCommon.START_POS_Y * game.define.CONST_VALUE.SCALE_Y)
										+ (CardCommon.CARD_SPACE_HEIGHT  * game.define.CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX - _callbackParam.m_posY)) + (3 * game.define.CONST_VALUE.SCALE_Y),
										-_callbackParam.m_posZ * (45.5f * game.define.CONST_VALUE.SCALE_X) - 45);
								
								_ItemAni.RegisterUserTriggerDelegate (this.LiveUserTrigger);
								_ItemAni.RegisterColliderTriggerDelegate (this.LiveColliderTrigger);
								// ItemEffectRun2 is called right after the animation is created,
								// so the game-side effect starts with the visuals.
								Game.s_util.ItemEffectRun2 (_carddata);
								
								if (game.define.GLOBAL_SM.EFF_ON) 
								{
									AudioController.Play(SOUND_TYPE.INGAME_EFF2);
								}
						}
								
						break;
				case 1:
						if (ItemAniPrefab == null) {
								Game.b_ItemPlaying = true;
								ItemAniPrefab = c_util.LoadSmoothMoves ("e_magicstick");
								_ItemAni = ItemAniPrefab.GetComponent<BoneAnimation> ();
								_ItemAni.CrossFade ("e_magicstick");
								
							
										// Uses the same cell formula as the hammer, but with a
										// fixed z of -33 instead of -45.
										_ItemAni.transform.localPosition = new Vector3 (
										((_callbackParam.m_posX + 1) * (((CardCommon.CARD_WIDTH * game.define.CONST_VALUE.SCALE_X) /2)))
										+ (CardCommon.START_POS_X * game.define.CONST_VALUE.SCALE_X)
										+ (CardCommon.CARD_SPACE_WIDTH  * game.define.CONST_VALUE.SCALE_X  * _callbackParam.m_posX) + (game.define.CONST_VALUE.FIX_X),
										((CardCommon.CARD_Y_MAX - _callbackParam.m_posY) * (((CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y) / 2)))
										+ (CardCommon.START_POS_Y * game.define.CONST_VALUE.SCALE_Y)
										+ (CardCommon.CARD_SPACE_HEIGHT  * game.define.CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX - _callbackParam.m_posY)) + (3 * game.define.CONST_VALUE.SCALE_Y),
										-_callbackParam.m_posZ * (45.5f * game.define.CONST_VALUE.SCALE_X) - 33);
								
								_ItemAni.RegisterUserTriggerDelegate (this.LiveUserTrigger);
								_ItemAni.RegisterColliderTriggerDelegate (this.LiveColliderTrigger);
								Game.s_util.ItemEffectRun2 (_carddata);
								if (game.define.GLOBAL_SM.EFF_ON) 
								{
									AudioController.Play(SOUND_TYPE.INGAME_EFF3);
								}
						}
								
						break;
				case 2:
						if (ItemAniPrefab == null) {
								Game.b_ItemPlaying = true;
								ItemAniPrefab = c_util.LoadSmoothMoves ("e_magnetic");
								_ItemAni = ItemAniPrefab.GetComponent<BoneAnimation> ();
								_ItemAni.CrossFade ("e_magnetic");
								// The magnet ignores the card position: x matches the joker deck
								// target in FlipoverUtil (88 or 168 scaled), y sits half a card
								// height below, and z is -500 scaled.
								if (game.define.CONST_VALUE.UI_UX_CHANGE)
								{
									_ItemAni.transform.localPosition = new Vector3 (Screen.width / 2 + 88f * game.define.CONST_VALUE.SCALE_X , 50f * game.define.CONST_VALUE.SCALE_Y - CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y / 2,  -500f * game.define.CONST_VALUE.SCALE_X);
								}
								else
								{
									_ItemAni.transform.localPosition = new Vector3 (Screen.width / 2 + 168f * game.define.CONST_VALUE.SCALE_X , 50f * game.define.CONST_VALUE.SCALE_Y - CardCommon.CARD_HEIGHT * game.define.CONST_VALUE.SCALE_Y / 2,  -500f * game.define.CONST_VALUE.SCALE_X);
								}
								_ItemAni.RegisterUserTriggerDelegate (this.LiveUserTrigger);
								_ItemAni.RegisterColliderTriggerDelegate (this.LiveColliderTrigger);
								
								Game.s_util.ItemEffectRun2 (_carddata);
								if (game.define.GLOBAL_SM.EFF_ON) 
								{
									AudioController.Play(SOUND_TYPE.INGAME_EFF4);
								}
						}
								
						break;
					
				}
		
				
		}
		

		/// <summary>
		/// Cleanup depends on the animation raising this tag. Until then ItemAniPrefab stays set
		/// and blocks further play calls.
		/// </summary>
		public void LiveUserTrigger (UserTriggerEvent utEvent)
		{
				if (utEvent.tag == "item_end") {
						UnityEngine.Object.DestroyObject (_ItemAni);
						c_util.RemoveSprite (ItemAniPrefab);
				}
			
		}
		
		public void LiveColliderTrigger (ColliderTriggerEvent ctEvent)
		{
				
				if (ctEvent.tag == "Attack") {
						if (ctEvent.triggerType == ColliderTriggerEvent.TRIGGER_TYPE.ENTER) {
						}
				}
		}
		
}
