/*
 * A module whose Use does nothing, so activating it has no effect.
 */
using UnityEngine;

public class ZRFlameGun : ZRModule
{		
	public override void Use(ZRCommonSettings target)
	{
		
	}
}
