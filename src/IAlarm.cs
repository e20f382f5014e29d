using UnityEngine;
using game.define;

/// <summary>
/// 팝업알림용 버튼들의 메너저 역할
/// </summary>
public class IAlarm
{
	public IAlarm()
	{
		
	}

	public void init()
	{ }
	
	public void mouseClick()
	{ }
}
