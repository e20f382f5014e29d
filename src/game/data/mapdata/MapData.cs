namespace game.data.mapdata
{
	/// <summary>
	/// One card of a level map: grid position (x, y, layer z), its value (99 draws one from the
	/// deck), obstacle type and data, whether it is a mission card, and whether it lies face down.
	/// </summary>
	public class MapData
	{
		public int x;
		public int y;
		public int z;
		public int value;
		public int obstacle;
		public int obstacledata;
		public int mission;
		public int evert;

		public MapData(string _x, string _y, string _z, string _value, string _obstacle, string _obstacledata, string _mission, string _evert)
		{
			x = int.Parse(_x);
			y = int.Parse(_y);
			z = int.Parse(_z);
			value = int.Parse(_value);
			obstacle = int.Parse(_obstacle);
			obstacledata = int.Parse(_obstacledata);
			mission = int.Parse(_mission);
			evert = int.Parse(_evert);
		}
	}
}
