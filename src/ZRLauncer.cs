/*
 * Spawns the configured bullet prefab at the selected point, or at every point in together mode,
 * and fires it with this module's settings, owner and target.
 */
using UnityEngine;

public class ZRLauncer: ZRModule
{	
	public bool autoTarget;
		
	public string bullet	= "bullet1";

	public override void Use(ZRCommonSettings target)
	{
		// Together mode (pointCurrent -1) fires a shell from every point.
		for(int i = 0; i < points.Length; i++)
		{
			if(pointCurrent >= 0 && i != pointCurrent) continue;
			GameObject bo = (GameObject)Instantiate(ZRReferenceContainer.GetRef(bullet),
					points[i].transform.position, points[i].rotation);
			
			ZRShell shell = bo.GetComponent<ZRShell>();			
			shell.Shoot(settings, owner, target);
		}
	}	
}
