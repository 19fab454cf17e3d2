/*
 * A laser module: each Use keeps the beam alive, deals fire damage to the beam's current target if
 * that target has ZRCommonSettings, and plays a hit effect at the end of the beam.
 */
using UnityEngine;

public class ZRLaser : ZRModule
{	
	public ZRLaserEffect laserEffect;
	
	public override void Start()
	{	
		base.Start();
	}

	public override void Use(ZRCommonSettings target)
	{
		ZREffects.Play(useEffect, -1, points[0].position, points[0].rotation, 1f);
		
		laserEffect.Shoot();
		
		if(!laserEffect.gameObject.activeSelf)
		{
			laserEffect.gameObject.SetActive(true);
		}
			
		// target and targetHitPosition come from the effect's previous Update, since Shoot only
		// resets its active timer.
		if(laserEffect.target != null)
		{
			ZRCommonSettings common = laserEffect.target.GetComponent<ZRCommonSettings>();
			
			if(common != null)
			{				
				common.Change(ZRSetting.HP, -settings[ZRSetting.Damage].RandomValue() * koefs[ZRSetting.Damage].current,
							ZRDamageType.Fire, owner, -1);
			}
		}
		
		
		ZREffects.Play(hitEffect, -1, laserEffect.targetHitPosition, points[0].rotation, 1f);
		
	}
	
}
