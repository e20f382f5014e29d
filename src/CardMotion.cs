/*
 * Animates cards moving between the board, the hold slots and the deck pile, and logs each move in
 * the game history. MoveCard and HoldOut update the shuffle card data, mark the source card, and
 * send a freshly loaded sprite toward the deck position with HOTween. MoveCardRollBack stores the
 * card's grid position in Game._x/_y/_z, and tweenbatchBackcard reads it to rebuild the board
 * sprite and fly it home, with MoveClickCard run when that tween finishes. CardSwing plays a short
 * rotation wobble on one board card. The class has no instance fields; every method works through
 * static state here, in Game and in GLOBAL_SM.
 */
using UnityEngine;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using game.define;

public class CardMotion
{
	/// <summary>
	/// Type of the last card moved by MoveCard, captured before MoveCard resets that card to a
	/// normal card.
	/// </summary>
	public static int n_cardType;
	/// <summary>
	/// Board index of the card being swung, saved so that swingRotationEnd, which takes no
	/// arguments, knows which sprite to straighten.
	/// </summary>
	public static int n_swingIdx;
	static int _cardidx;
	/// <summary>
	/// Sprite name built by tweenbatchcard; tweenbatchBackcard declares its own local of the same
	/// name instead.
	/// </summary>
	static string _strSpriteName;

	public CardMotion()
	{
	}

	/// <summary>
	/// Cleared by depthset, MoveClickCard and HoldOut, and set back to true at the end of
	/// MoveClickCard and HoldOut.
	/// </summary>
	public static bool IS_PLAYING_MOTION = false;
	/// <summary>
	/// Moves the clicked board card onto the deck. The history entry is added before any state
	/// changes, and the turn count is raised once per call.
	/// </summary>
	public void MoveCard(CardData _target, object _destObj)
	{
		// The type is copied into a local because the next lines reset both the clicked card and
		// _target to a normal card, and every later branch must still see the original type.
		int cardType = _target.m_type;
		int cardx = _target.m_posX;
		int cardy = _target.m_posY;
		int cardz = _target.m_posZ;
		_cardidx = Game.getcard(cardx, cardy, cardz);
		n_cardType = cardType;

		Game.m_card[Game.clickindex].m_type = CardCommon.TYPE_NORMAL_CARD;
		_target.m_type = CardCommon.TYPE_NORMAL_CARD;
		Game.b_plusCard = false;

		// A type 7 card is logged as a joker use and forces the deck value to 14; every other type
		// is logged as a board-to-deck move.
		if (cardType == 7)
		{
			Game.C_gameMannager.C_gameHistory.addHistory(GameHistory.HISTORY_TYPE_JOKER_USE, Game.m_card[Game.clickindex],
					Game.m_card[Game.clickindex].m_value, Game.m_card[Game.clickindex].m_cardColor, Game.clickindex);
			Game.clicknum = 14;
		}
		else
		{
			Game.C_gameMannager.C_gameHistory.addHistory(GameHistory.HISTORY_TYPE_BATCH_TO_SHUFFLE_MOVE, Game.m_card[Game.clickindex],
					Game.m_card[Game.clickindex].m_value, Game.m_card[Game.clickindex].m_cardColor, Game.clickindex);
		}

		/**
		 * HOLICYVILLE EVENT 추가 부분
		 */

		if (GLOBAL_SM.Halloween_Event && cardType == CardCommon.OBSTACLE_HALLOWEEN_CARD)
		{
			GLOBAL_SM.Halloween_In_Count = 1;
			GLOBAL_SM.bHalloween_InGame = true;
			if (GLOBAL_SM.EFF_ON)
				AudioController.Play(SOUND_TYPE.HALLOWEEN_EVENT_END);
		}

		//Thanks Event Mode ON
		if (GLOBAL_SM.Thanks_Event && cardType == CardCommon.OBSTACLE_THANKS_CARD)
		{
			// The count rises by one per card and is clamped to the amount; for example, with an
			// amount of 3 and a count of 3, it goes to 4 and is set back to 3.
			GLOBAL_SM.Thanks_Count = GLOBAL_SM.Thanks_Count + 1;//Thanks Attack Count 적용
			if (GLOBAL_SM.Thanks_Card_Amount < GLOBAL_SM.Thanks_Count)
			{
				GLOBAL_SM.Thanks_Count = GLOBAL_SM.Thanks_Card_Amount;
			}
			GLOBAL_SM.bThanks_InGame = true;
		}

		//Patrick 카드 추가
		if (GLOBAL_SM.Patrick_Event && cardType == CardCommon.OBSTACLE_PATRICK_CARD)
		{
			GLOBAL_SM.Get_Patrick_Card = true;
			Game.spCardName[Game.clickindex] = "Obj_card_" + Game.clickcolor + Game.clicknum;
		}

		Game.m_depthManager.shiftDepthTop(Game.m_cardDataArr[Game.clickindex]);

		// The shuffle data is changed twice in this method: here with the target's own value and
		// colour, and later with clicknum and clickcolor, which may have become 14 by then.
		Game.shuffCardDataChange(_target.m_value, _target.m_cardColor);
		Game.C_gameData.trunCountAdd(true);

		_target.saveremoveable(false);

		//타이머 카드 마지막 카드가 타이머 카드 일 경우.
		if (Game.m_card[Game.clickindex].m_isTimerCard || Game.m_card[Game.clickindex].m_isTimerCardData)
		{
			Game.b_plusCard = true;
			_target.m_isTimerCard = true;
			_target.removeTimerObj();
			Game.m_card[Game.clickindex].m_isTimerCardData = false;
		}

		// A type 2 card has its sprite removed; any other type only has its sprite data removed
		// and is flagged as removed.
		if (cardType == 2)
		{
			Game.removesprite(Game.clickindex);
		}
		else
		{
			Game.removespriteData(Game.clickindex);
			_target.m_isbRemove = true;
		}

		SolitaireUtil.CardActivationEfffect();

		// This is the second place clicknum can become 14, after the type 7 check, so the history
		// and shuffle data below record a joker as 14.
		if (cardType == CardCommon.OBSTACLE_JOKER_CARD)
		{
			Game.clicknum = 14;
		}

		Game.C_gameMannager.addShuffleCardHistory(Game.clicknum);
		Game.shuffCardDataChange(Game.clicknum, Game.clickcolor);

		tweenbatchcard();

		//Halloween Card의 경우 제거해야 할 카드가 생김으로 EFF 7은 제거한다. 
		if (cardType != CardCommon.OBSTACLE_HALLOWEEN_CARD && GLOBAL_SM.EFF_ON)
			AudioController.Play(SOUND_TYPE.INGAME_EFF7);

		if (_target.m_isTimerCard)
		{
			Game.b_plusCard = true;
			_target.removeTimerObj();
		}

		Game.s_util.CheckMissonClear();
	}

	/// <summary>
	/// Ends the motion flag and puts the card back at the depth of its own z layer.
	/// </summary>
	public void depthset(CardData _target)
	{
		CardMotion.IS_PLAYING_MOTION = false;
		c_util.G_LOG("  _target.m_posZ   " + _target.m_posZ);
		Game.m_depthManager.shiftDepth(_target, _target.m_posZ);
	}

	/// <summary>
	/// Shows a copy of the clicked board card flying to the deck. It does nothing if the board
	/// sprite slot is empty.
	/// </summary>
	public static void tweenbatchcard()
	{
		if (Game.spMapCards[Game.clickindex] != null)
		{
			Game.spMapCards[Game.clickindex].SetActive(true);
			Game.n_deckNum = Game.clicknum;

			// Skin priority is the same everywhere in this class: the Christmas skin first, then
			// the Patrick skin, then the default card sheet.
			if (GLOBAL_SM.Christmas_Card_Skin)
			{
				_strSpriteName = "christmas_card_" + Game.clickcolor + Game.clicknum;
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.Event_01, _strSpriteName);
			}
			else if (GLOBAL_SM.bPatrick_Skin_Card)
			{
				_strSpriteName = "patrick_" + Game.clickcolor + Game.clicknum;
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.Event_03, _strSpriteName);
			}
			else
			{
				_strSpriteName = "Obj_card_" + Game.clickcolor + Game.clicknum;
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.ObjCard, _strSpriteName);
			}

			DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;
			// The copy starts at the board card's local x and y, pulled forward to a z of -550
			// times SCALE_X.
			DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(Game.spMapCards[Game.clickindex].transform.localPosition.x,
				Game.spMapCards[Game.clickindex].transform.localPosition.y, -550f * CONST_VALUE.SCALE_X);

			// Each card placed on the deck gets a z one lower than the last, so the pile keeps a
			// strict order.
			Game.cardDeckZ--;

			if (CONST_VALUE.UI_UX_CHANGE)
			{
				// The deck x is half the screen width, using integer division, plus an offset of
				// 88 or 168 scaled by SCALE_X; for example, with a width of 721 and SCALE_X of 1,
				// that is 360 + 88 = 448.
				HOTween.To(DeckCard.goDeckCardEffect.transform, Game.moveSpeed,
					new TweenParms()
					.Prop("position", new Vector3(Screen.width / 2 + 88f * CONST_VALUE.SCALE_X,
						50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ)));
			}
			else
			{
				HOTween.To(DeckCard.goDeckCardEffect.transform, Game.moveSpeed,
					new TweenParms()
					.Prop("position", new Vector3(Screen.width / 2 + 168f * CONST_VALUE.SCALE_X,
						50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ)));
			}
		}
	}

	/// <summary>
	/// A cached callback so tweenbatchBackcard can call MoveClickCard when its return tween
	/// completes.
	/// </summary>
	static TweenDelegate.TweenCallback mg = new TweenDelegate.TweenCallback(MoveClickCard);
	/// <summary>
	/// Runs the mission check and the activation effect with the motion flag cleared, then sets the
	/// flag again.
	/// </summary>
	public static void MoveClickCard()
	{
		CardMotion.IS_PLAYING_MOTION = false;
		Game.s_util.CheckMissonClear();
		SolitaireUtil.CardActivationEfffect();
		CardMotion.IS_PLAYING_MOTION = true;
	}

	/// <summary>
	/// Undoes a board-to-deck move: the card becomes removable again and is no longer flagged as
	/// removed.
	/// </summary>
	public static void MoveCardRollBack(object _target, string _type, Vector2 _despoint)
	{
		c_util.G_LOG("MoveCardRollBack");
		switch (_type)
		{
			case "batchtoshuffle": //SHUFFLE TO BATCH
				break;

			case "shuffletohold":
				break;

			case "shufflechange":
				break;
			case "jokeruse":
				break;
		}

		if (_target is KeyCard)
		{
			(_target as CardData).m_isUndo = true;
		}
		(_target as CardData).saveremoveable(true);
		(_target as CardData).m_isbRemove = false;
		// tweenbatchBackcard takes no arguments and reads these three fields, so they must be set
		// before it is called.
		Game._x = (_target as CardData).m_posX;
		Game._y = (_target as CardData).m_posY;
		Game._z = (_target as CardData).m_posZ;

		tweenbatchBackcard();
	}


	/// <summary>
	/// Rebuilds the board sprite for the card at Game._x/_y/_z from the current shuffle card's
	/// colour and value, then tweens it from the deck back to its grid slot.
	/// </summary>
	public static void tweenbatchBackcard()
	{
		string _strSpriteName = null;
		if (GLOBAL_SM.Christmas_Card_Skin)
		{
			_strSpriteName = "christmas_card_" + Game.C_shuffleCard.m_cardColor + Game.C_shuffleCard.m_value.ToString();
		}
		else if (GLOBAL_SM.bPatrick_Skin_Card)
		{
			_strSpriteName = "patrick_" + Game.C_shuffleCard.m_cardColor + Game.C_shuffleCard.m_value.ToString();
		}
		else
		{
			_strSpriteName = "Obj_card_" + Game.C_shuffleCard.m_cardColor + Game.C_shuffleCard.m_value.ToString();
		}

		if (GLOBAL_SM.Christmas_Card_Skin)
		{
			Game.spMapCards[Game.getcard(Game._x, Game._y, Game._z)] = c_util.LoadSprite(SPRITE_SHEET.Event_01,
			_strSpriteName);
		}
		else if (GLOBAL_SM.bPatrick_Skin_Card)
		{
			Game.spMapCards[Game.getcard(Game._x, Game._y, Game._z)] = c_util.LoadSprite(SPRITE_SHEET.Event_03,
			_strSpriteName);
		}
		else
		{
			Game.spMapCards[Game.getcard(Game._x, Game._y, Game._z)] = c_util.LoadSprite(SPRITE_SHEET.ObjCard,
			_strSpriteName);
		}

		Game.spMapCards[Game.getcard(Game._x, Game._y, Game._z)].transform.parent = GameObject.Find("cardsetting").transform;

		if (CONST_VALUE.UI_UX_CHANGE)
		{
			// It starts one unit below the current deck z, at the same deck x used by
			// tweenbatchcard.
			Game.spMapCards[Game.getcard(Game._x, Game._y, Game._z)].transform.localPosition = new Vector3(Screen.width / 2 + 88f * CONST_VALUE.SCALE_X,
				50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ - 1);
		}
		else
		{
			Game.spMapCards[Game.getcard(Game._x, Game._y, Game._z)].transform.localPosition = new Vector3(Screen.width / 2 + 168f * CONST_VALUE.SCALE_X,
				50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ - 1);
		}

		Game.spMapCards[Game.getcard(Game._x, Game._y, Game._z)].name = "card_" + Game.getcard(Game._x, Game._y, Game._z) +
			"_num_" + Game.C_shuffleCard.m_value; ;

		// The deck z drops by 10 here, compared with 1 per card elsewhere.
		Game.cardDeckZ -= 10f;

		c_util.RemoveSprite(Game.spCard);

		// The grid x is (_x + 1) half card widths, plus the start offset, plus _x gaps, plus
		// FIX_X. For _x = 0 that is CARD_WIDTH/2 + START_POS_X + FIX_X at a scale of 1. The y
		// counts rows down from CARD_Y_MAX, and the z is -_z times 45.5 times SCALE_X, so layer 2
		// at a scale of 1 sits at -91.
		HOTween.To(Game.spMapCards[Game.getcard(Game._x, Game._y, Game._z)].transform, Game.moveSpeed,
					new TweenParms()
					.Prop("position", new Vector3((Game._x + 1) * (CardCommon.CARD_WIDTH * CONST_VALUE.SCALE_X / 2f)
						+ CardCommon.START_POS_X * CONST_VALUE.SCALE_X + CardCommon.CARD_SPACE_WIDTH * CONST_VALUE.SCALE_X * (Game._x) + CONST_VALUE.FIX_X,
						 (CardCommon.CARD_Y_MAX - Game._y) * (CardCommon.CARD_HEIGHT * CONST_VALUE.SCALE_Y / 2f) + CardCommon.START_POS_Y * CONST_VALUE.SCALE_Y
							+ CardCommon.CARD_SPACE_HEIGHT * CONST_VALUE.SCALE_Y * (CardCommon.CARD_Y_MAX - Game._y), -(Game._z) * (45.5f * CONST_VALUE.SCALE_X)))
					.OnComplete(mg));
	}


	/// <summary>
	/// Only records the shuffle-to-hold move in the history; no sprite is moved here.
	/// </summary>
	public static void HoldIn(object _target, object _destObj)
	{
		Game.C_gameMannager.C_gameHistory.addHistory(GameHistory.HISTORY_TYPE_SHUFFLE_TO_HOLD_MOVE, Game.m_holdCard,
				Game.m_holdCard.m_value, Game.m_holdCard.m_cardColor, -1);
	}

	public static void HoldOut(object _target, object _destObj)
	{
		// A hold click of 0 uses the first slot, with m_holdnum and spHold. Any other value uses
		// the second slot, with m_holdnum2 and spHold2.
		if (Game.m_holdClick == 0)
		{
			Game.C_gameMannager.C_gameHistory.addHistory(GameHistory.HISTORY_TYPE_HOLD_TO_SHUFFLE_MOVE, Game.m_holdCard,
					Game.m_holdnum, Game.m_holdCard.m_cardColor, -1);

			Game.cardDeckZ--;

			if (GLOBAL_SM.Christmas_Card_Skin)
			{
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.Event_01,
				"christmas_card_" + Game.m_holdCard.m_cardColor + Game.m_holdnum);
			}
			else if (GLOBAL_SM.bPatrick_Skin_Card)
			{
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.Event_03,
				"patrick_" + Game.m_holdCard.m_cardColor + Game.m_holdnum);
			}
			else
			{
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.ObjCard,
				 "Obj_card_" + Game.m_holdCard.m_cardColor + Game.m_holdnum);
			}

			DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;

			if (CONST_VALUE.UI_UX_CHANGE)
			{
				// The start x matches the chosen hold slot's position for the active layout: -4 or
				// -87 with UI_UX_CHANGE, and -84 or -7 without it.
				DeckCard.goDeckCardEffect.transform.position = new Vector3(Screen.width / 2 + -4.0f * CONST_VALUE.SCALE_X,
				50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ);
			}
			else
			{
				DeckCard.goDeckCardEffect.transform.position = new Vector3(Screen.width / 2 + -84f * CONST_VALUE.SCALE_X,
					50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ);
			}
			Game.spHold.SetActive(false);
		}
		else
		{
			Game.C_gameMannager.C_gameHistory.addHistory(GameHistory.HISTORY_TYPE_HOLD_TO_SHUFFLE_MOVE, Game.m_holdCard,
					Game.m_holdnum2, Game.m_holdCard.m_cardColor, -1);

			Game.cardDeckZ--;

			if (GLOBAL_SM.Christmas_Card_Skin)
			{
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.Event_01,
				"christmas_card_" + Game.m_holdCard.m_cardColor + Game.m_holdnum2);
			}
			else if (GLOBAL_SM.bPatrick_Skin_Card)
			{
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.Event_03,
				"patrick_" + Game.m_holdCard.m_cardColor + Game.m_holdnum2);
			}
			else
			{
				DeckCard.goDeckCardEffect = c_util.LoadSprite(SPRITE_SHEET.ObjCard,
				"Obj_card_" + Game.m_holdCard.m_cardColor + Game.m_holdnum2);
			}

			DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;

			if (CONST_VALUE.UI_UX_CHANGE)
			{
				DeckCard.goDeckCardEffect.transform.position = new Vector3(Screen.width / 2 + -87f * CONST_VALUE.SCALE_X,
				50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ);
			}
			else
			{
				DeckCard.goDeckCardEffect.transform.position = new Vector3(Screen.width / 2 + -7f * CONST_VALUE.SCALE_X,
				50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ);
			}

			Game.spHold2.SetActive(false);
		}

		if (CONST_VALUE.UI_UX_CHANGE)
		{
			HOTween.To(DeckCard.goDeckCardEffect.transform, Game.moveSpeed,
				new TweenParms()
				.Prop("position", new Vector3(Screen.width / 2 + 88f * CONST_VALUE.SCALE_X,
					50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ)));
		}
		else
		{
			HOTween.To(DeckCard.goDeckCardEffect.transform, Game.moveSpeed,
				new TweenParms()
				.Prop("position", new Vector3(Screen.width / 2 + 168f * CONST_VALUE.SCALE_X,
					50f * CONST_VALUE.SCALE_Y, Game.cardDeckZ)));
		}
		// The colour is reset to opaque white on the freshly loaded deck sprite.
		DeckCard.goDeckCardEffect.GetComponent<tk2dSprite>().color = new Color(1f, 1f, 1f, 1f);


		// Only hold click values 0 and 1 update the shuffle data and its history.
		if (Game.m_holdClick == 0)
		{
			Game.shuffCardDataChange(Game.m_holdnum, (_target as CardData).m_cardColor);
			Game.C_gameMannager.addShuffleCardHistory(Game.m_holdnum);
		}
		else if (Game.m_holdClick == 1)
		{
			Game.shuffCardDataChange(Game.m_holdnum2, (_target as CardData).m_cardColor);
			Game.C_gameMannager.addShuffleCardHistory(Game.m_holdnum2);
		}
		(_target as CardData).saveremoveable(false);
		//MISSION
		Game.s_util.CheckMissonClear();

		// As in MoveClickCard, the activation effect and the card refresh run with the flag
		// cleared, and the flag is set again at the end.
		CardMotion.IS_PLAYING_MOTION = false;

		SolitaireUtil.CardActivationEfffect();

		(_target as HoldCard).m_holdArea.reinit();
		Game.C_shuffleCard.refreshCardState((_target as CardData).m_value);
		CardMotion.IS_PLAYING_MOTION = true;
	}

	/// <summary>
	/// Marks the card as swinging and starts the wobble on its board sprite.
	/// </summary>
	public static void CardSwing(CardData _target)
	{
		_cardidx = Game.getcard(_target.m_posX, _target.m_posY, _target.m_posZ);
		_target.IS_PLAYING_SWING_MOTION = true;
		swingRotation(_cardidx);
		if (GLOBAL_SM.EFF_ON)
			AudioController.Play(SOUND_TYPE.INGAME_EFF12);
	}

	static TweenDelegate.TweenCallback mh = new TweenDelegate.TweenCallback(swingRotationEnd);
	/// <summary>
	/// A queued swing index overrides the argument only when it is positive, and it is reset to -1
	/// once used; a queued 0 is therefore ignored.
	/// </summary>
	public static void swingRotation(int _index)
	{
		if (Game.nextswingindex > 0)
		{
			_index = Game.nextswingindex;
			Game.nextswingindex = -1;
		}
		if (Game.spMapCards[_index] != null)
		{
			// A second swing started before the first ends overwrites this index, so only the
			// latest card is straightened by the end callback.
			n_swingIdx = _index;
			Sequence shuffleCardSeq_1 = new Sequence(
				new SequenceParms().Loops(1,LoopType.Restart)
				  .OnComplete(mh)     // So we know when the Sequence has finished
			);

			// There are four steps of half moveSpeed each, to 10°, 0°, -10° and back to 0°; with a
			// moveSpeed of 0.4, that is 0.2 s per step and 0.8 s in total.
			shuffleCardSeq_1.Append(HOTween.To(Game.spMapCards[_index].transform, Game.moveSpeed / 2,
				new TweenParms()
				.Prop("rotation", Quaternion.Euler(0, 0, 10))));
			shuffleCardSeq_1.Append(HOTween.To(Game.spMapCards[_index].transform, Game.moveSpeed / 2,
				new TweenParms()
				.Prop("rotation", Quaternion.Euler(0, 0, 0))));
			shuffleCardSeq_1.Append(HOTween.To(Game.spMapCards[_index].transform, Game.moveSpeed / 2,
				new TweenParms()
				.Prop("rotation", Quaternion.Euler(0, 0, -10))));
			shuffleCardSeq_1.Append(HOTween.To(Game.spMapCards[_index].transform, Game.moveSpeed / 2,
				new TweenParms()
				.Prop("rotation", Quaternion.Euler(0, 0, 0))));

			shuffleCardSeq_1.Play();
		}
	}

	/// <summary>
	/// Snaps the swung sprite, and any soldier animation objects on that card, back to zero
	/// rotation.
	/// </summary>
	public static void swingRotationEnd()
	{
		if (Game.spMapCards[n_swingIdx] != null)
		{
			Game.spMapCards[n_swingIdx].transform.localRotation = Quaternion.Euler(0, 0, 0);

			if (Game.m_card[n_swingIdx]._SoldierAni != null)
			{
				Game.m_card[n_swingIdx]._SoldierAni.transform.localRotation = Quaternion.Euler(0, 0, 0);
			}
			if (Game.m_card[n_swingIdx]._SoldierAni1 != null)
			{
				Game.m_card[n_swingIdx]._SoldierAni1.transform.localRotation = Quaternion.Euler(0, 0, 0);
			}
		}
	}
}
