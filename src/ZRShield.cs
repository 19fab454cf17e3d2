/*
 * While used, puts a copy of its Armor into the owner's current settings for Duration seconds and,
 * if a use effect is set, shows it on a fire point. In that time it hooks the owner's
 * setting-change event and sends damage back to whoever caused a change, scaled by that change.
 * Ending the effect or UnSubscribe removes both the armor and the hook.
 */
using UnityEngine;
using System.Collections;

public class ZRShield : ZRModule
{
	public override void Use(ZRCommonSettings target)
	{
		StartCoroutine(UseRoutine(settings[ZRSetting.Duration].current));
	}
	
	IEnumerator UseRoutine(float t)
	{
		Enable(true);
		GameObject go = null;
		
		if(useEffect != -1)
		{
			go = ZREffects.Play(useEffect, -1, owner.transform.position, owner.transform.rotation);
			// Together mode (pointCurrent -1) puts the effect on the first point.
			go.transform.parent = points[Mathf.Max(pointCurrent, 0)].transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}
		
		yield return new WaitForSeconds(t);
		if(go != null) Destroy(go);

		Enable(false);
	}
	
	private void Enable(bool enable)
	{
		if(owner == null || owner.commonSettings == null) return;
		
		if(enable == true)
		{
			owner.commonSettings.OnSettingChangeEvent += OnSettingChangeReaction;
			owner.commonSettings.currentSettings[ZRSetting.Armor] = settings[ZRSetting.Armor].Clone();
		}
		else
		{
			owner.commonSettings.OnSettingChangeEvent -= OnSettingChangeReaction;
			owner.commonSettings.currentSettings[ZRSetting.Armor] = null;
		}
	}
	
	public void OnSettingChangeReaction(ZRSetting setting, float delta, ZRVehicle performer)
	{
		if(performer == null) return;
		// Reflection shares the module cooldown, so at most one hit goes back per rate interval.
		if(rate.current > 0) return;
		rate.Refresh();
		performer.commonSettings.HPChange(settings[ZRSetting.Damage].RandomValue()*delta, owner, ZRDamageType.Explosion);
	}
	
	public override void UnSubscribe()
	{
		Enable(false);
		
		base.UnSubscribe();
	}
}
