using UnityEngine;

public class ZRLauncer: ZRModule
{	
	public bool autoTarget;
		
	public string bullet	= "bullet1";

	public override void Use(ZRCommonSettings target)
	{
		GameObject bo = (GameObject)Instantiate(ZRReferenceContainer.GetRef(bullet),
				points[pointCurrent].transform.position, points[pointCurrent].rotation);
		
		ZRShell shell = bo.GetComponent<ZRShell>();			
		shell.Shoot(settings, owner, target);
	}	
}
