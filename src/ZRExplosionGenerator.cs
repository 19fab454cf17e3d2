using UnityEngine;
using System.Collections;

public class ZRExplosionGenerator: ZRModule
{	
	public override void Use(ZRCommonSettings target)
	{
		if(settings[ZRSetting.Count].peaked)
		{
			StartCoroutine(ExplosionGeneratorRoutine());					
		}
	}
	
	IEnumerator ExplosionGeneratorRoutine()
	{	
		while(settings[ZRSetting.Count].current > 0)
		{
			yield return new WaitForSeconds(settings[ZRSetting.Duration].current);
			
			ZREffects.Play(useEffect, -1, points[pointCurrent].transform.position, points[pointCurrent].transform.rotation, settings[ZRSetting.Scope].current / 3f);
			ZRSounds.PlayForce(audioSourceUse, useSound);

			ZRGameController.Explosion(points[pointCurrent].transform.position, settings, owner, buffId);
			
			settings[ZRSetting.Count].current--;	
		}
		settings[ZRSetting.Count].Refresh();
	}
}
