/*
 * On use, gathers every ZRCommonSettings except the owner within AttackLength of the module, then
 * fires a bolt each interval until the bolts counter reaches zero and refreshes it. Each bolt hits
 * a random gathered target for damage scaled by the owner's damage factor, or strikes a random
 * point when none is left.
 */
using UnityEngine;
using System.Collections;

public class ZRStorm : ZRModule
{
	public ZRCommonSettings[] trgts;

	public int bolt = 5;

	public ZRValue bolts = new ZRValue(10);

	public override void Use(ZRCommonSettings target)
	{
		trgts = FindObjectsOfType<ZRCommonSettings>();

		System.Collections.Generic.List<ZRCommonSettings> inRange = new System.Collections.Generic.List<ZRCommonSettings>();

		for(int i=0; i<trgts.Length; i++)
		{
			if(trgts[i] == owner.commonSettings) continue;
			if(Vector3.Distance(transform.position, trgts[i].transform.position) < settings[ZRSetting.AttackLength].current)
			{
				inRange.Add(trgts[i]);
			}
		}

		// The gap between bolts equals the cooldown length: 600 RPM gives 0.1 s.
		StartCoroutine(DelayRoutine(rate.max, inRange));
	}

	IEnumerator DelayRoutine(float t, System.Collections.Generic.List<ZRCommonSettings> targets)
	{
		while(bolts.current > 0)
		{
			// The default spot is random within AttackLength; a hit target's position replaces it.
			Vector3 pos = transform.position + Random.insideUnitSphere*settings[ZRSetting.AttackLength].current;
			if(targets.Count != 0)
			{
				ZRCommonSettings tr = targets[Random.Range(0, targets.Count)];
				// Targets destroyed since Use compare equal to null and are skipped.
				if(tr != null)
				{
					tr.Change(ZRSetting.HP, -settings[ZRSetting.Damage].RandomValue()*koefs[ZRSetting.Damage].current, damageType, owner);
					pos = tr.transform.position;
				}
			}
		
			ZREffects.Play(bolt, -1, pos, Quaternion.identity);
			
			bolts.current --;
			
			yield return new WaitForSeconds(t);
		}
		
		bolts.Refresh();
	}
}
