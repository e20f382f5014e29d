/*
 * Holds a data payload, read back through getdata, and string names for card events; the
 * constructor keeps only _data.
 */
using UnityEngine;

	public class CardEvent : MonoBehaviour {

		private object eventData;

		public CardEvent( string type, object _data, bool bubbles = false, bool cancelable = false )
		{
			eventData = _data;
		}
		public object getdata(){
		    return eventData;
		}
		

		public static string CARD_MOVE = "cardmove";
		public static string HOLD_IN = "hold_in";
		public static string HOLD_OUT = "hold_out";
		public static string CLICK_MISS = "click_miss";
		public static string CARD_SWING = "card_swing";
		
	}
