/*
 * Drives the score bar and its three star markers from a list of star thresholds. init stores the
 * thresholds, takes the largest as the full-bar score, hides the markers, optionally slides them
 * along the bar and then calls setGauge(0). Later setGauge calls fill the bar, light each reached
 * marker and play a sound when the star count rises. fillGauge reads lastScore and
 * m_currStarPoint, so it relies on setGauge updating lastScore before it and m_currStarPoint after
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using Data.Storage.GameInfo;
using game.define;

/// <summary>
/// 점수를 나타내는 게이지 창
/// </summary>

public class ScoreGaugeWindow
{
	private List<int> currentData;

	private const float TOP_GAP = 0.0f;

	private GameObject flGauge;

	public GameObject flGaugeback;

	private int maxScore;
	public int lastLevel;

	private int lastScore;
	private List<GameObject> spStar;
	private List<float> starBaseX;

	private List<GameObject> starMarkers;

	private int lastLitStarPosition;

	private const float GAUGE_TOTAL_WIDTH = 187f;

	public int resultScoreStar = 0;
	public int m_currStarPoint = 0;

	/// <summary>
	/// Bar fill shown for a zero score in the changed layout; the star segments start above it at
	/// 0.55, 0.66 and 0.77.
	/// </summary>
	private float minRate = 0.4f;

	private float START_1_RATE = 0.55f;
	private float START_2_RATE = 0.66f;
	private float START_3_RATE = 0.77f;

	public int friendViewLimit = 3;

	public ScoreGaugeWindow()
	{
		flGauge = GameObject.Find("board_score/bar_gauge");
		flGaugeback = GameObject.Find("board_score/bg_gauge");

		flGauge.GetComponentInChildren<UISprite> ().fillAmount = minRate;

		spStar = new List<GameObject>();
		GameObject star1 = GameObject.Find("board_score/bar_star_1");
		spStar.Add(star1);
		GameObject star2 = GameObject.Find("board_score/bar_star_2");
		spStar.Add(star2);
		GameObject star3 = GameObject.Find("board_score/bar_star_3");
		spStar.Add(star3);
		starBaseX = new List<float>();
		for (int i = 0; i < spStar.Count; i++)
		{
			// A missing marker records 0, so the list stays aligned with spStar.
			starBaseX.Add(spStar[i] != null ? spStar[i].transform.localPosition.x : 0f);
		}
		starMarkers = new List<GameObject>();
		GameObject starCheck1 = GameObject.Find("board_score/bar_star_1/star_yellow");
		starMarkers.Add(starCheck1);
		GameObject starCheck2 = GameObject.Find("board_score/bar_star_2/star_yellow");
		starMarkers.Add(starCheck2);
		GameObject starCheck3 = GameObject.Find("board_score/bar_star_3/star_yellow");
		starMarkers.Add(starCheck3);
	}

	public void init(List<int> _data)
	{
		currentData = _data;

		for (int i = 0; i < starMarkers.Count; i++)
		{
			if (starMarkers[i] != null)
			{
				starMarkers[i].SetActive(false);
			}
		}

		maxScore = 0;
		lastScore = 0;

		for (int i = 0; i < currentData.Count; i++)
		{
			// maxScore becomes the largest threshold, e.g. 3000 for [1000, 2000, 3000].
			maxScore = (maxScore < currentData[i] ? currentData[i] : maxScore);
		}

		float position = 0;

		if (maxScore > 0)
		{
			// Each threshold is paired with the spStar entry at the same index, of which there are
			// three.
			for (int i = 0; i < currentData.Count; i++)
			{
				if (!CONST_VALUE.UI_UX_CHANGE)
				{
					position = currentData[i] / (float)maxScore;
					// Shifts each star mark along the bar by its share of maxScore; with a 187
					// width, a threshold at half of maxScore moves the mark by 93.5. The shift
					// starts from the x each mark had when the window was built, so calling init again does not move the marks further.
					spStar[i].transform.localPosition = new Vector3(starBaseX[i] + GAUGE_TOTAL_WIDTH * position, spStar[i].transform.localPosition.y, spStar[i].transform.localPosition.z);
				}
			}
		}

		lastLevel = 0;
		resultScoreStar = 0;

		setGauge(0);
	}

	public void setGauge(int _score, bool _ignoreLow = false)
	{
		if (maxScore > 0)
		{
			// With _ignoreLow, a score not above the last one returns before markers or sound are
			// touched.
			if (_ignoreLow && lastScore >= _score)
			{
				return;
			}

			lastScore = _score;

			// Example with maxScore 3000: a score of 2500 gives rate 0.833, and 4000 is capped at
			// 1.0.
			float rate = Mathf.Min(1.0f, _score / (float)maxScore);
			fillGauge(rate);
		}

		int currentStar = 0;
		// Markers are lit for every threshold reached and are never switched off here; currentStar
		// is one past the highest reached index, so 2500 against [1000, 2000, 3000] lights two
		// markers and gives 2.
		for (int i = 0; i < currentData.Count; i++)
		{
			if (_score >= currentData[i])
			{
				litStar(i);
				currentStar = i + 1;
			}
		}

		if (currentStar > m_currStarPoint  && GLOBAL_SM.EFF_ON)
		{
			AudioController.Play(SOUND_TYPE.INGAME_EFF11);
		}

		// Stored after fillGauge ran, so the fill above used the star count from the previous
		// call.
		m_currStarPoint = currentStar;
	}

	public void fillGauge(float _rate)
	{
		if (CONST_VALUE.UI_UX_CHANGE)
		{
			if (_rate == 0.0f)
			{
				flGauge.GetComponentInChildren<UISprite>().fillAmount = minRate;
			}
			else
			{
				// In this layout the fill comes from lastScore against the next threshold, not
				// from _rate. Example with no star yet and a first threshold of 1000: a score of
				// 500 adds min(0.55, 0.5 / 7.5) = 0.067, so the fill is 0.467.
				if (m_currStarPoint < 1)
				{
					float addrate = Mathf.Min(START_1_RATE,lastScore/(float)currentData[0]/7.5f);

					float truerate = minRate + addrate;
					flGauge.GetComponentInChildren<UISprite>().fillAmount = truerate;
				}
				else if (m_currStarPoint < 2)
				{
					float addrate = Mathf.Min(START_2_RATE, lastScore / (float)currentData[1] / 8f);

					float truerate = START_1_RATE + addrate;
					flGauge.GetComponentInChildren<UISprite>().fillAmount = truerate;
				}
				else if (m_currStarPoint < 3)
				{
					float addrate = Mathf.Min(START_3_RATE, lastScore / (float)currentData[2] / 8.4f);
				
					float truerate = START_2_RATE + addrate;
					flGauge.GetComponentInChildren<UISprite>().fillAmount = START_2_RATE + addrate;
				}
				else
				{
					float addrate = Mathf.Min(1.0f, lastScore / (float)currentData[2] / 8.9f);

					float truerate = START_3_RATE + addrate;
					flGauge.GetComponentInChildren<UISprite>().fillAmount = START_3_RATE + addrate;
				}
			}
		}
		else
		{
			if (_rate == 0.0f)
			{
				flGauge.GetComponentInChildren<UISprite>().fillAmount = _rate;
			}
			else
			{
				flGauge.GetComponentInChildren<UISprite>().fillAmount = _rate;
			}
		}
	}

	private void litStar(int _id)
	{
		// Out-of-range ids and missing markers are ignored.
		if (_id >= 0 && _id < starMarkers.Count && starMarkers[_id] != null)
		{
			starMarkers[_id].SetActive(true);
		}
	}

}
