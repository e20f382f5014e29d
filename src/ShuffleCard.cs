/*
 * Shuffle pile card fixed at POSX, POSY. A click draws the next card through Game.nextCard(null,
 * true) before base handling.
 */
using UnityEngine;

public class ShuffleCard : CardData 
{
	public ShuffleCard()
	{
		m_type = CardCommon.TYPE_SHUFFLE_CARD;
		
		m_posX = POSX;
		m_posY = POSY;
	}

	override public void ClickOn()
	{
		Game.nextCard(null, true);
		
		base.ClickOn ();
	}
	
	public int getNum()
	{
		return m_value;
	}
	
	public static int POSX = 451;
	public static int POSY = 570;
}
