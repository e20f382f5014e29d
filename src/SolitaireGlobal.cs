/// <summary>
/// Sprite collections by the index c_util.LoadSprite takes; Game registers them with c_util.SetData
/// in this order: 0 cards, 1 obstacles, 2 Halloween, 3 Thanksgiving, 4 Christmas skin, 5 St Patrick.
/// </summary>
public class SolitaireGlobal
{
	public class ATLUS_TYPE
	{
		public const int CARD = 0;
		public const int CHRISTMAS_CARD = 4;
		public const int PATRICK = 5;
	}
}

/// <summary>
/// The same collection indices under their sheet names.
/// </summary>
public class SPRITE_SHEET
{
	public const int ObjCard = 0;
	public const int Event_01 = 4;
	public const int Event_03 = 5;
}
