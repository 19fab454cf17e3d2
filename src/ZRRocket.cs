/*
 * A homing shell that, on each physics step, turns toward its target at a rate set by AngularSpeed
 * and keeps pushing forward with Speed as the force.
 */
using UnityEngine;

public class ZRRocket: ZRShell
{
	private Quaternion purpose;
	
	void FixedUpdate()
	{
		if(target != null)
		{
			purpose = Quaternion.LookRotation(target.transform.position - transform.position);					
			
			rigidbody.MoveRotation(Quaternion.Slerp(transform.rotation, purpose, Time.fixedDeltaTime * settings[ZRSetting.AngularSpeed].current));
		}
		
		Vector3 d = transform.forward;
		
		rigidbody.AddForce(d * settings[ZRSetting.Speed]);					
	}

}
