using UnityEngine;
using SmoothMoves;
using game.define;

/// <summary>
/// 셔플카드를 교체하는 창의 컨트롤러
/// </summary>
public class ShuffleChangeBtn : tk2dSprite
{
	/// <summary>
	/// Fixed screen coordinates; getPos works out its position from screen size and scale instead.
	/// </summary>
	public static int POSX = 380;
	public static int POSY = 539;

	int gap;
	private int maxCardNum;

	private int _currentCardnum;

	public GameObject SoldierHighLightPrefab;
	public BoneAnimation _SoldierHighLight;

	/// <summary>
	/// 셔플창에 필요한 카드문양의 수를 최대값 이하로 제한해 저장한다
	/// </summary>
	/// <param name="_cardnum">셔플창에 필요한 카드문양의 수</param>
	public void stateSetting(int _cardnum)
	{
		// Counts above maxCardNum are capped; maxCardNum is never set here, so it stays 0 unless
		// assigned elsewhere.
		int cardnum = (_cardnum > maxCardNum ? maxCardNum : _cardnum);
		_currentCardnum = cardnum;
	}

	/// <summary>
	/// 카드를 회전시킬 각도를 돌려준다
	/// </summary>
	/// <returns>카드를 회전시켜야할 각도 (항상 0)</returns>
	private int getrotation()
	{
		int _value = 0;
		return _value;
	}

	public Vector2 getPos()
	{
		// Placed 80 scaled units right of the screen centre, or left of it in the changed layout,
		// at a fixed scaled height of 79.
		Vector2 position = new Vector2((Screen.width/2 + 80 * CONST_VALUE.SCALE_X), 79 * CONST_VALUE.SCALE_Y);
		if (CONST_VALUE.UI_UX_CHANGE)
		{
			position = new Vector2((Screen.width/2 - 80 * CONST_VALUE.SCALE_X), 79 * CONST_VALUE.SCALE_Y);
		}
			return position;
	}
}
