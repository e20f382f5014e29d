using System.Collections.Generic;
using game.define;

/// <summary>
/// Decides whether the lobby offers the rating popup after a level result: only after clearing one
/// of the rating levels, once per level and session, and never after the player has rated.
/// </summary>
public class RatingCheck
{
	private static readonly int[] RATING_LEVELS = { 5, 10, 20, 30, 50, 80, 120 };

	public RatingCheck()
	{
		if (GLOBAL_SM.dRatingLevel == null)
		{
			GLOBAL_SM.dRatingLevel = new Dictionary<int, int>();
			foreach (int level in RATING_LEVELS)
			{
				GLOBAL_SM.dRatingLevel.Add(level, 0);
			}
		}
	}

	// _clear: the level was cleared (false after a fail). Sets GLOBAL_SM.bShowRating.
	public void setRatingCheck(int _level, bool _clear)
	{
		c_data.loadRating();
		GLOBAL_SM.bShowRating = false;

		if (!_clear || GLOBAL_SM.bSetRating) return;

		int shown;
		if (GLOBAL_SM.dRatingLevel.TryGetValue(_level, out shown) && shown == 0)
		{
			GLOBAL_SM.dRatingLevel[_level] = 1;
			GLOBAL_SM.bShowRating = true;
		}
	}
}
