namespace Data.Storage.GameInfo
{
	/// <summary>
	/// A player's profile as the server sends it (the player's own or a friend's). The constructor
	/// takes the attributes in c_xmlLoad's key order; numbers the server leaves empty read as 0.
	/// </summary>
	public class UserInfoData
	{
		public string uid;
		public string firstName;
		public string portraitImageURL;
		public int coin;
		public int jewel;
		public int level;
		public int star;
		public int mapArea;
		public bool sendable;
		public int waiting;

		public UserInfoData(string _bonusTerm, string _maxLevel, string _coin, string _dailySpin, string _dailySpinLeftTime,
		                    string _days, string _experience, string _fbCredit, string _fbFirstName, string _fbImgSrc,
		                    string _fbName, string _friendsCount, string _gameLevel, string _jewel, string _levelZone,
		                    string _life, string _lifeProcessTime, string _lifeRewardDate, string _maxLife, string _mid,
		                    string _neighborCount, string _soundStat, string _starPoint, string _startUnixTime, string _totalPlay,
		                    string _totalSpend, string _uid, string _unixLifeRewardDate, string _wdate, string _waiting,
		                    string _sendable)
		{
			uid = _uid;
			firstName = _fbFirstName;
			portraitImageURL = _fbImgSrc;
			coin = toInt(_coin);
			jewel = toInt(_jewel);
			level = toInt(_gameLevel);
			star = toInt(_starPoint);
			mapArea = toInt(_levelZone);
			waiting = toInt(_waiting);
			sendable = _sendable == "1" || string.Equals(_sendable, "true", System.StringComparison.OrdinalIgnoreCase);
		}

		private static int toInt(string _s)
		{
			int v;
			return int.TryParse(_s, out v) ? v : 0;
		}
	}
}
