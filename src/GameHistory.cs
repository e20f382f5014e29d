/*
 * Records player moves as an undo stack and reverses the newest one. The stack is five parallel
 * lists, one for each field of an entry: type string, card data, number, color and index.
 * addHistory pushes onto all five; getLastHistory pops or peeks only the type list, and
 * getLastHistoryData pops the other four, copying the side values into public fields and
 * Game.m_undoIdx. lastHistoryRollBack pops one type and one data entry, then undoes the move for
 * that type through the shared Game objects. init must run before addHistory, because the lists
 * start out null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameHistory
{
	public string	m_historycolor;
	public int		m_historynum   = -1;

	private string                m_type;
	private List<string>          m_history;
	private List<CardData>        m_historyData;
	private List<int>       		m_historyDatanum;		//데이터 숫자
	private List<string>		  m_historyDatacolor;		//데이터 색상
	private List<int>		  m_historyDataindex;		//데이터 index

	private int m_historyindex        = -1;

	/// <summary>
	/// The switch in lastHistoryRollBack matches these values as string literals, so changing a
	/// value here also needs the matching case changed there.
	/// </summary>
	public static string HISTORY_TYPE_BATCH_TO_SHUFFLE_MOVE	= "batchtoshuffle";
	public static string HISTORY_TYPE_SHUFFLE_TO_HOLD_MOVE	= "shuffletohold";
	public static string HISTORY_TYPE_HOLD_TO_SHUFFLE_MOVE	= "holdtoshuffle";
	public static string HISTORY_TYPE_SHUFFLE_CHANGE	= "shufflechange";
	public static string HISTORY_TYPE_JOKER_USE		= "jokeruse";

	public void init()
	{
		if (m_history == null)
		{
			m_history = new List<string>();
		}

		if (m_historyData == null)
		{
			m_historyData = new List<CardData>();
		}

		if (m_historyDatanum == null)
		{
			m_historyDatanum = new List<int>();
		}

		if (m_historyDatacolor == null)
		{
			m_historyDatacolor = new List<string>();
		}
		
		if (m_historyDataindex == null)
		{
			m_historyDataindex = new List<int>();	
		}
		
	}

	public void addHistory(string _type, CardData _data = null, int _num = -1, string _color = null, int _index = -1)
	{
		m_history.Add(_type);
		m_historyData.Add(_data);
		m_historyDatanum.Add(_num);
		m_historyDatacolor.Add(_color);
		m_historyDataindex.Add(_index);

		// The undo window's expose setting is turned on only once a second entry exists.
		if (m_history.Count > 1)
		{
			Game.C_undoWindow.undoExposeSetting(true);
		}
	}

	public bool lastHistoryRollBack()
	{
		string type = getLastHistory();
		
		// A shuffle change stacked directly on a batchtoshuffle or holdtoshuffle entry is undone
		// together with that move. With types [..., batchtoshuffle, shufflechange], the
		// shufflechange type and its data are both dropped, and the move beneath it is the one
		// rolled back.
		if(type==HISTORY_TYPE_SHUFFLE_CHANGE && getLastHistory(false)!=null && getLastHistory(false)!=HISTORY_TYPE_SHUFFLE_CHANGE)
		{
			if(getLastHistory(false)==HISTORY_TYPE_BATCH_TO_SHUFFLE_MOVE || getLastHistory(false)==HISTORY_TYPE_HOLD_TO_SHUFFLE_MOVE)			
			{
				type	=getLastHistory();
				getLastHistoryData();
			}
		}
	

		// This pop also sets m_historynum, m_historycolor and Game.m_undoIdx for the entry being
		// undone.
		CardData data = getLastHistoryData();

		Vector2 objPos = new Vector2(0, 0);

		if (data != null)
		{
			// A joker returns to the fixed joker slot; any other card returns to its map position,
			// converted to screen coordinates.
			if (type == HISTORY_TYPE_JOKER_USE)
				objPos = new Vector2(JokerCard.POSX, JokerCard.POSY); // 조커 백 스프라이트 삭제
			else
			{
				objPos = SolitaireUtil.getGlobalPosByMapPos(new Vector2(data.m_posX, data.m_posY));
				c_util.RemoveSprite(Game.spCard);	// 쌓일 수 있으니
			}
		}

		switch (type)
		{
		case "shufflechange":
			{
				int val = Game.C_gameMannager.getShuffleCardLastHistory(false);

				Game.m_undoNum = val;
               
				Game.C_flipoverUtil.shufflecardFlipOverRollback(val);
				
				// A shuffle value from the history goes back onto the top of the deck through
				// pushCardDeck with _isTop set.
				Game.C_gameData.pushCardDeck(Game.C_gameMannager.getShuffleCardLastHistory(), true);
				
				Game.C_shuffleCard.m_value = Game.C_gameMannager.getShuffleCardLastHistory(false);
				Game.C_shuffleCard.m_type = CardCommon.TYPE_NORMAL_CARD;
				
				Game.C_shuffleCard.refreshCardState();

				return true;
			}
		case "shuffletohold":
			{
				if (data != null)
				{
					((data as HoldCard).m_holdArea).m_isUseAble = true;
					data.ClickOn();
				}

				CardMotion.IS_PLAYING_MOTION = false;

				// Game.m_holdClick picks which of the two hold slots is made usable again. Any
				// other value leaves both slots untouched.
				if (Game.m_holdClick == 0)
				{
					Game.C_holdCardWindow.m_holdAreaArr[0].m_isUseAble = true;

					Game.C_holdCardWindow.m_holdAreaArr[0].m_holdCard.ClickOn();

					Game.spHoldLock.SetActive(false);
					Game.spHold.SetActive(false);
					Game.b_hold = false;
				}
				else if (Game.m_holdClick == 1)
				{
					Game.C_holdCardWindow.m_holdAreaArr[1].m_isUseAble = true;

					Game.C_holdCardWindow.m_holdAreaArr[1].m_holdCard.ClickOn();

					Game.spHoldLock2.SetActive(false);
					Game.spHold2.SetActive(false);
					Game.b_hold2 = false;
				}
				
				return true;
			}
		case "holdtoshuffle":
			{
				if (data != null)
				{
					((data as HoldCard).m_holdArea).m_isUseAble = true;
					((data as HoldCard).m_holdArea).ClickOn();
				}

				CardMotion.IS_PLAYING_MOTION = false;


				if (Game.m_holdClick == 0)
				{
					Game.C_holdCardWindow.m_holdAreaArr[0].m_isUseAble = true;
					Game.C_holdCardWindow.m_holdAreaArr[0].ClickOn();

					Game.spHoldLock.SetActive(false);
					// Unlike shuffletohold, this case leaves the slot's hold flag set to true.
					Game.b_hold = true;
				}
				else if (Game.m_holdClick == 1)
				{
					Game.C_holdCardWindow.m_holdAreaArr[1].m_isUseAble = true;
					Game.C_holdCardWindow.m_holdAreaArr[1].ClickOn();

					Game.spHoldLock2.SetActive(false);
					Game.b_hold2 = true;
				}
				
				return true;
			}
		case "batchtoshuffle":
			{
				// Card kinds that keep their own state are reset before the card moves back: one
				// life, removable again, or a turn count of 0.
				if (data is MultiLifeCard)
				{
					(data as MultiLifeCard).m_lifeNum = 1;
				}
				
				if (data is BrushCard)
				{
					(data as BrushCard)._cardRemoveAble = true;
				}
				
				if (data is InvertCard)
				{
					(data as InvertCard)._cardRemoveAble = true;
				}
				
				if (data is CarpetCard)
				{
					(data as CarpetCard)._cardRemoveAble = true;
				}
				
				if (data is TurnCard)
				{
					(data as TurnCard)._turnCount = 0;
				}
				
				CardMotion.MoveCardRollBack(data, type, objPos);

				Game.C_shuffleCard.m_value = Game.C_gameMannager.getShuffleCardLastHistory();				
				Game.C_shuffleCard.saveremoveable();
				
				Game.C_shuffleCard.m_value = Game.C_gameMannager.getShuffleCardLastHistory(false);
				
				data.m_type = CardCommon.TYPE_NORMAL_CARD;
				Game.C_shuffleCard.m_type = CardCommon.TYPE_NORMAL_CARD;
				data.m_isbRemove = false;

				// The deck effect sprite is loaded from the Christmas atlas first, then the
				// Patrick atlas, and otherwise from the normal card atlas. Its name is built from
				// the shuffle card's color and value.
				if (game.define.GLOBAL_SM.Christmas_Card_Skin)
				{
					DeckCard.goDeckCardEffect = c_util.LoadSprite(SolitaireGlobal.ATLUS_TYPE.CHRISTMAS_CARD, "christmas_card_" + Game.C_shuffleCard.m_cardColor + Game.C_shuffleCard.m_value);
				}
				else if (game.define.GLOBAL_SM.bPatrick_Skin_Card)
				{
					DeckCard.goDeckCardEffect = c_util.LoadSprite(SolitaireGlobal.ATLUS_TYPE.PATRICK, "patrick_" + Game.C_shuffleCard.m_cardColor + Game.C_shuffleCard.m_value);
				}
				else
				{
					DeckCard.goDeckCardEffect = c_util.LoadSprite(SolitaireGlobal.ATLUS_TYPE.CARD, "Obj_card_" + Game.C_shuffleCard.m_cardColor + Game.C_shuffleCard.m_value);
				}
				
				DeckCard.goDeckCardEffect.transform.parent = GameObject.Find("cardsetting").transform;
				DeckCard.goDeckCardEffect.transform.localPosition = new Vector3(Game.spCardDeck.transform.localPosition.x, Game.spCardDeck.transform.localPosition.y, Game.cardDeckZ);
				
				Game.b_undo = true;	
				Game.C_shuffleCard.refreshCardState();

				return true;
			}
		case "jokeruse":
			{
				CardMotion.MoveCardRollBack(data, type, objPos);
				
				Game.beforSuffleCardSetting(false);
				
				Game.C_shuffleCard.refreshCardState();
				return true;
			}
        default:
            {
                // An empty stack gives a null type, which lands here like any unknown type and
                // reports that nothing was undone.
                return false;
            }
		}
    }

	/// <summary>
	/// 가장 마지막 걸 뺀다.
	/// </summary>
	/// <returns>The last history.</returns>
	/// <param name="_isDelete">If set to <c>true</c> is delete.</param>
	private string getLastHistory(bool _isDelete = true)
	{
		// With _isDelete false, the top type is only read; lastHistoryRollBack uses this to look
		// at the entry below the one it popped.
		if (m_history.Count == 0)
		{
			return null;
		}

		if (_isDelete)
		{
			string retHistory = m_history[m_history.Count - 1];
			m_history.RemoveAt(m_history.Count - 1);
	
			return retHistory;
		}
		else
		{
			return m_history[m_history.Count - 1];
		}
    }

	/// <summary>
	/// 가장 마지막 데이터를 뺀다.
	/// </summary>
	/// <returns>The last history data.</returns>
	/// <param name="_isDelete">If set to <c>true</c> is delete.</param>
	private CardData getLastHistoryData(bool _isDelete = true)
	{
		// Only the popping path moves the number, color and index lists; a peek leaves them, and
		// Game.m_undoIdx, unchanged.
		if (m_historyData.Count == 0)
		{
			return null;
		}

		if (_isDelete)
		{
			CardData retHistory = m_historyData[m_historyData.Count - 1];
			m_historyData.RemoveAt(m_historyData.Count - 1);
			
			m_historynum = m_historyDatanum[m_historyDatanum.Count - 1];		//history데이터
			m_historyDatanum.RemoveAt(m_historyDatanum.Count - 1);
				
			m_historycolor = m_historyDatacolor[m_historyDatacolor.Count - 1];
			m_historyDatacolor.RemoveAt(m_historyDatacolor.Count - 1);
				
				
			m_historyindex = m_historyDataindex[m_historyDataindex.Count - 1];
			m_historyDataindex.RemoveAt(m_historyDataindex.Count - 1);

			Game.m_undoIdx = m_historyindex;

			return retHistory;
		}
		else
		{
			CardData retHistory = m_historyData[m_historyData.Count - 1];
			return retHistory;
		}
	}	

	/// <summary>
	/// 되돌리기스택을 돌려준다.
	/// </summary>
	/// <returns>stack count</returns>
	public int getHistorySize()
	{
		return m_history.Count;
	}
}
