using System.Collections.Generic;
using UnityEngine;
using Data.Storage.GameInfo;
using game.define;

/// <summary>
/// 카드해결/ 고객추가요청에 대한 인터페이스를 담고있는 배열의 컨트롤러
/// </summary>
public class AlarmWindow
{
	public static int FRIEND_HELP_ALARM;
	public static int CARD_PURCHASE_ALARM = 1;

	public FriendHelpAlarm C_flFriendHelpAlarm = new FriendHelpAlarm();			// 카드 도우미가 생기면 친구카드를 도와준다.
	public CardPurchaseAlarm	C_flCardPurchaseAlarm = new CardPurchaseAlarm();			// 카드 추가구매 알림

	private List<IAlarm> m_alarmList = new List<IAlarm>();

	private int cardPurchaseLimit;	// 카드구매 한판 6회 제한
	private int friendHelpLimit;	// 친구도우미 한판 10회 제한

	public AlarmWindow()
	{
		// The indices come from insertion order: friend help is 0 and card purchase is 1. Callers
		// pass these to exposeAlarm.
		FRIEND_HELP_ALARM = addAlarm(C_flFriendHelpAlarm);
		CARD_PURCHASE_ALARM = addAlarm(C_flCardPurchaseAlarm);
	}
	
	private int addAlarm(IAlarm _alarm)
	{
		_alarm.init();
		m_alarmList.Add(_alarm);

		int alarmIndex = m_alarmList.Count - 1;

		return alarmIndex;
	}

	public void init()
	{
		// Per-game caps: 6 card-purchase prompts and 10 friend-help prompts; init must run at each
		// game start.
		cardPurchaseLimit = 6;
		friendHelpLimit = 10;
	}

	public void exposeAlarm(int _index)
	{
		IAlarm alarm = m_alarmList[_index];

		if (alarm is FriendHelpAlarm && friendHelpLimit <= 0) return;				// 친구도우미 한판 10회 제한 (최대 10회)
		if (alarm is FriendHelpAlarm)
		{
			if (GLOBAL_SM.bLogin == false) return;			// 로그인이 안되어있으면 아예 설정 안함
			// The limit is only used up when a friend was actually found and shown.
			if ((alarm as FriendHelpAlarm).setFriend() == false) return;		// 친구가 showUp 에 없을시 설정 안함
			Game.b_friendAlarm = true;
			friendHelpLimit--;
		}

		if (alarm is CardPurchaseAlarm && cardPurchaseLimit <= 0) 
		{
			return;			// 카드구매 한판 6회 제한
		}

		if (alarm is CardPurchaseAlarm) 
		{
			(alarm as CardPurchaseAlarm).setPurchase();
			Game.b_cardAlarm = true;
			cardPurchaseLimit--;

			if( GLOBAL_SM.EFF_ON) 
			{
				AudioController.Play( SOUND_TYPE.INGAME_EFF23 );
			}
		}
	}


	public void SendHelpRewardComplete()
	{
		C_flFriendHelpAlarm.SendHelpRewardComplete();
	}
}
