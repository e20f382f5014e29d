using System.Collections.Generic;
using game.data.mapdata;
using game.define;

/// <summary>
/// A level's rules. Logged in, they are the ones the server sent with GAME_START (GLOBAL_SM);
/// as a guest they come from the level's row of the local level table (c_xmlLoad.gameInfoObj,
/// row level - 1).
/// </summary>
public class SolitaireStorage
{
	// Indexed by GameCommon.MISSION_TYPE_TIME / _COMBO / _MAIN: seconds, combo length, target cards.
	public static List<int> getMissionData(int _level)
	{
		List<int> mission = new List<int> { 0, 0, 0 };

		Dictionary<string, string> row = levelRow(_level);
		if (row != null)
		{
			mission[GameCommon.MISSION_TYPE_TIME] = toInt(row, "mission_time");
			mission[GameCommon.MISSION_TYPE_COMBO] = toInt(row, "mission_combo");
			mission[GameCommon.MISSION_TYPE_MAIN] = toInt(row, "mission_card_count");
		}
		else
		{
			mission[GameCommon.MISSION_TYPE_TIME] = GLOBAL_SM.n_missionTime;
			mission[GameCommon.MISSION_TYPE_COMBO] = GLOBAL_SM.n_missionCombo;
			mission[GameCommon.MISSION_TYPE_MAIN] = GLOBAL_SM.n_missionCardCount;
		}
		return mission;
	}

	// The scores for one, two and three stars.
	public static List<int> getStarScoreData(int _level)
	{
		Dictionary<string, string> row = levelRow(_level);
		if (row != null && row.ContainsKey("star_point_1"))
		{
			return new List<int> { toInt(row, "star_point_1"), toInt(row, "star_point_2"), toInt(row, "star_point_3") };
		}
		if (GLOBAL_SM.m_star != null)
		{
			return new List<int>(GLOBAL_SM.m_star);
		}
		return new List<int> { 0, 0, 0 };
	}

	// Map cards whose number the map fixes; the others (CARD_NUMBER_RANDOM) take theirs from the deck.
	public static int getFixedNumberCardCount(List<MapData> _cards)
	{
		int count = 0;
		if (_cards == null) return 0;
		foreach (MapData card in _cards)
		{
			if (card != null && card.value != CardCommon.CARD_NUMBER_RANDOM && card.value != CardCommon.EMPTY)
			{
				count++;
			}
		}
		return count;
	}

	private static Dictionary<string, string> levelRow(int _level)
	{
		if (GLOBAL_SM.bLogin || c_xmlLoad.gameInfoObj == null) return null;
		Dictionary<string, string> row;
		return c_xmlLoad.gameInfoObj.TryGetValue(_level - 1, out row) ? row : null;
	}

	private static int toInt(Dictionary<string, string> _row, string _key)
	{
		string s;
		int v;
		return _row.TryGetValue(_key, out s) && int.TryParse(s, out v) ? v : 0;
	}
}
