/*
 * A physics projectile: Shoot gives it an initial forward push and stores the firer's settings.
 * Any trigger contact other than the owner's collider makes Death explode and destroy it, once.
 * Subclasses change which contacts count by overriding DeathHandler.
 */
using UnityEngine;

public class ZRShell: MonoBehaviour
{		
	public ZRSettings settings;
	public ZRCommonSettings target;
	
	public ZRVehicle owner;
	
	public int effect = -1;
	
	public string sound = "Explosion";
	
	public int buffId = -1;
	
	public virtual void Shoot(ZRSettings settings, ZRVehicle owner)
	{
		rigidbody.AddForce(settings[ZRSetting.Speed] * transform.forward);

		this.owner = owner;
		this.settings = settings.Clone();		
	}
	
	public virtual void Shoot(ZRSettings settings, ZRVehicle owner, ZRCommonSettings target)
	{
		rigidbody.AddForce(settings[ZRSetting.Speed] * transform.forward);

		this.owner = owner;
		this.settings = settings.Clone();		
		this.target = target;
	}
	
	public virtual void Update()
	{
		}
	
	void OnTriggerEnter(Collider coll)
	{
		DeathHandler(coll);
	}
	
	public virtual void DeathHandler(Collider coll)
	{
		if(coll == owner.collider)
		{
			return;
		}
		
		Death();
	}
	
	public void Death()
	{
		// A shell touching two colliders in one step explodes once.
		if(!enabled) return;
		enabled = false;
		// Explosion receives the settings stored by Shoot, together with owner and buffId.
		ZRGameController.Explosion(transform.position, settings, owner, buffId);

		ZREffects.Play(effect, 0, transform.position, transform.rotation);
		ZRSounds.PlayForce(audio, sound);
		
		Destroy(gameObject);
	}
}
