/*
 * Once its Count setting is full, this module starts a coroutine that sets off one round of
 * explosions for each remaining Count, waiting Duration seconds before each round, and then
 * refills Count.
 */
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
			
			// Together mode (pointCurrent -1) explodes at every point.
			for(int i = 0; i < points.Length; i++)
			{
				if(pointCurrent >= 0 && i != pointCurrent) continue;
				// The effect scale is a third of Scope, so Scope 6 plays the effect at scale 2.
				ZREffects.Play(useEffect, -1, points[i].transform.position, points[i].transform.rotation, settings[ZRSetting.Scope].current / 3f);
				ZRSounds.PlayForce(audioSourceUse, useSound);

				ZRGameController.Explosion(points[i].transform.position, settings, owner, buffId);
			}
			
			settings[ZRSetting.Count].current--;	
		}
		// Refresh runs only after every charge has been spent, so Count fills up again only when
		// the routine ends.
		settings[ZRSetting.Count].Refresh();
	}
}
