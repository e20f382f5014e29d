namespace game.define
{
	/// <summary>
	/// The requests scPopup resends on "retry" after a lost connection; each value is the
	/// GAME_STATE network id the request put in GLOBAL_SM.retry_type when it was sent.
	/// </summary>
	public enum RETRY_TYPE
	{
		BUY_HONEY = 14,             // NETWORK_PURCHASE: in-app purchase receipt
		OPEN_GATE = 15,             // NETWORK_TBOX2: zone gate
		GAME_START = 16,            // NETWORK_START
		EXCHANGE = 17,              // NETWORK_BUYSHOP: jewels for coins, keys, items
		SEND_FRIEND_BONUS = 18,     // NETWORK_RANKCOIN2: side ranking friend bonus
		ITEM_BUYBUCKS = 19,         // NETWORK_USEITEM: in-game item
		ITEM_UNDO = 20,             // NETWORK_USEBUYITEM: bomb recovery
		ITEM_RAINBOW = 21,          // NETWORK_USEITEM_ID: bought in-game item
		CHECK_UPDATE = 23,          // LEVEL_UPDATE_CHECK: nothing to resend
	}
}
