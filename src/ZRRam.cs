/*
 * Module that deals damage when two vehicles with rams collide; Start only takes the owner from
 * this object and skips the base setup, and Use does nothing.
 */
using UnityEngine;

public class ZRRam : ZRModule
{
	public override void Start()
	{
		owner = GetComponent<ZRVehicle>();
	}
	
	public override void Use(ZRCommonSettings target){}
	
	void OnCollisionEnter(Collision coll)
	{
		ZRRam ram = coll.gameObject.GetComponent<ZRRam>();
		
		if(ram != null)
		{
			// Masses 3 (other) and 1 (own) give 4/2 = 2. Speeds 9 and 1 give 10/2 = 5, clamped to
			// 3, so this owner takes 5 times the other ram's damage roll, credited to the other
			// owner.
			float massKoef = (ram.owner.settings[ZRSetting.Mass].current + 1)/(owner.settings[ZRSetting.Mass].current + 1);
			float velKoef = 0;
			
			if(owner.sync != null)
			{
				velKoef = Mathf.Clamp((ram.owner.sync.magnitude + 1)/(owner.sync.magnitude + 1), 0, 3);
			}
			else
			{
				velKoef = Mathf.Clamp((ram.rigidbody.velocity.magnitude + 1)/(rigidbody.velocity.magnitude + 1), 0, 3);
			}
			
			float velocityKoef = massKoef + velKoef;
			
			float attack = ram.settings[ZRSetting.Damage].RandomValue()*velocityKoef;
			
			owner.commonSettings.Change(ZRSetting.HP, (int)-attack, damageType, ram.owner);
		}
	}
}
