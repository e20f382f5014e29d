/*
 * Controls the undo button. undoExposeSetting shows or hides it from the current card and the
 * remaining undo count, undoBuyCall rolls back the last history step, and undoAfterAddCount
 * restores one undo after two calls while undo is unavailable.
 */
using UnityEngine;
using game.define;
using System.Xml;

/// <summary>
/// 게임좌측에 있는 undo 버튼창
/// </summary>
public class UndoBtnWindow : tk2dSprite
{
	public GameObject m_flUndo;
	private int m_undoRemainCount;
	private int m_price;

	private bool _isUndoAble;
	private int _undoAfterPlayCount;

	/// <summary>
	/// Looks up the button by scene name, so "help_undo" must exist when the button is first shown or hidden.
	/// </summary>
	public UndoBtnWindow()
	{
	}

	public void init(bool _isundoUse)
	{
		undoExposeSetting();
		m_undoRemainCount = GameCommon.ONE_GAME_UNDO_COUNT;

		_undoAfterPlayCount = 0;
	}

	public void undoExposeSetting(bool _isvisible = false)
	{
		if (m_flUndo == null)
			m_flUndo = GameObject.Find("help_undo");

		if(m_flUndo != null)
		{
			Game.getcard (Game._x, Game._y, Game._z);

			// The button is hidden when the selected card or the shuffle card is a joker, or when
			// no undos remain; otherwise it follows _isvisible.
			if (Game.clicknum == CardCommon.CARD_NUMBER_JOKER || m_undoRemainCount == 0 || Game.C_shuffleCard.m_value == CardCommon.CARD_NUMBER_JOKER)
			{
				m_flUndo.SetActive(false);
				_isUndoAble = false;
			}
			else
			{
				m_flUndo.SetActive(_isvisible);
			}

			if (m_flUndo.activeSelf)
			{
				_undoAfterPlayCount = 0;
				_isUndoAble = true;
			}
		}
	}

	/// <summary>
	/// undo 버튼을 누르면 undo 를 실행한다
	/// </summary>
	public void undoBuyCall()
	{
		exchangeComplete(null);
		Game.b_PopupClick = false;
	}

	private void exchangeComplete(XmlDocument _data)
	{
		if( GLOBAL_SM.EFF_ON) 
		{
			AudioController.Play( SOUND_TYPE.INGAME_EFF25 );
		}

		// The sound and the Use_Undo count run after undoPlay whether or not it returned early.
		undoPlay ();

		Game.C_gameData.Use_Undo++;
		GAME_STATE.CURRENT_LOG_UNDO = Game.C_gameData.Use_Undo;
	}

	private void undoPlay()
	{
	
		if (SolitaireUtil.CheckItemUseing()) return;

		// An undo is spent only when the rollback reports success.
		if (Game.C_gameMannager.C_gameHistory.lastHistoryRollBack())
		{
			m_undoRemainCount--;
		}

		if (CONST_VALUE.HAT_OBSTACLE)
		{Game.hatEffect.undoRemove();}

		undoExposeSetting();

		if( GLOBAL_SM.EFF_ON) 
		{
			AudioController.Play( SOUND_TYPE.INGAME_EFF10 );
		}
		SolitaireUtil.highlightCardCheck(false);
	}

	public void undoAfterAddCount()
	{
		if (!_isUndoAble)
		{
			_undoAfterPlayCount++;

			// Example: with undo unavailable, the second call sets the remaining count to 1, asks
			// to show the button and starts counting from 0 again.
			if (_undoAfterPlayCount == 2)
			{
				m_undoRemainCount = 1;
				undoExposeSetting(true);

				_undoAfterPlayCount = 0;
			}
		}
	}
}
