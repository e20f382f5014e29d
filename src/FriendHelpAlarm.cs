/*
 * Picks a random friend other than the player for a help popup. setFriend fills and shows the
 * popup and reports whether anyone was found. Clicking records that friend's uid and grants two
 * cards through SendHelpRewardComplete, which also hides the popup and clears the popup-click
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;
using game.define;
using Data.Storage.GameInfo;

/// <summary>
/// 카드해결 신호 팝업의 컨트롤러, 친구의 이미지를 불러온다 친구가 없으면 팝업창이 나오지 않음
/// </summary>
public class FriendHelpAlarm : IAlarm
{
	private GameObject	spImage;
	public GameObject	spTexture;

	private string	m_currentUid;
	public string	m_currentImage;

	public FriendHelpAlarm()
	{
		spImage = GameObject.Find("firend_help");
		spTexture = GameObject.Find("firend_help/question_img");
		spImage.SetActive(false);
	}

	public new void mouseClick()
	{
		Game.C_gameData.LastHelpUserID = m_currentUid;
		GLOBAL_SM.LastHelpUserID = m_currentUid;

		SendHelpRewardComplete();
	}

	public void SendHelpRewardComplete()
	{
		if(CONST_VALUE.UI_UX_CHANGE)
		{
			Game.addCardEffect(2,new Vector2(Game.spJoker.transform.localPosition.x + 230 * CONST_VALUE.SCALE_X, Game.spJoker.transform.localPosition.y),-1);
		}
		else
		{
			Game.addCardEffect(2,new Vector2(150 * CONST_VALUE.SCALE_X, 160 * CONST_VALUE.SCALE_Y),-1);
		}
		spImage.SetActive(false);
		Game.pointerExposeSetting();
		Game.b_PopupClick =false;
	}

	public bool setFriend()
	{
		// Only the first s_numOfRankinList entries of friendsModel are scanned, and the player's
		// own uid is skipped.
		List<UserInfoData> uids = new List<UserInfoData>();					// 알람을 줄만한 친구 풀을 만듬

		for (int i = 0; i < GLOBAL_SM.s_numOfRankinList; i++)
		{
			if (GLOBAL_SM.friendsModel[i].uid != GLOBAL_SM.myUID)
			{
				uids.Add(GLOBAL_SM.friendsModel[i]);
			}
		}

		// With an empty pool the popup stays hidden and the caller sees false.
		if (uids.Count == 0) return false;					// 아무도 없으면 이미지를 부르지 않는다

		// The integer overload excludes the upper bound, so with three candidates the index is 0,
		// 1 or 2.
		int randomResult = Random.Range(0, uids.Count);
		m_currentUid = uids[randomResult].uid;
		m_currentImage = uids[randomResult].portraitImageURL;
		spImage.SetActive(true);
		
		GameObject tk2dCamra = GameObject.Find("tk2dCamera");
		tk2dCamra.GetComponentInChildren<Game>().IngameFriendUserImg();
		
		return true;
	}
}
