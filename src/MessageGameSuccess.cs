/*
 * Fills the completion popup with the final score and one to three lit stars, stores the star
 * count globally, and updates the mission panel.
 */
using UnityEngine;
using game.define;

public class MessageGameSuccess : MonoBehaviour
{
	public GameObject m_flScoreTxt;
	public GameObject m_flStar1;
	public GameObject m_flStar2;
	public GameObject m_flStar3;
	
	public GameObject m_flStar1_1;
	public GameObject m_flStar2_1;
	public GameObject m_flStar3_1;

	public MessageGameSuccess()
	{
		
	}

	public void init(int _score, int _starNum)
	{

		c_util.G_LOG(" _score " + _score ); 
		m_flStar1_1 = GameObject.Find("completed_clip_star_1");
		m_flStar1_1.SetActive(false);
		m_flStar2_1 = GameObject.Find("completed_clip_star_2");
		m_flStar2_1.SetActive(false);
		m_flStar3_1 = GameObject.Find("completed_clip_star_3");
		m_flStar3_1.SetActive(false);

		// A zero star count is raised to one, so at least one star is recorded and shown.
		if (_starNum ==0 )
		{
			_starNum =1;
		}
		GLOBAL_SM.starCnt = _starNum;
		// A score of zero or less is shown as 30000 and written back to CURRENT_SCORE.
		if ( _score <= 0 )
		{
			_score = 30000;
			GAME_STATE.CURRENT_SCORE = _score;
		}

		m_flScoreTxt = GameObject.Find("completed_label_score");
		m_flScoreTxt.GetComponent<UILabel>().text = _score.c_tostring();

		m_flStar1_1.SetActive( true );
		// Star 2 lights for 2 or 3 and star 3 only for 3; any other count leaves just the first
		// star lit.
		if ( _starNum == 2 )
		{
			m_flStar2_1.SetActive( true );
		}
		else if ( _starNum == 3 )
		{
			m_flStar2_1.SetActive( true );
			m_flStar3_1.SetActive( true );
		}
		Game.C_missionInfoWindow.missionStateUpdate();
	}
}
