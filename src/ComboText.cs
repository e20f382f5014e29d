/*
 * Shows a rising "combo" label with one or two digit sprites under a shared container, then frees
 * the sprites when the tween ends. _isPlaying lets a pool reuse an idle instance.
 */
using UnityEngine;

using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;

using System;

using System.Timers;

using Holoville.HOTween;
using Holoville.HOTween.Core;

using game.define;

public class ComboText:MonoBehaviour 
{
	tk2dSprite _flEffectMc;
	GameObject _flComboText;
	GameObject _flComboTextCombo;	
	GameObject _flComboTextNum1;		
	GameObject _flComboTextNum2;		
	GameObject _flComboEffect; 
	public bool _isPlaying;

	/// <summary>
	/// Builds the container at a fixed scaled screen point; each comboEffect later re-parents new
	/// sprites to it.
	/// </summary>
	public ComboText()
	{
		_flComboText = new GameObject();
		_flComboText.transform.position = new Vector3(Screen.width /2 + 80 * CONST_VALUE.SCALE_X, 200 * CONST_VALUE.SCALE_Y, -550 * CONST_VALUE.SCALE_X);
		_flComboText.transform.localScale = new Vector3(CONST_VALUE.SCALE_X, CONST_VALUE.SCALE_Y, 1);
		
		_flComboText.name= "combo_text";
	}
	
	
	
	
	public void comboEffect(int _combo)
	{
			
			_flComboTextCombo = c_util.LoadSprite(0, "num_combo");
			
			
			
			// Digits come from sprite names: 27 loads "num_combo2" and "num_combo7", placed 70 and
			// then a further 25 local units right of the label.
			if(_combo<10)
				_flComboTextNum1 = c_util.LoadSprite(0,"num_combo"+_combo.ToString());
			else{
				
				_flComboTextNum1 = c_util.LoadSprite(0,"num_combo"+(_combo/10).ToString());
				_flComboTextNum2 = c_util.LoadSprite(0, "num_combo"+(_combo%10).ToString());
				
			}
		
		if(_flComboTextCombo!=null)
		{
			_flComboTextCombo.transform.parent = _flComboText.transform;
			_flComboTextCombo.transform.position = new Vector3(Screen.width /2 + 80 * CONST_VALUE.SCALE_X, 200 * CONST_VALUE.SCALE_Y, -550 * CONST_VALUE.SCALE_X);
		}
		
		
		if(_flComboTextNum1 !=null)
		{
			_flComboTextNum1.transform.parent = _flComboText.transform;		
			_flComboTextNum1.transform.localPosition = new Vector3(_flComboTextCombo.transform.localPosition.x + 70, _flComboTextCombo.transform.localPosition.y, _flComboTextCombo.transform.localPosition.z);
		}
		if(_flComboTextNum2 !=null)
		{
			_flComboTextNum2.transform.parent = _flComboText.transform;		
			_flComboTextNum2.transform.localPosition = new Vector3(_flComboTextNum1.transform.localPosition.x + 25, _flComboTextNum1.transform.localPosition.y, _flComboTextNum1.transform.localPosition.z);
		}
		
		_flComboText.transform.localScale = new Vector3(CONST_VALUE.SCALE_X, CONST_VALUE.SCALE_Y, 1);
			
		_isPlaying = true;
		
		// Moves the container up 45 scaled units over twice Game.moveSpeed; effectEnd then frees
		// the sprites and marks the instance idle.
		HOTween.To(_flComboText.transform, Game.moveSpeed *2, new TweenParms()
			.Prop("position", new Vector3(_flComboText.transform.position.x, _flComboText.transform.position.y + 45 * CONST_VALUE.SCALE_Y, _flComboText.transform.position.z))
			.OnStepComplete(effectEnd));
	}
		
	void effectEnd()
	{
		_isPlaying = false;
		c_util.RemoveSprite(_flComboTextCombo);	
		c_util.RemoveSprite(_flComboTextNum1);	
		if(_flComboTextNum2!=null)
			c_util.RemoveSprite(_flComboTextNum2);	
	}
	
}
