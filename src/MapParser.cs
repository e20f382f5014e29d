/*
 * Turns a map string into a list of MapData records: the string is split on '/' into one entry per
 * card, each entry is split on '^' into integers, and the first eight integers fill the record's
 * fields in order.
 */
using UnityEngine;
using System.Collections.Generic;
using game.data.mapdata;

public class MapParser : MonoBehaviour {

  public static string BETWEEN_VALUE_STR = @"^";
	public static string BETWEEN_CARD_STR = @"/";
	public static List<MapData> MapdataParsing(string _str)
	{		
		List<List<int>> _integerList = new List<List<int>>();
		List<MapData> _datas = new List<MapData>();
		
		
		
		// card return
		string[] _cardStrs = _str.Split('/');
	
		for(int _cardIdx = 0; _cardIdx < _cardStrs.Length; _cardIdx++)
		{
			// value return
			string[] _valueStrs = _cardStrs[_cardIdx].Split('^');

			// list setting
			_integerList.Add(new List<int>());
			_datas.Add(new MapData("0", "0", "0", "0", "0", "0", "0", "0"));
			
			for(int _valueIdx = 0; _valueIdx < _valueStrs.Length; _valueIdx++)
			{
				_integerList[_cardIdx].Add(0);
				// int.Parse throws on any non-numeric piece, including the empty piece left by a
				// trailing or doubled separator.
				_integerList[_cardIdx][_valueIdx] = int.Parse(_valueStrs[_valueIdx]);
			}
			
			// dataSetting
			_datas[_cardIdx].x = _integerList[_cardIdx][0];
			// An entry with fewer than eight values throws an out-of-range error here or below,
			// and values past the eighth are parsed but ignored; "4^5^0^13^0^0^0^0" gives x=4,
			// y=5, z=0, value=13.
			_datas[_cardIdx].y = _integerList[_cardIdx][1];
			_datas[_cardIdx].z = _integerList[_cardIdx][2];
			_datas[_cardIdx].value = _integerList[_cardIdx][3];
			_datas[_cardIdx].obstacle = _integerList[_cardIdx][4];
			_datas[_cardIdx].obstacledata = _integerList[_cardIdx][5];
			_datas[_cardIdx].mission = _integerList[_cardIdx][6];
			_datas[_cardIdx].evert = _integerList[_cardIdx][7];
		}	
		
		return _datas;
	}
}
