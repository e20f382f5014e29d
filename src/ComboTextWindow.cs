/*
 * Keeps a growing pool of ComboText objects and reuses the first idle one for each combo.
 */
using UnityEngine;
using System.Collections.Generic;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

using System;

using System.Timers;

using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ComboTextWindow:tk2dSprite
{
	List<ComboText> _comboTextList;


	public ComboTextWindow()
	{
		_comboTextList = new List<ComboText>();
	}
	

	public void comboSetting(int _combo)
	{
		// Combos below 1 show nothing; a new instance is made only when all are playing.
		if(_combo < 1)
			return;
			
		for(int i = 0; i < _comboTextList.Count; i++)
		{
			if(!_comboTextList[i]._isPlaying)
			{
				_comboTextList[i].comboEffect(_combo);
				return;
			}
		}
		
		ComboText _comboText = new ComboText();
		_comboTextList.Add(_comboText);
		_comboText.comboEffect(_combo);
		
	}
	
}
