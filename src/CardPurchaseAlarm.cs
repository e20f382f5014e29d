/*
 * Shows a purchase icon on setPurchase and, when clicked, grants ten cards through
 * Game.addCardEffect, counts the use for logging, refreshes pointers and highlights, and rechecks
 * a timed mission. The effect's start point, and whether the icon is hidden, depend on whether the
 * game state is GAME_START.
 */
using UnityEngine;
using game.define;
using Data.Storage.GameInfo;

/// <summary>
/// 고객이 카드를 구매할 수 있는 신호 팝업의 컨트롤러
/// </summary>
public class CardPurchaseAlarm : IAlarm
{
	public GameObject	spImage;


	private int m_price;

	public CardPurchaseAlarm()
	{
		spImage = GameObject.Find("help_10card");

		spImage.SetActive(false);
	}

	/// <summary>
	/// Declared with new, so it replaces the base method only for calls made through a
	/// CardPurchaseAlarm-typed reference.
	/// </summary>
	public new void mouseClick()
	{
		exchangeComplete();
	}

	private void exchangeComplete()
	{
		Game.C_gameData.Use_AddCard++;
		GAME_STATE.CURRENT_LOG_ADD_CARD = Game.C_gameData.Use_AddCard;

		if (GAME_STATE.CURRENT_STATE == GAME_STATE.GAME_START)
		{

			if(CONST_VALUE.UI_UX_CHANGE)
			{
				Game.addCardEffect(10,new Vector2(Game.spJoker.transform.localPosition.x + 115 * CONST_VALUE.SCALE_X, Game.spFlbackCard.transform.localPosition.y),-1);
			}
			else
			{
				Game.addCardEffect(10,new Vector2(150 * CONST_VALUE.SCALE_X, 275 * CONST_VALUE.SCALE_Y),-1);
			}

			spImage.SetActive(false);
		}
		else
		{
			// Outside GAME_START the icon is left as it is, and the continue popup's b_buyitem
			// flag is cleared instead.
			Game.addCardEffect(10, new Vector2(Game.spFlbackCard.transform.localPosition.x, Game.spFlbackCard.transform.localPosition.y + CONST_VALUE.SCALE_Y * 50)
			                   , -1);
			Game.C_messageWindow.C_messageContinue.b_buyitem = false;
		}

		Game.pointerExposeSetting();

		// Mission info is reloaded only when mission data exists and its timed entry is non-zero.
		if (Game.C_gameData.m_missionData != null && Game.C_gameData.m_missionData[GameCommon.MISSION_TYPE_TIME] != 0)
		{
			Game.C_missionInfoWindow.init(Game.C_gameData.m_missionData);
			Game.C_missionInfoWindow.checkMissionSuccess();
		}
		
		SolitaireUtil.highlightCardCheck(false);
	}

	public void setPurchase()
	{
		spImage.SetActive(true);
	}
}
