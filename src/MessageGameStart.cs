/*
 * Holds the main and sub mission panels and their count, explanation and icon objects, looked up
 * by scene path when the component is constructed.
 */
using UnityEngine;
using game.define;

/// <summary>
/// 게임 스타트 메세지창의 컨트롤러
/// </summary>
public class MessageGameStart : MonoBehaviour
{
	public GameObject flMainMission;
	public GameObject flSubMission;
	public GameObject flMainCount;
	public GameObject flMainEx;
	public GameObject flSubCount;
	public GameObject flSubEx;
	public GameObject flSubIconCards;
	public GameObject flSubIconTime;

	/// <summary>
	/// Each lookup finds only objects active at construction time; a missing one leaves its field
	/// null.
	/// </summary>
	public MessageGameStart()
	{
		flMainMission = GameObject.Find("mission_01");
		flSubMission = GameObject.Find("mission_02");
		flMainCount = GameObject.Find("mission_01/label_count");
		flMainEx = GameObject.Find("mission_01/label_ex");
		flSubCount = GameObject.Find("mission_02/label_count");
		flSubEx = GameObject.Find("mission_02/label_ex");
		flSubIconCards = GameObject.Find("mission_02/icon_cards");
		flSubIconTime = GameObject.Find("mission_02/icon_time");
	}
}
