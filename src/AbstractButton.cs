/*
 * Button base that overrides the press and click hooks with empty bodies and keeps the inherited
 * drag hooks.
 */
using UnityEngine;

public abstract class AbstractButton : AbstarctToucheObject
{
	protected override void ButtonPressed ()
	{
		
	}

	protected override void ButtonAction ()
	{
		
	}
}
