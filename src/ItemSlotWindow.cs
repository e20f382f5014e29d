/*
 * Fixed ids for the three item kinds.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

using System;

using System.Timers;

using Holoville.HOTween;
using Holoville.HOTween.Core;


public class ItemSlotWindow
{
	public static int HAMMER_ITEM_ID		= 0;
	public static int NUMBERCHANGE_ITEM_ID  = 1;
	public static int MAGNET_ITEM_ID		= 2;
	
	
	
	
}
