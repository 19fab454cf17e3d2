/*
 * A hitscan gun module: each Use fires one ray from the selected point, or from every point in
 * together mode, shows a muzzle effect attached to that point, and damages what the ray hits. With
 * hitsCount above 1, a ray pierces and can damage up to that many targets; otherwise only the
 * first collider is checked. Damage and team rules live in CheckHit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ZRMachineGun : ZRModule
{
	public int hitsCount = 1;
			
	public float muzzlesSize = 2.5f;
	public float hitsSize = 0.75f;
	
	public override void Use(ZRCommonSettings target)
	{
		List<Transform> shootpts = new List<Transform>();
		
		if(pointCurrent >= 0)
		{
			shootpts.Add(points[pointCurrent]);
		}
		else
		{
			shootpts.AddRange(points);
		}
		
		Use(shootpts, target);
	}
	
	void Use(List<Transform> points, ZRCommonSettings target)
	{
		for(int i = 0; i < points.Count; i++)
		{
			Use(points[i], target);
		}
	}
	
	void Use(Transform point, ZRCommonSettings target)
	{
		GameObject muzzle = ZREffects.Play(useEffect, -1, point.position, point.rotation, muzzlesSize);
		if(muzzle != null) muzzle.transform.parent = point.transform;
		
		if(hitsCount > 1) Hits(point, target); else Hit(point, target);
	}
	
	void Hits(Transform point, ZRCommonSettings target)
	{
		// RaycastAll returns hits in no set order, so the hits counted are not necessarily the
		// nearest ones.
		RaycastHit[] hits = Physics.RaycastAll(point.position, point.forward, 100f);
		
		RaycastHit hit;
		int hitsNumber = 0;
		
		for(int i = 0; i < hits.Length; i++)
		{
			hit = hits[i];
			
			if(CheckHit(hit))
			{				
				hitsNumber++;				
			}
			
			// Every collider the ray passes gets an effect and a sound, including those that take
			// no damage, until hitsCount targets have been damaged. The effect sits one unit back
			// along the shot.
			ZREffects.Play(hitEffect, -1, hit.point - point.forward * 1, point.rotation, hitsSize);
			ZRSounds.Play(hitSound, hit.point);
			
			if(hitsNumber >= hitsCount)
			{
				break;
			}
		}		
	}
	
	void Hit(Transform point, ZRCommonSettings target)
	{
		RaycastHit hit;
		if(Physics.Raycast(point.position, point.forward, out hit, 100f))
		{
			CheckHit(hit);
			
			ZREffects.Play(hitEffect, -1, hit.point - point.forward * 1, point.rotation, hitsSize);
			ZRSounds.Play(hitSound, hit.point);
		}
	}
	
	private bool CheckHit(RaycastHit hit)
	{
		ZRCommonSettings common = hit.collider.GetComponent<ZRCommonSettings>();
		
		if(common == null) return false;
		
		// Targets with a team are skipped if they are on the owner's team; targets without a team
		// are skipped only if they are the owner itself.
		if(common.team != -1)
		{
			if(common.team == owner.team)
			{
				return false;
			}			
		}
		else if(common == owner.commonSettings)
		{
			return false;
		}		
		float criticalKoef = 1.0f;
		if(settings.Contains(ZRSetting.CriticalStrike))
		{
			if(UnityEngine.Random.Range(0.0f, 1.0f) < settings[ZRSetting.CriticalStrike])
			{
				// The int overload of Random.Range excludes its maximum, so this always yields 2.
				criticalKoef = UnityEngine.Random.Range(2, 3);
			}
		}
			
		// For example, a damage roll of 10.7 with koef 1 and crit 2 gives 21.4, which is truncated
		// to -21 HP.
		int val = -(int)(settings[ZRSetting.Damage].RandomValue() * koefs[ZRSetting.Damage].current * criticalKoef);
		common.Change(ZRSetting.HP, val, damageType, owner, buffId);
		
		return true;
	}
	
	void OnDrawGizmosSelected()
	{
		if(points.Length > 0 && pointCurrent >= 0)
		{
			Gizmos.DrawSphere(points[pointCurrent].transform.position, 0.25f);
			Debug.DrawRay(points[pointCurrent].transform.position, points[pointCurrent].transform.forward, Color.yellow);
		}
	}
}
