using UnityEngine;

public class Solitaire : MonoBehaviour {
	/**
	 * game controler
	 */
	public static GameControler gameControler;
	
	/**
	 * timer worker
	 */
	public static TimerWorker timeWorker;
	
	/**
	 * game mode
	 */
	public static bool isgameMode;
	
	/**
	 * constructor
	 */
	public Solitaire()
	{
		// Every new Solitaire instance replaces the shared static timer.
		timeWorker = new TimerWorker();
	}

	/**
	 * game init
	 */
	private void init(Event e = null)
	{
		timeWorker.start();
		
		// The controller is static and created once, so later init calls reuse it.
		if(!gameControler)
		{
			gameControler = new GameControler();
		}
	}
	
	/**
	 * game mode
	 */
	public static void gameMode()
	{
		isgameMode = true;
	}
	
	/**
	 * lob mode play
	 */
	public static void lobbyMode()
	{
		isgameMode = false;
	}
}
