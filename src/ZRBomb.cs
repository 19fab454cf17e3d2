/*
 * A shell variant that explodes only when it touches a vehicle other than the one that fired it.
 */
using UnityEngine;

public class ZRBomb: ZRShell
{
	public override void DeathHandler(Collider coll)
	{
		if(owner != null && coll == owner.collider)
		{
			return;
		}
		
		if(coll.GetComponent<ZRVehicle>() == null)
		{
			return;
		}
		
		Death();		
	}
}
