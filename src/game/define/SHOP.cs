/*
 * Store catalogue held in parallel public static arrays: for each store, the price, value and IID
 * arrays are read at the same index. For example, COINSTORE index 1 gives price 59, value 80000
 * and IID 2. Named int constants give slot indexes, and fixed-size bool and int arrays record
 * purchase and sale state per slot. Every field is a mutable static.
 */
namespace game.define
{
	using UnityEngine;

	public class SHOP : MonoBehaviour
	{
		public static int[] ITEM_UNLOCK_LEVEL = new int[] { 4, 13, 24, 0 };
		public static int[] COINSTORE_PRICE = new int[] { 9, 59, 399 };
		public static int[] COINSTORE_VALUE = new int[] { 10500, 80000, 665000 };
		public static int[] COINSTORE_IID = new int[] { 1, 2, 3 };
		public static int[] LIFESTORE_PRICE = new int[] { 2, 6, 8, 59, 99, 499 };
		public static int[] LIFESTORE_IID = new int[] { 1, 2, 3, 4, 5, 6 };
		/// <summary>
		/// Has nine entries, and the first six equal LIFESTORE_PRICE and LIFESTORE_IID.
		/// </summary>
		public static int[] LIFESTORE_UPDATE_PRICE = new int[] { 2, 6, 8, 59, 99, 499, 8, 14, 25 };
		public static int[] LIFESTORE_UPDATE_IID = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
		public static int[] PETESSTORE_PRICE = new int[] { 199, 199, 59, 99, 159, 99 };
		/// <summary>
		/// Each sale price is below the regular price at the same index; for example, index 0 goes
		/// from 199 to 99.
		/// </summary>
		public static int[] PETESSTORE_SALE_PRICE = new int[] { 99, 99, 44, 49, 79, 66 };
		public static int[] PETESSTORE_IID = new int[] { 13, 8, 9, 10, 11, 12 };
		public static int[] ITEM_PRICE = new int[] { 9, 19, 19, 19, 29 };
		public static int[] ITEM_IID = new int[] { 1, 2, 3, 4, 5 };
		/// <summary>
		/// The unlock-level and count arrays have three entries, while the price and IID arrays
		/// have six.
		/// </summary>
		public static int[] INGAME_ITEM_UNLOCK_LEVEL = new int[] { 6, 16, 27 };
		public static int[] INGAME_ITEM_PRICE = new int[] { 19, 29, 39, 4, 8, 3 };
		public static int[] INGAME_ITEM_IID = new int[] { 5, 6, 7, 14, 15, 16 };
		public static int[] INGAME_ITEM_COUNT = new int[] { 3, 3, 3 };
		public static int DAILY_COIN_CARD_PRICE = 2;
		public static bool MORE_ENERGY_ON = false;
		public static bool ONEDAY_ENERGY_ON = false;
		public static bool INFINITE_ENERGY_ON = false;

		/// <summary>
		/// Six constants, 0 through 5, that match the six slots of the arrays below.
		/// </summary>
		public static int HOLD_PLUS = 0;
		public static int HIGHLIGHT = 1;
		public static int LIFEUP = 2;
		public static int COINUP = 3;
		public static int FLIP = 4;
		public static int SCOREUP = 5;

		/// <summary>
		/// Three constants, 0 through 2, that match the three entries of INGAME_ITEM_UNLOCK_LEVEL
		/// and INGAME_ITEM_COUNT.
		/// </summary>
		public static int HAMMER = 0;
		public static int WAND = 1;
		public static int MAGNET = 2;

		public static bool[] SHOP_PURCHASED = new bool[6];
		public static bool[] SHOP_ONSALE = new bool[6];
		public static int[] SHOP_SALE_PRICE = new int[6];
		public static bool[] LIFE_ONSALE = new bool[6];
		public static int[] LIFE_SALE_PRICE = new int[6];
		public static bool[] LIFE_UPDATE_ONSALE = new bool[9];
	}
}
